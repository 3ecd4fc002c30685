/*
 * Shows one hero's name, description, stats, four skills, skins and price, and lets the player buy
 * the hero or a skin. BringIn fills every label from a HeroStats and moves the popup to z -160;
 * Dismiss frees the skin material BringIn created and moves the popup to z -2000. Buttons and
 * icons are shown or put away by setting their local z to -1 or -2000. Purchases charge currency
 * through Profile, save the unlock flag, mark the second HeroStats' card as bought and refresh the
 * balance labels. Start must run before BringIn or Dismiss, because it caches the transform both
 * of them move.
 */
using UnityEngine;

public class HeroStatsPopUp : MonoBehaviour
{
    /// <summary>
    /// Hero being shown; its stats, prices and skins drive every label and purchase here.
    /// </summary>
    private HeroStats myHeroStats;
    /// <summary>
    /// Second hero record whose card button is set to bought after a hero purchase.
    /// </summary>
    private HeroStats mySingleHeroStats;
    
    public SpriteText heroNameText;
    public SpriteText heroDescriptionText;
    public SimpleSprite heroImage;
    public SpriteText currLevelText;
    public SpriteText armorText;
    public EZGUIProgressBar armorBar;
    public SpriteText damageText;
    public EZGUIProgressBar damageBar;
    public SpriteText healhText;
    public EZGUIProgressBar healthBar;
    public SpriteText speedText;
    public EZGUIProgressBar speedBar;
    public SpriteText rangeText;
    public EZGUIProgressBar rangeBar;
    
    public SpriteText[] skillName;
    public SpriteText[] skillDescription;
    public SimpleSprite[] skillIcon;
    
    public SpriteText buyBtnText;
    public SpriteText priceBtnText;
    public Transform buyBtn;
    public Transform goldIcon;
    public Transform crystalIcon;
    
    public SpriteText watchVideoBtnText;

    private Transform myTransform;

    private Material heroSkinsMaterial;

    /// <summary>
    /// Skin index passed to SwitchSkin; the arrow methods keep it between 0 and numberOfSkins - 1.
    /// </summary>
    private int curIndexSkin;

    public SpriteText skinPrice;
    public SpriteText skinBuyText;
    public Transform skinBuyBtn;
    
    private MultiplayerSetupMatch multiplayerSetupMatch;

    public SpriteText goldText;
    public SpriteText crystalText;

    void Start()
    {
        // Only looked up with multiplayer on; BuyHero calls UpdateGold on it only with the flag on.
        if(Constants.MULTIPLAYER_ON)
            multiplayerSetupMatch = GameObject.Find("MultiplayerSetupMatch").GetComponent<MultiplayerSetupMatch>();   
        
        skinBuyText.Text = Strings.MENU_BUY;
        buyBtnText.Text = Strings.MENU_BUY;
        watchVideoBtnText.Text = Strings.MULTIPLAYER_WATCH_VIDEO;
        // BringIn and Dismiss both move this cached transform.
        myTransform = transform;
    }

