/*
 * Drives the pause panel that shows a selected hero's stats and skills. ShowCharacterStats moves
 * the panel into view, sets Time.timeScale to 0 and hides the HUD through the Options component
 * found on the "Pause" object. It then refreshes the hero icons, the stats and the skill panel;
 * HideCharacterStats moves the panel off-screen and resumes play. SelectHero and SelectSkill
 * change the shared selectedHero and selectedSkill indices and re-run the refresh methods, which
 * read everything from InputController.instance.myHeroes[selectedHero]. Start must run before any
 * Show call, because it looks up the Options component those calls use.
 */
using UnityEngine;

public class PauseCharacterStats : MonoBehaviour
{
    public SpriteText heroName;
    /// <summary>
    /// Indexed in parallel with heroBorders and with InputController.instance.myHeroes.
    /// </summary>
    public SimpleSprite[] heroIcons;
    public Transform[] heroBorders;
    /// <summary>
    /// Indexed by the zero-based selectedSkill.
    /// </summary>
    public Transform[] skillBorders;
    public EZScreenPlacement heroSelectionMark;
    public EZScreenPlacement skillSelectionMark;
    public SpriteText nextLevel;
    public SpriteText btnStatsText;
    public SpriteText btnCharacterText;
    public SpriteText skillCurrentLevelText;
    public SpriteText skillNextLevelText;
    public SpriteText useSkillPointsText;

    public SpriteText heroDescription;
    public SpriteText heroLevelCurrent;
    public SpriteText heroLevelCurrentHealth;
    public SpriteText heroLevelCurrentDamage;
    public SpriteText heroLevelCurrentArmor;
    public SpriteText heroLevelCurrentMovement;
    public SpriteText heroLevelCurrentRange;
    public EZGUIProgressBar heroLevelCurrentArmorBar;
    public EZGUIProgressBar heroLevelCurrentDamageBar;
    public EZGUIProgressBar heroLevelCurrentHealthBar;
    public EZGUIProgressBar heroLevelCurrentMovementBar;
    public EZGUIProgressBar heroLevelCurrentRangeBar;

    public SpriteText heroLevelNextHealth;
    public SpriteText heroLevelNextDamage;
    public SpriteText heroLevelNextArmor;
    public SpriteText heroLevelNextMovement;
    public SpriteText heroLevelNextRange;
    public Renderer[] heroNextLevelArrows;

    public SpriteText skillName;
    public SpriteText skillDescription;

    public SimpleSprite[] skillIcons;

    /// <summary>
    /// These four arrays are indexed in parallel by stat row. They need the same length, and at
    /// least as many rows as any skill has stats.
    /// </summary>
    public SpriteText[] skillAttributesNames;
    public SpriteText[] skillLevelCurrentAttributes;
    public SpriteText[] skillLevelNextAttributes;
    public Renderer[] skillNextLevelArrows;

    public EZGUIProgressBar skillLevelBar;
    public SpriteText skillLevelText;

    public EZGUIButton skillLevelUp;
    public SpriteText skillUseSkillPoints;
    public SpriteText skillPointsLeft;

    /// <summary>
    /// Zero-based index into myHeroes and heroBorders.
    /// </summary>
    int selectedHero = 0;
    /// <summary>
    /// Zero-based; SelectSkill converts the one-based number it receives.
    /// </summary>
    int selectedSkill = 0;
    private Options options;

    public SimpleSprite Background;

