using UnityEngine;

/// <summary>
/// One frame of the multiplayer hero picker, holding up to four hero icons (slots 0 to 3). A slot
/// marked unavailable is a hero a teammate already picked; locked heroes show a lock until bought.
/// </summary>
public class MultiplayerHeroIconTemplate : MonoBehaviour
{
    public GameObject[] slots = new GameObject[4];
    public SimpleSprite[] icons = new SimpleSprite[4];
    public GameObject[] unavailableMarks = new GameObject[4];
    public GameObject[] lockMarks = new GameObject[4];
    public GameObject[] freeMarks = new GameObject[4];

    HeroStats[] heroes = new HeroStats[4];
    bool[] unavailable = new bool[4];

    public void SetTemplate(HeroStats hero, HeroStats singlePlayerHero, int index)
    {
        heroes[index] = hero;
        hero.myIconTemplate = this;
        hero.myIconTemplateIndex = index;

        if (icons[index] != null && singlePlayerHero != null)
        {
            icons[index].SetMaterial(singlePlayerHero.heroIconsMaterial);
            icons[index].SetPixelDimensions(new Vector2(Constants.UV_HERO_ICON.width, Constants.UV_HERO_ICON.height));
            icons[index].SetLowerLeftPixel(new Vector2(Constants.UV_HERO_ICON.x, Constants.UV_HERO_ICON.y));
        }

        SetMark(lockMarks, index, !hero.playable && Profile.instance.RestoreInt(hero.sName + SaveKey.HERO_UNLOCKED) != 1);
        SetMark(freeMarks, index, false);
        SetHeroAvailable(index);
    }

    /// <summary>
    /// Invoked once the frame is filled: slots that got no hero are hidden.
    /// </summary>
    void SetIcons()
    {
        for (int i = 0; i < slots.Length; i++)
        {
            if (heroes[i] == null && slots[i] != null)
            {
                slots[i].SetActive(false);
            }
        }
    }

    public void DestroyFrame(int index)
    {
        heroes[index] = null;
        if (slots[index] != null)
        {
            Destroy(slots[index]);
            slots[index] = null;
        }
    }

    /// <summary>
    /// True when the hero of the slot is already picked by a teammate.
    /// </summary>
    public bool CheckHeroPickup(int index)
    {
        return unavailable[index];
    }

    void PickHero0() { PickHero(0); }
    void PickHero1() { PickHero(1); }
    void PickHero2() { PickHero(2); }
    void PickHero3() { PickHero(3); }

    /// <summary>
    /// A tap on a slot picks its hero, unless a teammate already has it.
    /// </summary>
    void PickHero(int index)
    {
        if (heroes[index] == null || CheckHeroPickup(index))
            return;
        GameObject.Find("MultiplayerSetupMatch").GetComponent<MultiplayerSetupMatch>().SelectHero(heroes[index]);
    }

    public void SetHeroAvailable(int index)
    {
        unavailable[index] = false;
        SetMark(unavailableMarks, index, false);
    }

    public void SetHeroUnavailable(int index)
    {
        unavailable[index] = true;
        SetMark(unavailableMarks, index, true);
    }

    public void SetAllHeroAvailable()
    {
        for (int i = 0; i < unavailable.Length; i++)
        {
            SetHeroAvailable(i);
        }
    }

    public void SetFreeHero(int index)
    {
        SetMark(freeMarks, index, true);
        SetMark(lockMarks, index, false);
    }

    public void BoughtHero(int index)
    {
        SetMark(lockMarks, index, false);
    }

    void SetMark(GameObject[] marks, int index, bool active)
    {
        if (marks != null && index < marks.Length && marks[index] != null)
        {
            marks[index].SetActive(active);
        }
    }
}
