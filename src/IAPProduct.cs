/*
 * Describes a purchasable item by its store ID and Unity IAP product type, with a Consume method
 * for implementers to define.
 */
using UnityEngine.Purchasing;

public interface IAPProduct
{
    string ID { get; }

    ProductType ProductType { get; }

    void Consume();
}
