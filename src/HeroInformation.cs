using UnityEngine;

/// <summary>
/// The menu's hero list (IAPReferences.heroScrollList): one card per hero, whose SetTemplate fills
/// HeroSelectionTemplate.allHeroes. Hero unlocks granted by store purchases write the keys the hero
/// selection reads (sName + SaveKey.HERO_UNLOCKED, SaveKey.UNLOCKED_IAP_ALL_HEROES) and refresh it.
/// </summary>
public class HeroInformation : MonoBehaviour
{
    public HeroStats[] heroes;
    public GameObject template;

    void Awake()
    {
        UIScrollList list = GetComponent<UIScrollList>();
        for (int i = 0; i < heroes.Length; i++)
            list.CreateItem(template).gameObject.GetComponent<HeroSelectionTemplate>().SetTemplate(heroes[i], i, false, heroes[i].isNew);
    }

    void AllHeroesUnlocked(bool subs)
    {
        AllHeroesUnlockedStatic(subs);
    }

    void UnlockHeroIAP(int autoId)
    {
        UnlockHeroIAPStatic(autoId);
    }

    void PillbugUnlocked()
    {
        UnlockHeroIAPStatic((int)SaveKey.HEROES_ID.PILLBUG);
    }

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