    // Use this for initialization
    void Start ()
    {
        // With multiple heroes, the second border shows only when MapInfoLoader.enemyHeroes has
        // more than one entry, and the third only when it has more than two. Otherwise only the
        // first slot is used.
        if (Constants.USE_MULTI_HEROES)
        {
            heroBorders[1].gameObject.SetActive(MapInfoLoader.enemyHeroes.Count >1 );
            heroBorders[2].gameObject.SetActive(MapInfoLoader.enemyHeroes.Count > 2);        
        }       
        else
        {
            heroBorders[1].gameObject.SetActive(false);
            heroBorders[2].gameObject.SetActive(false);    
        }

        // GameObject.Find returns null if no object is named "Pause", and GetComponent then throws
        // here.
        options = GameObject.Find("Pause").GetComponent<Options>();

        for (int i = 0; i < (heroIcons.Length); ++i)
        {
            // Every hero icon uses the same UV rectangle.
            heroIcons[i].SetPixelDimensions(new Vector2(Constants.UV_HERO_ICON.width, Constants.UV_HERO_ICON.height));
            heroIcons[i].SetLowerLeftPixel(new Vector2(Constants.UV_HERO_ICON.x, Constants.UV_HERO_ICON.y));
        }

        for (int i = 0; i < (skillIcons.Length); ++i)
        {
            // Skill icon i takes the i-th rectangle from UV_SKILL_ICONS, so that array needs at
            // least as many entries as skillIcons.
            skillIcons[i].SetPixelDimensions(new Vector2(Constants.UV_SKILL_ICONS[i].width, Constants.UV_SKILL_ICONS[i].height));
            skillIcons[i].SetLowerLeftPixel(new Vector2(Constants.UV_SKILL_ICONS[i].x, Constants.UV_SKILL_ICONS[i].y));
        }
        

        nextLevel.Text = Strings.MULTIPLAYER_NEXT_LEVEL;
        btnStatsText.Text = Strings.PAUSE_STATS;
        btnCharacterText.Text = "[" + Strings.PAUSE_CHARACTERS + "]";
        skillCurrentLevelText.Text = Strings.PAUSE_CURRENT_LEVEL;
        skillNextLevelText.Text = Strings.PAUSE_NEXT_LEVEL;
        useSkillPointsText.Text = Strings.PAUSE_USE_SKILL_POINT;

        //limit skill desc size
        if(Screen.height >= 800)
        {
            // Caps the description's wrap width at the background's on-screen width. For example,
            // a 512 px background at x scale 1.5 gives 768 px. Shorter screens keep the authored
            // width.
            skillDescription.maxWdthInPixels = Background.pixelDimensions.x * Background.transform.localScale.x;
        }
    }

    public void ShowCharacterStats()
    {
        // Brings the panel into view at z 22. ShowGameStats and HideCharacterStats hide it by
        // moving it to y -2000.
        transform.position = new Vector3(0, 0, 22);

        SceneInitializer.instance.HideMessage(true);

        // Pauses gameplay until HideCharacterStats restores the time scale.
        Time.timeScale = 0;
        options.HideHUD();

        RefreshHeroIcons();

        

        // Attaches the selection mark to the current hero's border. Unlike SelectHero, this path
        // does not call PositionOnScreen.
        heroSelectionMark.relativeObject = heroBorders[selectedHero];
        RefreshCharacterStatus();

        RefreshSkillIcons();

        RefreshSkillPanel();
    }

    public void ShowGameStats()
    {
        transform.position = new Vector3(0, -2000, 22);
        options.ShowGameStats();
    }

    public void HideCharacterStats()
    {
        options.ShowHUD();
        transform.position = new Vector3(0, -2000, 22);
        // When Options is in its paused state, its Resume handles unpausing. Otherwise the time
        // scale that ShowCharacterStats set to 0 is put back to 1 directly.
        if (options.paused)
            options.Resume();
        else
            Time.timeScale = 1;
    }

    void RefreshHeroIcons()
    {
        // Loops over the player's heroes, so heroBorders and heroIcons need at least as many
        // entries as myHeroes. Icons under hidden borders keep their previous material.
        for (int i = 0; i < InputController.instance.myHeroes.Length; i++)
        {
            if (heroBorders[i].gameObject.activeSelf)
            {
                // Each icon takes its hero's icon sheet, then the shared hero-icon rectangle
                // within it.
                heroIcons[i].SetMaterial(InputController.instance.myHeroes[i].heroStats.heroIconsMaterial);
                heroIcons[i].SetPixelDimensions(new Vector2(Constants.UV_HERO_ICON.width, Constants.UV_HERO_ICON.height));
                heroIcons[i].SetLowerLeftPixel(new Vector2(Constants.UV_HERO_ICON.x, Constants.UV_HERO_ICON.y));
            }
        }
    }

    void RefreshSkillIcons()
    {
        for (int i = 0; i < (skillIcons.Length); ++i)
        {
            // Every skill icon uses the selected hero's icon sheet, each with its own rectangle
            // from UV_SKILL_ICONS.
            skillIcons[i].SetMaterial(InputController.instance.myHeroes[selectedHero].heroStats.heroIconsMaterial);
            skillIcons[i].SetPixelDimensions(new Vector2(Constants.UV_SKILL_ICONS[i].width, Constants.UV_SKILL_ICONS[i].height));
            skillIcons[i].SetLowerLeftPixel(new Vector2(Constants.UV_SKILL_ICONS[i].x, Constants.UV_SKILL_ICONS[i].y));
        }
    }

