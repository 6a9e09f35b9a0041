// Stand-in for Unity IAP's enums (UnityEngine.Purchasing): product types, processing results,
// failure reasons and the module settings InappController reads or sets.
namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending
    }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
        ExistingPurchasePending,
        ProductUnavailable,
        SignatureInvalid,
        UserCancelled,
        PaymentDeclined,
        DuplicateTransaction,
        Unknown
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown
    }

    public enum FakeStoreUIMode
    {
        Default,
        StandardUser,
        DeveloperUser
    }

    public enum AndroidStore
    {
        NotSpecified,
        GooglePlay
    }
}
