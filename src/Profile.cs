using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using Melmera;

/// <summary>
/// The player's save: a PlayerPrefs wrapper, the wallet (gold and crystals), trophies, badges,
/// streaks, the hero/skin card inventory and the chest slots. Created on first use and rebuilt
/// from PlayerPrefs when the engine drops its objects.
/// </summary>
public class Profile : Melmera.Singleton<Profile>
{
    #region Nested types

    public class CardInventory
    {
        public class CardStats
        {
            public ushort id;
            public short quantity;

            public CardStats(ushort id, short quantity)
            {
                this.id = id;
                this.quantity = quantity;
            }
        }

        public Dictionary<ushort, CardStats> cards = new Dictionary<ushort, CardStats>();
    }

    public class ChestInventory
    {
        public const byte SLOTS_AMOUNT = 3;

        public class ChestStats
        {
            public byte id;
            /// <summary>
            /// LootTag bits the chest content is drawn with.
            /// </summary>
            public int tag;
            public string name;

            public ChestStats(byte id, int tag) : this(id, tag, string.Empty)
            {
            }

            public ChestStats(byte id, int tag, string name)
            {
                this.id = id;
                this.tag = tag;
                this.name = name ?? string.Empty;
            }
        }

        public ChestStats[] slots = new ChestStats[SLOTS_AMOUNT];
    }

    #endregion

    #region Keys

    private const string KEY_GOLD = "_gold";
    private const string KEY_CRYSTALS = "_crystals";
    private const string KEY_TROPHIES = "_trophies";
    private const string KEY_BADGES = "_badges";
    private const string KEY_WINS = "_wlrWins";
    private const string KEY_LOSSES = "_wlrLosses";
    private const string KEY_WIN_STREAK = "_winStreak";
    private const string KEY_LOSE_STREAK = "_loseStreak";
    private const string KEY_PREMATCH = "_prematchCount";
    private const string KEY_LAST_CAMPAINING = "_lastCampainingSeen";
    private const string KEY_LAST_ARENA_TAG = "_lastArenaTag";
    private const string KEY_CHEST_CYCLE = "_chestCycle";
    private const string KEY_CARDS = "_cardInventory";
    private const string KEY_CHEST_SLOT = "_chestSlot";

    #endregion

    public static new Profile instance
    {
        get
        {
            Profile p = FindOrCreate();
            p.Load();
            return p;
        }
    }

    /// <summary>
    /// Raised with the card id whenever a card amount changes.
    /// </summary>
    public event Action<ushort> onCardAmountUpdate;

    private CardInventory m_cards;
    private ChestInventory m_chests;
    private bool m_loaded;
    private bool m_freeNextCharge;

    protected override void Awake()
    {
        InitSinglenton(true);
        Load();
    }

