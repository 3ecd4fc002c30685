/*
 * Receives by name the messages that IAPManager sends to the "Menu" object and passes each one,
 * with its argument, to the scroll list or anchor that handles it; UpdateSubscriptionTime instead
 * calls MultiplayerSetupMatch directly. UnlockAllMaps builds the full-unlock offer and starts its
 * purchase.
 */
using UnityEngine;
using Melmera;
using UnityEngine.Purchasing;

public class IAPReferences : MonoBehaviour
{
	public GameObject mapScrollList;
	public GameObject heroScrollList;
   public GameObject itemScrollList;
   public GameObject optionsAnchor;


    public MultiplayerSetupMatch multiplayerSetupMatch;
    private void BannerDisabled()
    {
        optionsAnchor.SendMessage("BannerDisabled");
    }

	private void AllHeroesUnlocked( bool subs)
	{
		heroScrollList.SendMessage("AllHeroesUnlocked", subs);
	}

	private void PillbugUnlocked()
	{
		heroScrollList.SendMessage("PillbugUnlocked");
	}

	private void PurchasedItemPack( int index )
	{
		// Only this message may go without a receiver; the others make Unity log an error when no
		// receiver exists.
		itemScrollList.SendMessage("PurchasedItemPack", index, SendMessageOptions.DontRequireReceiver );
	}

    private void UpdateSubscriptionTime (int days)
    {
        Debug.Log("UpdateSubscriptionTime");
       multiplayerSetupMatch.UpdateSubscriptionTime(days);
    }

	private void UnlockHeroIAP( int autoId )
	{
		heroScrollList.SendMessage("UnlockHeroIAP", autoId);
	}

    public static void UnlockAllMaps()
    {
        ProductMetadata meta = IAPManager.instance.RequestProduct("lh_unlock_levels");
        int crystals = Constants.IAP_BONUS_CRYSTAL_FULL_VERSION;
        // The crystal bonus line appears only when the bonus is positive, and the no-ads line only
        // when NO_ADS_BUTTON is false.
        string message = Strings.MENU_UNLOCK_ALL_MAPS + (crystals > 0 ? "\n+ " + string.Format(Strings.POPUP_CRYSTALS_BONUS, crystals) : string.Empty) + (Constants.NO_ADS_BUTTON ? string.Empty : "\n+ " + Strings.MENU_NO_ADS);
        string info = Strings.POPUP_UNLOCK_ALL_MAPS + "\n\n- " + string.Format(Strings.POPUP_MAPS_AMOUNT, MapInfoLoader.lastId) + (crystals > 0 ? "\n- " + string.Format(Strings.POPUP_CRYSTALS_BONUS, crystals) : string.Empty) + (Constants.NO_ADS_BUTTON ? string.Empty : "\n- " + Strings.MENU_NO_ADS);
        // Shows "$ " and the localized price when metadata exists, otherwise the plain buy label.
        Singleton<UIPopup>.instance.UnlockFull(message, Strings.MENU_UNLOCK_ALL_MAPS, info, meta != null ? "$ " + meta.localizedPrice : Strings.MENU_BUY, Strings.POPUP_CANCEL, () =>
        {
                // On confirm a 60-second waiting message is shown, whose callback shows the
                // failure message, before Purchase is called; Purchase returns at once while
                // buying is disabled.
                Singleton<UIPopup>.instance.WaitingMessage(Strings.IAP_WAITING, 60f, () =>
                {
                    Singleton<UIPopup>.instance.Message(Strings.IAP_FAIL, Strings.POPUP_OK, null, string.Empty);
                           });
            
                
                
                IAPManager.instance.Purchase("lh_unlock_levels");
           
        });
    }
}
