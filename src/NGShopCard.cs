/*
 * Sells a daily set of hero card packs, chosen by the UTC weekday, once per slot per day. The
 * first build (from the first OnEnable or after a time sync) records the date, copies that day's
 * deals into m_deals and sets up the card icons. Later calls only change which buy buttons are
 * shown. Clicks charge currency, add the cards and store the purchase date in PlayerPrefs.
 * FixedUpdate runs a countdown and rebuilds the set once the UTC date moves past the recorded
 * date.
 */
using UnityEngine;
using Melmera;
using System;

public class NGShopCard : MonoBehaviour
{

    [SerializeField] NGHeroSelectionIcon[] m_cards;
    [SerializeField] UIButton[] m_buttons;
    [SerializeField] GameObject m_container;
    [SerializeField] GameObject[] m_gridDummies;
    [SerializeField] UIGrid m_cardsGrid;
    [SerializeField] UILabel[] m_labels;
    [SerializeField] UILabel[] m_priceLabels;
    [SerializeField] UILabel[] m_amountLabels;

    /// <summary>
    /// Deals copied on the first build, indexed by card slot; prices and purchases read this array,
    /// not the live table.
    /// </summary>
    Constants.HeroCardsDeal[] m_deals;
    /// <summary>
    /// Adds up fixed-step time so the countdown and date check run about once per second.
    /// </summary>
    float m_updateDelay;
    /// <summary>
    /// Full UTC time of the last first build, time of day included, used to pick the weekday and to
    /// detect a new day.
    /// </summary>
    DateTime m_lastDate;

    /// <summary>
    /// True until the first OnEnable, so only that call does the first build.
    /// </summary>
    bool first = true;

    void Start()
    {
        Singleton<SetUpMatch>.instance.onCurrencyUpdate += OnCurrencyUpdate;
        Profile.instance.onCardAmountUpdate += OnCardsAmountUpdate;

        // Only subscribes while a sync is running; OnSync removes itself after one call.
        if (DateTimeServerU.syncing)
            DateTimeServerU.onSyncTime += OnSync;

        for (int i = 0, iLen = m_buttons.Length; i < iLen; i++)
        {
            // The copy gives each click delegate its own slot index; the shared loop variable
            // would give every button the final value.
            int index = i;
            m_buttons[index].onClick.Add(new EventDelegate(delegate () { OnButtonClick(index); }));
        }

        UpdateLabels();
    }

    void UpdateIcons(bool first = false)
    {

        m_container.SetActive(DateTimeLogic.instance.synced);
        // Each grid dummy follows the container's active state, and the grid is repositioned to
        // match.
        for (byte i = 0, iLen = (byte)m_gridDummies.Length; i < iLen; i++)
            if (m_gridDummies[i].activeSelf != m_container.activeSelf)
                m_gridDummies[i].SetActive(m_container.activeSelf);
        m_cardsGrid.repositionNow = true;

        if (!DateTimeLogic.instance.synced)
            return;
        if (first)
            m_lastDate = DateTimeLogic.instance.UtcNow;

        // The table is indexed by DayOfWeek, 0 for Sunday through 6 for Saturday.
        Constants.HeroCardsDeal[] deals = Constants.heroDailyCardsDeal[(int)m_lastDate.DayOfWeek];
        if (deals != null && deals.Length > 0)
        {
            if (first)
                m_deals = new Constants.HeroCardsDeal[m_cards.Length];
            if (!m_container.activeSelf)
            {
                m_container.SetActive(true);
                for (byte i = 0, iLen = (byte)m_gridDummies.Length; i < iLen; i++)
                    if (m_gridDummies[i].activeSelf != m_container.activeSelf)
                        m_gridDummies[i].SetActive(m_container.activeSelf);
                m_cardsGrid.repositionNow = true;
            }
            for (byte i = 0, iLen = (byte)m_cards.Length; i < iLen; i++)
            {
                NGHeroSelectionIcon card = m_cards[i];
                UIButton button = m_buttons[i];
                // Slots beyond the day's deal count are hidden. A slot's button stays hidden while
                // that slot is marked purchased.
                if (i < deals.Length)
                {
                    if (first)
                    {
                        m_deals[i] = deals[i];
                        card.gameObject.SetActive(true);
                        m_amountLabels[i].text = "X" + m_deals[i].amount;
                        card.Init(HeroSelectionTemplate.GetHeroStats(m_deals[i].autoID), 0);
                    }
                    button.gameObject.SetActive(!CheckPurchased(i));
                }
                else
                {
                    card.gameObject.SetActive(false);
                    button.gameObject.SetActive(false);
                }
            }
            UpdatePrices();
            UpdateTimeLabel();
        }
        else if (m_container.activeSelf)
        {
            m_container.SetActive(false);
            for (byte i = 0, iLen = (byte)m_gridDummies.Length; i < iLen; i++)
                if (m_gridDummies[i].activeSelf != m_container.activeSelf)
                    m_gridDummies[i].SetActive(m_container.activeSelf);
            m_cardsGrid.repositionNow = true;
        }
    }

