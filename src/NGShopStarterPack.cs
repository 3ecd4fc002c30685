using UnityEngine;
using Melmera;
using Melmera.Game;

/// <summary>
/// Starter-pack offer card. The offer starts when a stage past the configured one is won
/// (isStarterPackInitialized), then runs until the "starterPackOffer" timer comes due, unless it
/// was bought.
/// </summary>
public class NGShopStarterPack : MonoBehaviour
{
    private const string TIMER_ID = "starterPackOffer";
    private const string INITIALIZED_KEY = "starterPackInitialized";
    private const string PURCHASED_KEY = "starterPackPurchased";

    [SerializeField] private GameObject m_content;

    /// <summary>
    /// Set once the offer popup was shown this session.
    /// </summary>
    public static bool isStarterPackPopup;

    public static bool isStarterPackPurchased
    {
        get { return PlayerPrefs.GetInt(PURCHASED_KEY) == 1; }
        set { PlayerPrefs.SetInt(PURCHASED_KEY, value ? 1 : 0); }
    }

    public static bool isStarterPackValid
    {
        get { return Constants.starterPackConfig != null && !isStarterPackPurchased; }
    }

    /// <summary>
    /// Setting it the first time starts the offer timer.
    /// </summary>
    public static bool isStarterPackInitialized
    {
        get { return PlayerPrefs.GetInt(INITIALIZED_KEY) == 1; }
        set
        {
            if (value && !isStarterPackInitialized && GameTimerManager.instance != null)
            {
                GameTimer timer = GameTimerManager.instance[TIMER_ID];
                if (timer != null) timer.Set(0);
            }
            PlayerPrefs.SetInt(INITIALIZED_KEY, value ? 1 : 0);
        }
    }

    public static bool isStarterPackActive
    {
        get
        {
            if (!isStarterPackValid || !isStarterPackInitialized || !DateTimeLogic.instance.synced || GameTimerManager.instance == null) return false;

            GameTimer timer = GameTimerManager.instance[TIMER_ID];
            return timer != null && timer.value < 1;
        }
    }

    void Start()
    {
        UpdateUI();
    }

    public void UpdateUI()
    {
        if (m_content != null) m_content.SetActive(isStarterPackActive);
    }
}
