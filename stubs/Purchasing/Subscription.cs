// Stand-in for Unity IAP's subscription reader (SubscriptionManager, SubscriptionInfo, Result): reads a
// product's Google Play receipt and works out the billing cycle. The stand-in store gives no receipts,
// so in play there is never a subscription; tests build receipts with StandInReceipt.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine.Purchasing
{
    /// <summary>
    /// getSubscriptionInfo unwraps the product's receipt in three layers: the outer
    /// Store/TransactionID/Payload object, then the json and skuDetails strings inside Payload,
    /// then developerPayload inside json. Obj decodes each of these nested JSON strings. Starting
    /// from purchaseTime, it steps forward by whole periods with AddPeriod: first any free trial,
    /// then, for an auto-renewing purchase, subscription periods until the end passes now, and
    /// separately any introductory cycles counted from the start of paid time. The resulting flags
    /// and remaining time are fixed into a SubscriptionInfo, whose getters only return them.
    /// StandInReceipt writes the fields this reader looks for.
    /// </summary>
    public enum Result { True, False, Unsupported }

    public class ReceiptParserException : Exception { public ReceiptParserException(string m) : base(m) { } }
    public class NullReceiptException : ReceiptParserException { public NullReceiptException() : base("The product has no receipt") { } }
    public class StoreSubscriptionInfoNotSupportedException : ReceiptParserException { public StoreSubscriptionInfoNotSupportedException(string m) : base(m) { } }

    public class SubscriptionInfo
    {
        readonly string productId;
        readonly DateTime purchaseDate, expireDate;
        readonly Result subscribed, expired, cancelled, freeTrial, autoRenewing, introductory;
        readonly TimeSpan remaining;

        public SubscriptionInfo(string productId, DateTime purchaseDate, DateTime expireDate, Result isSubscribed, Result isExpired,
            Result isCancelled, Result isFreeTrial, Result isAutoRenewing, TimeSpan remainingTime, Result isIntroductoryPricePeriod)
        {
            this.productId = productId; this.purchaseDate = purchaseDate; this.expireDate = expireDate;
            subscribed = isSubscribed; expired = isExpired; cancelled = isCancelled; freeTrial = isFreeTrial;
            autoRenewing = isAutoRenewing; remaining = remainingTime; introductory = isIntroductoryPricePeriod;
        }

        public string getProductId() => productId;
        public DateTime getPurchaseDate() => purchaseDate;
        public DateTime getExpireDate() => expireDate;
        public Result isSubscribed() => subscribed;
        public Result isExpired() => expired;
        public Result isCancelled() => cancelled;
        public Result isFreeTrial() => freeTrial;
        public Result isAutoRenewing() => autoRenewing;
        public TimeSpan getRemainingTime() => remaining;
        public Result isIntroductoryPricePeriod() => introductory;
    }

    public class SubscriptionManager
    {
        readonly Product product;
        readonly string introJson;
        public SubscriptionManager(Product product, string intro_json) { this.product = product; introJson = intro_json; }

        // Google Play receipt: purchaseTime, autoRenewing, purchaseState and developerPayload (is_free_trial,
        // has_introductory_price_trial) in "json"; subscriptionPeriod, freeTrialPeriod, introductoryPricePeriod
        // and introductoryPriceCycles in "skuDetails". An auto-renewing subscription runs to the end of the
        // current billing cycle; one with renewal off (cancelled) ends after its first cycle; a refunded or
        // cancelled purchaseState is expired at once. Other stores' receipts are not read: that throws.
        public SubscriptionInfo getSubscriptionInfo() => getSubscriptionInfo(DateTime.Now);

        public SubscriptionInfo getSubscriptionInfo(DateTime now)
        {
            if (product == null || !product.hasReceipt) throw new NullReceiptException();
            if (product.definition.type != ProductType.Subscription)
                throw new StoreSubscriptionInfoNotSupportedException(product.definition.id + " is not a subscription product");
            var wrapper = MiniJson.JsonDecode(product.receipt) as Dictionary<string, object>;
            string store = Str(wrapper, "Store");
            if (store != GooglePlay.Name)
                throw new StoreSubscriptionInfoNotSupportedException("Subscription info is only read from Google Play receipts, not " + (store ?? "an unknown store"));
            var payload = Obj(wrapper, "Payload");
            var json = Obj(payload, "json") ?? throw new ReceiptParserException("The receipt payload has no 'json' field");
            var sku = Obj(payload, "skuDetails");
            var devPayload = Obj(json, "developerPayload");

            string id = Str(json, "productId") ?? product.definition.storeSpecificId;
            if (!(Get(json, "purchaseTime") is long ms)) throw new ReceiptParserException("The receipt has no purchaseTime");
            DateTime purchase = DateTimeOffset.FromUnixTimeMilliseconds(ms).LocalDateTime;
            bool renewing = Get(json, "autoRenewing") is bool b && b;
            bool purchased = !(Get(json, "purchaseState") is long st) || st == 0;
            bool trial = Get(devPayload, "is_free_trial") is bool t && t;
            bool hasIntro = Get(devPayload, "has_introductory_price_trial") is bool h && h;
            string period = Str(sku, "subscriptionPeriod") ?? throw new ReceiptParserException("The receipt has no subscriptionPeriod in skuDetails");
            string trialPeriod = trial ? Str(sku, "freeTrialPeriod") : null;

            DateTime paidStart = trialPeriod != null ? AddPeriod(purchase, trialPeriod) : purchase;
            DateTime end = trialPeriod != null ? paidStart : AddPeriod(purchase, period);
            Result subscribed, expired, cancelled;
            if (purchased && renewing)
            {
                while (end <= now) end = AddPeriod(end, period);
                subscribed = Result.True; expired = Result.False; cancelled = Result.False;
            }
            else
            {
                if (!purchased) end = purchase;
                cancelled = Result.True;
                subscribed = now < end ? Result.True : Result.False;
                expired = now < end ? Result.False : Result.True;
            }

            Result inTrial = trialPeriod != null && now < paidStart && subscribed == Result.True ? Result.True : Result.False;
            Result intro = Result.False;
            string introPeriod = hasIntro ? Str(sku, "introductoryPricePeriod") : null;
            if (introPeriod != null)
            {
                long cycles = Get(sku, "introductoryPriceCycles") is long c && c > 0 ? c : 1;
                DateTime introEnd = paidStart;
                for (long i = 0; i < cycles; i++) introEnd = AddPeriod(introEnd, introPeriod);
                if (now >= paidStart && now < introEnd && subscribed == Result.True) intro = Result.True;
            }
            TimeSpan remaining = end > now ? end - now : TimeSpan.Zero;
            return new SubscriptionInfo(id, purchase, end, subscribed, expired, cancelled, inTrial,
                purchased && renewing ? Result.True : Result.False, remaining, intro);
        }

        // ISO 8601 period such as P1W, P1M, P3M, P1Y, P3D.
        static DateTime AddPeriod(DateTime d, string iso)
        {
            if (string.IsNullOrEmpty(iso) || iso[0] != 'P') throw new ReceiptParserException("Bad period '" + iso + "'");
            int n = 0; bool any = false;
            for (int i = 1; i < iso.Length; i++)
            {
                char c = iso[i];
                if (char.IsDigit(c)) { n = n * 10 + (c - '0'); continue; }
                switch (c)
                {
                    case 'Y': d = d.AddYears(n); break;
                    case 'M': d = d.AddMonths(n); break;
                    case 'W': d = d.AddDays(7 * n); break;
                    case 'D': d = d.AddDays(n); break;
                    default: throw new ReceiptParserException("Bad period '" + iso + "'");
                }
                any |= n > 0; n = 0;
            }
            if (!any) throw new ReceiptParserException("Empty period '" + iso + "'");
            return d;
        }

        static object Get(Dictionary<string, object> d, string key) => d != null && d.TryGetValue(key, out var v) ? v : null;
        static string Str(Dictionary<string, object> d, string key) => Get(d, key) as string;
        // A field holding JSON text (the receipt nests JSON in strings) or an object.
        static Dictionary<string, object> Obj(Dictionary<string, object> d, string key)
        {
            var v = Get(d, key);
            return v as Dictionary<string, object> ?? (v is string s ? MiniJson.JsonDecode(s) as Dictionary<string, object> : null);
        }
    }

    // Test helper: builds a receipt in the store's wrapper format ({"Store","TransactionID","Payload"}) with
    // the fields Purchaser and SubscriptionManager read. The store stand-in never uses it itself.
    public static class StandInReceipt
    {
        public static string Create(string productId, DateTime purchaseDate, bool autoRenewing = true, string subscriptionPeriod = null,
            bool freeTrial = false, string freeTrialPeriod = "P3D", string purchaseToken = "standin-token")
        {
            string orderId = "GPA.STANDIN-" + productId;
            var developerPayload = new Dictionary<string, object> { ["is_free_trial"] = freeTrial, ["has_introductory_price_trial"] = false };
            var json = new Dictionary<string, object>
            {
                ["orderId"] = orderId, ["packageName"] = "com.solvora.slide_match", ["productId"] = productId,
                ["purchaseTime"] = new DateTimeOffset(purchaseDate).ToUnixTimeMilliseconds(), ["purchaseState"] = 0,
                ["purchaseToken"] = purchaseToken, ["autoRenewing"] = autoRenewing,
                ["developerPayload"] = MiniJson.JsonEncode(developerPayload),
            };
            // When subscriptionPeriod is null, skuDetails has no subscriptionPeriod, so
            // getSubscriptionInfo throws ReceiptParserException for such a receipt even on a
            // subscription product.
            var sku = new Dictionary<string, object> { ["productId"] = productId, ["type"] = subscriptionPeriod != null ? "subs" : "inapp" };
            if (subscriptionPeriod != null) sku["subscriptionPeriod"] = subscriptionPeriod;
            if (freeTrial && freeTrialPeriod != null) sku["freeTrialPeriod"] = freeTrialPeriod;
            var payload = new Dictionary<string, object>
            {
                ["json"] = MiniJson.JsonEncode(json), ["signature"] = "", ["skuDetails"] = MiniJson.JsonEncode(sku),
            };
            return MiniJson.JsonEncode(new Dictionary<string, object>
            {
                ["Store"] = GooglePlay.Name, ["TransactionID"] = orderId, ["Payload"] = MiniJson.JsonEncode(payload),
            });
        }
    }
}
