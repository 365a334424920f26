/*
 * Turns a store purchase failure reason into a readable message and shows it in the failText
 * label. The product argument is never read.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class PurchaseFail : MonoBehaviour {
    public Text failText;
    public void OnPurchaseFail(Product product, PurchaseFailureReason reason) {
        // Stays empty when the reason matches none of the checks below, so an unmatched reason
        // clears the label instead of keeping an old message.
        string failReason = string.Empty;
        if (reason == PurchaseFailureReason.PurchasingUnavailable) {
            failReason = "The system purchasing feature is unavailable!";
        }
        if (reason == PurchaseFailureReason.ExistingPurchasePending) {
            failReason = "Existing purchase pending!";
        }
        if (reason == PurchaseFailureReason.ProductUnavailable) {
            failReason = "The product is not available to purchase on the store!";
        }
        if (reason == PurchaseFailureReason.SignatureInvalid) {
            failReason = "Signature validation of the purchase's receipt failed!";
        }
        if (reason == PurchaseFailureReason.UserCancelled) {
            failReason = "The user opted to cancel rather than proceed with the purchase!";
        }
        if (reason == PurchaseFailureReason.PaymentDeclined) {
            failReason = "There was a problem with the payment!";
        }
        if (reason == PurchaseFailureReason.DuplicateTransaction) {
            failReason = "Duplicate Transaction!";
        }
        if (reason == PurchaseFailureReason.Unknown) {
            failReason = "Purchase failed. Unknown!";
        }
        // failText must be assigned, because the message is written to it on every call, including
        // the empty case.
        failText.text = failReason;
    }
}