    void RefreshCharacterStatus()
    {
        AttributesController unitStats = InputController.instance.myHeroes[selectedHero];
        heroName.Text = unitStats.heroStats.displayName;
        heroDescription.Text = unitStats.heroStats.heroStrings.Description;

        heroLevelCurrent.Text = Strings.MENU_LEVEL + unitStats.levelCurrent.ToString();
        heroLevelCurrentArmor.Text = unitStats.armor.ToString();
        heroLevelCurrentDamage.Text = unitStats.damage.ToString();
        heroLevelCurrentHealth.Text = unitStats.hpMax.ToString();
        heroLevelCurrentMovement.Text = unitStats.movement.ToString();
        heroLevelCurrentRange.Text = unitStats.attackRange.ToString();
        // Each bar maps a stat onto 0..1 by subtracting a floor and dividing by a range: movement
        // 75-160, armor 0-22, health 70-510, damage 7-52 and range 2.5-12. For example, movement
        // 117.5 gives (117.5 - 75) / 85 = 0.5. Stats outside these ranges produce values below 0
        // or above 1.
        heroLevelCurrentMovementBar.Value = (unitStats.movement - 75f) / 85f;
        heroLevelCurrentArmorBar.Value = unitStats.armor / 22f;
        heroLevelCurrentHealthBar.Value = (unitStats.hpMax - 70f) / 440f;
        heroLevelCurrentDamageBar.Value = (unitStats.damage - 7f) / 45f;
        heroLevelCurrentRangeBar.Value = (unitStats.attackRange - 2.5f) / 9.5f;

        // Below level 30, the next-level column shows the current value plus the per-level
        // increase, with arrows; armor 10 with an increase of 2 shows 12. At level 30 or above,
        // the column is blanked and the arrows are hidden.
        if (InputController.instance.myHeroes[selectedHero].levelCurrent < 30)
        {
            foreach (Renderer heroNextLevelArrow in heroNextLevelArrows)
            {
                heroNextLevelArrow.enabled = true;
            }
			heroLevelNextArmor.Text = (unitStats.armor + unitStats.armorIncreasePerLevel).ToString();
			heroLevelNextDamage.Text = (unitStats.damage + unitStats.damageIncreasePerLevel).ToString();
			heroLevelNextHealth.Text = (unitStats.hpMax + unitStats.hpMaxIncreasePerLevel).ToString();
			heroLevelNextMovement.Text = (unitStats.movement + unitStats.movementIncreasePerLevel).ToString();
			heroLevelNextRange.Text = (unitStats.attackRange + unitStats.attackIncreasePerLevel).ToString();
        }
        else
        {
            foreach (Renderer heroNextLevelArrow in heroNextLevelArrows)
            {
                heroNextLevelArrow.enabled = false;
            }
            heroLevelNextArmor.Text = string.Empty;
            heroLevelNextDamage.Text = string.Empty;
            heroLevelNextHealth.Text = string.Empty;
            heroLevelNextMovement.Text = string.Empty;
            heroLevelNextRange.Text = string.Empty;
        }
    }

