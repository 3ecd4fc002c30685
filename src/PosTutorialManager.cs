using UnityEngine;
using Melmera;

/// <summary>
/// Contextual hints for the first matches after the tutorial. Each hint is shown once per match,
/// one at a time, in the same waiting pop-up the tutorial uses, and closes by itself. The hero
/// change step also blocks the shop and the pause screen until the player switches hero.
/// </summary>
public class PosTutorialManager : Singleton<PosTutorialManager>
{
    public float hintDuration = 4f;
    public float lowHealthPercent = 35f;

    [HideInInspector]
    public bool changeHero;

    bool levelUpShown;
    bool skillShown;
    bool towerShown;
    bool changeHeroDone;
    bool isAlone;
    bool showingHint;

    AttributesController PlayerHero()
    {
        if (InputController.instance == null)
            return null;
        return InputController.instance.heroInfo;
    }

    public void OnLevelUp()
    {
        AttributesController hero = PlayerHero();
        if (levelUpShown || hero == null || hero.skillPoints <= 0)
            return;

        if (ShowHint(Strings.PAUSE_USE_SKILL_POINT))
            levelUpShown = true;
    }

    public void OnReceiveDamage(int damage)
    {
        AttributesController hero = PlayerHero();
        if (hero == null || hero.hpCurrent <= 0)
            return;

        // A hero left on little health is the moment to show that another hero can take over.
        if (hero.GetPercentualHP() < lowHealthPercent)
        {
            StartChangeHero();
        }
    }

    public void Alone(bool alone)
    {
        if (alone && !isAlone)
        {
            StartChangeHero();
        }
        isAlone = alone;
    }

    /// <summary>
    /// Called while enemies are near the player's hero: the first time a learned skill is ready,
    /// the player is told to use it.
    /// </summary>
    public void SkillAux()
    {
        AttributesController hero = PlayerHero();
        if (skillShown || changeHero || hero == null || hero.skillController == null)
            return;

        for (int i = 0; i < hero.skillController.skillLevels.Length; i++)
        {
            if (hero.skillController.skillLevels[i] > 0 && hero.GetCanUseSkill(i))
            {
                if (ShowHint(Strings.TUTO_LESSON_SELECTSKILL))
                    skillShown = true;
                return;
            }
        }
    }

    public void TowerTargeted(bool targetingHero)
    {
        if (!targetingHero || towerShown)
            return;

        if (ShowHint(Strings.TUTO_LESSON_TOWER_WARN))
            towerShown = true;
    }

    public void OnShopOpen()
    {
        // The shop covers the screen, so a hint still open is closed with it.
        if (showingHint)
        {
            CancelInvoke("CloseHint");
            CloseHint();
        }
    }

    public void OnHeroChanged()
    {
        if (!changeHero)
            return;

        changeHero = false;
        changeHeroDone = true;

        ShowHint(Strings.TUTO_LESSON_CHANGEHERO_COMPLETED, true);
    }

    void StartChangeHero()
    {
        if (changeHero || changeHeroDone || InputController.instance == null || InputController.instance.myHeroes == null)
            return;

        // The step needs another living hero to switch to.
        bool otherHero = false;
        for (int i = 0; i < InputController.instance.myHeroes.Length; i++)
        {
            AttributesController other = InputController.instance.myHeroes[i];
            if (other != null && !other.isPlayer && other.hpCurrent > 0)
            {
                otherHero = true;
            }
        }
        if (!otherHero)
            return;

        changeHero = true;
    }

    bool ShowHint(string hint)
    {
        return ShowHint(hint, false);
    }

    bool ShowHint(string hint, bool replace)
    {
        if (string.IsNullOrEmpty(hint) || PopUpManager.instance == null)
            return false;
        if (showingHint && !replace)
            return false;

        // Same pop-up size as the tutorial's: 85% of the screen width, doubled on short screens.
        float quotient = Screen.height < 360 ? 2 : 1;
        float width = quotient * Screen.width * 0.85f;
        float vOffSet = Screen.height > 800 ? 10f : 0.5f;

        PopUpManager.instance.WaitingPopUp(hint, width, vOffSet);
        showingHint = true;

        CancelInvoke("CloseHint");
        Invoke("CloseHint", hintDuration);
        return true;
    }

    void CloseHint()
    {
        showingHint = false;
        if (PopUpManager.instance != null)
        {
            PopUpManager.instance.DismissWaiting();
        }
    }
}
