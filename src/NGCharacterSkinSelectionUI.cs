/*
 * Runs a panel that shows one hero's skins in fixed slots and lets the player focus a slot, then
 * select, buy or rent the skin in it. Display(true) stores the hero, loads the saved skin into
 * selectedSkin, finds its slot for m_index, loads each slot's model and calls UpdateSkinsUI.
 * Focus, select, purchase, rent and currency-change paths all end in UpdateSkinsUI. That method is
 * the only place that copies m_index into m_skinInfocus, so SelectSkin, PurchaseSkin and RentSkin
 * act on the slot last drawn as focused. Rewarded-ad and currency events are handled only while
 * inScreen is true.
 */
using System.Linq;
using UnityEngine;
using Melmera;

public class NGCharacterSkinSelectionUI : MonoBehaviour
{
  [SerializeField]
  private UITweener m_tween;
  [SerializeField]
  private UIScrollView m_scroll;

  [SerializeField]
  private SkinUI[] m_skinsUI;

  [SerializeField]
  private UIButton[] m_buttons;

  [SerializeField]
  private GameObject m_nextButton;

  [SerializeField]
  private GameObject m_rentButton;

  [SerializeField]
  private GameObject m_heroUnlockButton;

  [SerializeField]
  private GameObject m_blocker;

  [SerializeField]
  private UISprite m_buyButtonIcon;

  [SerializeField]
  private UILabel[] m_labels;

  /// <summary>
  /// Slot position the player has focused. UpdateSkinsUI compares it with each slot's position.
  /// </summary>
  private byte m_index;

  private byte m_heroAutoID;
  /// <summary>
  /// Copy of m_index made while the focused slot is drawn. The action methods use it to index the
  /// hero's skinAttList.
  /// </summary>
  private byte m_skinInfocus;
  /// <summary>
  /// Holds the chosen skin's intIndex, the value that is saved, not a slot position.
  /// </summary>
  private byte selectedSkin;

  public bool inScreen { get; private set; }

  public SkinUI[] skinsUI { get { return m_skinsUI; } }

  private bool m_useRent;
  private bool m_heroUnlockButtonWasActive;

  /// <summary>
  /// The values double as positions in m_buttons: UpdateButtons shows only the button whose index
  /// equals the value, so Selected is m_buttons[0] and NotEnoughtCards is m_buttons[3].
  /// </summary>
  private enum ButtonType : byte
  {
    Selected,
    Select,
    Unlock,
    NotEnoughtCards,
  }

  void Start()
  {
    UpdateLabels();

    ((TweenPosition)m_tween).from = m_tween.transform.localPosition;

    // OnDestroy removes this handler under the same hasInstance check.
    if(SetUpMatch.hasInstance)
      SetUpMatch.instance.onCurrencyUpdate += OnCurrencyUpdate;

    // Renting is offered only in the offline version, once prematchCount reaches PREMATCH_AMOUNT,
    // and only with a positive price ratio.
    m_useRent = Constants.VERSION == Constants.VERSIONS.OFFLINE
      && Profile.instance.prematchCount >= Constants.PREMATCH_AMOUNT
      && Constants.RENT_SKIN_PRICE_RATIO > 0f;

    // Slot sprites start hidden, so UpdateSkinsUI skips their sprite names because that step
    // checks activeSelf.
    for (byte i = 0, n = (byte)m_skinsUI.Length; i < n; i++)
      m_skinsUI[i].sprite.gameObject.SetActive(false);
  }

  void OnDestroy()
  {
    if(SetUpMatch.hasInstance)
      SetUpMatch.instance.onCurrencyUpdate -= OnCurrencyUpdate;
  }

  /// <summary>
  /// Runs after an ad started by RentSkinByAd and selects the focused skin as rented, with no
  /// currency charge.
  /// </summary>
  void OnRewardedWatched()
  {
    if(!inScreen) return;

    SelectSkin(true);
  }

  void OnCurrencyUpdate()
  {
    if(inScreen)
      UpdateSkinsUI();
  }