    void RefreshSkillPanel()
    {
        AttributesController unitStats = InputController.instance.myHeroes[selectedHero];

        int heroID = unitStats.heroStats.AutoID;

        skillName.Text = unitStats.heroStats.heroStrings.SkillsDescriptions[selectedSkill].SkillName;
        skillDescription.Text = unitStats.heroStats.heroStrings.SkillsDescriptions[selectedSkill].SkillDescription;

        // Clears every row first, so rows beyond the selected skill's stat count do not keep
        // values from another skill.
        for (int i = 0; i < skillAttributesNames.Length; i++)
        {
            skillAttributesNames[i].Text = string.Empty;
            skillLevelCurrentAttributes[i].Text = string.Empty;
            skillLevelNextAttributes[i].Text = string.Empty;
            skillNextLevelArrows[i].enabled = false;
        }

        // Fills one row per stat of the selected skill. A skill with more stats than rows would
        // index past the row arrays.
        for (int i = 0; i < unitStats.heroStats.heroStrings.SkillsDescriptions[selectedSkill].SkillStats.Length; i++)
        {           
            skillAttributesNames[i].Text = unitStats.heroStats.heroStrings.SkillsDescriptions[selectedSkill].SkillStats[i].SkillStatName;

            // Skill level 0 means the skill is not learned, so no current value is shown. Level n
            // shows SkillStatValues[n - 1].
            if (unitStats.skillController.skillLevels[selectedSkill] > 0)
            {
                skillLevelCurrentAttributes[i].Text = InputController.instance.myHeroes[selectedHero].heroStats.heroStrings.SkillsDescriptions[selectedSkill].SkillStats[i].SkillStatValues[unitStats.skillController.skillLevels[selectedSkill] - 1];
            }
            else
            {
                skillLevelCurrentAttributes[i].Text = string.Empty;
            }      

            // A next value, SkillStatValues[level], is shown only while the level is below
            // maxSkillLevels - 1. With a max of 4, levels 0-2 show a next value and level 3 does
            // not.
            if (unitStats.skillController.skillLevels[selectedSkill] < unitStats.skillController.maxSkillLevels[selectedSkill]-1)
            {
                skillLevelNextAttributes[i].Text = InputController.instance.myHeroes[selectedHero].heroStats.heroStrings.SkillsDescriptions[selectedSkill].SkillStats[i].SkillStatValues[unitStats.skillController.skillLevels[selectedSkill]];
                
                skillNextLevelArrows[i].enabled = true;
            }
            
        }


		// The level-up controls need at least one skill point plus a hero-level gate that depends
		// on the skill.
		if (unitStats.skillPoints > 0)
		{
			// Skill index 3, chosen as 4 in SelectSkill, needs hero level 5 x (skill level + 1).
			// That means level 5 for the first rank and 10 for the second.
			if (selectedSkill == 3)
			{
				if (unitStats.levelCurrent >= 5*(unitStats.skillController.skillLevels[selectedSkill] + 1))
				{
					skillPointsLeft.Text = Strings.EVENT_FEEDBACK_INCREASE_SKILL_LEVEL.ToUpper() + ": " + unitStats.skillPoints.ToString();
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
			// The other skills need hero level 2 x skill level + 1. That means hero level 1 for
			// the first rank, 3 for the second and 5 for the third.
			if (unitStats.levelCurrent >= 2 * unitStats.skillController.skillLevels[selectedSkill] + 1)
			{
				skillPointsLeft.Text = Strings.EVENT_FEEDBACK_INCREASE_SKILL_LEVEL.ToUpper() + ": " + unitStats.skillPoints.ToString();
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
        // The float cast avoids integer division; level 2 of 4 fills half the bar.
        skillLevelBar.Value = (float)unitStats.skillController.skillLevels[selectedSkill] / unitStats.skillController.maxSkillLevels[selectedSkill];
        skillLevelText.Text = Strings.MENU_LEVEL + unitStats.skillController.skillLevels[selectedSkill].ToString();
    }

    public void IncreaseSkillLevel()
    {
        // SendMessage runs the hero's IncreaseSkillLevel handler before returning, so the refresh
        // that follows reads the new level. DontRequireReceiver keeps the call silent if no
        // component handles it.
        InputController.instance.myHeroes[selectedHero].SendMessage("IncreaseSkillLevel", selectedSkill, SendMessageOptions.DontRequireReceiver);
        RefreshSkillPanel();

        // Keeps the HUD and any scene message hidden after the level-up, matching the state
        // ShowCharacterStats sets.
        options.HideHUD();
        SceneInitializer.instance.HideMessage(true);
    }

    public void SelectHero(int hero)
    {
        selectedHero = hero;
      
        heroSelectionMark.relativeObject = heroBorders[selectedHero];
        // Moves the mark onto the newly assigned border right away.
        heroSelectionMark.PositionOnScreen();

        RefreshCharacterStatus();
        RefreshSkillPanel();
		// Skill icons come from the selected hero's sheet, so they are rebuilt for the new hero.
		RefreshSkillIcons();
    }

    public void SelectSkill(int skill)
    {
        // Buttons pass one-based numbers, so 1 selects index 0.
        selectedSkill = skill-1;
        
        skillSelectionMark.relativeObject = skillBorders[selectedSkill];
        skillSelectionMark.PositionOnScreen();

        RefreshSkillPanel();
    }
}
