/// <summary>
/// Implemented by objects notified through one callback when an animation ends.
/// </summary>
public interface IOnEndAnimation
{
    void OnEndAnimation();
}