  public void Display(bool visible, byte heroAutoID = 0)
  {
    if(visible)
    {
      // Repeated show calls return here, so the ad handler is never added twice.
      if(inScreen) return;
      inScreen = true;

      m_heroAutoID = heroAutoID;

      var heroStats = HeroSelectionTemplate.GetHeroStats(m_heroAutoID);

      // The saved value is keyed by hero name plus SKIN_ID. If no skin's intIndex matches it,
      // m_index keeps its earlier value.
      selectedSkin = (byte)Profile.instance.RestoreInt("" + heroStats.sName + SaveKey.SKIN_ID);

      for (byte i = 0, n = (byte)heroStats.skinAttList.Count; i < n; i++)
      {
        if (heroStats.skinAttList[i].intIndex == selectedSkin)
        {
          m_index = i;
          break;
        }
      }

      // Loads one model per skin into the slot with the same position. This requires m_skinsUI to
      // have at least as many slots as the hero has skins.
      for (byte i = 0, n = (byte)heroStats.skinAttList.Count; i < n; i++){
        m_skinsUI[i].model.SetModel(m_heroAutoID,
          (byte)heroStats.skinAttList[i].intIndex);
      }

      UpdateSkinsUI();

      m_tween.PlayForward();

      AdsManager.onRewardedWatched += OnRewardedWatched;

      m_scroll.ResetPosition();

      // The hero-unlock button is hidden while the panel is open. Its earlier state is kept so
      // closing can restore it.
      m_heroUnlockButtonWasActive = m_heroUnlockButton.activeSelf;
      if(m_heroUnlockButton.activeSelf)
        m_heroUnlockButton.SetActive(false);
      m_blocker.SetActive(true);
    }
    else if(inScreen)
    {
      inScreen = false;

      m_tween.PlayReverse();

      // inScreen is already false here, so UpdateButtons hides every entry in m_buttons whatever
      // type is passed.
      UpdateButtons(ButtonType.Select);
      m_rentButton.SetActive(false);
      m_blocker.SetActive(false);

      AdsManager.onRewardedWatched -= OnRewardedWatched;

      if(m_heroUnlockButton.activeSelf != m_heroUnlockButtonWasActive)
        m_heroUnlockButton.SetActive(m_heroUnlockButtonWasActive);
    }
  }

  /// <summary>
  /// Parameterless wrappers that NGUI button events can call, one for each of six slot positions.
  /// </summary>
  public void FocusSkin1() { FocusSkin(0); }
  public void FocusSkin2() { FocusSkin(1); }
  public void FocusSkin3() { FocusSkin(2); }
  public void FocusSkin4() { FocusSkin(3); }
  public void FocusSkin5() { FocusSkin(4); }
  public void FocusSkin6() { FocusSkin(5); }

  private void FocusSkin(byte index)
  {
    // Only m_index changes here. m_skinInfocus catches up when UpdateSkinsUI redraws.
    if(m_index == index) return;

    m_index = index;

    UpdateSkinsUI();
  }

  public void SelectSkinNGUI() { SelectSkin(); }
  /// <summary>
  /// Saves the focused skin's intIndex as the hero's chosen skin and, when renting is enabled and
  /// rented is true, marks it rented. It then redraws and tells the current panel, cast to
  /// NGCharacterSelectionUI, to refresh its hero.
  /// </summary>
  public void SelectSkin(bool rented = false)
  {
    var stats = HeroSelectionTemplate.GetHeroStats(m_heroAutoID);
    var skinInfo = stats.skinAttList[m_skinInfocus];
    var skinID = (byte)skinInfo.intIndex;

    Profile.instance.Save("" + HeroSelectionTemplate.GetHeroStats(m_heroAutoID).sName + SaveKey.SKIN_ID, skinID);

    // UpdateSkinsUI reads this flag with HasKey, so any stored value counts as rented.
    if(m_useRent && rented)
      Profile.instance.Save(skinInfo.skinID + SaveKey.RENTED_SKIN, 1);

    selectedSkin = skinID;

    UpdateSkinsUI();

    ((NGCharacterSelectionUI)AbsNGUIPanel.current).UpdateSelectedHero();
  }


  /// <summary>
  /// Requires the hero to be owned. If ChargeCurrency fails, the popup shown matches the skin's
  /// currency: gold or crystals.
  /// </summary>
  public void PurchaseSkin()
  {
    var stats = HeroSelectionTemplate.GetHeroStats(m_heroAutoID);
    var skinInfo = stats.skinAttList[m_skinInfocus];

    if (CheckHeroUnlockedWithPopup(stats))
    {
      var price = skinInfo.price;
      var gold = skinInfo.isGold;

      if (Profile.instance.ChargeCurrency(gold, price, true, "unlock_"+skinInfo.skinID))
      {
        // The unlock is written straight onto the shared skin entry, so later redraws treat it as
        // unlocked.
        skinInfo.unlocked = true;

        SetUpMatch.instance.UpdateGold(); // Updates our gold

        SelectSkin();
        UpdateSkinsUI();

        UIPopup.instance.UnlockedHero(Strings.MENU_SKIN_UNLOCKED,
          Strings.POPUP_OK,
          HeroSelectionTemplate.GetHeroStats(m_heroAutoID), (byte)skinInfo.intIndex);
      }
      else if (gold)
      {
        SetUpMatch.instance.NotEnoughGoldPopUp();
      }
      else
      {
        SetUpMatch.instance.NotEnoughCrystalsPopUp();
      }
    }
  }