    void OnEnable()
    {
        UpdateIcons(first);
        first = false;
    }
    
    void OnButtonClick(int index)
    {
        if (CheckPurchased(index))
            return;

        Singleton<SetUpMatch>.instance.PlayClickSound();
        // On success, cards are added and saved, then the purchase date is stored under the slot
        // index. The rebuild with false hides this slot's button.
        if (Profile.instance.ChargeCurrency(false, m_deals[index].price, true, "dailyHeroCardsDeal_" + m_deals[index].autoID.ToString("D2")))
        {
            Profile.instance.AddCard((ushort)m_deals[index].autoID, (short)m_deals[index].amount);
            Profile.instance.SaveCardData();
            Singleton<SetUpMatch>.instance.UpdateGold();
            m_cards[index].UpdateIcon();

            PlayerPrefs.SetString("dailyDealCard" + index.ToString("D2") + "PurchaseDate", DateTimeLogic.instance.UtcNow.Date.ToString());
            HeroSelectionTemplate.GetHeroStats(m_deals[index].autoID).nguiIcon.UpdateIcon();
            Singleton<NGSetupMatch>.instance.charSelectionUI.UpdateSelectedHero();
            UpdateIcons(false);

            Singleton<UIPopup>.instance.Message("Cards purchased", Strings.POPUP_OK);
        }
        else
            Singleton<UIPopup>.instance.Message(Strings.CRYSTALS_NOTENOUGH, Strings.POPUP_OK);
    }

    void OnCurrencyUpdate()
    {
        if (!m_container.activeSelf)
            return;

        UpdatePrices();
    }

    void OnCardsAmountUpdate(ushort id)
    {
        // m_deals stays null until the first build, so earlier card updates are ignored.
        if (m_deals != null)
            for (int i = 0, iLen = m_deals.Length; i < iLen; i++)
                if (m_deals[i].autoID == id)
                    m_cards[i].UpdateIcon();
    }

    void OnSync(bool success)
    {
        DateTimeServerU.onSyncTime -= OnSync;

        UpdateIcons(true);
    }

    void OnDestroy()
    {
        // Each source is checked before unsubscribing, because either may already be gone during
        // teardown.
        if (Singleton<SetUpMatch>.hasInstance)
            Singleton<SetUpMatch>.instance.onCurrencyUpdate -= OnCurrencyUpdate;
        if (Profile.instance != null)
            Profile.instance.onCardAmountUpdate -= OnCardsAmountUpdate;

        DateTimeServerU.onSyncTime -= OnSync;
    }

    void FixedUpdate()
    {
        if (!m_container.activeSelf)
            return;

        m_updateDelay += Time.fixedDeltaTime;
        if (m_updateDelay >= 1f)
        {
            // Subtracting 1 instead of resetting to zero keeps the extra fraction of a second.
            m_updateDelay--;
            UpdateTimeLabel();
            if (!UIPopup.inScreen)
                if (m_lastDate < DateTimeLogic.instance.UtcNow.Date)
                    UpdateIcons(true);
        }
    }

    bool CheckPurchased(int index)
    {
        DateTime date;
        // A missing or unparseable date counts as not purchased. Otherwise the slot is purchased
        // until today's UTC date is later than the stored date.
        if (DateTime.TryParse(PlayerPrefs.GetString("dailyDealCard" + index.ToString("D2") + "PurchaseDate"), out date))
        {
            if (DebugU.enabled)
                Debug.Log("!(" + DateTimeLogic.instance.UtcNow.Date + " > " + date.Date + ") ? " + !(DateTimeLogic.instance.UtcNow.Date > date.Date));
            return !(DateTimeLogic.instance.UtcNow.Date > date.Date);
        }
        return false;
    }

    void UpdatePrices()
    {
        for (int i = 0, iLen = m_deals.Length; i < iLen; i++)
        {
            int amount = m_deals[i].price;
            // Each price shows white when CheckCurrency approves the amount, red otherwise, using
            // color tags.
            m_priceLabels[i].text = Profile.instance.CheckCurrency(false, amount) ? "[FFFFFF]" + amount : "[FF0000]" + amount;
        }
    }

    void UpdateTimeLabel()
    {
        DateTime UTCNow = DateTimeLogic.instance.UtcNow;
        DateTime tomorrow = UTCNow.Date.AddDays(1.0);
        // Subtracting the time of day from the next midnight gives a time equal to the time left.
        // Example: at 18:30:15 it is 05:29:45 on the previous day, so the label reads 05:29:45.
        DateTime remaining = tomorrow - UTCNow.TimeOfDay;

        m_labels[2].text = "new cards in " + remaining.Hour.ToString("D2") + ":" + remaining.Minute.ToString("D2") + ":" + remaining.Second.ToString("D2");
    }

    void UpdateLabels()
    {
        // Labels 0 and 1 get fixed text; label 2 holds the countdown.
        m_labels[0].text = "purchased!";
        m_labels[1].text = "purchased!";
    }
}
