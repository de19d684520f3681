using System;
using UnityEngine.Purchasing;

/// <summary>
/// What the store reported about one subscription product.
/// </summary>
public class SubscriptionData
{
    public string ProductID;
    public DateTime PurchaseDate;
    public DateTime ExpireDate;
    public Result IsSubscribed;
    public Result IsExpired;
    public Result IsCancelled;
    public Result IsFreeTrial;
    public Result IsAutoRenewing;
    public TimeSpan RemainingTime;
}