  public void RentSkin()
  {
    if(SkinRentable())
    {
      var stats = HeroSelectionTemplate.GetHeroStats(m_heroAutoID);
      var skinInfo = stats.skinAttList[m_skinInfocus];

      // The rent price is a floored share of the full price. For example, a price of 500 at ratio
      // 0.3 gives 150. The charge always passes false as the currency flag.
      var crystalPrice = Mathf.FloorToInt(skinInfo.price * Constants.RENT_SKIN_PRICE_RATIO);

      if (Profile.instance.ChargeCurrency(false, crystalPrice))
      {
        SetUpMatch.instance.UpdateGold(); // Updates our gold display text
        SelectSkin(true);

      }else
        SetUpMatch.instance.NotEnoughCrystalsPopUp();
    }
  }

  public void RentSkinByAd()
  {
    // No charge is made here. The skin is selected with the rented flag in OnRewardedWatched once
    // the ad is watched.
    if(SkinRentable())
      AdsManager.DisplayRewardVideo("skin_rent");
  }

  private bool SkinRentable()
  {
    // Slot 0 is never rentable. Because this is a byte, "<= 0" only matches 0.
    if(m_skinInfocus <= 0) return false;

    var stats = HeroSelectionTemplate.GetHeroStats(m_heroAutoID);
    var skinInfo = stats.skinAttList[m_skinInfocus];

    var alreadyRented = skinInfo.unlocked;

    // Because of short-circuit order, the not-owned popup appears only for skins that are still
    // locked.
    return !alreadyRented
      && CheckHeroUnlockedWithPopup(stats)
      && !skinInfo.unlocked;
  }

  private bool CheckHeroUnlockedWithPopup(HeroStats hero)
  {
    if(hero.unlocked){
      return true;
    }

    UIPopup.instance.Message(Strings.TRIAL_HERO_NOT_OWNED,
      Strings.POPUP_OK, null, string.Empty);

    return false;
  }

