// Stand-in for Unity IAP's enums (UnityEngine.Purchasing): product types, processing results,
// failure reasons and the module settings InappController reads or sets.
namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable
    }

    public enum PurchaseProcessingResult
    {
        Complete
    }

    public enum PurchaseFailureReason
    {
        UserCancelled,
        PaymentDeclined
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown
    }

    public enum FakeStoreUIMode
    {
        StandardUser
    }

    public enum AndroidStore
    {
        GooglePlay
    }
}
