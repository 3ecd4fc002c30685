/*
 * Holds the scene references UIPopup needs for layout-specific content, such as the hero sprite,
 * refund labels, arena card grid and daily reward popup. At Start it writes the fixed texts of
 * several layouts and subscribes to game timer updates. Those updates drive the starter pack
 * countdown, or close that popup once its timer value reaches 1. OnDestroy removes the
 * subscription.
 */
using UnityEngine;
using Melmera.Game;
using Loot;
using MiniJSON;

public class UIPopupExtraParameters : MonoBehaviour
{

	public UIAtlas heroSkinAtlas;
  public UISprite heroSprite;

  public GameObject[] refundLabels;
  public UIGrid refundGrid;

  public UILabel[] statsLabels;

  public UIGrid arenaStatsGrid;
  public GameObject arenaStatsCardPrefab;

  public AudioClip newHeroClip;

  public UILabel[] news3Labels;
  public UILabel[] unlockAllLabels;
  public UILabel[] starterpackLabels;
  public HeroModelAltar starterpackIcon;

  public NGDailyRewardPopup dailyRewardPopup;

  void Start()
  {
    UpdateLabels();

    Melmera.Singleton<Melmera.Game.GameTimerManager>.instance.onTimerUpdate += OnTimerUpdate;
  }

  void OnDestroy()
  {
    // The manager may already be destroyed at shutdown.
    if (Melmera.Singleton<Melmera.Game.GameTimerManager>.instance != null)
      Melmera.Singleton<Melmera.Game.GameTimerManager>.instance.onTimerUpdate -= OnTimerUpdate;
  }

  /// <summary>
  /// Acts only while the starter pack popup is on screen and only for the starterPackOffer timer.
  /// Once the timer's value is 1 or more the popup is hidden. Before that, label 5 shows the
  /// remaining time, with every "\n@" in the formatted text replaced by a space so the countdown
  /// fits on one line.
  /// </summary>
  void OnTimerUpdate(string timerId)
  {
    if (Melmera.UIPopup.inScreen && Melmera.UIPopup.type == Melmera.UIPopup.PopupType.StarterPack && timerId.Equals("starterPackOffer"))
    {
      var timer = Melmera.Singleton<Melmera.Game.GameTimerManager>.instance.GetTimer(timerId);

      if (timer.value >= 1)
      {
        Melmera.Singleton<Melmera.UIPopup>.instance.Hide();
      }
      else
      {
        starterpackLabels[5].text = string.Format(Strings.MENU_OFFER_ENDS, timer.remainingSpanFormated).Replace("\n@", " ");
      }
    }
  }


  /// <summary>
  /// Opens a fixed web address in the device's browser.
  /// </summary>
  public void HelpIndonesiaOpenURL()
  {
	  Application.OpenURL("http://bit.ly/help_indonesia_earthquakes");
  }


  /// <summary>
  /// The arrays must hold at least 6 stats labels, 12 news labels, 5 unlock-all labels and 6
  /// starter pack labels, since OnTimerUpdate writes index 5.
  /// </summary>
  void UpdateLabels()
  {
    statsLabels[0].text = Strings.SKILL_EFFECT_ARMOR;
    statsLabels[1].text = Strings.SKILL_EFFECT_DAMAGE;
    statsLabels[2].text = Strings.SKILL_EFFECT_HP;
    statsLabels[3].text = Strings.SKILL_EFFECT_MOVEMENT;
    statsLabels[4].text = Strings.SKILL_EFFECT_RANGE;
    statsLabels[5].text = Strings.POPUP_OK;

	news3Labels [0].text = Strings.MENU_UPDATE_3_TITLE;
	news3Labels [1].text = Strings.MENU_UPDATE_3_WELCOME_BACK.ToUpper();
	news3Labels [2].text = Strings.MENU_UPDATE_3_ENJOY;
	news3Labels [3].text = Strings.MENU_UPDATE_3_NEWS_TITLE.ToUpper();
	news3Labels [4].text = Strings.MENU_UPDATE_3_NEWS;
	news3Labels [5].text = Strings.POPUP_OK;
	news3Labels [6].text = Strings.MENU_UPDATE_3_BADGE;
	news3Labels [7].text = Strings.MENU_UPDATE_3_CHEST;
	news3Labels [8].text = Strings.MENU_UPDATE_3_HEROES;
	news3Labels [9].text = Strings.MENU_UPDATE_3_REWARD_TITLE;
	news3Labels [10].text = Strings.MENU_UPDATE_3_REWARD_TEXT;
	news3Labels [11].text = Strings.POPUP_OK;

	unlockAllLabels [0].text = Strings.POPUP_DOUBLEREWARD;
	unlockAllLabels [1].text = Strings.POPUP_EXTRAREWARDCONFIRMATION;
	unlockAllLabels [2].text = Strings.POPUP_DOUBLEREWARD;
	unlockAllLabels [3].text = Strings.MENU_UNLOCKALL_VIDEO;
	unlockAllLabels [4].text = Strings.POPUP_OK;

	// When the starter pack is not active the method stops here, leaving the starter pack labels
	// and icon as they were.
	if (!NGShopStarterPack.isStarterPackActive)
		return;

	starterpackLabels [0].text = "Starter Pack";
	starterpackLabels [1].text = string.Format(Strings.MENU_OFF, Constants.starterPackConfig.descount);
	starterpackLabels [2].text = "Unlock Hero";
	starterpackLabels [3].text = Constants.starterPackConfig.gemAmount + "\n" + Strings.CRYSTALS;
	UnityEngine.Purchasing.ProductMetadata starterPackProduct = IAPManager.instance.RequestProduct(Constants.starterPackConfig.iapId);
	starterpackLabels [4].text = starterPackProduct.localizedPriceString;
	// A negative hero id leaves the icon's model unset.
	var heroId = Constants.GetHeroAutoIDFromIAPString(Constants.starterPackConfig.iapId);
	if (heroId >= 0)
		starterpackIcon.SetModel((byte)heroId);
  }
}
