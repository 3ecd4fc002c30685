// Stand-in for Unity IAP's data types (not the real engine or store): product metadata, store ids and subscription info, no store logic
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public class ProductMetadata
    {
        public ProductMetadata(string priceString, string title, string description, string currencyCode, decimal localizedPrice)
        {
            localizedPriceString = priceString;
            localizedTitle = title;
            localizedDescription = description;
            isoCurrencyCode = currencyCode;
            this.localizedPrice = localizedPrice;
        }

        public string localizedPriceString { get; private set; }
        public string localizedTitle { get; private set; }
        public string localizedDescription { get; private set; }
        public string isoCurrencyCode { get; private set; }
        public decimal localizedPrice { get; private set; }
    }

    // store-specific product ids: product id -> store names
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        private Dictionary<string, string> m_Dic = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (string store in stores)
            {
                m_Dic[store] = id;
            }
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator()
        {
            return m_Dic.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public enum Result
    {
        True,
        False,
        Unsupported
    }

    public class GooglePlay { public const string Name = "GooglePlay"; }
    public class AmazonApps { public const string Name = "AmazonAppStore"; }
    public class SamsungApps { public const string Name = "SamsungApps"; }
    public class TizenStore { public const string Name = "TizenStore"; }
    public class AppleAppStore { public const string Name = "AppleAppStore"; }
    public class MacAppStore { public const string Name = "MacAppStore"; }
    public class WinRT { public const string Name = "WinRT"; }
    public class FacebookStore { public const string Name = "FacebookStore"; }
    public class XiaomiMiPay { public const string Name = "XiaomiMiPay"; }
    public class MoolahAppStore { public const string Name = "MoolahAppStore"; }

    // This stand-in only ever describes a subscription that is not active: not subscribed, expired, nothing renewing.
    public class SubscriptionInfo
    {
        private string m_ProductId;

        public SubscriptionInfo(string productId)
        {
            m_ProductId = productId;
        }

        public string getProductId() { return m_ProductId; }
        public DateTime getPurchaseDate() { return DateTime.MinValue; }
        public DateTime getExpireDate() { return DateTime.MinValue; }
        public DateTime getCancelDate() { return DateTime.MinValue; }
        public TimeSpan getRemainingTime() { return TimeSpan.Zero; }
        public TimeSpan getFreeTrialPeriod() { return TimeSpan.Zero; }
        public string getFreeTrialPeriodString() { return ""; }
        public string getIntroductoryPrice() { return "not available"; }
        public TimeSpan getIntroductoryPricePeriod() { return TimeSpan.Zero; }
        public long getIntroductoryPricePeriodCycles() { return 0; }
        public TimeSpan getSubscriptionPeriod() { return TimeSpan.Zero; }
        public string getSkuDetails() { return ""; }
        public string getSubscriptionInfoJsonString() { return ""; }
        public Result isSubscribed() { return Result.False; }
        public Result isExpired() { return Result.True; }
        public Result isCancelled() { return Result.False; }
        public Result isFreeTrial() { return Result.False; }
        public Result isAutoRenewing() { return Result.False; }
        public Result isIntroductoryPricePeriod() { return Result.False; }
    }
}