    public void BringIn(HeroStats heroStats, HeroStats singlePlayer)
    {
        // Balances are read straight from the profile's saved integers.
        crystalText.Text = Profile.instance.RestoreInt("_crystals").ToString();
        goldText.Text = Profile.instance.RestoreInt("_gold").ToString();
            
        myHeroStats = heroStats;
        mySingleHeroStats = singlePlayer;
        curIndexSkin = 0;
        // Loads the hero's skins material from Resources under its sName and makes a copy each
        // time, so Dismiss can destroy the copy without touching the loaded asset.
        this.heroSkinsMaterial = (Material)Material.Instantiate(Resources.Load("HeroesSkin/" + myHeroStats.sName + "/SkinsMaterial", typeof(Material)));
            
        heroImage.GetComponent<Renderer>().material = heroSkinsMaterial;
        // Always starts on skin 0, so the hero's skinAttList must hold at least one entry.
        SwitchSkin(curIndexSkin);
        heroNameText.Text = myHeroStats.displayName;
        heroDescriptionText.Text = myHeroStats.heroStrings.Description;
        currLevelText.Text = Strings.MENU_LEVEL + myHeroStats.levelCurrent.ToString();
        armorText.Text = myHeroStats.armor.ToString();
        damageText.Text = myHeroStats.damage.ToString();
        healhText.Text = myHeroStats.hpMax.ToString();
        speedText.Text = myHeroStats.movement.ToString();
        // The displayed range is attackRange times 3, truncated; 2.5 shows as 7.
        rangeText.Text = ((int)(myHeroStats.attackRange*3f)).ToString();
        
        //Initialize Skills
        skillName[0].Text = myHeroStats.heroStrings.SkillsDescriptions[0].SkillName;
        // Each of the four skill slots takes the name and description at its index, so
        // SkillsDescriptions, the three skill arrays and UV_SKILL_ICONS all need four entries.
        skillDescription[0].Text = myHeroStats.heroStrings.SkillsDescriptions[0].SkillDescription;
        // Each slot takes the same pixel rectangle from UV_SKILL_ICONS, so what changes per hero
        // is only the icons material.
        skillIcon[0].SetMaterial(myHeroStats.heroIconsMaterial);
        skillIcon[0].SetPixelDimensions(new Vector2(Constants.UV_SKILL_ICONS[0].width,
            Constants.UV_SKILL_ICONS[0].height));
        skillIcon[0].SetLowerLeftPixel(new Vector2(Constants.UV_SKILL_ICONS[0].x,
            Constants.UV_SKILL_ICONS[0].y));
        
        skillName[1].Text = myHeroStats.heroStrings.SkillsDescriptions[1].SkillName;
        skillDescription[1].Text = myHeroStats.heroStrings.SkillsDescriptions[1].SkillDescription;
        skillIcon[1].SetMaterial(myHeroStats.heroIconsMaterial);
        skillIcon[1].SetPixelDimensions(new Vector2(Constants.UV_SKILL_ICONS[1].width,
            Constants.UV_SKILL_ICONS[1].height));
        skillIcon[1].SetLowerLeftPixel(new Vector2(Constants.UV_SKILL_ICONS[1].x,
            Constants.UV_SKILL_ICONS[1].y));
        
        skillName[2].Text = myHeroStats.heroStrings.SkillsDescriptions[2].SkillName;
        skillDescription[2].Text = myHeroStats.heroStrings.SkillsDescriptions[2].SkillDescription;
        skillIcon[2].SetMaterial(myHeroStats.heroIconsMaterial);
        skillIcon[2].SetPixelDimensions(new Vector2(Constants.UV_SKILL_ICONS[2].width,
            Constants.UV_SKILL_ICONS[2].height));
        skillIcon[2].SetLowerLeftPixel(new Vector2(Constants.UV_SKILL_ICONS[2].x,
            Constants.UV_SKILL_ICONS[2].y));
        
        skillName[3].Text = myHeroStats.heroStrings.SkillsDescriptions[3].SkillName;
        skillDescription[3].Text = myHeroStats.heroStrings.SkillsDescriptions[3].SkillDescription;
        skillIcon[3].SetMaterial(myHeroStats.heroIconsMaterial);
        skillIcon[3].SetPixelDimensions(new Vector2(Constants.UV_SKILL_ICONS[3].width,
            Constants.UV_SKILL_ICONS[3].height));
        skillIcon[3].SetLowerLeftPixel(new Vector2(Constants.UV_SKILL_ICONS[3].x,
            Constants.UV_SKILL_ICONS[3].y));

        // Each bar maps a stat to a fraction with a fixed offset and span: damage 7 gives 0 and 14
        // gives 1, health 70 gives 0 and 120 gives 1, and range uses the truncated displayed
        // value, so 7 gives 0.6.
        armorBar.Value = myHeroStats.armor / 4f;
        damageBar.Value = (myHeroStats.damage - 7f) / 7f;
        healthBar.Value = (myHeroStats.hpMax - 70f) / 50f;
        speedBar.Value = (myHeroStats.movement - 75f) / 55f;
        rangeBar.Value = ((int)(myHeroStats.attackRange*3f) - 2.5f)/ 7.5f;
        
        
        // An owned hero, either playable or with a saved flag of 1, has its buy button moved to z
        // -2000. Otherwise the button comes to -1 with the crystal price when crystals is above 0,
        // or else the gold price, and the matching icon is shown.
        if (heroStats.playable || Profile.instance.RestoreInt(heroStats.sName + SaveKey.HERO_UNLOCKED) == 1)
        {
            buyBtn.localPosition = new Vector3(buyBtn.localPosition.x, buyBtn.localPosition.y, -2000);
        }
        else
        {
            if (heroStats.crystals > 0)
            {
                buyBtn.localPosition = new Vector3(buyBtn.localPosition.x, buyBtn.localPosition.y, -1);
                priceBtnText.Text = string.Format("{0}", heroStats.crystals);
                goldIcon.localPosition = new Vector3(goldIcon.localPosition.x, goldIcon.localPosition.y, -2000);
                crystalIcon.localPosition = new Vector3(crystalIcon.localPosition.x, crystalIcon.localPosition.y, -1);
            }
            else
            {
                buyBtn.localPosition = new Vector3(buyBtn.localPosition.x, buyBtn.localPosition.y, -1);
                priceBtnText.Text = string.Format("{0}", heroStats.gold);
                goldIcon.localPosition = new Vector3(goldIcon.localPosition.x, goldIcon.localPosition.y, -1);
                crystalIcon.localPosition = new Vector3(crystalIcon.localPosition.x, crystalIcon.localPosition.y, -2000);
            }
        }

        // Moves the popup to z -160; Dismiss moves it back to -2000.
        myTransform.position = new Vector3(0,0,-160);   
    }

