/*
 * Match setup panel that shows either the arena card list or the campaign stage preview, chosen by
 * isArena before Display(true). Awake builds the arena cards, or a progress bar while fewer than
 * PREMATCH_AMOUNT pre-matches have been played, and wires the stage arrow buttons. In campaign
 * mode Display starts from SetUpMatch.lastMap and runs NewCampainingMapRoutine at most once to
 * reveal firstMap when the two differ. UpdateCampainingUI fills labels, enemy icons, model
 * positions and arrows from m_campainingCurMap, which the arrows step through
 * MapInformation.campaining.
 */
using System;
using System.Collections;
using UnityEngine;
using Melmera;

public class NGArenaSelectionUI : AbsNGUIPanel
{
    private bool m_isArena;

    [SerializeField, Header("References Arena")]
    private GameObject m_arenasContainer;
    [SerializeField]
    private UILabel[] m_labels;
    [SerializeField]
    private UIGrid m_grid;
    [SerializeField]
    private UIScrollView m_scroll;
    [SerializeField]
    private ChestUI m_chestUI;
    [SerializeField]
    private GameObject m_prematch;
    [SerializeField]
    private UIProgressBar m_prematchBar;

    [SerializeField, Header("References Level Based")]
    private GameObject m_levelBasedContainer;
    [SerializeField]
    private UISprite m_splashImage;
    [SerializeField]
    private UILabel[] m_levelBasedLabels;
    [SerializeField]
    private EnemyIcon[] m_icons;
    [SerializeField]
    private UITweener[] m_tweens;
    [SerializeField]
    private GameObject m_fx;
    [SerializeField]
    private GameObject m_blockInput;
    [SerializeField]
    private AudioClip m_clip;
    [SerializeField]
    private UIButton[] m_arrowButtons;

    [SerializeField, Header("Arena XML")]
    private TextAsset m_arenasFile;

    [SerializeField, Header("Prefabs")]
    private GameObject m_arenaCardPrefab;

    /// <summary>
    /// Scroll x after reset and grid cell width, recorded in CreateCards for SnapToIndex.
    /// </summary>
    private float m_firstScrollElementX;
    private float m_scrollElementWidth;

    private MapsAttributesController m_campainingCurMap;

    /// <summary>
    /// m_firstDisplay is set once the current map has been taken from lastMap; m_newShowed limits
    /// the new-stage reveal to one run.
    /// </summary>
    private bool m_firstDisplay;
    private bool m_newShowed;

    public bool isArena
    {
        get { return m_isArena; }
        set { m_isArena = value; }
    }

    public MapsAttributesController campainingCurMap
    {
        get { return m_campainingCurMap; }
    }
    
    private void Awake()
    {
        CreateCards();

        for (byte i = 0, length = (byte)m_arrowButtons.Length; i < length; i++)
        {
            // Copy of the loop variable so each delegate keeps its own index; button 0 steps left.
            var index = i;
            m_arrowButtons[i].gameObject.SetActive(false);
            if (Constants.SELECTABLE_STAGES)
                m_arrowButtons[i].onClick.Add(new EventDelegate(delegate { CampainingArrowButton(index == 0); }));
        }
    }
    
    private void Start()
    {
        // The panel starts hidden.
        Display(false);
    }

    private void CreateCards()
    {
        // Arena cards appear only after PREMATCH_AMOUNT pre-matches; before that, e.g. 2 of 5
        // played shows 3 matches left, "2/5" and a bar value of 0.4.
        if (Profile.instance.prematchCount >= Constants.PREMATCH_AMOUNT)
        {
            m_prematch.SetActive(false);
            m_labels[0].transform.parent.gameObject.SetActive(true);

            foreach (var arenaInfo in MapInformation.arenas.Values)
            {
                // Negative arena ids get no card.
                if (arenaInfo.id >= 0)
                    NGUITools.AddChild(m_grid.gameObject, m_arenaCardPrefab).GetComponent<NGArenaCard>().Init(arenaInfo);
            }

            m_grid.Reposition();
            m_scroll.ResetPosition();
            // Recorded after ResetPosition so SnapToIndex measures from the list's start position.
            m_firstScrollElementX = m_scroll.transform.localPosition.x;
            m_scrollElementWidth = m_grid.cellWidth;

            // Relies on the cards' Init calls above having set firstArenaCard.
            SnapToIndex(Singleton<SetUpMatch>.instance.firstArenaCard.arenaInfo.id);
        }
        else
        {
            m_prematch.SetActive(true);
            m_labels[0].transform.parent.gameObject.SetActive(false);
            m_labels[1].text = (Constants.PREMATCH_AMOUNT - Profile.instance.prematchCount) + " " + Strings.MENU_MATCHES_LEFT;
            m_labels[2].text = Profile.instance.prematchCount + "/" + Constants.PREMATCH_AMOUNT;
            m_prematchBar.value = (float)Profile.instance.prematchCount / Constants.PREMATCH_AMOUNT;
        }
    }
    
