/*
 * Runs one hero card on a selection screen. SetTemplate copies a source HeroStats into a new
 * HeroStats component on the card, applies saved progress and the unlock, trial and free-rotation
 * rules, then fills the card's text, bars, badges and buttons. The static members form a registry
 * that every set-up card adds its copy to and removes it from on destroy. The static lookups read
 * that registry, so their answers depend on which cards have already run SetTemplate. The level-up
 * and video buttons call back into this card by method name, so SetTemplate must run before either
 * button is pressed.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Melmera;
using Melmera.Game;

public class HeroSelectionTemplate : MonoBehaviour
{
	public EZGUIProgressBar movementBar;
	public EZGUIProgressBar armorBar;
	public EZGUIProgressBar hpBar;
    public EZGUIProgressBar damageBar;
    public EZGUIProgressBar rangeBar;

	/// <summary>
	/// Found in SetTemplate from the "SetUpMatchManager" object; LevelUpCharacter uses it for the
	/// click sound, account level, gold refresh and the not-enough-crystals popup.
	/// </summary>
	private SetUpMatch setupMatchGO;
    /// <summary>
    /// Looked up only when Constants.MULTIPLAYER_ON is set, and null otherwise.
    /// </summary>
    private MultiplayerSetupMatch multiplayerSetupMatch;

    public SpriteText heroName;
	public SpriteText heroLevel;
	public SpriteText heroHP;
	public SpriteText heroMovement;
    public SpriteText heroDamage;
    public SpriteText heroArmor;
    public SpriteText heroRange;
    
    public SimpleSprite heroIcon;

    public GUIButtonState buttonState;
	public Transform gold;
	public Transform crystal;
	public SpriteText price;
	
	public Transform levelUpHeroButton;

    private EZGUIButton levelUpHeroBtn;

	public SpriteText levelUpPrice;
	public SpriteText levelUpText;

	public EZGUIButton locked;
	public Transform featured;
	
	/// <summary>
	/// SetTemplate replaces each slot with a new SkillTemplate. Slot j also reads the j-th skill
	/// description and UV_SKILL_ICONS[j], so both must have at least as many entries as this array.
	/// </summary>
	public SkillTemplate [] skillsDesc = new SkillTemplate[4];

	/// <summary>
	/// The card's own copy, added as a component in SetTemplate and null before that; GetStats
	/// returns it.
	/// </summary>
	private HeroStats myHeroStats;

	private Transform lockedTransform;

	/// <summary>
	/// Shared by all cards: holds the copies of heroes that are not coming soon, in the order their
	/// cards ran SetTemplate.
	/// </summary>
	public static List<HeroStats> allHeroes = new List<HeroStats>();

    /// <summary>
    /// Slots 0, 1 and 2 take the copies whose sName is "Ravager", "Crusader" and "Soultaker"; a
    /// slot stays null if no such card has been set up.
    /// </summary>
    public static HeroStats[] allHeroesFixed = new HeroStats[3];

    public GameObject popUpManager;

    /// <summary>
    /// True only while the saved trial-offer flag is 1 and under 24 hours have passed since the
    /// saved trial time.
    /// </summary>
    private bool trialOffer = false;

    public Transform trialTransform;
    public Transform detailsTransform;

    public SpriteText trialDescription;

    private System.TimeSpan trialTime;

    public Transform videoButton;

    public SpriteText videoText;

    private EZGUIButton videoHeroBtn;

    private Analytics _analytics;
    /// <summary>
    /// Looks up the "Analytics" object again on each access; if none is found it returns the last
    /// cached component, which is null if one was never found.
    /// </summary>
    private Analytics analytics {
        get {
            if (GameObject.Find("Analytics") != null)
                _analytics = GameObject.Find("Analytics").GetComponent<Analytics>();
            return _analytics;
        }
    }

    public SpriteText featuredText;

	public HeroStats GetStats(){
		return myHeroStats;
	}

    /// <summary>
    /// Three saved slots under "lastHeroSelected0" to "lastHeroSelected2", with -1 meaning none.
    /// The getter always returns three entries. The setter writes one key per index and skips
    /// negative entries, so a -1 leaves the old saved value in place.
    /// </summary>
    public static sbyte[] lastSelected
    {
        get {
            sbyte[] result = {
                (sbyte)PlayerPrefs.GetInt("lastHeroSelected0", -1),
                (sbyte)PlayerPrefs.GetInt("lastHeroSelected1", -1),
                (sbyte)PlayerPrefs.GetInt("lastHeroSelected2", -1)
            };

            return result;
        }
        set {
            for (byte i = 0, iLen = (byte)value.Length; i < iLen; i++)
            {
                if (value[i] >= 0) PlayerPrefs.SetInt("lastHeroSelected" + i, value[i]);
            }
        }
    }

    /// <summary>
    /// Scans the registry for the highest levelCurrent. It skips heroes that are not playable, and
    /// heroes already picked in NGSetupMatch's selection UI while that UI is on screen. Ties keep
    /// the first hero found, and the result is null if every hero is skipped.
    /// </summary>
    public static HeroStats GetHighestLevelHero()
    {
        HeroStats result = null;
        HeroStats HS;
        for (int i = 0, iLen = allHeroes.Count; i < iLen; i++)
        {
            HS = allHeroes[i];
            if (!HS.playable || 
                (Singleton<NGSetupMatch>.instance != null && 
                Singleton<NGSetupMatch>.instance.charSelectionUI.inScreen && 
                Singleton<NGSetupMatch>.instance.charSelectionUI.selectedHeroAutoID.Contains(HS.AutoID)))
            {
                continue;
            }

            if (result == null || result.levelCurrent < HS.levelCurrent) result = HS;
        }

        return result;
    }

    /// <summary>
    /// - Returns the amount of unlocked heroes
    /// </summary>
    public static byte unlockHeroesCount
    {
        // Probes AutoIDs 0, 1, 2 and so on through GetHeroStats, stopping at the first ID with no
        // registered hero. With AutoIDs 0, 1 and 3 registered, it stops at 2 and counts only 0 and
        // 1.
        get {
            byte count = 0;
            byte id = 0;
            HeroStats HS = GetHeroStats(id);
            while (HS != null)
            {
                if (HS.unlocked) count++;
                HS = GetHeroStats(++id);
            }

            return count;
        }
    }

    /// <summary>
    /// Awake creates the shared list if it is missing.
    /// </summary>
    void Awake(){

        if (allHeroes == null)
            allHeroes = new List<HeroStats>();

        if (Constants.MULTIPLAYER_ON) {
            // When multiplayer is on, an object named "MultiplayerSetupMatch" must exist in the
            // scene, or this lookup throws.
            multiplayerSetupMatch = GameObject.Find("MultiplayerSetupMatch").GetComponent<MultiplayerSetupMatch>();
        }

    }
	
	/// <summary>
	/// Builds the card for heroStats. isFeatured and isNew choose which badge and details panel are
	/// shown. The method also writes display name, strings, unlock state, skins and card back into
	/// the source heroStats.
	/// </summary>
	public void SetTemplate(HeroStats heroStats, int index, bool isFeatured, bool isNew){
		
		levelUpText.Text = Strings.MENU_LEVELUP;

		// AddComponent adds a fresh HeroStats on every call, so calling SetTemplate twice leaves
		// two components on the card.
		myHeroStats = gameObject.AddComponent<HeroStats>();

        myHeroStats.sName = heroStats.sName;
        myHeroStats.levelCurrent = heroStats.levelCurrent;
        myHeroStats.hpCurrent = heroStats.hpCurrent;
        myHeroStats.hpMax = heroStats.hpMax;
        myHeroStats.hpMaxIncreasePerLevel = heroStats.hpMaxIncreasePerLevel;
        myHeroStats.xpCurrent = Profile.instance.RestoreInt(myHeroStats.sName + SaveKey.HERO_CURRENT_EXPERIENCE);
        myHeroStats.damage = heroStats.damage;
        myHeroStats.damageIncreasePerLevel = heroStats.damageIncreasePerLevel;
        myHeroStats.movement = heroStats.movement;
        myHeroStats.movementIncreasePerLevel = heroStats.movementIncreasePerLevel;
		// The copy's range is three times the source range. The range text and rangeBar both use
		// this scaled value.
		myHeroStats.attackRange = heroStats.attackRange*3;
        myHeroStats.attackRangeIncreasePerLevel = heroStats.attackRangeIncreasePerLevel;
        myHeroStats.armor = heroStats.armor;
        myHeroStats.armorIncreasePerLevel = heroStats.armorIncreasePerLevel;
        myHeroStats.gold = heroStats.gold;
        myHeroStats.premiumGold = heroStats.premiumGold;
        myHeroStats.crystals = heroStats.crystals;
        myHeroStats.isFree = heroStats.isFree;
        myHeroStats.playable = heroStats.playable;
        myHeroStats.unlockedAtLevel = heroStats.unlockedAtLevel;
        myHeroStats.card = heroStats.card;
        myHeroStats.iconSmall = heroStats.iconSmall;
        myHeroStats.AutoID = heroStats.AutoID;

        // A configured unlock level keyed by the byte AutoID replaces the one copied from the
        // source.
        if (Constants.levelUnlockHeroConfig != null && Constants.levelUnlockHeroConfig.value.ContainsKey((byte)myHeroStats.AutoID)) {
            myHeroStats.unlockedAtLevel = Constants.levelUnlockHeroConfig.value[(byte)myHeroStats.AutoID];
        }

        // CARD SYSTEM
        if (Constants.CARDS_SYSTEM) {
            HeroesCardsAmount cardsAmount = GameDataManager.GetDataBase<HeroesCardsAmount>();
            // A locked or max-level hero shows the cards needed to unlock it. Otherwise the card
            // needs the amount the HeroesCardsAmount table gives for its current level.
            myHeroStats.cardsNextLevel = (myHeroStats.unlocked == false || myHeroStats.isMaxLevel)
                                       ? myHeroStats.unlockCardsAmount 
                                       : cardsAmount.GetCardsAmount((byte)myHeroStats.levelCurrent);
        }
        else
        {
            // Example: level 2 with a power of 2 gives 4 * 100 / 10 = 40, rounded to 40, then
            // times 10, so xpNextLevel is 400.
            float levelformula = Mathf.Pow(myHeroStats.levelCurrent,myHeroStats.xpPowerPerLevel) * 100 / 10;
            myHeroStats.xpNextLevel = Convert.ToInt32(levelformula) * 10;
            myHeroStats.xpPowerPerLevel = heroStats.xpPowerPerLevel;
        }

        // The trial start is kept as a DateTime binary value in a string. The default "0" decodes
        // to year 1, so a missing time always counts as expired.
        if (Profile.instance.RestoreInt(myHeroStats.sName +"_trialOffer") == 1){

            DateTime currentTime;
            currentTime = System.DateTime.Now;

            string trialDateType = "_trialOfferTime"+myHeroStats.sName;
            long temp = Convert.ToInt64(PlayerPrefs.GetString(trialDateType, "0"));
            DateTime oldDate = DateTime.FromBinary(temp);

            TimeSpan difference = currentTime.Subtract(oldDate);

            print("Difference: " + difference);

            trialTime = new TimeSpan(24,0,0);

            // The check is strictly greater than 24 hours, so exactly 24 hours still counts as
            // active. The flag is saved again either way.
            if (difference > trialTime){
                Profile.instance.Save(myHeroStats.sName +"_trialOffer",0,true);
                trialOffer = false;
            }else{
                Profile.instance.Save(myHeroStats.sName +"_trialOffer",1,true);
                trialOffer = true;
            }
        }

		myHeroStats.comingSoon = heroStats.comingSoon;
        myHeroStats.skinList = heroStats.skinList;
		myHeroStats.numberOfSkins = heroStats.numberOfSkins;
		myHeroStats.FillSkinTemplateList();
        myHeroStats.heroSkinsMaterial = heroStats.heroSkinsMaterial;
        myHeroStats.heroIconsMaterial = heroStats.heroIconsMaterial;

		// Both copies start as "unknown" with a default HeroStrings. They take the first
		// HERO_STRINGS entry whose HeroID equals sName.
		heroStats.displayName = "unknown";
		myHeroStats.displayName = "unknown";
		heroStats.heroStrings = new HeroStrings(heroStats.sName);
		myHeroStats.heroStrings = new HeroStrings(heroStats.sName);
		for (int i=0; i<Strings.HERO_STRINGS.Length;i++) {
			if(myHeroStats.sName.Equals(Strings.HERO_STRINGS[i].HeroID)==true){
				heroStats.displayName = Strings.HERO_STRINGS[i].HeroName;
				myHeroStats.displayName = Strings.HERO_STRINGS[i].HeroName;
				heroStats.heroStrings = Strings.HERO_STRINGS[i];
				myHeroStats.heroStrings = Strings.HERO_STRINGS[i];
				break;
			}
		}

		// A locked hero with unlockedAtLevel >= 0 unlocks once the saved main objective of map
		// unlockedAtLevel - 1 is 1. Both the source and the copy are set and saved, and the
		// achievement check runs. An already unlocked hero gets the achievement check too.
		if(!myHeroStats.unlocked){
			if(myHeroStats.unlockedAtLevel >= 0){
				bool stageCompleted = (Profile.instance.RestoreInt(SaveKey.MAP_PREFIX + (myHeroStats.unlockedAtLevel - 1) + SaveKey.MAP_MAIN_OBJECTIVE) == 1);	//	Check if previous stage's main objective is completed
				if(stageCompleted){
					myHeroStats.unlocked = heroStats.unlocked = true;
					Profile.instance.Save(SaveKey.GAMEFLOW_STAGE_HERO_UNLOCKED,myHeroStats.AutoID,false);
					Profile.instance.Save(myHeroStats.sName + SaveKey.HERO_UNLOCKED,1,true);

					CheckAchievement();

				}
			}
		}else{
			CheckAchievement();
		}

        //The second bit carries information of the free of tomorrow. 
        //The firs bit carries information of the active free
        byte check = CheckFree((byte)myHeroStats.AutoID);
        // A hero is playable if it is unlocked or free today; bit 2 only flags that it is free
        // tomorrow.
        myHeroStats.playable = myHeroStats.unlocked || (check & 1) == 1;
        myHeroStats.freeTomorrow = (check & 2) == 2;

        // If profile was upgraded
        int indexLevel = Profile.instance.RestoreInt(myHeroStats.sName + SaveKey.HERO_CURRENT_LEVEL);
        // The assignment sets levelCurrent to 1 first, so lvUp is the saved level minus 1. A saved
        // level of 5 runs IncreaseStats 4 times, and a saved level of 0 or 1 runs it none.
        int lvUp = indexLevel - (myHeroStats.levelCurrent = 1);
        if (indexLevel > myHeroStats.levelCurrent)
        {
            for (int i = 0; i < lvUp; i++) myHeroStats.IncreaseStats();
        }

        // An object named "SetUpMatchManager" must exist in the scene, or this lookup throws.
        setupMatchGO = GameObject.Find("SetUpMatchManager").GetComponent<SetUpMatch>();

		gameObject.SetActive(true);
        heroIcon.SetMaterial(myHeroStats.heroSkinsMaterial);

        heroIcon.SetPixelDimensions(Constants.UV_HERO_CARD_DIMENSIONS);
        heroIcon.SetLowerLeftPixel(Constants.UV_HERO_CARD_PIXELS);

		heroName.Text = myHeroStats.displayName;
		heroHP.Text = "" + myHeroStats.hpMax;
        heroMovement.Text = ((int)myHeroStats.movement).ToString();
        heroDamage.Text = ((int)myHeroStats.damage).ToString();
        heroArmor.Text = ((int)myHeroStats.armor).ToString();
        heroRange.Text = ((int)myHeroStats.attackRange).ToString();

        // Each bar maps a stat range onto 0 to 1: movement 75 to 160, armor 0 to 22, damage 7 to
        // 52, scaled range 2.5 to 12, HP 70 to 510. For example, 290 HP gives (290 - 70) / 440 =
        // 0.5.
        movementBar.Value = (myHeroStats.movement - 75f) / 85f;
        armorBar.Value = myHeroStats.armor / 22f;
        damageBar.Value = (myHeroStats.damage - 7f) / 45f;
        rangeBar.Value = (myHeroStats.attackRange - 2.5f) / 9.5f;
        hpBar.Value = (myHeroStats.hpMax - 70f) / 440f;

		price.Text = string.Empty;
        // Price is round((xpNextLevel / 100) / ((level / 5 + 1) * 0.8)) * 5. With xpNextLevel 400
        // at level 2: 4 / 1.12 ≈ 3.57, which rounds to 4, so the price is 20.
        myHeroStats.crystalLevelUp = (int)Math.Round((myHeroStats.xpNextLevel / 100f) / ((myHeroStats.levelCurrent / 5f + 1) * 0.8f), 0) * 5;
        heroLevel.Text = string.Empty;

        // The card hides parts by moving them to z -3000 and shows them at z 0. A non-featured
        // card shows either the details panel or the trial panel with the "-30%" badge text.
        if (!isFeatured)
        {
            if (!trialOffer)
            {
                trialTransform.localPosition = new Vector3(trialTransform.localPosition.x, trialTransform.localPosition.y, (float)(-3000));
                detailsTransform.localPosition = new Vector3(detailsTransform.localPosition.x, detailsTransform.localPosition.y, (float)(0));
                featured.localPosition = new Vector3(featured.localPosition.x, featured.localPosition.y, (float)(-3000));
            }
            else
            {
                trialTransform.localPosition = new Vector3(trialTransform.localPosition.x, trialTransform.localPosition.y, (float)(0));
                trialDescription.Text = Strings.TRIAL_OFFER_DESCRIPTION;
                detailsTransform.localPosition = new Vector3(detailsTransform.localPosition.x, detailsTransform.localPosition.y, (float)(-3000));
                featuredText.pixelPerfect = false;
                featuredText.characterSize = 10.0f;
                featuredText.Text = "-30%";
            }
        }else{
            if (!trialOffer)
            {
                trialTransform.localPosition = new Vector3(detailsTransform.localPosition.x, detailsTransform.localPosition.y, (float)(-3000));
            }
            featuredText.Text = Strings.MENU_FEATURED;
        }

        // A new hero shows the featured badge at z -10 with the HERO_NEW text, replacing any text
        // set above.
        if (isNew)
        {
			featured.localPosition = new Vector3(featured.localPosition.x, featured.localPosition.y, (float)(-10));
            featuredText.pixelPerfect = false;
            featuredText.characterSize = 10.0f;
            featuredText.Text = Strings.HERO_NEW;
        }

        lockedTransform = ((EZGUIButton)locked).gameObject.transform;

        if (myHeroStats.playable)
            SetPlayable();

		// A saved "_trial" value above 0 also makes the copy playable. This runs before the
		// level-up check below, which reads playable.
		if (Profile.instance.RestoreInt (myHeroStats.sName + "_trial") > 0) {
			SetPlayable();
		}

        // The level-up button is hidden in the full version, for heroes that are not playable, and
        // at level 30 or higher. Level 30 is also the cap in LevelUpCharacter.
        if (Constants.VERSION == Constants.VERSIONS.FULL ||
            !myHeroStats.playable ||
            myHeroStats.levelCurrent >= 30)
        {
            // Hide the level up button
            levelUpHeroButton.localPosition = new Vector3(levelUpHeroButton.localPosition.x, levelUpHeroButton.localPosition.y, (float)(-3000));
            levelUpPrice.Text = string.Empty;
            levelUpText.Text = string.Empty;
        }

		// Coming-soon heroes have their gold and crystal icons pushed back and the price cleared.
		if (myHeroStats.comingSoon) {

			crystal.localPosition = new Vector3(crystal.localPosition.x, crystal.localPosition.y, (float)(-2000));
			gold.localPosition = new Vector3(gold.localPosition.x, gold.localPosition.y, (float)(-2000));
            price.Text = string.Empty;

        }

        // In the trial and free versions the button uses gold only when the hero has a gold price;
        // in the full version it always does.
        if (Constants.VERSION == Constants.VERSIONS.TRIAL || Constants.VERSION == Constants.VERSIONS.FREE)
        {
            if (myHeroStats.gold > 0)
            {
                buttonState.isGold = true;
            }
        }
        else if(Constants.VERSION == Constants.VERSIONS.FULL)
        {
            buttonState.isGold = true;
        }
		
        // The buttons invoke these methods by name on this script, which is how the private
        // LevelUpCharacter gets called.
        levelUpHeroBtn = levelUpHeroButton.GetComponent<EZGUIButton>();

        levelUpHeroBtn.methodToInvoke = "LevelUpCharacter";
        levelUpHeroBtn.scriptWithMethodToInvoke = this;

        videoHeroBtn = videoButton.GetComponent<EZGUIButton>();
        videoHeroBtn.methodToInvoke = "PlayHeroVideo";
        videoHeroBtn.scriptWithMethodToInvoke = this;

        // Heroes with these three names have their video button and its text hidden.
        if (myHeroStats.sName == "Electric Demon" || myHeroStats.sName == "Giant" || myHeroStats.sName == "Barbarian")
        {   
            videoButton.localPosition = new Vector3(videoButton.localPosition.x,videoButton.localPosition.y,(float)(-3000));
            videoText.transform.localPosition = new Vector3(videoText.transform.localPosition.x, videoText.transform.localPosition.y, (float)(-3000));
        }

        // Coming-soon heroes get no skill data and are never added to the registry.
        if (!myHeroStats.comingSoon) {
			
			for(int j = 0; j < skillsDesc.Length; j++){
				skillsDesc[j] = new SkillTemplate();
                
                // Each skill's level comes from the profile under sName + HERO_SKILL_LEVEL_PREFIX
                // + the skill index.
                skillsDesc[j].sLevel = Profile.instance.RestoreInt(myHeroStats.sName + SaveKey.HERO_SKILL_LEVEL_PREFIX + j);
				skillsDesc[j].sName = myHeroStats.heroStrings.SkillsDescriptions[j].SkillName;
				
				int lvl = skillsDesc[j].sLevel;
				if(lvl>0)
					lvl--;
				
				skillsDesc[j].sDescription = myHeroStats.heroStrings.SkillsDescriptions[j].SkillDescription+"\n";
				// Stat values are read at skill level minus 1, clamped to 0. Level 3 reads index
				// 2, and levels 0 and 1 both read index 0.
				int lvlStat = skillsDesc[j].sLevel -1;
				if(lvlStat <0)
					lvlStat=0;
				foreach(SkillStatsStrings skillStat in myHeroStats.heroStrings.SkillsDescriptions[j].SkillStats){
					skillsDesc[j].sDescription += "\n"+skillStat.SkillStatName+": "+skillStat.SkillStatValues[lvlStat];
				}
				
				skillsDesc[j].sPicture = Constants.UV_SKILL_ICONS[j];
			}

            // OnDestroy removes this entry again when the card is destroyed.
            allHeroes.Add(myHeroStats);
			
			if(myHeroStats.sName=="Ravager"){
                allHeroesFixed[0] = myHeroStats;
			}
			else if(myHeroStats.sName=="Crusader"){
                allHeroesFixed[1] = myHeroStats;
			}
			else if(myHeroStats.sName=="Soultaker"){
                allHeroesFixed[2] = myHeroStats;
			}

		}
        	
		// Both the copy and the source point back to this card.
		myHeroStats.card = this;

		heroStats.FillSkinTemplateList ();
		heroStats.card = myHeroStats.card;

        if (Constants.MULTIPLAYER_ON) {
            // The multiplayer setup receives both the source stats and the card's copy.
            multiplayerSetupMatch.AddHeroStatsToList(heroStats, myHeroStats);
        }

        if (DebugU.enabled)
        {
            Debug.Log("HERO " + myHeroStats.sName + " p:" + myHeroStats.playable + " u:" + myHeroStats.unlocked);
        }
	}

    /// <summary>
    /// Opens the video link chosen by sName through Application.OpenURL. A name with no case leaves
    /// the link empty, and nothing opens.
    /// </summary>
    public void PlayHeroVideo()
    {
        string url = string.Empty;

        switch (myHeroStats.sName)
        {
            case "Ravager" :
                url = "https://www.youtube.com/watch?v=RVr80iZiT5s";
                break;
            case "Soultaker":
                url = "https://www.youtube.com/watch?v=_cm-AshJVh4";
                break;
            case "Crusader":
                url = "https://www.youtube.com/watch?v=H0OlkuzXzVM";
                break;
            case "Shade Countess":
                url = "http://www.youtube.com/watch?v=di553l-J0Jk";
                break;
            case "Red Storm":
                url = "http://www.youtube.com/watch?v=LpVLNjvQBQE";
                break;
            case "Pill Bug":
                url = "http://www.youtube.com/watch?v=AXyQgrqXPVs";
                break;
            case "Sand Queen":
                url = "http://www.youtube.com/watch?v=hPMYXZZAOQI";
                break;
            case "Sunbird":
                url = "http://www.youtube.com/watch?v=3MUabCdfmE4";
                break;
            case "Ghost Emperor":
                url = "http://www.youtube.com/watch?v=FmthpzOAInU";
                break;
            case "Mind-Eater":
                url = "http://www.youtube.com/watch?v=EYQKbSfv3ws";
                break;
            case "Eletric Demon":
                url = "https://www.youtube.com/watch?v=yvlCHxv23iI";
                break;
        }

        if (!string.IsNullOrEmpty(url)) {
            Application.OpenURL(url);
        }
    }
	
	/// <summary>
	/// Sets playable only on the card's copy, not on the source HeroStats.
	/// </summary>
	public void SetPlayable(){
		
		myHeroStats.playable = true;
	}
	
	/// <summary>
	/// Sets unlocked only on the card's copy, not on the source HeroStats.
	/// </summary>
	public void SetUnlocked(){
		
		myHeroStats.unlocked = true;
	}
	
	/// <summary>
	/// Called by the level-up button. It does nothing at level 30 or higher. A hero on trial gets a
	/// popup instead, and PopUpManager is found lazily if it is not assigned. Otherwise it charges
	/// crystalLevelUp through Profile. On success it logs analytics, raises and saves the level,
	/// refreshes the texts and bars, updates account level and gold, and recomputes the price. If
	/// the charge fails, the not-enough-crystals popup is shown.
	/// </summary>
	private void LevelUpCharacter(){

        if (myHeroStats.levelCurrent >= 30) return;

		if (Profile.instance.RestoreInt (myHeroStats.sName + "_trial") > 0) {

			if(popUpManager == null){
				popUpManager = GameObject.Find("PopUpManager");
			}
			
			popUpManager.SendMessage ("ShowMessage", Strings.TRIAL_HERO_NOT_OWNED);

			return;

		}

        setupMatchGO.PlayClickSound();

        if (Profile.instance.ChargeCurrency(false, myHeroStats.crystalLevelUp, true, "upgrade_" + myHeroStats.sName))
        {
            analytics.ClearData();
            analytics.AddData(SaveKey.FLURRY_HERO_UPGRADE, heroName.Text);
            analytics.SendData(SaveKey.FLURRY_PURCHASE);

            myHeroStats.IncreaseStats();

            Profile.instance.Save(myHeroStats.sName + SaveKey.HERO_CURRENT_LEVEL, myHeroStats.levelCurrent, true);

            heroLevel.Text = Strings.HUD_LV + myHeroStats.levelCurrent;
            heroHP.Text = "" + myHeroStats.hpMax;
            heroMovement.Text = ((int)myHeroStats.movement).ToString();
            heroDamage.Text = ((int)myHeroStats.damage).ToString();
            heroArmor.Text = ((int)myHeroStats.armor).ToString();
            heroRange.Text = ((int)myHeroStats.attackRange).ToString();

            movementBar.Value = (myHeroStats.movement - 75f) / 85f;
            armorBar.Value = myHeroStats.armor / 22f;
            damageBar.Value = (myHeroStats.damage - 7f) / 45f;
            rangeBar.Value = (myHeroStats.attackRange - 2.5f) / 9.5f;
            hpBar.Value = (myHeroStats.hpMax - 70f) / 440f;


            // Account level follows the highest hero level reached, and quick match is re-checked
            // whenever it rises.
            if (myHeroStats.levelCurrent > this.setupMatchGO.accountLevel)
            {
                this.setupMatchGO.accountLevel = myHeroStats.levelCurrent;
                this.setupMatchGO.CheckEnableQuickMatch();
            }

            this.setupMatchGO.UpdateGold();
            // Same price formula as in SetTemplate, now using the new level.
            myHeroStats.crystalLevelUp = (int)System.Math.Round((myHeroStats.xpNextLevel / 100f) / ((myHeroStats.levelCurrent / 5f + 1) * 0.8f), 0) * 5;
            levelUpPrice.Text = myHeroStats.crystalLevelUp.ToString ();

            // Reaching level 30 hides the button right after this purchase.
            if (myHeroStats.levelCurrent >= 30 || Constants.VERSION == Constants.VERSIONS.FULL)
            {
                levelUpHeroButton.localPosition = new Vector3(levelUpHeroButton.localPosition.x, levelUpHeroButton.localPosition.y, (float)(-3000));
                levelUpPrice.Text = string.Empty;
                levelUpText.Text = string.Empty;
            }

            Profile.instance.Save(SaveKey.HERO_LEVELUP_PURCHASED, 1, false);

        }
        else
        {
            this.setupMatchGO.NotEnoughCrystalsPopUp();
        }
    }

    /// <summary>
    /// Only five hero names have an unlock achievement; any other name, or a card without stats
    /// yet, does nothing.
    /// </summary>
    private void CheckAchievement()
    {
        if (myHeroStats == null) return;
        switch (this.myHeroStats.sName)
        {
            case "Sunbird":
                GameCenter.instance.CheckAchievement(
                    new GameCenterAchievementData("ACHIEVEMENT_ID_UNLOCK_SUNBIRD",
                                                  SaveKey.ACHIEVEMENT_UNLOCK_SUNBIRD,
                                                  1f, 1f,
                                                  Strings.ACHIEVEMENT_UNLOCK_SUNBIRD,
                                                  false));
                break;
            case "Red Storm":
                GameCenter.instance.CheckAchievement(
                    new GameCenterAchievementData("ACHIEVEMENT_ID_UNLOCK_REDSTORM",
                                                  SaveKey.ACHIEVEMENT_UNLOCK_REDSTORM,
                                                  1f, 1f,
                                                  Strings.ACHIEVEMENT_UNLOCK_REDSTORM,
                                                  false));
                break;
            case "Pill Bug":
                GameCenter.instance.CheckAchievement(
                    new GameCenterAchievementData("ACHIEVEMENT_ID_UNLOCK_PILLBUG",
                                                  SaveKey.ACHIEVEMENT_UNLOCK_PILLBUG,
                                                  1f, 1f,
                                                  Strings.ACHIEVEMENT_UNLOCK_PILLBUG,
                                                  false));
                break;
            case "Ghost Emperor":
                GameCenter.instance.CheckAchievement(
                    new GameCenterAchievementData("ACHIEVEMENT_ID_UNLOCK_GHOSTEMPEROR",
                                                  SaveKey.ACHIEVEMENT_UNLOCK_GHOSTEMPEROR,
                                                  1f, 1f,
                                                  Strings.ACHIEVEMENT_UNLOCK_GHOSTEMPEROR,
                                                  false));
                break;
            case "Shade Countess":
                GameCenter.instance.CheckAchievement(
                    new GameCenterAchievementData("ACHIEVEMENT_ID_UNLOCK_SHADECOUNTESS",
                                                  SaveKey.ACHIEVEMENT_UNLOCK_SHADECOUNTESS,
                                                  1f, 1f,
                                                  Strings.ACHIEVEMENT_UNLOCK_SHADECOUNTESS,
                                                  false));
                break;
        }
    }

    /// <summary>
    /// This removes this card's hero from the shared static hero list when the card is destroyed.
    /// Awake builds a new empty list for the cards that follow if the list is missing.
    /// </summary>
    void OnDestroy() {
        if (allHeroes != null) {
            allHeroes.Remove(myHeroStats);
        }
    }

    /// <summary>
    /// One row per weekday, indexed by DayOfWeek with Sunday as 0. A row can name several heroes
    /// that take turns by week of the month.
    /// </summary>
    private static byte[][] m_freeHeroesON = new byte[][]
    {
        // SUNDAY
        new byte[] {
            (byte)SaveKey.HEROES_ID.SHADECOUNTESS,
            (byte)SaveKey.HEROES_ID.PILLBUG
        },
        // MONDAY
        new byte[] {
            (byte)SaveKey.HEROES_ID.PHANTASMA
        },
        // TUESDAY
        new byte[] {
            (byte)SaveKey.HEROES_ID.SOULTAKER
        },
        // WEDNESDAY
        new byte[] {
            (byte)SaveKey.HEROES_ID.ELECTRICDEMON
        },
        // THURSDAY
        new byte[] {
            (byte)SaveKey.HEROES_ID.SUNBIRD,
            (byte)SaveKey.HEROES_ID.REDSTORM
        },
        // FRIDAY
        new byte[] {
            (byte)SaveKey.HEROES_ID.MINDEATER,
            (byte)SaveKey.HEROES_ID.DWARF
        },
        // SATURDAY
        new byte[] {
            (byte)SaveKey.HEROES_ID.SANDQUEEN,
            (byte)SaveKey.HEROES_ID.GHOSTEMPEROR
        }
    };


    /// <summary>
    /// Empty rows, so no hero is ever free when the free-week setting is off.
    /// </summary>
    private static byte[][] m_freeHeroesOFF = new byte[][]
    {
        new byte[] {},
        new byte[] {},
        new byte[] {},
        new byte[] {},
        new byte[] {},
        new byte[] {},
        new byte[] {}
    };

    /// <summary>
    /// Returns an empty list until the clock has synced, and otherwise at most one hero for today
    /// in UTC.
    /// </summary>
    public static List<byte> FreeHeroes()
    {
        List<byte> list = new List<byte>();
        if (DateTimeLogic.instance.synced)
        {
            DateTime now = DateTimeLogic.instance.UtcNow;

            byte[] rest = Constants.USE_FREEWEEK ? m_freeHeroesON[(byte)now.DayOfWeek] : m_freeHeroesOFF[(byte)now.DayOfWeek];

            if (rest.Length > 0)
            {
                // Integer division happens before the float cast, so days 1 to 6 give 0, days 7 to
                // 13 give 1, and so on. On a Thursday the 15th with two entries, 2 % 2 = 0 picks
                // the first entry.
                byte hero = rest[Mathf.FloorToInt((float)(now.Day / 7)) % rest.Length];
                list.Add(hero);
            }
        }

        return list;
    }

    /// <summary>
    /// Same rule as FreeHeroes, applied to the UTC date one day ahead.
    /// </summary>
    public static List<byte> FreeNextHeroes()
    {
        List<byte> list = new List<byte>();
        if (DateTimeLogic.instance.synced)
        {
            DateTime tomorrow = DateTimeLogic.instance.UtcNow.AddDays(1);

            byte[] rest = Constants.USE_FREEWEEK ? m_freeHeroesON[(byte)tomorrow.DayOfWeek] : m_freeHeroesOFF[(byte)tomorrow.DayOfWeek];

            if (rest.Length > 0)
            {
                byte hero = rest[Mathf.FloorToInt((float)(tomorrow.Day / 7)) % rest.Length];
                list.Add(hero);
            }
        }
        return list;
    }

    /// <summary>
    /// Outcomes in binary:
    /// Today   Future
    ///   0        0
    ///   1        0
    ///   0        1
    ///   1        1
    /// </summary>
    /// <param name="autoID">AutoID of the heroes</param>
    /// <returns></returns>
    private byte CheckFree(byte autoID)
    {
        // Bit 1 is set if the hero is free today, and bit 2 if it is free tomorrow; for example,
        // free on both days gives 3.
        byte output = 0;
        // Two bits we can play whit instead of if statements
        output += (byte)(FreeHeroes().Contains(autoID) ? 1 : 0);
        output += (byte)(FreeNextHeroes().Contains(autoID) ? 2 : 0);
        return output;
    }

    /// <summary>
    /// Linear search of the registry that returns the first hero with a matching AutoID, or null if
    /// there is none.
    /// </summary>
    public static HeroStats GetHeroStats(byte autoID)
    {
    for (int i = 0, iLen = allHeroes.Count; i < iLen; i++)
        {
            if (allHeroes[i].AutoID.Equals((int)autoID)) return allHeroes[i];
        }
    return null;
}

    /// <summary>
    /// Counts registered heroes that are not unlocked; heroes without a card in the registry are
    /// not counted.
    /// </summary>
    public static byte GetLockedHeroesCount()
    {
        byte count = 0;
        for (int i = 0, iLen = allHeroes.Count; i < iLen; i++)
        {
            if (!allHeroes[i].unlocked) count++;
        }

        return count;
    }

    /// <summary>
    /// The break only leaves the inner loop, so when several heroes have a skin with this card ID,
    /// the last hero scanned wins. The result is null if nothing matches.
    /// </summary>
    public static SkinTemplate GetHeroSkinByCardID(int id)
    {
        SkinTemplate result = null;
        for (int i = 0, iLen = allHeroes.Count; i < iLen; i++)
        {
            HeroStats HS = allHeroes[i];
            for (int j = 0, jLen = HS.skinAttList.Count; j < jLen; j++)
            {
                if (HS.skinAttList[j].cardID.Equals(id))
                {
                    result = HS.skinAttList[j];
                    break;
                }
            }
        }

        return result;
    }


}
