/*
 * Drives one card in the arena list: unlock state, labels, splash image and selection. Init must
 * run first: it resolves the unlock threshold, decides the unlock state and saves it in
 * PlayerPrefs, and may make this card SetUpMatch's firstArenaCard. A click selects the card
 * through the static current, which keeps one card selected, and reports the arena to SetUpMatch.
 * SetNew plays the unlock effect once for a card that became unlocked in Init.
 */
using System;
using UnityEngine;
using Melmera;

public class NGArenaCard : MonoBehaviour
{
    /// <summary>
    /// The card currently shown as selected, shared by all cards.
    /// </summary>
    private static NGArenaCard current;
    
    [SerializeField, Header("References")]
    private UISprite m_splash;
    [SerializeField]
    private UILabel[] m_labels;
    [SerializeField]
    private UIButton m_selectButton;
    [SerializeField]
    private UIButton m_infoButton;
    [SerializeField]
    private GameObject m_selected;
    [SerializeField]
    private GameObject m_lock;
    [SerializeField]
    private GameObject m_fxGO;
    [SerializeField]
    private UISprite m_trophySprite;

    private ArenaInfoLoader m_arenaInfo;
    
    public ArenaInfoLoader arenaInfo
    {
        get { return m_arenaInfo; }
    }

    public bool newUnlocked
    {
        get;
        private set;
    }

    public NGArenaCard Init(ArenaInfoLoader arenaInfo)
    {
        // The Constants table overrides the arena's own minTrophies when it has an entry.
        if (Constants.ARENA_UNLOCK_TROPHIES.ContainsKey(arenaInfo.id))
            arenaInfo.minTrophies = Constants.ARENA_UNLOCK_TROPHIES[arenaInfo.id];

        newUnlocked = false;
        
        m_arenaInfo = arenaInfo;
        
        m_selectButton.onClick.Add(new EventDelegate(delegate { OnButtonClick(); }));
        UpdateLabels();
        Selected(false);

        var unlocked = Profile.instance.CheckTrophies(m_arenaInfo.minTrophies);
        // Saved unlock flag, stored under a key like "arena003Unlocked" for id 3.
        var lastUlocked = PlayerPrefs.GetInt("arena" + m_arenaInfo.id.ToString("D3") + "Unlocked", 0)
                          == 1;
        if (!unlocked)
            unlocked = lastUlocked && Profile.instance.CheckTrophies(m_arenaInfo.minTrophies - Constants.ARENA_UNLOCK_DIFF);

        // The first card initialised is taken as it is; later ones replace it only when unlocked
        // and with a higher id.
        if (Singleton<SetUpMatch>.instance.firstArenaCard == null || (Singleton<SetUpMatch>.instance.firstArenaCard.arenaInfo.id < m_arenaInfo.id && unlocked))
            Singleton<SetUpMatch>.instance.firstArenaCard = this;

        m_labels[1].gameObject.SetActive(!unlocked);
        m_trophySprite.gameObject.SetActive(!unlocked);
        // Locked cards show the trophies still needed, e.g. min 400 with 320 trophies gives "+80".
        m_labels[4].text = unlocked ? Strings.MENU_SELECT_MAP : "+" + (m_arenaInfo.minTrophies - Profile.instance.GetTrophies());
        if (!unlocked)
            m_trophySprite.UpdateAnchors();
        m_lock.SetActive(!unlocked);
        m_selectButton.isEnabled = unlocked;

        // Set only when the card is unlocked now but was not saved as unlocked.
        if (!lastUlocked && unlocked)
            newUnlocked = true;
        
        // The state is saved on every Init, so a card that fails both checks is saved as locked.
        PlayerPrefs.SetInt("arena" + m_arenaInfo.id.ToString("D3") + "Unlocked", unlocked ? 1 : 0);

        return this;
    }

    private void OnButtonClick()
    {
        Selected(true);
        
        Singleton<SetUpMatch>.instance.PlayClickSound();
        Singleton<SetUpMatch>.instance.OnSelectMap(m_arenaInfo);
    }

    public void Selected(bool value)
    {
        if (value)
        {
            // Selecting the current card again does nothing; selecting another card first
            // deselects the previous one.
            if (current == this)
                return;
            else if (current != null)
                current.Selected(false);
            
            current = this;
        }
        
        m_selectButton.gameObject.SetActive(!value);
        m_selected.SetActive(value);
    }

    public void SetNew()
    {
        if (!newUnlocked)
            return;

        newUnlocked = false;

        m_fxGO.SetActive(true);
    }

    private void ShowInfo()
    {
        Singleton<SetUpMatch>.instance.PlayClickSound();
        Singleton<UIPopup>.instance.AreanStatsDetails(m_arenaInfo);
    }

    private void UpdateLabels()
    {
        m_labels[0].text = m_arenaInfo.localizedName;
        m_labels[1].text = m_arenaInfo.minTrophies.ToString();
        m_labels[2].text = Strings.MENU_CARD_INFO;
        // Gives text like "3 VS 3\n2 lanes - 4 towers".
        m_labels[3].text = m_arenaInfo.mapInfo.heroesPerTeam + " VS " + m_arenaInfo.mapInfo.heroesPerTeam + "\n" + (m_arenaInfo.lanesCount == 1 ? "1 lane" : "2 lanes") + " - " + m_arenaInfo.towersCount + " towers";
        m_labels[5].text = Strings.MENU_SELECTED;
        var sceneName = m_arenaInfo.mapInfo.sceneName.ToLower();
        var extraName = sceneName.Contains("map1") || sceneName.Contains("map2") ? string.Empty : "_" + sceneName;
        // The name joins lane count, a winter prefix, the lowercased illumination and a scene
        // suffix, e.g. a two-lane winter map in scene "Map5" gives "2_lanes_winter_" +
        // illumination + "_map5_small"; scenes containing map1 or map2 get no suffix.
        m_splash.spriteName = (m_arenaInfo.lanesCount == 1 ? "1_lane_" : "2_lanes_") + (m_arenaInfo.mapInfo.weather == MapInfoLoader.Weather.WINTER ? "winter_" : string.Empty) + m_arenaInfo.mapInfo.illumination.ToString().ToLower() + extraName + "_small";
    }
}
