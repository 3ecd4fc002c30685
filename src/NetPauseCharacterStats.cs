/*
 * Runs the pause-screen panel for the local hero's stats and skills as a single instance. The
 * panel is shown by moving it to y 0 and hidden by moving it to y -2000. ShowCharacterStats sets
 * isOpened before calling the refresh methods, which do nothing while it is false. Hero data comes
 * from NetInputController.instance.heroInfo, and the zero-based selected skill decides which
 * texts, values and level-up controls are drawn. Quitting goes through a confirmation dialog
 * before disconnecting and loading the main menu.
 */
using UnityEngine;

public class NetPauseCharacterStats : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance's Awake; any later copy destroys its own GameObject.
    /// </summary>
    public static NetPauseCharacterStats instance;
    /// <summary>
    /// Gates both refresh methods, so refreshes requested while the panel is hidden are ignored.
    /// </summary>
    public bool isOpened;

    public SpriteText heroName;
    public SimpleSprite heroIcons;
    public Transform heroBorders;
    public Transform[] skillBorders;
    public EZScreenPlacement heroSelectionMark;
    public Transform skillSelectionMark;

    public SpriteText heroLevelCurrent;
    public SpriteText heroLevelCurrentArmor;
    public SpriteText heroLevelCurrentDamage;
    public SpriteText heroLevelCurrentHealth;
    public SpriteText heroLevelCurrentMovement;
    public SpriteText heroLevelCurrentRange;
    public EZGUIProgressBar heroLevelCurrentArmorBar;
    public EZGUIProgressBar heroLevelCurrentDamageBar;
    public EZGUIProgressBar heroLevelCurrentHealthBar;
    public EZGUIProgressBar heroLevelCurrentMovementBar;
    public EZGUIProgressBar heroLevelCurrentRangeBar;
    public SpriteText heroLevelNextArmor;
    public SpriteText heroLevelNextDamage;
    public SpriteText heroLevelNextHealth;
    public SpriteText heroLevelNextMovement;
    public SpriteText heroLevelNextRange;
    public SpriteText btnQuitText;

    public Renderer[] heroNextLevelArrows;

    public SpriteText skillName;
    public SpriteText skillDescription;
    public SimpleSprite[] skillIcons;
    public SpriteText[] skillAttributesNames;
    public SpriteText[] skillLevelCurrentAttributes;
    public SpriteText[] skillLevelNextAttributes;
    public Renderer[] skillNextLevelArrows;
    public EZGUIProgressBar skillLevelBar;
    public SpriteText skillLevelText;
    public EZGUIButton skillLevelUp;
    public SpriteText skillUseSkillPoints;
    public SpriteText skillPointsLeft;

    private int selectedHero;
    /// <summary>
    /// Zero-based index into the hero's skill arrays; SelectSkill converts it from its one-based
    /// argument.
    /// </summary>
    private int selectedSkill;
    private Options options;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }
    void OnDestroy()
    {
        // Only the registered instance clears the field, so a destroyed duplicate leaves the live
        // one in place.
        if (instance == this)
        {
            instance = null;
        }
    }

    void Start()
    {
        // Needs a GameObject named Pause with an Options component in the scene.
        options = GameObject.Find("Pause").GetComponent<Options>();
        btnQuitText.Text = Strings.MENU_MENU;
    }
    public void ShowCharacterStats()
    {
        transform.position = new Vector3(0, 0, 22);
        NetSceneInitializer.instance.HideMessage(true);
        options.HideHUD();
        // Must be set before the refresh calls below, because they return early while the panel is
        // closed.
        isOpened = true;
        RefreshHeroIcons();
        heroSelectionMark.relativeObject = heroBorders;
        RefreshCharacterStatus();
        RefreshSkillIcons();
        RefreshSkillPanel();
    }
    public void ShowGameStats()
    {
        // Moves the panel off screen without clearing isOpened.
        transform.position = new Vector3(0, -2000, 22);
        options.ShowGameStats();
    }
    public void HideCharacterStats()
    {
        options.ShowHUD_Network();
        transform.position = new Vector3(0, -2000, 22);
        isOpened = false;
        // Resume is called only when the game is paused, so hiding the panel without a pause only
        // restores the HUD.
        if (options.paused)
            options.Resume();
    }

    void RefreshHeroIcons()
    {
        // Applies the hero's icon material with the fixed hero-icon rectangle from Constants.
        // RefreshSkillIcons does the same for each slot with UV_SKILL_ICONS[j], which needs an
        // entry for every icon.
        heroIcons.SetMaterial(NetInputController.instance.heroInfo.heroStats.heroIconsMaterial);
        heroIcons.SetPixelDimensions(new Vector2(Constants.UV_HERO_ICON.width, Constants.UV_HERO_ICON.height));
        heroIcons.SetLowerLeftPixel(new Vector2(Constants.UV_HERO_ICON.x, Constants.UV_HERO_ICON.y));
    }

    void RefreshSkillIcons()
    {
        for (int j = 0; j < skillIcons.Length; j++)
        {
            skillIcons[j].SetMaterial(NetInputController.instance.heroInfo.heroStats.heroIconsMaterial);
            skillIcons[j].SetPixelDimensions(new Vector2(Constants.UV_SKILL_ICONS[j].width, Constants.UV_SKILL_ICONS[j].height));
            skillIcons[j].SetLowerLeftPixel(new Vector2(Constants.UV_SKILL_ICONS[j].x, Constants.UV_SKILL_ICONS[j].y));
        }
    }

    void QuitMatch()
    {
        // The dialog is given this GameObject and the method name ConfirmQuit to run on
        // confirmation.
        PopUpManager.instance.ShowConfirmation(new ConfirmationAction(gameObject, "ConfirmQuit", string.Empty, Strings.BACK_TO_MENU));
    }

    void ConfirmQuit()
    {
        // Marks the exit on GameClient, disconnects from the uLink network, then loads the main
        // menu level.
        GameClient.isQuitingMatch = true;
        uLink.Network.Disconnect();
        LoadingManager.instance.SetLoadingLevel("MainMenu_03", false, false, true, false);
    }

    public void RefreshCharacterStatus()
    {
        if (!isOpened)
            return;

        NetAttributesController hero = NetInputController.instance.heroInfo;

        heroName.Text = hero.sName;

        heroLevelCurrent.Text = "Level " + hero.levelCurrent.ToString();
        heroLevelCurrentArmor.Text = hero.armor.ToString();
        heroLevelCurrentDamage.Text = hero.damage.ToString();
        heroLevelCurrentHealth.Text = hero.hpMax.ToString();
        heroLevelCurrentMovement.Text = hero.movement.ToString();
        heroLevelCurrentRange.Text = hero.attackRange.ToString();

        // Each bar maps its stat linearly onto a span between two fixed ends. Movement 117.5 gives
        // (117.5 - 75) / 85 = 0.5, armor 11 gives 11 / 22 = 0.5, and health 290 gives 220 / 440 =
        // 0.5. Nothing clamps the result, so stats beyond the ends give values below 0 or above 1.
        heroLevelCurrentMovementBar.Value = (hero.movement - 75f) / (160f - 75f);
        heroLevelCurrentArmorBar.Value = (hero.armor) / 22f;
        heroLevelCurrentHealthBar.Value = (hero.hpMax - 70f) / (510f - 70f);
        heroLevelCurrentDamageBar.Value = (hero.damage - 7f) / (52f - 7f);
        heroLevelCurrentRangeBar.Value = (hero.attackRange - 2.5f) / (12f-2.5f);

        // Below level 30, the next-level column shows each stat plus its per-level increase; armor
        // 8 with 2 per level shows 10. At level 30 or above, the arrows and next values are
        // blanked.
        if (NetInputController.instance.heroInfo.levelCurrent < 30)
        {
            foreach (var r in heroNextLevelArrows)
            {
                r.enabled = true;
            }

            heroLevelNextArmor.Text = (hero.armor + hero.armorIncreasePerLevel).ToString();
            heroLevelNextDamage.Text = (hero.damage + hero.damageIncreasePerLevel).ToString();
            heroLevelNextHealth.Text = (hero.hpMax + hero.hpMaxIncreasePerLevel).ToString();
            heroLevelNextMovement.Text = (hero.movement + hero.movementIncreasePerLevel).ToString();
            heroLevelNextRange.Text = (hero.attackRange + hero.attackIncreasePerLevel).ToString();
        }
        else
        {
            foreach (var r in heroNextLevelArrows)
            {
                r.enabled = false;
            }
            heroLevelNextArmor.Text = string.Empty;
            heroLevelNextDamage.Text = string.Empty;
            heroLevelNextHealth.Text = string.Empty;
            heroLevelNextMovement.Text = string.Empty;
            heroLevelNextRange.Text = string.Empty;
        }
    }

    public void RefreshSkillPanel()
    {
        if (!isOpened)
            return;

        NetAttributesController hero = NetInputController.instance.heroInfo;
        int heroID = hero.heroStats.AutoID;
        
        // Name and description come from the string table entry for this hero's AutoID and the
        // selected skill.
        skillName.Text = Strings.HERO_STRINGS[heroID].SkillsDescriptions[selectedSkill].SkillName;
        skillDescription.Text = Strings.HERO_STRINGS[heroID].SkillsDescriptions[selectedSkill].SkillDescription;

        // Every row is blanked first so rows left over from a skill with more stats do not stay on
        // screen. The skill's stats must not outnumber the rows.
        for (int i = 0; i < skillAttributesNames.Length; i++)
        {
            skillAttributesNames[i].Text = string.Empty;
            skillLevelCurrentAttributes[i].Text = string.Empty;
            skillLevelNextAttributes[i].Text = string.Empty;
            skillNextLevelArrows[i].enabled = false;
        }

        for (int i = 0; i < Strings.HERO_STRINGS[heroID].SkillsDescriptions[selectedSkill].SkillStats.Length; i++)
        {
            skillAttributesNames[i].Text = Strings.HERO_STRINGS[heroID].SkillsDescriptions[selectedSkill].SkillStats[i].SkillStatName;

            // SkillStatValues is indexed by level minus one, so level 2 shows entry 1; at level 0
            // no current value is shown.
            if (hero.skillController.skillLevels[selectedSkill] > 0)
            {
                skillLevelCurrentAttributes[i].Text = Strings.HERO_STRINGS[heroID].SkillsDescriptions[selectedSkill].SkillStats[i].SkillStatValues[hero.skillController.skillLevels[selectedSkill] - 1];
            }
            else
            {
                skillLevelCurrentAttributes[i].Text = string.Empty;
            }

            // The next value, entry [level], appears only while level is below max minus one. With
            // a max of 4, level 2 shows entry 2, but level 3 shows none.
            if (hero.skillController.skillLevels[selectedSkill] < hero.skillController.maxSkillLevels[selectedSkill] - 1)
            {
                skillLevelNextAttributes[i].Text = Strings.HERO_STRINGS[heroID].SkillsDescriptions[selectedSkill].SkillStats[i].SkillStatValues[hero.skillController.skillLevels[selectedSkill]];
                skillNextLevelArrows[i].enabled = true;
            }
        }

        // The level-up button, its label and the points counter appear only when there are points
        // to spend and the hero level is high enough.
        if (hero.skillPoints > 0)
        {
            // The skill at index 3 needs hero level 5 × (skill level + 1): at skill level 0 that
            // is 5, and at skill level 1 it is 10.
            if (selectedSkill == 3)
            {
                if (hero.levelCurrent >= (5 * (hero.skillController.skillLevels[selectedSkill] + 1)))
                {
                    skillPointsLeft.Text = "SKILL POINTS LEFT: " + hero.skillPoints;
                    skillLevelUp.GetComponent<Renderer>().enabled = true;
                    skillUseSkillPoints.GetComponent<Renderer>().enabled = true;
                    skillPointsLeft.GetComponent<Renderer>().enabled = true;
                }
                else
                {
                    skillLevelUp.GetComponent<Renderer>().enabled = false;
                    skillUseSkillPoints.GetComponent<Renderer>().enabled = false;
                    skillPointsLeft.GetComponent<Renderer>().enabled = false;
                }
            }
            else
            {
                // Other skills need hero level 2 × skill level + 1: at skill level 0 that is 1,
                // and at skill level 2 it is 5.
                if (hero.levelCurrent >= 2 * hero.skillController.skillLevels[selectedSkill] + 1)
                {
                    skillPointsLeft.Text = "SKILL POINTS LEFT: " + hero.skillPoints;
                    skillLevelUp.GetComponent<Renderer>().enabled = true;
                    skillUseSkillPoints.GetComponent<Renderer>().enabled = true;
                    skillPointsLeft.GetComponent<Renderer>().enabled = true;
                }
                else
                {
                    skillLevelUp.GetComponent<Renderer>().enabled = false;
                    skillUseSkillPoints.GetComponent<Renderer>().enabled = false;
                    skillPointsLeft.GetComponent<Renderer>().enabled = false;
                }
            }
        }
        else
        {
            skillLevelUp.GetComponent<Renderer>().enabled = false;
            skillUseSkillPoints.GetComponent<Renderer>().enabled = false;
            skillPointsLeft.GetComponent<Renderer>().enabled = false;
        }

        // The fill is skill level over its maximum, computed as floats; 2 of 4 gives 0.5.
        skillLevelBar.Value = ((float)hero.skillController.skillLevels[selectedSkill]) / ((float)hero.skillController.maxSkillLevels[selectedSkill]);

        skillLevelText.Text = "Level " + hero.skillController.skillLevels[selectedSkill].ToString();
    }

    public void IncreaseSkillLevel()
    {
        // The server levels the skill (the input controller's request, as the HUD's level-up
        // button sends it); the panel is redrawn and the HUD and messages stay hidden.
        NetInputController.instance.IncreaseSkillLevel(selectedSkill + 1);
        RefreshSkillPanel();
        options.HideHUD();
        NetSceneInitializer.instance.HideMessage(true);
    }

    public void SelectHero(int hero)
    {
        selectedHero = hero;

        // Re-anchors the hero mark to the hero border and places it on screen before both panels
        // are redrawn.
        heroSelectionMark.relativeObject = heroBorders;
        heroSelectionMark.PositionOnScreen();
        RefreshCharacterStatus();
        RefreshSkillPanel();
        RefreshSkillIcons();
    }

    public void SelectSkill(int skill)
    {
        selectedSkill = skill - 1;
        // Only the mark's y changes, taken from the chosen skill's border; skill 1 uses
        // skillBorders[0].
        skillSelectionMark.position = new Vector3(skillSelectionMark.position.x, skillBorders[selectedSkill].position.y, skillSelectionMark.position.z);
        RefreshSkillPanel();
    }
}
