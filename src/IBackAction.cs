/// <summary>
/// Implemented by objects that respond to a back action through one callback.
/// </summary>
public interface IBackAction
{
    void OnBackAction();
}
