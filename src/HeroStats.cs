/*
 * Holds one hero's base stats, per-level increments, prices and skins, and tracks whether the hero
 * is unlocked and what its next level costs. IncreaseStats raises the level by one, capped at 30
 * through isMaxLevel, and adds each increment. It then sets either the card cost from the
 * HeroesCardsAmount database or, without the card system, an XP threshold. The unlocked getter
 * caches its first result in m_unlocked; the setter saves the flag through Profile and refreshes
 * cardsNextLevel. FillSkinTemplateList must run before lockedSkinsCount or GetSkin, since both
 * read only skinAttList.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

using Melmera.Game;

public class HeroStats : MonoBehaviour
{
    public string sName;
    public string displayName;

    public int hpMax;
    public int hpMaxIncreasePerLevel;
    public int hpCurrent;

    public float xpCurrent;
    public float xpNextLevel;

    /// <summary>
    /// Exponent of the XP curve that IncreaseStats uses when the card system is off.
    /// </summary>
    public float xpPowerPerLevel = 1.6f;

    /// <summary>
    /// Card and gold cost of the next level; the unlocked setter and IncreaseStats set it, and
    /// cardsNextLevelAmount and cardsNextLevelGold read it.
    /// </summary>
    [HideInInspector]
    public HeroesCardsAmount.CardsAmount cardsNextLevel;

    public float abilityRegeneration;
    public float abilityRegenerationIncreasePerLevel;

    public float damage;
    public float damageIncreasePerLevel;

    public float movement;
    public float movementIncreasePerLevel;

    public float armor;
    public float armorIncreasePerLevel;

    public float attackRange;
    public float viewRange;
    public float chaseRange;
    public float attackRangeIncreasePerLevel;

    public int levelCurrent;

    public bool isFree;
    public bool playable;

    [HideInInspector]
    public bool freeTomorrow = false;

    public int unlockedAtLevel;

    public int crystals;
    public int gold;
    public int premiumGold;
    public int crystalLevelUp;

    public int skillPoints;

    public Rect iconSmall;

    public bool alreadySelected;

    public HeroSelectionTemplate card;

    [HideInInspector]
    public NGHeroSelectionIcon nguiIcon;

    public int AutoID;

    public Material heroIconsMaterial;
    public Material heroSkinsMaterial;

    public HeroStrings heroStrings;
    public List<SkinTemplate> skinAttList = new List<SkinTemplate>();

    public bool comingSoon;

    public bool isNew;

    public bool staging;

    public MultiplayerHeroIconTemplate myIconTemplate;

    public MultiplayerPurchaseTemplate cardHeroMultiplayerTemplate;

    public int myIconTemplateIndex;

    public GameObject skinList;

    public int numberOfSkins;

    public bool trial;

    public int trialRemaining;

    /// <summary>
    /// Fixed pixel size of one skin cell; SkinRegion multiplies a cell's column and row by these.
    /// </summary>
    public int skinWidht
    {
        get
        {
            return 133;
        }
    }

    public int skinHeight
    {
        get
        {
            return 256;
        }
    }

    /// <summary>
    /// Counts entries of skinAttList that are neither free nor unlocked; an empty list gives 0.
    /// </summary>
    public byte lockedSkinsCount
    {
        get
        {
            byte lockedCount = 0;
            for (byte i = 0, size = (byte) skinAttList.Count; i < size; i++)
            {
                SkinTemplate skinAtt = skinAttList[i];
                if (!skinAtt.isFree && !skinAtt.unlocked)
                {
                    lockedCount++;
                }
            }

            return lockedCount;
        }
    }

    /// <summary>
    /// Matches on each skin's intIndex rather than its list position and returns the first match,
    /// or null when none matches.
    /// </summary>
    public SkinTemplate GetSkin(int index)
    {
        for (byte i = 0, size = (byte) skinAttList.Count; i < size; i++)
        {
            if (skinAttList[i].intIndex == index)
            {
                return skinAttList[i];
            }
        }

        return null;
    }
    
    /// <summary>
    /// Level 30 is the cap; IncreaseStats returns at once at or above it.
    /// </summary>
    public bool isMaxLevel
    {
        get
        {
            return this.levelCurrent >= 30;
        }
    }
    
    /// <summary>
    /// Starts from the database entry for level 0 and replaces only its card count when
    /// Constants.heroPrices has an unlockCardsAmount for this AutoID; the gold amount stays that of
    /// level 0. For example, a configured amount of 50 gives cards = 50.
    /// </summary>
    public HeroesCardsAmount.CardsAmount unlockCardsAmount
    {
        get
        {
            var heroCardsDb = GameDataManager.GetDataBase<HeroesCardsAmount>();
            var unlockCardsAmount = heroCardsDb.GetCardsAmount(0);
            if (Constants.heroPrices.ContainsKey(this.AutoID))
            {
                var priceConfig = Constants.heroPrices[this.AutoID];
                if (priceConfig.unlockCardsAmount != null)
                {
                    priceConfig = Constants.heroPrices[this.AutoID];
                    unlockCardsAmount.cards = (ushort) priceConfig.unlockCardsAmount;
                }
            }

            return unlockCardsAmount;
        }
    }

    /// <summary>
    /// Null until the unlocked getter first runs; after that the getter returns this value.
    /// </summary>
    private bool? m_unlocked;
    public bool unlocked
    {
        get
        {
            // True when the hero is free, VIP is active, it is the default character, or its saved
            // flag is 1. Once cached, later changes to these are seen only after the setter
            // assigns a new value.
            return (this.m_unlocked ?? (this.m_unlocked = this.isFree || VipWeekPassPopup.isVipActive || this.AutoID == Constants.defaultCharacterId || Profile.instance.RestoreInt(this.sName + SaveKey.HERO_UNLOCKED) == 1)).Value;
        }
        set
        {
            // A free hero, or any hero while VIP is active, ignores both locking and unlocking, so
            // neither the cache nor the save changes.
            if (this.isFree || VipWeekPassPopup.isVipActive)
                return;

            if (Melmera.DebugU.enabled)
                Debug.Log((value ? "Unlocking" : "Locking") + " Hero:" + this.sName);

            if (Constants.CARDS_SYSTEM)
            {
                var heroCardsDb = GameDataManager.GetDataBase<HeroesCardsAmount>();
                // Runs before m_unlocked is assigned, so the new state is taken from value.
                // A hero going from locked to unlocked gets its level-up card amount.
                this.cardsNextLevel = !value || this.isMaxLevel ? unlockCardsAmount : heroCardsDb.GetCardsAmount((byte) this.levelCurrent);
            }

            // Saved under sName plus HERO_UNLOCKED, the same key the getter and HeroStatsPopUp
            // read.
            Profile.instance.Save(this.sName + SaveKey.HERO_UNLOCKED, value ? 1 : 0, true);
            this.m_unlocked = value;
        }
    }

    /// <summary>
    /// Number of this hero's cards held in the profile, looked up by AutoID; 0 when there is no
    /// entry.
    /// </summary>
    public short cardsCurrent
    {
        get
        {
            Profile.CardInventory.CardStats cardStats = Profile.instance.GetCard((ushort)this.AutoID);
            return cardStats != null ? cardStats.quantity : (short)0;
        }
    }

    /// <summary>
    /// In the FAST version a locked hero needs the fixed HERO_UNLOCK_CARD_AMOUNT instead of
    /// cardsNextLevel.cards.
    /// </summary>
    public ushort cardsNextLevelAmount
    {
        get
        {
            return (!this.unlocked && Constants.VERSION == Constants.VERSIONS.FAST) ? (ushort) Constants.HERO_UNLOCK_CARD_AMOUNT : this.cardsNextLevel.cards;
        }
    }

    /// <summary>
    /// FAST halves the gold and rounds up, so 75 gold becomes 38.
    /// </summary>
    public uint cardsNextLevelGold
    {
        get
        {
            return (uint)Mathf.CeilToInt((float) this.cardsNextLevel.gold * (Constants.VERSION == Constants.VERSIONS.FAST ? 0.5f : 1f));
        }
    }

    /// <summary>
    /// Rebuilds skinAttList from every SkinTemplate under skinList, inactive ones included, and
    /// points each skin back at this hero; the list stays empty when skinList is null.
    /// </summary>
    public void FillSkinTemplateList()
    {
        skinAttList.Clear();

        if (skinList != null)
        {
            SkinTemplate[] skinAttTemplates = skinList.GetComponentsInChildren<SkinTemplate>(true);

            foreach (SkinTemplate skinAtt in skinAttTemplates)
            {
                skinAtt.myHeroStats = this;
                skinAttList.Add(skinAtt);
            }
        }
    }
    
    public void IncreaseStats()
    {
        if (isMaxLevel) return;
        
        this.levelCurrent++;
        this.skillPoints++;

        this.hpMax += this.hpMaxIncreasePerLevel;

        this.abilityRegeneration += this.abilityRegenerationIncreasePerLevel;

        this.damage += this.damageIncreasePerLevel;

        this.movement += this.movementIncreasePerLevel;

        this.armor += this.armorIncreasePerLevel;

        this.attackRange += this.attackRangeIncreasePerLevel;

        // hpCurrent rises by the same amount as hpMax, so the damage already taken is unchanged.
        this.hpCurrent += hpMaxIncreasePerLevel;

        if (Constants.CARDS_SYSTEM)
        {
            var heroCardsDb = GameDataManager.GetDataBase<HeroesCardsAmount>();
            // Reads unlocked after the level has risen. A locked hero, or one that has just
            // reached the cap, gets the unlock amount; any other hero gets the database entry for
            // its new level.
            this.cardsNextLevel = !this.unlocked || this.isMaxLevel ? unlockCardsAmount : heroCardsDb.GetCardsAmount((byte) this.levelCurrent);
        }
        else
        {
            // Example at level 2 with power 1.6: 2^1.6 ≈ 3.03, times 100 over 10 ≈ 30.3, rounded
            // to 30, times 10 gives 300, so thresholds are multiples of 10.
            var nextLevel = Mathf.Pow(levelCurrent, xpPowerPerLevel) * 100f / 10f;
           this.xpNextLevel = Convert.ToInt32(nextLevel) * 10;
        }
    }

    /// <summary>
    /// Indices 0 to 5 fill a grid of 3 columns and 2 rows, so index 4 gives (133, 256); any other
    /// index falls back to (0, 0).
    /// </summary>
    public Vector2 SkinRegion(int index)
    {
        switch (index)
        {
            case 0:
                return new Vector2(0 * this.skinWidht, 0 * this.skinHeight);
            case 1:
                return new Vector2(1 * this.skinWidht, 0 * this.skinHeight);
            case 2:
                return new Vector2(2 * this.skinWidht, 0 * this.skinHeight);
            case 3:
                return new Vector2(0 * this.skinWidht, 1 * this.skinHeight);
            case 4:
                return new Vector2(1 * this.skinWidht, 1 * this.skinHeight);
            case 5:
                return new Vector2(2 * this.skinWidht, 1 * this.skinHeight);
            default:
                return new Vector2(0 * this.skinWidht, 0 * this.skinHeight);
        }
    }
}
