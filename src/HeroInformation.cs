using UnityEngine;

/// <summary>
/// Hero unlocks granted by store purchases. They write the keys the hero selection reads
/// (sName + SaveKey.HERO_UNLOCKED, SaveKey.UNLOCKED_IAP_ALL_HEROES) and refresh the hero list.
/// </summary>
public static class HeroInformation
{
    /// <summary>
    /// Unlocks every hero. A subscription (subscription true) is checked at each start, so only a
    /// one-time purchase is saved as UNLOCKED_IAP_ALL_HEROES.
    /// </summary>
    public static void AllHeroesUnlockedStatic(bool subscription)
    {
        if (!subscription)
            Profile.instance.Save(SaveKey.UNLOCKED_IAP_ALL_HEROES, 1, true);

        if (HeroSelectionTemplate.allHeroes != null)
        {
            for (int i = 0; i < HeroSelectionTemplate.allHeroes.Count; i++)
            {
                Unlock(HeroSelectionTemplate.allHeroes[i]);
            }
        }

        NGCharacterSelectionUI selectionUI = Object.FindObjectOfType<NGCharacterSelectionUI>();
        if (selectionUI != null)
            selectionUI.OnAllHeroesUnlocked();
    }

    /// <summary>
    /// Unlocks the hero with this AutoID.
    /// </summary>
    public static void UnlockHeroIAPStatic(int autoId)
    {
        HeroStats hero = HeroSelectionTemplate.allHeroes != null ? HeroSelectionTemplate.GetHeroStats((byte)autoId) : null;
        if (hero == null)
        {
            Debug.LogWarning("[HeroInformation] no hero with AutoID " + autoId + " to unlock");
            return;
        }

        Unlock(hero);
        if (hero.nguiIcon != null)
            hero.nguiIcon.UpdateIcon();
    }

    private static void Unlock(HeroStats hero)
    {
        Profile.instance.Save(hero.sName + SaveKey.HERO_UNLOCKED, 1, true);
        hero.unlocked = true;
        hero.playable = true;
        if (hero.card != null)
            hero.card.SetUnlocked();
    }
}