    private void Load()
    {
        if (m_loaded)
            return;
        m_loaded = true;

        m_cards = new CardInventory();
        string cards = PlayerPrefs.GetString(KEY_CARDS, string.Empty);
        foreach (string entry in cards.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
        {
            string[] parts = entry.Split(':');
            ushort id;
            short quantity;
            if (parts.Length == 2 && ushort.TryParse(parts[0], out id) && short.TryParse(parts[1], out quantity))
                m_cards.cards[id] = new CardInventory.CardStats(id, quantity);
        }

        m_chests = new ChestInventory();
        for (byte i = 0; i < ChestInventory.SLOTS_AMOUNT; i++)
        {
            string chest = PlayerPrefs.GetString(KEY_CHEST_SLOT + i, string.Empty);
            if (string.IsNullOrEmpty(chest))
                continue;

            string[] parts = chest.Split(new char[] { '|' }, 3);
            byte id;
            int tag;
            if (parts.Length == 3 && byte.TryParse(parts[0], out id) && int.TryParse(parts[1], out tag))
                m_chests.slots[i] = new ChestInventory.ChestStats(id, tag, parts[2]);
        }
    }

    #region PlayerPrefs wrapper

    /// <summary>
    /// Stores value under key. With overwrite false the value is added to the stored one
    /// (counters: Save(key, 1, false) counts one more, Save(key, -1, false) one less).
    /// </summary>
    public void Save(string key, int value, bool overwrite = true)
    {
        PlayerPrefs.SetInt(key, overwrite ? value : PlayerPrefs.GetInt(key, 0) + value);
        PlayerPrefs.Save();
    }

    public void Save(string key, float value, bool overwrite = true)
    {
        PlayerPrefs.SetFloat(key, overwrite ? value : PlayerPrefs.GetFloat(key, 0f) + value);
        PlayerPrefs.Save();
    }

    public void Save(string key, string value, bool overwrite = true)
    {
        PlayerPrefs.SetString(key, overwrite ? value : PlayerPrefs.GetString(key, string.Empty) + value);
        PlayerPrefs.Save();
    }

    public int RestoreInt(string key)
    {
        return PlayerPrefs.GetInt(key, 0);
    }

    public float RestoreFloat(string key)
    {
        return PlayerPrefs.GetFloat(key, 0f);
    }

    public string RestoreString(string key)
    {
        return PlayerPrefs.GetString(key, string.Empty);
    }

    public bool HasKey(string key)
    {
        return PlayerPrefs.HasKey(key);
    }

    public void DeleteKey(string key)
    {
        PlayerPrefs.DeleteKey(key);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Wipes the whole save and starts from an empty profile.
    /// </summary>
    public void DeleteSave()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
        m_loaded = false;
        m_freeNextCharge = false;
        Load();
    }

    #endregion

    #region Wallet

    /// <summary>
    /// earned is false for currency that was bought or converted, true for rewards.
    /// </summary>
    public void AddGold(int amount, bool earned = true)
    {
        Save(KEY_GOLD, Mathf.Max(0, RestoreInt(KEY_GOLD) + amount), true);
    }

    public void AddCrystals(int amount, bool earned = true)
    {
        Save(KEY_CRYSTALS, Mathf.Max(0, RestoreInt(KEY_CRYSTALS) + amount), true);
    }

    public bool CheckCurrency(bool isGold, int amount)
    {
        return RestoreInt(isGold ? KEY_GOLD : KEY_CRYSTALS) >= amount;
    }

    /// <summary>
    /// Takes amount of gold (isGold) or crystals. Refuses, taking nothing, when the wallet holds
    /// less. A charge granted by FreeNextCharge succeeds without taking anything.
    /// </summary>
    public bool ChargeCurrency(bool isGold, int amount, bool log = false, string tag = null)
    {
        if (m_freeNextCharge)
        {
            m_freeNextCharge = false;
            if (log)
                Debug.Log("[Profile] free charge " + (isGold ? "gold " : "crystals ") + amount + " " + tag);
            return true;
        }

        if (amount < 0 || !CheckCurrency(isGold, amount))
            return false;

        string key = isGold ? KEY_GOLD : KEY_CRYSTALS;
        Save(key, RestoreInt(key) - amount, true);

        if (log)
            Debug.Log("[Profile] charged " + (isGold ? "gold " : "crystals ") + amount + " " + tag);
        return true;
    }

    /// <summary>
    /// The next ChargeCurrency costs nothing (tutorial purchases).
    /// </summary>
    public void FreeNextCharge()
    {
        m_freeNextCharge = true;
    }

    #endregion

    #region Progression

    public void AddTrophies(int amount)
    {
        Save(KEY_TROPHIES, Mathf.Clamp(RestoreInt(KEY_TROPHIES) + amount, 0, ushort.MaxValue), true);
    }

    public ushort GetTrophies()
    {
        return (ushort)RestoreInt(KEY_TROPHIES);
    }

    public bool CheckTrophies(int trophies)
    {
        return GetTrophies() >= trophies;
    }

    public void AddBadges(int amount)
    {
        Save(KEY_BADGES, Mathf.Max(0, RestoreInt(KEY_BADGES) + amount), true);
    }

    public int GetBadges()
    {
        return RestoreInt(KEY_BADGES);
    }

    /// <summary>
    /// Counts a match into the win/lose ratio and the streaks: a win extends the win streak and
    /// ends the lose streak, a loss the other way round.
    /// </summary>
    public void UpdateWLR(bool won)
    {
        Save(won ? KEY_WINS : KEY_LOSSES, 1, false);
        Save(KEY_WIN_STREAK, won ? winStreak + 1 : 0, true);
        Save(KEY_LOSE_STREAK, won ? 0 : loseStreak + 1, true);
    }

    public int winStreak
    {
        get { return RestoreInt(KEY_WIN_STREAK); }
    }

    public int loseStreak
    {
        get { return RestoreInt(KEY_LOSE_STREAK); }
    }

    public int prematchCount
    {
        get { return RestoreInt(KEY_PREMATCH); }
        set { Save(KEY_PREMATCH, value, true); }
    }

    /// <summary>
    /// Id of the newest campaign stage the player has seen (stage 1 at first).
    /// </summary>
    public int lastCampainingSeen
    {
        get { return PlayerPrefs.GetInt(KEY_LAST_CAMPAINING, 1); }
        set { Save(KEY_LAST_CAMPAINING, value, true); }
    }

    /// <summary>
    /// LootTag bits of the last arena played.
    /// </summary>
    public int LastArenaTag
    {
        get { return RestoreInt(KEY_LAST_ARENA_TAG); }
        set { Save(KEY_LAST_ARENA_TAG, value, true); }
    }

    public int chestCycle
    {
        get { return RestoreInt(KEY_CHEST_CYCLE); }
        set { Save(KEY_CHEST_CYCLE, value, true); }
    }

    #endregion

    #region Cards

    public CardInventory.CardStats GetCard(ushort id)
    {
        CardInventory.CardStats card;
        return m_cards.cards.TryGetValue(id, out card) ? card : null;
    }

    /// <summary>
    /// Adds (or with a negative amount removes) cards. SaveCardData stores the inventory.
    /// </summary>
    public void AddCard(ushort id, short amount = 1)
    {
        CardInventory.CardStats card = GetCard(id);
        if (card == null)
        {
            card = new CardInventory.CardStats(id, 0);
            m_cards.cards.Add(id, card);
        }
        card.quantity = (short)Mathf.Clamp(card.quantity + amount, 0, short.MaxValue);

        onCardAmountUpdate.Fire(id);
    }

    public void SaveCardData()
    {
        StringBuilder sb = new StringBuilder();
        foreach (CardInventory.CardStats card in m_cards.cards.Values)
        {
            sb.Append(card.id.ToString(CultureInfo.InvariantCulture)).Append(':').Append(card.quantity.ToString(CultureInfo.InvariantCulture)).Append(';');
        }
        Save(KEY_CARDS, sb.ToString(), true);
    }

    #endregion

    #region Chests

    public ChestInventory.ChestStats GetChest(byte slot)
    {
        return slot < ChestInventory.SLOTS_AMOUNT ? m_chests.slots[slot] : null;
    }

    public sbyte GetFreeChestSlot()
    {
        for (sbyte i = 0; i < ChestInventory.SLOTS_AMOUNT; i++)
        {
            if (m_chests.slots[i] == null)
                return i;
        }
        return -1;
    }

    /// <summary>
    /// Puts a chest into the first free slot and returns the slot, or -1 when every slot is taken.
    /// </summary>
    public sbyte AddChest(byte id, int tag, string name)
    {
        sbyte slot = GetFreeChestSlot();
        if (slot < 0)
            return -1;

        m_chests.slots[slot] = new ChestInventory.ChestStats(id, tag, name);
        SaveChest((byte)slot);
        return slot;
    }

    /// <summary>
    /// Empties the slot once its chest is opened.
    /// </summary>
    public void ConsumeChest(byte slot)
    {
        if (slot >= ChestInventory.SLOTS_AMOUNT)
            return;

        m_chests.slots[slot] = null;
        SaveChest(slot);
    }

    private void SaveChest(byte slot)
    {
        ChestInventory.ChestStats chest = m_chests.slots[slot];
        if (chest == null)
            DeleteKey(KEY_CHEST_SLOT + slot);
        else
            Save(KEY_CHEST_SLOT + slot, chest.id + "|" + chest.tag + "|" + chest.name, true);
    }

    #endregion
}
