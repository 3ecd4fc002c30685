/*
 * Holds a fixed snapshot of one subscription's state, stored with a separate Unity id next to the
 * store's product id. One constructor copies each value out of a Unity IAP SubscriptionInfo and
 * turns each Result flag into a bool. The other builds a placeholder for a product that has no
 * subscription data. All setters are private, so the values never change after construction, and
 * ToString prints the main flags and dates for debugging.
 */
using UnityEngine.Purchasing;
using System;

namespace Melmera.IAP
{
    public class SubscriptionData
    {
        /// <summary>
        /// Placeholder state: expired and not subscribed. The dates stay DateTime.MinValue, the
        /// time spans stay TimeSpan.Zero, the strings other than the two ids stay null, and
        /// isFreeTrial and isIntroductoryPricePeriod stay false.
        /// </summary>
        public SubscriptionData(string unityId, string id)
        {
            getUnityId = unityId;
            getProductId = id;
            isAutoRenewing = false;
            isCancelled = false;
            isExpired = true;
            isSubscribed = false;
        }

        /// <summary>
        /// info is dereferenced straight away, so it must not be null. Here the product id comes
        /// from info rather than from an argument, as it does in the placeholder constructor.
        /// </summary>
        public SubscriptionData(string unityId, SubscriptionInfo info)
        {
            getUnityId = unityId;
            getCancelDate = info.getCancelDate();
            getExpireDate = info.getExpireDate();
            getFreeTrialPeriod = info.getFreeTrialPeriod();
            getFreeTrialPeriodString = info.getFreeTrialPeriodString();
            getIntroductoryPrice = info.getIntroductoryPrice();
            getIntroductoryPricePeriod = info.getIntroductoryPricePeriod();
            getIntroductoryPricePeriodCycles = info.getIntroductoryPricePeriodCycles();
            getProductId = info.getProductId();
            getPurchaseDate = info.getPurchaseDate();
            getRemainingTime = info.getRemainingTime();
            getSkuDetails = info.getSkuDetails();
            getSubscriptionInfoJsonString = info.getSubscriptionInfoJsonString();
            getSubscriptionPeriod = info.getSubscriptionPeriod();
            // Only Result.True becomes true, so both False and Unsupported become false, and a
            // flag the store cannot report looks the same as one that is not set.
            isAutoRenewing = info.isAutoRenewing() == Result.True;
            isCancelled = info.isCancelled() == Result.True;
            isExpired = info.isExpired() == Result.True;
            isFreeTrial = info.isFreeTrial() == Result.True;
            isIntroductoryPricePeriod = info.isIntroductoryPricePeriod() == Result.True;
            isSubscribed = info.isSubscribed() == Result.True;
        }

        public DateTime getCancelDate { get; private set; }

        public DateTime getExpireDate { get; private set; }

        public TimeSpan getFreeTrialPeriod { get; private set; }

        public string getFreeTrialPeriodString { get; private set; }

        public string getIntroductoryPrice { get; private set; }

        public TimeSpan getIntroductoryPricePeriod { get; private set; }

        public long getIntroductoryPricePeriodCycles { get; private set; }

        public string getUnityId { get; private set; }

        public string getProductId { get; private set; }

        public DateTime getPurchaseDate { get; private set; }

        public TimeSpan getRemainingTime { get; private set; }

        public string getSkuDetails { get; private set; }

        public string getSubscriptionInfoJsonString { get; private set; }

        public TimeSpan getSubscriptionPeriod { get; private set; }

        public bool isAutoRenewing { get; private set; }

        public bool isCancelled { get; private set; }

        public bool isExpired { get; private set; }

        public bool isFreeTrial { get; private set; }

        public bool isIntroductoryPricePeriod { get; private set; }

        public bool isSubscribed { get; private set; }

        //For debug
        public override string ToString()
        {
            // The expire date is printed with the label nextBill.
            return "subscribed:" + isSubscribed + " expired:" + isExpired + " canceled:" + isCancelled +
                    "\n      Dates[purchase:" + getPurchaseDate + " nextBill:" + getExpireDate + " remaining:" + getRemainingTime
                    + "]\n      freeTrial:" + isFreeTrial + " renewing:" + isAutoRenewing
                    + "\n      intro:" + isIntroductoryPricePeriod + " intoPrice:" + getIntroductoryPrice + " introCycles:" + getIntroductoryPricePeriodCycles + " introPeriod:" + getIntroductoryPricePeriod;
        }
    }
}