    public override void Display(bool visible)
    {
        //Atua como os métodos OnEnable e OnDisable.
        gameObject.SetActive(visible);

        if (visible)
        {
            m_levelBasedContainer.SetActive(!isArena);
            m_arenasContainer.SetActive(isArena);
            
            if (isArena)
            {
                UpdateLabels();
                // Plays the new-unlock effect on that card if Init flagged it.
                if (Singleton<SetUpMatch>.instance.firstArenaCard != null)
                    Singleton<SetUpMatch>.instance.firstArenaCard.SetNew();
            }
            else
            {
                // Value before this call; the reveal below runs only on a display where it was
                // still false.
                var lastFD = m_firstDisplay;
                if (m_campainingCurMap == null && !m_firstDisplay)
                {
                    m_firstDisplay = true;
                    m_campainingCurMap = Singleton<SetUpMatch>.instance.lastMap;
                }
                
                UpdateCampainingUI();

                // E.g. lastMap stage 3 and firstMap stage 4: stage 3 is drawn now,
                // lastCampainingSeen and lastMap move to 4 at once, and the routine then switches
                // the view to 4.
                if (m_campainingCurMap.id != Singleton<SetUpMatch>.instance.firstMap.id && !m_newShowed && !lastFD)
                {
                    m_newShowed = true;
                    Profile.instance.lastCampainingSeen = Singleton<SetUpMatch>.instance.firstMap.id;
                    Singleton<SetUpMatch>.instance.lastMap = Singleton<SetUpMatch>.instance.firstMap;
                    StartCoroutine(NewCampainingMapRoutine());
                }
            }
        }
    }

    public void SnapToIndex(float index)
    {
        var pos = m_scroll.transform.localPosition;
        // Aims at the card before index, capped so the final 1920 units stay filled, e.g. width
        // 480, 8 cards, index 5: 4 clamped to [0, 4] gives x = start − 1920.
        index = Mathf.Clamp(index - 1, 0, m_grid.GetChildList().Count - 1920 / m_scrollElementWidth);
        pos.x = m_firstScrollElementX - (m_scrollElementWidth * index);
        // Springs the scroll view to that x instead of jumping.
        SpringPanel.Begin(m_scroll.gameObject, pos, 8f);
    }

    private IEnumerator NewCampainingMapRoutine()
    {
        // Input stays blocked for the whole reveal.
        m_blockInput.SetActive(true);

        // If the chest UI is animating, waits for it to end plus 0.21 s; otherwise waits 1.05 s.
        if (Singleton<NGSetupMatch>.instance.chestUI.inAnimation)
        {
            while (Singleton<NGSetupMatch>.instance.chestUI.inAnimation)
                yield return new WaitForEndOfFrame();
            yield return new WaitForUnscaledSeconds(0.21f);
        }
        else
        {
            yield return new WaitForUnscaledSeconds(1.05f);
        }

        // The map changes before the tweens start, but the labels refresh only after the 0.21 s
        // wait below.
        m_campainingCurMap = Singleton<SetUpMatch>.instance.firstMap;

        for (byte i = 0, length = (byte)m_tweens.Length; i < length; i++)
            m_tweens[i].PlayForward();

        m_fx.SetActive(true);
        AudioManager.instance.Play(m_clip);
        yield return new WaitForUnscaledSeconds(0.21f);

        UpdateCampainingUI();

        m_blockInput.SetActive(false);
    }