    /// <summary>
    /// A crystal price above 0 takes precedence, as in BringIn. ChargeCurrency gets false for
    /// crystals and true for gold. When the charge fails, only a not-enough message is shown and
    /// nothing is saved.
    /// </summary>
    public void BuyHero()
    {
        if (myHeroStats.crystals > 0)
        {
            if (Profile.instance.ChargeCurrency(false, myHeroStats.crystals, true, "purchase_" + myHeroStats.sName))
            {
                priceBtnText.Text = string.Empty;
                buyBtn.localPosition = new Vector3(buyBtn.localPosition.x, buyBtn.localPosition.y, -2000);
                // Writes the same save key the HeroStats unlocked getter reads.
                Profile.instance.Save(myHeroStats.sName + SaveKey.HERO_UNLOCKED, 1, true);
                // mySingleHeroStats and its card must be set, so BringIn has to be called with
                // both heroes.
                mySingleHeroStats.card.buttonState.SetBoughtHero(true);

                if (Constants.MULTIPLAYER_ON)
                {
                    myHeroStats.myIconTemplate.BoughtHero(myHeroStats.myIconTemplateIndex);
                }

                // Re-reads the crystal balance after the charge so the label shows the new amount.
                crystalText.Text = Profile.instance.RestoreInt("_crystals").ToString();

                if (Constants.MULTIPLAYER_ON)
                    multiplayerSetupMatch.UpdateGold();
            }
            else
            {
                PopUpManager.instance.ShowMessage(Strings.CRYSTALS_NOTENOUGH);
            }
        }
        else
        {
            // Gold path; it follows the same steps as the crystal branch but refreshes the gold
            // label at the end.
            if (Profile.instance.ChargeCurrency(true, myHeroStats.gold, true, "purchase_" + myHeroStats.sName))
            {
                priceBtnText.Text = string.Empty;
                buyBtn.localPosition = new Vector3(buyBtn.localPosition.x, buyBtn.localPosition.y, -2000);
                if (Constants.MULTIPLAYER_ON)
                    multiplayerSetupMatch.UpdateGold();
                Profile.instance.Save(myHeroStats.sName + SaveKey.HERO_UNLOCKED, 1, true);
                mySingleHeroStats.card.buttonState.SetBoughtHero(true);

                if (Constants.MULTIPLAYER_ON)
                {
                    myHeroStats.myIconTemplate.BoughtHero(myHeroStats.myIconTemplateIndex);
                }

                goldText.Text = Profile.instance.RestoreInt("_gold").ToString();
            }
            else
            {
                PopUpManager.instance.ShowMessage(Strings.GOLD_NOTENOUGH);
            }
        }
    }

    public void WatchVideo()
    {
    }

    /// <summary>
    /// The renderer's material is cleared before the copy is destroyed, so the renderer keeps no
    /// reference to it; the next BringIn makes a new copy.
    /// </summary>
    public void Dismiss()
    {
        heroImage.GetComponent<Renderer>().material = null;
        DestroyImmediate(heroSkinsMaterial);
        myTransform.position = new Vector3(0, 0, -2000);
    }