  /// <summary>
  /// Redraws every slot from the hero's skin list and profile data, then picks the action buttons
  /// for the focused slot. It also updates m_skinInfocus, which the action methods depend on.
  /// </summary>
  private void UpdateSkinsUI()
  {
    var hero = HeroSelectionTemplate.GetHeroStats(m_heroAutoID);

    // Hidden first. Only the branches for a selected, free or unlocked focused skin turn it back
    // on.
    m_nextButton.SetActive(false);

    for (byte i = 0, n = (byte)m_skinsUI.Length, s = (byte)hero.skinAttList.Count; i < n; i++)
    {
      var skin = m_skinsUI[i];
      var skinGO = skin.frame.gameObject;

      // Slots past the hero's skin count are hidden.
      if(i >= s)
      {
        if (skinGO.activeSelf)
          skinGO.SetActive(false);
      }
      else
      {
        if(!skinGO.activeSelf)
          skinGO.SetActive(true);

        var skinInfo = hero.skinAttList[i];
        skinInfo.SetSkin();

        // A rented skin counts as unlocked for both the slot display and the button choice.
        var skinRented = Profile.instance.HasKey(skinInfo.skinID + SaveKey.RENTED_SKIN);
        var skinUnlocked = skinInfo.unlocked || skinRented;

        if(Melmera.DebugU.enabled) Debug.Log(hero.displayName + " skin_" + skinInfo.skinID + " has?" + skinUnlocked
          + " rented?" + skinRented
          + " isFree?" + skinInfo.isFree
          + " gold?" + skinInfo.isGold + " price:" + skinInfo.price);

        if(!skinInfo.isFree)
        {
          skin.unlockArea.SetActive(!skinUnlocked);

          if(!skinUnlocked) {
            if (Constants.CARDS_SYSTEM && !Constants.CHEST_NO_SKINS)
            {
              if (!skin.progressBar.gameObject.activeSelf)
                skin.progressBar.gameObject.SetActive(true);

              var card = Profile.instance.GetCard((ushort)(skinInfo.cardID+512));
              var progressValue = card != null ? card.quantity : 0;
              skin.currenctLabel[1].text = Fa.faConvert(skinInfo.price.ToString());
              skin.currencyIcon[1].spriteName = skinInfo.isGold ? "gold" : "crystal";
              // m_buyButtonIcon is shared by all slots, so it ends up matching the last locked,
              // non-free slot drawn.
              m_buyButtonIcon.spriteName = skinInfo.isGold ? "gold" : "crystal";
              // 200 cards fill the bar. For example, 150 cards give 0.75 and "150/200". 260 cards
              // give 1.3 and a green fill, and the label shows "200/200" because only the label is
              // clamped.
              var skinProgressValue = (progressValue / 200f);
              skin.progressBar.value = skinProgressValue;
              skin.progressFill.color = skinProgressValue >= 1f ? Color.green : Color.white;
              skin.progressLabel.text = Mathf.Clamp(progressValue, 0, 200)
                + "/"
                + 200;
            }else{

              if (!skin.currenctLabel[0].gameObject.activeSelf)
                skin.currenctLabel[0].gameObject.SetActive(true);

              skin.currenctLabel[0].text = skinInfo.price.ToString();
              skin.currencyIcon[0].spriteName = skinInfo.isGold ? "gold" : "crystal";
              skin.currencyIcon[1].spriteName = skinInfo.isGold ? "gold" : "crystal";
              m_buyButtonIcon.spriteName = skinInfo.isGold ? "gold" : "crystal";
            }
          }
        }
        else if( skin.unlockArea != null )
        {
          skin.unlockArea.SetActive(false);
        }

        // Sprite names use intIndex + 1 as two digits, so intIndex 2 gives "skin03".
        if(skin.sprite.gameObject.activeSelf)
          skin.sprite.spriteName = "skin" + (skinInfo.intIndex +1).ToString("D2");

        if(skin.bg.gameObject.activeSelf)
          skin.bg.spriteName = "skinBg" + ((byte)skinInfo.backgroundColor).ToString("D2");

        // Stat icons, rent buttons and rented labels are handled only from slot 1 on.
        if (i > 0)
        {
          if (Constants.SKIN_BUFF)
          {
            for (int j = 0, n2 = skin.statsIcons.Length; j < n2; j++)
            {
              // Stats appear in the dictionary's enumeration order. Icons beyond the skin's stat
              // count are hidden.
              if (Constants.skinStats.ContainsKey(skinInfo.skinID)
                && j < Constants.skinStats[skinInfo.skinID].Count)
              {
                var attr = Constants.skinStats[skinInfo.skinID].ElementAt(j);

                skin.statsIcons[j].spriteName = "icon_attribute_" + attr.Key;
                skin.statsLabels[j].text = attr.Value;
                skin.statsIcons[j].transform.parent.gameObject.SetActive(true);
              }
              else
              {
                skin.statsIcons[j].transform.parent.gameObject.SetActive(false);
              }
            }
            // Repositions the grid after the icons are toggled, so the visible stats are laid out
            // again.
            skin.statsGrid.Reposition();
          }
          else
          {
            skin.statsBG.gameObject.SetActive(false);
          }

          skin.rentedLabel.text = skinRented ? Strings.MENU_RENTED : string.Empty;
        }

        if(m_index == i)
        {
          skin.frame.spriteName = "big_selected_frame";

          m_skinInfocus = i;

          // Compared with intIndex, because selectedSkin holds the saved skin value, not a slot
          // position.
          if(selectedSkin == skinInfo.intIndex) /*If it's actually selected*/
          {
            UpdateButtons(ButtonType.Selected);
            m_rentButton.SetActive(false);

            if(i > 0) skin.rentButton.SetActive(false);

            /*As ngui_button has to be active to execute OnValueChange = to avoid other stuff manual refresh of button visibility is needed*/
            m_nextButton.SetActive(hero.unlocked);
          }
          else if(skinInfo.isFree)
          {
            UpdateButtons(ButtonType.Select);
            m_rentButton.SetActive(false);

            if(i > 0) skin.rentButton.SetActive(false);

            /*As ngui_button has to be active to execute OnValueChange = to avoid other stuff manual refresh of button visibility is needed*/
            m_nextButton.SetActive(true);
          }
          else if(skinUnlocked) /*If it's unlocked*/
          {
            UpdateButtons(ButtonType.Select);
            m_rentButton.SetActive(false);

            if(i > 0) skin.rentButton.SetActive(false);

            /*As ngui_button has to be active to execute OnValueChange = to avoid other stuff manual refresh of button visibility is needed*/
            m_nextButton.SetActive(true);
          }
          else
          {
            if(i > 0){
              m_rentButton.SetActive(m_useRent);

              if(m_useRent){
                var crystalPrice = Mathf.FloorToInt(skinInfo.price * Constants.RENT_SKIN_PRICE_RATIO);
                // The NGUI color tag shows the rent price in white when CheckCurrency says it is
                // affordable and in red otherwise.
                m_labels[5].text = "["+(Profile.instance.CheckCurrency(skinInfo.isGold, crystalPrice) ? "FFFFFF":"FF0000")+"]"
                  + Fa.faConvert(crystalPrice.ToString());
              }
            }

            if (Constants.CARDS_SYSTEM && !Constants.CHEST_NO_SKINS)
            {
              var card = Profile.instance.GetCard((ushort)(skinInfo.cardID+512));
              var progressValue = card != null ? card.quantity : 0;

              // The unlock button appears only at 200 cards or more. Below that, the
              // NotEnoughtCards button is shown disabled.
              if(progressValue >= 200){
                UpdateButtons(ButtonType.Unlock);
                m_labels[4].text = "["+(Profile.instance.CheckCurrency(skinInfo.isGold, skinInfo.price) ? "FFFFFF":"FF0000")+"]"
                  + Fa.faConvert(skinInfo.price.ToString());
              }else{
                UpdateButtons(ButtonType.NotEnoughtCards);
              }

            }else{

              UpdateButtons(ButtonType.Unlock);
              m_labels[4].text = "["+(Profile.instance.CheckCurrency(skinInfo.isGold, skinInfo.price) ? "FFFFFF":"FF0000")+"]"
                + Fa.faConvert(skinInfo.price.ToString());
            }
          }
        }
        else
        {
          skin.frame.spriteName = "skin_frame";

          if(i > 0 && skin.rentButton.activeSelf)
            skin.rentButton.SetActive(false);
        }
      }

    }

    // The rent tooltip text is shown only when renting is enabled.
    m_labels[11].text = (m_useRent ? Strings.MENU_RENT_TOOLTIP : string.Empty);
  }

