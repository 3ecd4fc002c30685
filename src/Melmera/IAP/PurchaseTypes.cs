using System;

namespace Melmera.IAP
{
    /// <summary>
    /// Mirrors Unity IAP's ProductType (same order).
    /// </summary>
    public enum ProductTypeU
    {
        Consumable,
        NonConsumable,
        Subscription
    }

    /// <summary>
    /// Why the store failed a purchase.
    /// </summary>
    public enum PurchaseFailureReasonU
    {
        UserCancelled
    }

    /// <summary>
    /// Store callbacks of the native bridge.
    /// </summary>
    public interface IPurchaseListener
    {
        void OnPurchased(object productId, IPurchaseData purchase);
        void OnPurchaseFailed(object productId, PurchaseFailureReasonU reason);
        void OnSubscriptionVerify(SubscriptionData subscriptionData);
        void OnDeferred(IPurchaseData purchase);
        void OnTransactionsRestored(bool success);
    }

    public interface IPurchaseData
    {
        string productId { get; }
    }

    /// <summary>
    /// Receipt of a Google Play purchase.
    /// </summary>
    public class GooglePurchase : IPurchaseData
    {
        public string productId { get; private set; }
        public string purchaseToken { get; private set; }

        public GooglePurchase(string productId, string purchaseToken)
        {
            this.productId = productId;
            this.purchaseToken = purchaseToken;
        }
    }

    /// <summary>
    /// Receipt from any other store (and the editor).
    /// </summary>
    public class NonGooglePurchase : IPurchaseData
    {
        public string productId { get; private set; }
        public string purchaseToken { get; private set; }

        public NonGooglePurchase(string productId, string purchaseToken)
        {
            this.productId = productId;
            this.purchaseToken = purchaseToken;
        }
    }

    /// <summary>
    /// Per-store settings handed to the native bridge at Init (set in the inspector).
    /// </summary>
    [Serializable]
    public class StoreSpecificInformation
    {
    }
}
