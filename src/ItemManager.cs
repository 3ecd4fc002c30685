/*
 * Drives the in-match item bar, which has up to five slots, each bound to an item (a Skill) the
 * player took into the match, with quantity labels, cancel marks and radial cooldown bars. The
 * calls run in this order: Awake, then AwakeMe to find the slot widgets and size the per-slot
 * lists, then StartMe to load the taken items and fill the slots, then Initialize so that
 * FixedUpdate runs. A slot tap goes through InputController to UseItem, which selects the item and
 * hands its Skill the hero. SetGlobalCooldown, ConfirmItemActivation and SetCooldown mark slots
 * active, spend uses and start cooldowns, and FixedUpdate counts those down.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class ItemManager : MonoBehaviour
{
    #region Fields

    /// <summary>
    /// Singleton set by Awake; a second manager destroys its own GameObject.
    /// </summary>
    public static ItemManager instance;

    /// <summary>
    /// Set only by AwakeMe; OnDestroy clears the singleton only when this is true.
    /// </summary>
    bool bInstance;

    /// <summary>
    /// Taken items in slot order; after StartMe each entry is a scene instance rather than the
    /// prefab loaded from Resources.
    /// </summary>
    public List<Skill> lstItens = new List<Skill>();

    /// <summary>
    /// Atlas rects for each slot's coloured and grey icon, indexed like lstItens; passive items use
    /// their grey picture in both lists.
    /// </summary>
    public List<Rect> normalIcons = new List<Rect>();
    public List<Rect> grayIcons = new List<Rect>();
    private int redSide;
    private int blueSide;

    /// <summary>
    /// This list and levelText, isItemActive, cooldownComparer and isIconChanged get one entry per
    /// slot, five in all, from AwakeMe and are indexed by slot number.
    /// </summary>
    public List<Transform> levelBackground = new List<Transform>();
    public List<SpriteText> levelText = new List<SpriteText>();
    /// <summary>
    /// Remaining seconds of each slot's cooldown, with one entry appended per item by StartMe; its
    /// Count is the bound that isUsingItemIndex and UseItem check indexes against.
    /// </summary>
    public List<float> cooldownLst = new List<float>();
    /// <summary>
    /// True from the moment a slot's item is activated until FixedUpdate sees its cooldown run out.
    /// </summary>
    List<bool> isItemActive = new List<bool>();
    /// <summary>
    /// Full length of each slot's last cooldown, used as the denominator of the bar fill.
    /// </summary>
    List<float> cooldownComparer = new List<float>();

    /// <summary>
    /// Uses left per slot, restored from the profile and decremented when an item is spent.
    /// </summary>
    public List<int> itemQuantity = new List<int>();
    /// <summary>
    /// Set for the other slots when a global cooldown starts, and cleared once it has run out.
    /// </summary>
    List<bool> isIconChanged = new List<bool>();

    private bool itensEnabled = true;

    /// <summary>
    /// Tracks which sprite set the bars show, so FixedUpdate swaps sprites only when usability
    /// changes rather than on every step.
    /// </summary>
    private bool isGray = true;
    public bool isSecondTap = false;

    /// <summary>
    /// Shared cooldown that blocks every slot after an item is used; globalCooldownComparer keeps
    /// its starting length for the fill ratio.
    /// </summary>
    float globalCooldown = 0f;
    float globalCooldownComparer;

    /// <summary>
    /// Far off-screen spot where item instances are spawned.
    /// </summary>
    private Vector3 disposePosition;

    const string USE_SKILL = "UseSkill";

    /// <summary>
    /// Slot widgets indexed 0 to 4, matching ItemSlot01 to ItemSlot05 under the grid.
    /// </summary>
    private UIButton[] m_itemSlots;
    private UISprite[] m_itemIcons;
    private UILabel[] m_quantityLabel;
    private UISprite[] m_cooldownBar;
    private GameObject[] m_cancelIcon;
    private UIGrid m_grid;

    /// <summary>
    /// Its itemIconNN and itemIconNNgrey sprites get their rects replaced with the current item
    /// pictures, so the slot sprites keep fixed names.
    /// </summary>
    [SerializeField]
    private UIAtlas m_itemIconAtlas;

    public AttributesController playerHero;
    Analytics analytics;

    public GameObject tutorialItem;

    #endregion

    #region Operations

    /// <summary>
    /// The index must be below itemsCount; there is no range check here.
    /// </summary>
    public int quantity(int itemIndex)
    {
        return itemQuantity[itemIndex];
    }

    public int itemsCount
    {
        get
        {
            return itemQuantity.Count;
        }
    }

    /// <summary>
    /// Keeps the first manager as the singleton; any later one is destroyed.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private bool bInitialized;

    /// <summary>
    /// Must run before StartMe, because it builds the slot arrays and per-slot lists that StartMe
    /// and FixedUpdate index into. It looks up scene objects by path, so those objects must exist
    /// and be active when it runs.
    /// </summary>
    public void AwakeMe()
    {
        if (GameObject.Find("Analytics") != null)
        {
            analytics = GameObject.Find("Analytics").GetComponent<Analytics>();
        }

        bInstance = true;

        // Layer numbers; UseItem compares the hero's layer with blueSide to decide whether it may
        // use items.
        redSide = LayerMask.NameToLayer("RedSide");
        blueSide = LayerMask.NameToLayer("BlueSide");

        //List with all skills backgrounds

        levelBackground.Add(GameObject.Find("Item01Slot/BackgroundLevel").transform);
        levelBackground.Add(GameObject.Find("Item02Slot/BackgroundLevel").transform);
        levelBackground.Add(GameObject.Find("Item03Slot/BackgroundLevel").transform);
        levelBackground.Add(GameObject.Find("Item04Slot/BackgroundLevel").transform);
        levelBackground.Add(GameObject.Find("Item05Slot/BackgroundLevel").transform);

        //List with all skill level texts

        levelText.Add(GameObject.Find("Item01Slot/BackgroundLevel/ItemLevel").GetComponent<SpriteText>());
        levelText.Add(GameObject.Find("Item02Slot/BackgroundLevel/ItemLevel").GetComponent<SpriteText>());
        levelText.Add(GameObject.Find("Item03Slot/BackgroundLevel/ItemLevel").GetComponent<SpriteText>());
        levelText.Add(GameObject.Find("Item04Slot/BackgroundLevel/ItemLevel").GetComponent<SpriteText>());
        levelText.Add(GameObject.Find("Item05Slot/BackgroundLevel/ItemLevel").GetComponent<SpriteText>());

        // One entry per slot in each of these three lists, all starting cleared.
        cooldownComparer.Add(0);
        cooldownComparer.Add(0);
        cooldownComparer.Add(0);
        cooldownComparer.Add(0);
        cooldownComparer.Add(0);

        isItemActive.Add(false);
        isItemActive.Add(false);
        isItemActive.Add(false);
        isItemActive.Add(false);
        isItemActive.Add(false);

        isIconChanged.Add(false);
        isIconChanged.Add(false);
        isIconChanged.Add(false);
        isIconChanged.Add(false);
        isIconChanged.Add(false);

        const byte MAX_ITEMS = 5;

        m_itemSlots = new UIButton[MAX_ITEMS];
        m_itemIcons = new UISprite[MAX_ITEMS];
        m_cancelIcon = new GameObject[MAX_ITEMS];
        m_quantityLabel = new UILabel[MAX_ITEMS];
        m_cooldownBar = new UISprite[MAX_ITEMS];

        GameObject grid = GameObject.Find("UI Root/ItemPanel/Grid");

        for (byte i = 0; i < MAX_ITEMS; i++)
        {
            // Slot names are 1-based with two digits, so i = 0 gives n = 1 and "ItemSlot01".
            // Because n is declared inside the loop, each click delegate captures its own slot
            // number and passes it, 1-based, to InputController.
            byte n = (byte)(i + 1);
            Transform t = grid.transform.Find("ItemSlot" + n.ToString("D2"));

            if (t != null)
            {
                m_itemSlots[i] = t.GetComponent<UIButton>();
                m_itemSlots[i].onClick.Add(new EventDelegate(() =>
                {
                    InputController.instance.UseItem(n);
                }));

                UISprite itemIcon = t.Find("Icon").GetComponent<UISprite>();
                // The icon starts on the grey sprite and the cooldown bar on the coloured one,
                // full, e.g. "itemIcon01grey" and "itemIcon01" for the first slot.
                itemIcon.spriteName = GetItemSpriteId(i, true);
                m_itemIcons[i] = itemIcon;

                UISprite cooldownIcon = t.Find("Cooldown").GetComponent<UISprite>();
                cooldownIcon.spriteName = GetItemSpriteId(i);
                cooldownIcon.fillAmount = 1;
                m_cooldownBar[i] = cooldownIcon;

                GameObject cancelIcon = t.Find("Cancel").gameObject;
                cancelIcon.SetActive(false);
                m_cancelIcon[i] = cancelIcon;

                m_quantityLabel[i] = t.Find("Quantity").GetComponent<UILabel>();
            }

            // Every slot starts hidden; StartMe shows only those that get an item.
            t.gameObject.SetActive(false);
        }

        m_grid = grid.GetComponent<UIGrid>();
        // The whole items HUD starts hidden as well.
        GameObject.Find("GUICamera/HUDPanel/ItemsSlots").SetActive(false);
    }

    /// <summary>
    /// Requires AwakeMe to have run. Rebuilds the item list from the profile and Resources, fills
    /// each slot and swaps the icon rects in the atlas.
    /// </summary>
    public void StartMe()
    {
        UnityEngine.Object[] itemsV2 = Resources.LoadAll("ItemsV2", typeof(GameObject));

        List<byte> takenItems = new List<byte>();

        lstItens = new List<Skill>();
        lstItens.Clear();
        lstItens.TrimExcess();

        itemQuantity = new List<int>();

        normalIcons.Clear();
        grayIcons.Clear();

        //Getting taken items from local profile
        for (byte index = 0; index < 3; index++)
        {
            if (Profile.instance.RestoreInt(SaveKey.PLAYER_TAKEN_ITEM_PREFIX + index) < 0)
                continue;

            takenItems.Add((byte)Profile.instance.RestoreInt(SaveKey.PLAYER_TAKEN_ITEM_PREFIX + index));
        }

        // Items keep the order in which Resources returns the prefabs, not the order of the
        // profile entries, and each prefab is added at most once.
        for (byte i = 0, cy = (byte)itemsV2.Length; i < cy; i++)
        {
            Skill skl = (itemsV2[i] as GameObject).GetComponent<Skill>();

            if (takenItems.Contains(skl.ItemAutoID))
            {
                lstItens.Add(skl);
            }
        }

        disposePosition = new Vector3(-2000, -10000, -3000);
        for (byte i = 0, cy = (byte)lstItens.Count; i < cy; i++)
        {
            // Slots are filled in order from 0, so the first lstItens.Count slots are shown and
            // the rest stay hidden.
            m_itemSlots[i].gameObject.SetActive(true);


            Skill skill = lstItens[i];
            skill.itemQuantity = Profile.instance.RestoreInt(SaveKey.ITEMV2_QUANTITY_PREFIX + skill.sName);
            itemQuantity.Add(skill.itemQuantity);

            // Passive items cannot be tapped: their level resets, the quantity label is hidden,
            // the bar is left empty and the button is disabled.
            if (skill.isPassive)
            {
                skill.indexLevel = 0;
                Profile.instance.Save(SaveKey.ITEMV2_QUANTITY_PREFIX + skill.sName, -1, false);

                if (m_quantityLabel[i].gameObject.activeSelf)
                {
                    m_quantityLabel[i].gameObject.SetActive(false);
                }

                // Both branches push the level background back to z -5000.
                levelBackground[i].localPosition = new Vector3(levelBackground[i].localPosition.x, levelBackground[i].localPosition.y, -5000);

                m_cooldownBar[i].fillAmount = 0;
                m_itemSlots[i].isEnabled = false;
            }
            else
            {
                if (!m_quantityLabel[i].gameObject.activeSelf)
                {
                    m_quantityLabel[i].gameObject.SetActive(true);
                }
                levelBackground[i].localPosition = new Vector3(levelBackground[i].localPosition.x, levelBackground[i].localPosition.y, -5000);
                m_quantityLabel[i].text = itemQuantity[i].ToString();
            }

            // The prefab in the list is replaced with a new instance placed at disposePosition,
            // and StartMe is sent to it; skill still points at the prefab, which is only read for
            // its pictures afterwards.
            lstItens[i] = Instantiate(lstItens[i], disposePosition, Quaternion.identity);
            lstItens[i].SendMessage("StartMe", SendMessageOptions.DontRequireReceiver);

            normalIcons.Add(skill.isPassive ? skill.grayPicture : skill.picture);
            grayIcons.Add(skill.grayPicture);

            // The sprite names never change; each slot shows its new item because the named
            // sprite's rect now points at the item's picture. Slot index 2, for example, edits
            // "itemIcon03" and "itemIcon03grey".
            m_itemIconAtlas.GetSprite("itemIcon" + (i + 1).ToString("D2")).SetRect(normalIcons[i]);
            m_itemIconAtlas.GetSprite("itemIcon" + (i + 1).ToString("D2") + "grey").SetRect(grayIcons[i]);

            // Keeps cooldownLst aligned with lstItens.
            cooldownLst.Add(0);
        }

        // The atlas is marked changed after SetRect so that the new rects take effect; Reposition
        // then lays out the now-visible slots.
        m_itemIconAtlas.MarkAsChanged();
        m_grid.Reposition();

        // The in-game store is started only after the items are set up.
        if (InGameStoreManager.instance != null)
            InGameStoreManager.instance.StartStore();
    }

    private byte newIconSprite = 0;

    /// <summary>
    /// Does nothing until Initialize has been called and playerHero is set.
    /// </summary>
    private void FixedUpdate()
    {
        if (!bInitialized)
            return;

        if (playerHero == null)
            return;

        // Items count as usable when usage is enabled, no global cooldown runs and the hero is in
        // neither the "Skill" nor the "Skill Anticipation" state. On a change to usable, ready
        // slots with uses left get the coloured bar sprite; on a change to unusable, every slot
        // gets the grey one.
        if (itensEnabled && !isUsingItem() && playerHero.behavior.ActiveStateName != "Skill" && playerHero.behavior.ActiveStateName != "Skill Anticipation")
        {
            if (isGray)
            {
                for (byte i = 0, cy = (byte)lstItens.Count; i < cy; i++)
                {
                    if (!isItemActive[i] && cooldownLst[i] <= 0 && itemQuantity[i] > 0 && !m_cooldownBar[i].spriteName.Equals(GetItemSpriteId(i)))
                    {
                        m_cooldownBar[i].spriteName = GetItemSpriteId(i);
                    }
                }
                isGray = false;
            }
        }
        else
        {
            if (!isGray)
            {
                for (byte i = 0, cy = (byte)lstItens.Count; i < cy; i++)
                {
                    if (!m_cooldownBar[i].spriteName.Equals(GetItemSpriteId(i, true)))
                    {
                        m_cooldownBar[i].spriteName = GetItemSpriteId(i, true);
                    }
                }

                isGray = true;
            }
        }

        // The fill grows from 0 to 1 as a cooldown runs out; a 10 s cooldown with 4 s left gives
        // (10 - 4) / 10 = 0.6.
        for (byte i = 0, cy = (byte)lstItens.Count; i < cy; i++)
        {
            if (cooldownLst[i] > 0)
            {
                cooldownLst[i] -= Time.fixedDeltaTime;

                m_cooldownBar[i].fillAmount = (cooldownComparer[i] - cooldownLst[i]) / cooldownComparer[i];
            }
            else
            {
                // When an active item's cooldown ends, its bar gets the coloured sprite back; with
                // no uses left the bar is emptied rather than left full, and then the active flag
                // clears.
                if (isItemActive[i])
                {
                    if (itemQuantity[i] > 0)
                    {
                        if (!m_cooldownBar[i].spriteName.Equals(GetItemSpriteId(i)))
                        {
                            m_cooldownBar[i].spriteName = GetItemSpriteId(i);
                        }

                        isIconChanged[i] = false;
                    }
                    else
                    {
                        if (!m_cooldownBar[i].spriteName.Equals(GetItemSpriteId(i)))
                        {
                            m_cooldownBar[i].spriteName = GetItemSpriteId(i);
                        }

                        m_cooldownBar[i].fillAmount = 0;
                    }

                    isItemActive[i] = false;
                }
            }
        }


        // While the global cooldown runs, every slot not busy with its own cooldown shows the
        // global progress, using the same fill formula.
        if (globalCooldown > 0)
        {
            globalCooldown -= Time.fixedDeltaTime;


            for (byte i = 0, cy = (byte)m_cooldownBar.Length; i < cy; i++)
            {
                if (!isUsingItemIndex(i))
                {
                    m_cooldownBar[i].fillAmount = (globalCooldownComparer - globalCooldown) / globalCooldownComparer;
                }
            }
        }
        else
        {
            // Once the global cooldown is over, the changed-icon marks are cleared on idle slots.
            for (byte i = 0, cy = (byte)m_itemIcons.Length; i < cy; i++)
            {
                if (!isUsingItemIndex(i) && isIconChanged[i])
                {
                    isIconChanged[i] = false;
                }
            }
        }
    }

    private bool isUsingItem()
    {
        return (globalCooldown > 0);
    }

    /// <summary>
    /// True while the slot's own cooldown runs or its item is marked active; slots past the last
    /// item count as idle.
    /// </summary>
    public bool isUsingItemIndex(int itemIndex)
    {
        if (itemIndex >= cooldownLst.Count)
        {
            return false;
        }

        return (cooldownLst[itemIndex] > 0 || isItemActive[itemIndex]);
    }

    /// <summary>
    /// Set while an item is selected and waiting; any further UseItem call while it is set cancels
    /// instead of using.
    /// </summary>
    public bool bSelectedItem;

    Skill checkingSkill;
    /// <summary>
    /// Ignored when usage is disabled, the index has no item, or that slot is still cooling down.
    /// The first call selects and the next one cancels, calling FailSKill on every item, hiding
    /// that slot's cancel mark and refilling its bar.
    /// </summary>
    public void UseItem(int index, GameObject hero, bool tutorial = false)
    {
        if (!itensEnabled) return;

        if (index >= cooldownLst.Count || index < 0) return;

        if (cooldownLst[index] > 0) return;

        if (bSelectedItem)
        {
            for (byte i = 0, cy = (byte)lstItens.Count; i < cy; i++)
            {
                checkingSkill = lstItens[i].GetComponent<Skill>();
                checkingSkill.FailSKill();
            }

            bSelectedItem = false;

            if (m_cancelIcon[index].activeSelf)
            {
                m_cancelIcon[index].SetActive(false);
            }

            m_cooldownBar[index].fillAmount = 1;
            return;
        }

        // The selection stays set even when nothing below uses the item, e.g. when the hero is not
        // on the BlueSide layer, so the next call cancels.
        bSelectedItem = true;

        if (hero.layer == blueSide)
        {
            Skill checkedSkill = lstItens[index].GetComponent<Skill>();

            if (checkedSkill.isActive)
            {
                // Rejected when the item's level is below its activation level or no uses remain;
                // indexLevel 0 with activationLevel 2 gives 1 < 2, so the selection is dropped.
                if (checkedSkill.indexLevel + 1 < checkedSkill.activationLevel || itemQuantity[index] <= 0)
                {
                    bSelectedItem = false;
                    return;
                }
                lstItens[index].GetComponent<Skill>().SetHero(hero);

                // The item starts only when no global cooldown runs and this slot is idle; the
                // cancel mark shows while it waits and the bar empties.
                if (!isUsingItem())
                {
                    if (!isUsingItemIndex(index))
                    {
                        if (!m_cancelIcon[index].activeSelf)
                        {
                            m_cancelIcon[index].SetActive(true);
                        }
                        m_cooldownBar[index].fillAmount = 0;
                        lstItens[index].GetComponent<Skill>().UseItem(1, index, hero);
                        // The sound plays here only when the first clip is set and the item's
                        // position type is not Local.
                        if (lstItens[index].GetComponent<Skill>().sounds[0] != null && lstItens[index].GetComponent<Skill>().positionType != Skill.typePosition.Local)
                        {
                            AudioManager.instance.Play(lstItens[index].GetComponent<Skill>().GetComponent<AudioSource>());
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Acts only for team 1. Starts the shared cooldown and gives each shown slot that same
    /// cooldown, marks the used slot active, clears the selection and cancel marks, and spends one
    /// use.
    /// </summary>
    public void SetGlobalCooldown(int team, float CooldownValue, int itemIndex)
    {
        if (team == 1)
        {
            globalCooldown = CooldownValue;
            globalCooldownComparer = CooldownValue;
            isItemActive[itemIndex] = true;

            m_cooldownBar[itemIndex].fillAmount = 0;
            // Slots are shown from index 0 upward, so the first hidden slot ends the loop.
            for (byte i = 0, cy = (byte)m_itemIcons.Length; i < cy; i++)
            {
                if (!m_itemSlots[i].gameObject.activeSelf)
                {
                    break;
                }

                if (i != itemIndex)
                {
                    isIconChanged[i] = true;
                }

                cooldownLst[i] = CooldownValue;
                cooldownComparer[i] = CooldownValue;

                if (m_cancelIcon[i].activeSelf)
                {
                    m_cancelIcon[i].SetActive(false);
                }
            }

            bSelectedItem = false;

            itemQuantity[itemIndex]--;
            m_quantityLabel[itemIndex].text = itemQuantity[itemIndex].ToString();

            if (!m_quantityLabel[itemIndex].gameObject.activeSelf)
            {
                m_quantityLabel[itemIndex].gameObject.SetActive(true);
            }

            // Outside the tutorial, the use is reported to analytics when present, and -1 is saved
            // under the item's quantity key.
            if (MapInfoLoader.primaryObjective != MapInfoLoader.PrimaryObjective.TUTORIAL)
            {
                if (analytics != null)
                {
                    analytics.ClearData();

                    analytics.AddData(SaveKey.FLURRY_USAGE, lstItens[itemIndex].GetComponent<Skill>().sName);
                    analytics.SendData(SaveKey.FLURRY_ITEMS);
                }

                Profile.instance.Save(SaveKey.ITEMV2_QUANTITY_PREFIX + lstItens[itemIndex].GetComponent<Skill>().sName, -1, false);
            }

        }
    }

    /// <summary>
    /// Acts only for team 1. Marks the slot active with a grey icon and empty bar, hides all cancel
    /// marks and clears the selection; a use is spent only for items whose itemMaxLevel is 1 or
    /// less.
    /// </summary>
    public void ConfirmItemActivation(int team, int itemIndex)
    {
        if (team == 1)
        {
            isItemActive[itemIndex] = true;

            m_cooldownBar[itemIndex].fillAmount = 0;
            if (!m_itemIcons[itemIndex].spriteName.Equals(GetItemSpriteId((byte)itemIndex, true)))
            {
                m_itemIcons[itemIndex].spriteName = GetItemSpriteId((byte)itemIndex, true);
            }

            for (byte i = 0, cy = (byte)m_cancelIcon.Length; i < cy; i++)
            {
                m_cancelIcon[i].SetActive(false);
            }

            bSelectedItem = false;

            if (lstItens[itemIndex].GetComponent<Skill>().itemMaxLevel <= 1)
            {
                itemQuantity[itemIndex]--;
                m_quantityLabel[itemIndex].text = itemQuantity[itemIndex].ToString();

                if (!m_quantityLabel[itemIndex].gameObject.activeSelf)
                {
                    m_quantityLabel[itemIndex].gameObject.SetActive(true);
                }

                if (MapInfoLoader.primaryObjective != MapInfoLoader.PrimaryObjective.TUTORIAL)
                {
                    if (analytics != null)
                    {
                        analytics.ClearData();

                        analytics.AddData(SaveKey.FLURRY_USAGE, lstItens[itemIndex].GetComponent<Skill>().sName);
                        analytics.SendData(SaveKey.FLURRY_ITEMS);
                    }

                    Profile.instance.Save(SaveKey.ITEMV2_QUANTITY_PREFIX + lstItens[itemIndex].GetComponent<Skill>().sName, -1, false);
                }
            }
        }
    }

    /// <summary>
    /// Acts only for team 1. Starts a cooldown on this slot alone and, unlike SetGlobalCooldown,
    /// spends no use.
    /// </summary>
    public void SetCooldown(int team, int itemIndex, float cooldown)
    {
        if (team == 1)
        {
            cooldownLst[itemIndex] = cooldown;
            cooldownComparer[itemIndex] = cooldown;
            isItemActive[itemIndex] = true;

            m_cooldownBar[itemIndex].fillAmount = 0;
            if (!m_itemIcons[itemIndex].spriteName.Equals(GetItemSpriteId((byte)itemIndex, true)))
            {
                m_itemIcons[itemIndex].spriteName = GetItemSpriteId((byte)itemIndex, true);
            }

            isIconChanged[itemIndex] = true;
        }
    }

    /// <summary>
    /// Empties the item list and quantities, while the other per-slot lists keep their entries.
    /// </summary>
    public void SetTutorial(bool isTutorial)
    {
        lstItens = new List<Skill>();
        lstItens.Clear();
        lstItens.TrimExcess();
        itemQuantity = new List<int>();
    }

    public void EnableItemUsage(bool enableItens)
    {
        if (enableItens == false)
        {
            itensEnabled = false;
        }
        else
        {
            itensEnabled = true;
        }
    }

    /// <summary>
    /// Hides the slots from lstItens.Count up to the fifth.
    /// </summary>
    public void UpdateShowItemSlots()
    {
        for (int i = 0; i < 5; i++)
        {
            if (i >= lstItens.Count)
            {
                if (m_itemSlots[i].gameObject.activeSelf)
                    m_itemSlots[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Reapplies the slot layout for the current lstItens without loading or instantiating
    /// anything; unlike StartMe, it gives passive items their coloured picture for the normal icon.
    /// </summary>
    public void UpdateItemSlots()
    {
        for (byte i = 0, cy = (byte)lstItens.Count; i < cy; i++)
        {
            Skill skill = lstItens[i];
            m_itemSlots[i].gameObject.SetActive(true);

            if (skill.isPassive)
            {
                if (m_quantityLabel[i].gameObject.activeSelf)
                {
                    m_quantityLabel[i].gameObject.SetActive(false);
                }

                levelBackground[i].localPosition = new Vector3(levelBackground[i].localPosition.x, levelBackground[i].localPosition.y, -5000);

                m_cooldownBar[i].fillAmount = 0;
                m_itemSlots[i].isEnabled = false;
            }
            else
            {
                if (!m_quantityLabel[i].gameObject.activeSelf)
                {
                    m_quantityLabel[i].gameObject.SetActive(true);
                }

                levelBackground[i].localPosition = new Vector3(levelBackground[i].localPosition.x, levelBackground[i].localPosition.y, -5000);
                m_quantityLabel[i].text = itemQuantity[i].ToString();
            }

            m_itemIconAtlas.GetSprite("itemIcon" + (i + 1).ToString("D2")).SetRect(skill.picture);
            m_itemIconAtlas.GetSprite("itemIcon" + (i + 1).ToString("D2") + "grey").SetRect(skill.grayPicture);

        }

        m_itemIconAtlas.MarkAsChanged();
        m_grid.Reposition();
    }

    /// <summary>
    /// Resets each item whose hero has no hit points left or that sits on the "Morto" layer,
    /// through both the ResetScript message and ResetScriptz.
    /// </summary>
    public void CheckDeadHeros()
    {
        foreach (Skill skill in lstItens)
        {
            if (skill != null)
            {
                if ((skill.hero != null && skill.heroAttributes != null && skill.heroAttributes.hpCurrent <= 0) || skill.gameObject.layer == LayerMask.NameToLayer("Morto"))
                {
                    skill.SendMessage("ResetScript", SendMessageOptions.DontRequireReceiver);
                    skill.ResetScriptz();
                }
            }
        }
    }

    /// <summary>
    /// Lets FixedUpdate start running.
    /// </summary>
    public void Initialize()
    {
        bInitialized = true;
    }

    /// <summary>
    /// Restores the slot's idle look: a full bar and no cancel mark.
    /// </summary>
    public void FailedItem(int index)
    {
        m_cooldownBar[index].fillAmount = 1;

        if (m_cancelIcon[index].activeSelf)
        {
            m_cancelIcon[index].SetActive(false);
        }
    }

    /// <summary>
    /// Only a manager that ran AwakeMe clears the singleton.
    /// </summary>
    private void OnDestroy()
    {
        if (bInstance)
            instance = null;
    }

    /// <summary>
    /// Passes index to each passive item through the ActivatePassive message; an item without that
    /// handler is skipped without error.
    /// </summary>
    public void ActivateAllPassives(int index)
    {
        foreach (Skill skill in lstItens)
        {
            if (skill.isPassive)
            {
                skill.SendMessage("ActivatePassive", index, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    /// <summary>
    /// Passes index to each passive item through the DeactivatePassive message.
    /// </summary>
    public void DeactivateAllPassives(int index)
    {
        foreach (Skill skill in lstItens)
        {
            if (skill.isPassive)
            {
                skill.SendMessage("DeactivatePassive", index, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    /// <summary>
    /// Shows or hides the slot grid, touching it only when the state changes.
    /// </summary>
    public void ShowSlots(bool value)
    {
        if (m_grid.gameObject.activeSelf != value)
        {
            m_grid.gameObject.SetActive(value);
        }
    }

    /// <summary>
    /// Builds the atlas sprite name for slot index i, so 0 gives "itemIcon01", or "itemIcon01grey"
    /// with grey set.
    /// </summary>
    private string GetItemSpriteId(byte i, bool grey = false)
    {
        return "itemIcon" + (i + 1).ToString("D2") + (grey ? "grey" : string.Empty);
    }

    #endregion
}