    private void UpdateCampainingUI()
    {
        m_labels[0].text = string.Format(Strings.MENU_STAGE, m_campainingCurMap.id);

        m_levelBasedLabels[0].text = Strings.MENU_ENEMIES;
        m_levelBasedLabels[1].text = m_campainingCurMap.enemyHeroes.Count + " vs " + m_campainingCurMap.enemyHeroes.Count + "\n";
        // Towers are lanes times 2 from stage 5 on, else times 1, e.g. stage 6 with 2 lanes gives
        // "2 lanes - 4 towers"; survival, time-attack and timed-source objectives add a line with
        // matchTime/60 in the minutes format.
        m_levelBasedLabels[1].text += (m_campainingCurMap.lanesCount == 1 ? "1 lane" : "2 lanes") +" - "+ m_campainingCurMap.lanesCount*(m_campainingCurMap.id > 4 ? 2 : 1) +" towers" + (m_campainingCurMap.primaryObjective == MapInfoLoader.PrimaryObjective.SURVIVAL || m_campainingCurMap.primaryObjective == MapInfoLoader.PrimaryObjective.TIME_ATTACK || m_campainingCurMap.primaryObjective == MapInfoLoader.PrimaryObjective.TIMEDSOURCE ? "\n@" + string.Format(Strings.MENU_MINUTES_LIMIT, m_campainingCurMap.matchTime/60) : string.Empty);
        m_levelBasedLabels[2].text = m_campainingCurMap.stageName;

        for (byte i = 0, length = (byte)m_icons.Length; i < length; i++)
        {
            if (i < m_campainingCurMap.enemyHeroes.Count)
            {
                // "random" enemies use model 255 and show the random marker; others parse the
                // first two id characters and subtract one, e.g. "07..." gives model 6.
                if (m_campainingCurMap.enemyHeroes[i].id.Equals("random"))
                    m_icons[i].Setup(255, (byte)m_campainingCurMap.enemyHeroes[i].level);
                else
                    m_icons[i].Setup((byte)(byte.Parse(m_campainingCurMap.enemyHeroes[i].id.Substring(0,2)) - 1), (byte)m_campainingCurMap.enemyHeroes[i].level, (byte)m_campainingCurMap.enemyHeroes[i].skinID);
            }
            else
            {
                // Unused icon slots are hidden.
                m_icons[i].Setup(null);
            }
        }

        m_splashImage.spriteName = m_campainingCurMap.splashName;

        UpdateLevelBasedModelsPos((byte)m_campainingCurMap.enemyHeroes.Count);

        if (Constants.SELECTABLE_STAGES)
        {
            // The left arrow is hidden on stage 1 and the right arrow at firstMap, the furthest
            // stage offered.
            m_arrowButtons[0].gameObject.SetActive(m_campainingCurMap.id > 1);
            m_arrowButtons[1].gameObject.SetActive(m_campainingCurMap.id < Singleton<SetUpMatch>.instance.firstMap.id);
        }

        Singleton<NGSetupMatch>.instance.UpdateNextButtonLabel();
    }

    private void CampainingArrowButton(bool left)
    {
        // Stage ids are one apart; the result is checked before use.
        var id = (sbyte)(m_campainingCurMap.id + (left ? -1 : 1));
        if (CheckCampainingMap(id))
        {
            m_campainingCurMap = MapInformation.campaining[id];
            UpdateCampainingUI();
        }
    }

    private bool CheckCampainingMap(sbyte id)
    {
        // Ids of 0 and below are rejected before the dictionary lookup.
        if (id <= 0) return false;

        return MapInformation.campaining.ContainsKey(id);
    }

    private void UpdateLevelBasedModelsPos(byte count)
    {
        // Fixed layouts: one enemy centred, two at x ±210, three with the first centred further
        // back (z −630) and the others at x ±284, raised to y −150; other counts leave positions
        // unchanged.
        for (byte i = 0; i < count; i++)
        {
            switch (i)
            {
                case 0:
                    switch (count)
                    {
                        case 1:
                            m_icons[i].container.transform.localPosition = new Vector3(0f, -210f, -315f);
                            break;
                        case 2:
                            m_icons[i].container.transform.localPosition = new Vector3(-210f, -210f, -315f);
                            break;
                        case 3:
                            m_icons[i].container.transform.localPosition = new Vector3(0f, -210f, -630f);
                            break;
                    }
                    break;
                case 1:
                    switch (count)
                    {
                        case 2:
                            m_icons[i].container.transform.localPosition = new Vector3(210f, -210, -315f);
                            break;
                        case 3:
                            m_icons[i].container.transform.localPosition = new Vector3(-284f, -150f, -315f);
                            break;
                    }
                    break;
                case 2:
                    switch (count)
                    {
                        case 3:
                            m_icons[i].container.transform.localPosition = new Vector3(284f, -150f, -315f);
                            break;
                    }
                    break;

            }
        }
    }

    private void UpdateLabels()
    {
        m_labels[0].text = Strings.MENU_ARENAS;
    }

    [Serializable]
    private class EnemyIcon
    {
        public GameObject container;
        public HeroModelAltar icon;
        public UILabel label;
        public GameObject random;

        /// <summary>
        /// A null autoId hides the slot; 255 shows the random marker along with model 255.
        /// </summary>
        public void Setup(byte? autoId, byte level = 0, byte skinId = 0)
        {
            if (autoId.HasValue)
            {
                container.SetActive(true);
                random.SetActive(autoId.Value == 255);
                icon.SetModel((byte)autoId, skinId);
                var stats = HeroSelectionTemplate.GetHeroStats((byte)autoId);
                // The label is the level text, plus the hero's display name when stats are found.
                label.text = Strings.HUD_LV + level + (stats != null ? "\n" + stats.displayName : string.Empty);
            }
            else
            {
                container.SetActive(false);
            }
        }
    }
}
