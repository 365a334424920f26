// Stand-in for the engine's store (UnityEngine.Purchasing). There is no store here, and nothing in
// this stand-in ever completes a purchase: it holds only the types that PurchaseFail is handed.
namespace UnityEngine.Purchasing
{
    public class Product { }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid,
        UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown
    }
}