  /// <summary>
  /// Widget references for one slot, set in the inspector. In currencyIcon and currenctLabel, entry
  /// 0 is used for the plain price display and entry 1 for the card-system display.
  /// </summary>
  [System.Serializable]
  public class SkinUI
  {
    public UISprite sprite;
    public UISprite frame;
    public UISprite[] currencyIcon;
    public UISprite bg;
    public UILabel[] currenctLabel;
    public GameObject unlockArea;
    public UIProgressBar progressBar;
    public UISprite progressFill;
    public UILabel progressLabel;

    public UIGrid statsGrid;
    public UISprite[] statsIcons;
    public UILabel[] statsLabels;
    public UISprite statsBG;

    public GameObject rentButton;
    public UILabel rentedLabel;

    public HeroModelAltar model;
  }

  private void UpdateLabels()
  {
    m_labels[0].text = Strings.MENU_SELECTED;
    m_labels[1].text = Strings.MULTIPLAYER_SELECT_SKIN;
    m_labels[2].text = Strings.MENU_UNLOCK;
    m_labels[3].text = Strings.MENU_UNLOCK;
    // Labels 6–10, 12 and 13 keep the rent text. UpdateSkinsUI later writes the unlock price into
    // m_labels[4].
    m_labels[4].text = m_labels[13].text = m_labels[10].text = m_labels[9].text = m_labels[8].text = m_labels[12].text = m_labels[7].text =m_labels[6].text = Strings.MENU_RENT;
  }

  /// <summary>
  /// Shows only m_buttons[type], and only while inScreen. The NotEnoughtCards button is disabled
  /// and every other button is re-enabled.
  /// </summary>
  private void UpdateButtons(ButtonType type)
  {
    for (byte i = 0, n = (byte)m_buttons.Length; i < n; i++){
      var active = inScreen && (byte)type == i;
      if(m_buttons[i].gameObject.activeSelf != active)
        m_buttons[i].gameObject.SetActive(active);

      if(type == ButtonType.NotEnoughtCards && (byte)type == i)
      {
        m_buttons[i].isEnabled = false;
      }
      else
      {
        m_buttons[i].isEnabled = true;
      }
    }

  }
}