    /// <summary>
    /// Stores the skin in tmpSkinAtt for BuySkin to use. The index must be valid for skinAttList,
    /// and SkinRegion picks the cell for heroImage.
    /// </summary>
    private void SwitchSkin(int index)
    {
        tmpSkinAtt = myHeroStats.skinAttList[index];
        
        heroImage.Setup(1, 1, myHeroStats.SkinRegion(index),
            new Vector2(myHeroStats.skinWidht, myHeroStats.skinHeight));
        
        // Free or unlocked skins show no price, and their buy button is moved to z -2000.
        if (tmpSkinAtt.isFree || tmpSkinAtt.unlocked)
        {
            skinPrice.Text = string.Empty;
            skinBuyBtn.localPosition = new Vector3(skinBuyBtn.localPosition.x, skinBuyBtn.localPosition.y, -2000);
        }
        else
        {
            // The character appended after the price differs between gold and crystal skins.
            if (tmpSkinAtt.isGold)
            {
                skinPrice.Text = tmpSkinAtt.price + " #";
            }
            else
            {
                skinPrice.Text = tmpSkinAtt.price + " @";
            }

            skinBuyBtn.localPosition = new Vector3(skinBuyBtn.localPosition.x, skinBuyBtn.localPosition.y, -1);
        }
    }
    
    /// <summary>
    /// While the hero itself is not owned, the skin cannot be bought. Instead a confirmation popup
    /// offers the hero's price, with a ConfirmationAction naming this object and BuyHero.
    /// </summary>
    private void BuySkin()
    {
        if (!myHeroStats.playable && Profile.instance.RestoreInt(myHeroStats.sName + SaveKey.HERO_UNLOCKED) != 1)
        {
            if (myHeroStats.crystals > 0)
            {
                PopUpManager.instance.ShowConfirmationPurchasePopUp(myHeroStats.crystals, false,
                    new ConfirmationAction(gameObject, "BuyHero", string.Empty,
                        Strings.MULTIPLAYER_SKIN_HERO_NOT_AVAIBLE));
            }
            else
            {
                PopUpManager.instance.ShowConfirmationPurchasePopUp(myHeroStats.gold, true,
                    new ConfirmationAction(gameObject, "BuyHero", string.Empty,
                        Strings.MULTIPLAYER_SKIN_HERO_NOT_AVAIBLE));
            }
        }
        else
        {
            // Charges the skin last shown by SwitchSkin in its own currency, passing its skinID
            // where BuyHero passes a purchase label.
            if (Profile.instance.ChargeCurrency(tmpSkinAtt.isGold, tmpSkinAtt.price, true, tmpSkinAtt.skinID))
            {
                // Marks the skin unlocked so SwitchSkin hides its price on the next visit.
                tmpSkinAtt.unlocked = true;

                if (Constants.MULTIPLAYER_ON)
                {
                    multiplayerSetupMatch.UpdateGold();
                }

                skinPrice.Text = string.Empty;
                skinBuyBtn.localPosition = new Vector3(skinBuyBtn.localPosition.x, skinBuyBtn.localPosition.y, -2000);

                if (tmpSkinAtt.isGold)
                {
                    goldText.Text = Profile.instance.RestoreInt("_gold").ToString();
                }
                else
                {
                    crystalText.Text = Profile.instance.RestoreInt("_crystals").ToString();
                }
            }
            else
            {
                // The message names the currency the skin is priced in.
                PopUpManager.instance.ShowMessage(tmpSkinAtt.isGold ? Strings.GOLD_NOTENOUGH : Strings.CRYSTALS_NOTENOUGH);
            }
        }
    }

    /// <summary>
    /// Wraps past the last skin back to 0; with 3 skins, index 2 goes to 0. numberOfSkins must not
    /// exceed the length of skinAttList.
    /// </summary>
    void RightArrow()
    {
        curIndexSkin += 1;
        if (curIndexSkin >= myHeroStats.numberOfSkins)
        {
            curIndexSkin = 0;
        }

        SwitchSkin(curIndexSkin);
    }

    /// <summary>
    /// Wraps below 0 to the last skin; with 3 skins, index 0 goes to 2.
    /// </summary>
    void LeftArrow()
    {
        curIndexSkin -= 1;
        if (curIndexSkin < 0)
        {
            curIndexSkin = myHeroStats.numberOfSkins - 1;
        }

        SwitchSkin(curIndexSkin);
    }

    /// <summary>
    /// Skin last shown by SwitchSkin; BuySkin acts on it.
    /// </summary>
    private SkinTemplate tmpSkinAtt;
}
