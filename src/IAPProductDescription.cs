/// <summary>
/// Lets a product supply its text description through a single method.
/// </summary>
public interface IAPProductDescription
{
    string Description();
}
