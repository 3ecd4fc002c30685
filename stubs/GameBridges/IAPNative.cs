// Stand-in for the native store bridge (not the real plug-in). It compiles with the game because its
// signatures name the project's own types (CatalogItemData, IPurchaseListener, SubscriptionData).
// The store answers unpaid: products have metadata, every purchase fails as cancelled, no
// subscription is active. Only CompleteNextPurchaseForTest, called by a test, lets one through.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Melmera.IAP
{
    public static class IAPNative
    {
        private static IPurchaseListener m_listener;
        private static CatalogItemData[] m_catalog = new CatalogItemData[0];
        private static List<string> m_testCompletions = new List<string>();

        public static void Init(CatalogItemData[] catalog, StoreSpecificInformation storeInfo, IPurchaseListener listener, Action<bool> onInitialized)
        {
            m_catalog = catalog ?? new CatalogItemData[0];
            m_listener = listener;
            Debug.Log("[IAPNative] initialized with " + m_catalog.Length + " products");
            if (onInitialized != null) onInitialized(true);
        }

        public static ProductMetadata GetProductMetaData(string id)
        {
            return new ProductMetadata("$0.99", id, id, "USD", 0.99m);
        }

        /// <summary>
        /// Nothing is owned, so there is no receipt.
        /// </summary>
        public static IPurchaseData GetPurchaseData(string id)
        {
            return null;
        }

        public static SubscriptionData GetSubscriptionInfo(string id)
        {
            return new SubscriptionData(id, id);
        }

        /// <summary>
        /// Reports the result to the listener on the next frame: cancelled, unless a test asked for
        /// this id to go through.
        /// </summary>
        public static void PurchaseProduct(string id)
        {
            Debug.Log("[IAPNative] PurchaseProduct " + id);
            CoroutineHelper.StartCoroutine(ReportPurchase(id));
        }

        /// <summary>
        /// TEST ONLY: the next PurchaseProduct of this id reports OnPurchased instead of a cancel.
        /// </summary>
        public static void CompleteNextPurchaseForTest(string id)
        {
            m_testCompletions.Add(id);
        }

        private static IEnumerator ReportPurchase(string id)
        {
            yield return null;

            if (m_listener == null) yield break;

            if (m_testCompletions.Remove(id))
            {
                m_listener.OnPurchased(id, new NonGooglePurchase(id, "test-" + id));
            }
            else
            {
                m_listener.OnPurchaseFailed(id, PurchaseFailureReasonU.UserCancelled);
            }
        }
    }
}
