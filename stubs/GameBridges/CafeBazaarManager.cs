// Stand-in for the Cafe Bazaar store plug-in (not the real one): every purchase fails as
// cancelled, reported to IAPManager on the next frame.
using System.Collections;
using UnityEngine;
using Melmera;
using Melmera.IAP;

public class CafeBazaarManager
{
    private static CafeBazaarManager m_instance;

    public static CafeBazaarManager instance
    {
        get { return m_instance ?? (m_instance = new CafeBazaarManager()); }
    }

    public void purchaseProduct(string productId)
    {
        Debug.Log("[CafeBazaar] purchaseProduct " + productId);
        CoroutineHelper.StartCoroutine(Cancel(productId));
    }

    private IEnumerator Cancel(string productId)
    {
        yield return null;
        if (IAPManager.instance != null)
        {
            ((IPurchaseListener)IAPManager.instance).OnPurchaseFailed(productId, PurchaseFailureReasonU.UserCancelled);
        }
    }
}
