// Stand-in for Unity IAP's receipt types (UnityEngine.Purchasing.Security): plain data holders the
// game's isSubscriptionActive helpers read. No validator: the scripts never validate receipts.
using System;

namespace UnityEngine.Purchasing.Security
{
    /// <summary>
    /// Each receipt class only holds the values given to its constructor, as read-only properties.
    /// </summary>
    public enum GooglePurchaseState { Purchased = 0, Cancelled = 1, Refunded = 2 }

    public interface IPurchaseReceipt
    {
        string transactionID { get; }
        string productID { get; }
        DateTime purchaseDate { get; }
    }

    public class GooglePlayReceipt : IPurchaseReceipt
    {
        public string productID { get; }
        public string transactionID { get; }
        public DateTime purchaseDate { get; }
        public GooglePurchaseState purchaseState { get; }
        public GooglePlayReceipt(string productID, string transactionID, DateTime purchaseDate, GooglePurchaseState purchaseState)
        { this.productID = productID; this.transactionID = transactionID; this.purchaseDate = purchaseDate; this.purchaseState = purchaseState; }
    }

    public class AppleInAppPurchaseReceipt : IPurchaseReceipt
    {
        public string productID { get; }
        public string transactionID { get; }
        public DateTime purchaseDate { get; }
        public DateTime subscriptionExpirationDate { get; }
        public AppleInAppPurchaseReceipt(string productID, string transactionID, DateTime purchaseDate, DateTime subscriptionExpirationDate)
        { this.productID = productID; this.transactionID = transactionID; this.purchaseDate = purchaseDate; this.subscriptionExpirationDate = subscriptionExpirationDate; }
    }
}
