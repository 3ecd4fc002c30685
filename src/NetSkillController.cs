/*
 * Keeps one hero's four skill slots and five item slots in step across the network. Parallel
 * arrays indexed by slot hold each slot's object, level, max level, quantity, state and HUD icon.
 * Awake sets every item slot to Empty, and StartMe finds the item slot UI. SetSkillSlot and
 * SetItemSlot then fill slots as objects arrive, and the item calls change them afterwards. Use
 * and aim requests act only on the server, which passes skill levels and skill calls on to other
 * peers through the hero's uLink network view. An item with a max level above 1 counts levels; any
 * other item counts quantity, and the HUD text follows the same rule.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NetSkillController : MonoBehaviour
{
    /// <summary>
    /// Slot phases. Empty marks an item slot with no item, and UseSkill and UseItem go ahead only
    /// from Ready.
    /// </summary>
    public enum state
    {
        Ready,
        Anticipation,
        Using,
        InCooldown,
        Empty
    }

    /// <summary>
    /// These start as prefab references, and StartSkillController replaces each with an instance.
    /// SetSkillSlot then stores the child that carries NetSkill, so GetComponent&lt;NetSkill&gt; on
    /// an entry finds the script. Slot 3 uses its own level rule and a cap of 6.
    /// </summary>
    public GameObject[] skill = new GameObject[4];

    /// <summary>
    /// A level of 0 means the skill is not learned, and UseSkill refuses such a slot. The skill's
    /// NetSkill.indexLevel is kept at this value minus 1.
    /// </summary>
    public int[] skillLevels = new int[4];

    public int[] maxSkillLevels = new int[4];

    /// <summary>
    /// Set to true by CheckDoubleTap while any skill is in Anticipation.
    /// </summary>
    public bool isSecondTap;

    public GameObject[] items = new GameObject[5];

    /// <summary>
    /// Counts levels for an item whose itemMaxLevels entry is above 1. For any other item,
    /// itemQuantity counts uses.
    /// </summary>
    public int[] itemLevels = new int[5];

    public int[] itemMaxLevels = new int[5];

    public int[] itemQuantity = new int[5];

    /// <summary>
    /// Not allocated in this class. CheckDoubleTap, ResetSkills and UseSkill index its first four
    /// entries.
    /// </summary>
    public state[] skillState;

    public state[] itemState;

    private string skillName;

    /// <summary>
    /// Awake replaces both icon rect arrays with the Constants tables. They are indexed by skill
    /// slot and give the UV rectangle in pixels.
    /// </summary>
    private Rect[] normalIcons = new Rect[4];

    private Rect[] grayIcons = new Rect[4];

    /// <summary>
    /// initiated is set by SetSkillSlot and started by StartMe. Whichever of the two runs second
    /// sends StartMe to the skill, so the two calls can come in either order.
    /// </summary>
    public bool[] initiated = new bool[4];

    public bool[] started = new bool[4];

    private Transform[] itemSlots = new Transform[5];

    private SpriteText[] itemQuantityTexts = new SpriteText[5];

    private Rect[] itemNormalIcons = new Rect[5];

    private Rect[] itemGrayIcons = new Rect[5];

    private GameObject newSkillLevel;

    /// <summary>
    /// Gets one entry for each SetSkillSlot call, so a slot that is set twice appears twice.
    /// </summary>
    public List<GameObject> cancelIcon = new List<GameObject>();

    public List<GameObject> itemCancelIcon = new List<GameObject>();

    /// <summary>
    /// Stores the last gray request for each slot, even when the icon itself is not changed.
    /// </summary>
    public bool[] inGray = new bool[4];

    public bool[] itemInGray = new bool[5];

    /// <summary>
    /// This is the behaviour state name the hero is in while casting. UseSkill and UseItem refuse
    /// to start a cast from that state.
    /// </summary>
    private const string SKILL = "Skill";

    private const string USE_SKILL = "UseSkill";

    private NetSkill tmpSkill;

    private NetAttributesController attributes;

    private SimpleSprite[] skillIcons;

    private SimpleSprite[] itemIcons;

    private const string ITEM = "Item";

    private const string USE_ITEM = "UseItem";

    /// <summary>
    /// The four-entry loop relies on skillIcons having been allocated in Awake.
    /// </summary>
    private void OnDestroy()
    {
        cancelIcon.Clear();

        for (int i = 0; i < 4; i++)
        {
            skill[i] = null;
            skillIcons[i] = null;
        }
    }

    private void Awake()
    {
        skillIcons = new SimpleSprite[4];
        itemIcons = new SimpleSprite[5];
        itemState = new state[5];
        attributes = gameObject.GetComponent<NetAttributesController>();

        // Every item slot starts Empty, so CanUseItem and UpdateItemsHUD treat it as unused until
        // SetItemSlot fills it.
        for (int i = 0; i < itemState.Length; i++)
        {
            itemState[i] = state.Empty;
        }

        normalIcons = Constants.UV_SKILL_ICONS;
        grayIcons = Constants.UV_SKILL_ICONS_SEPIA;
    }

    /// <summary>
    /// Sends DeactivatePassive only to filled slots whose NetSkill is passive, first skills and
    /// then items. ActivateAllPassive below mirrors it.
    /// </summary>
    public void DeactivateAllPassive()
    {
        for (int i = 0; i < skill.Length; i++)
        {
            if (skill[i] != null && skill[i].GetComponent<NetSkill>().isPassive)
            {
                skill[i].SendMessage("DeactivatePassive");
            }
        }

        for (int j = 0; j < items.Length; j++)
        {
            if (items[j] != null && items[j].GetComponent<NetSkill>().isPassive)
            {
                items[j].SendMessage("DeactivatePassive");
            }
        }
    }

    public void ActivateAllPassive()
    {
        for (int i = 0; i < skill.Length; i++)
        {
            if (skill[i] != null && skill[i].GetComponent<NetSkill>().isPassive)
            {
                skill[i].SendMessage("ActivatePassive");
            }
        }

        for (int j = 0; j < items.Length; j++)
        {
            if (items[j] != null && items[j].GetComponent<NetSkill>().isPassive)
            {
                items[j].SendMessage("ActivatePassive");
            }
        }
    }

    public void StartSkillController()
    {
        // Each side makes its own copy of the hero's skills; once the hero is awake, SetSkillSlot
        // places each at its level (GameServer.SetUpHero).
        for (int i = 0; i < skillLevels.Length; i++)
        {
            skill[i] = (GameObject)Instantiate(skill[i]);
        }
    }

    /// <summary>
    /// Installs a skill object in slot i and wires its HUD button. A level of 0 still gives
    /// indexLevel 0, not -1. Example: skillLevels[i] = 0 gives tmpCurrentLevel 1 and indexLevel 0;
    /// a level of 3 gives indexLevel 2.
    /// </summary>
    public void SetSkillSlot(int i, GameObject go)
    {
        int tmpCurrentLevel = skillLevels[i] <= 0 ? 1 : skillLevels[i];

        skill[i] = go;
        NetSkill tmpScript = skill[i].GetComponentInChildren<NetSkill>();
        skill[i] = tmpScript.gameObject;
        tmpScript.indexLevel = tmpCurrentLevel - 1;
        tmpScript.hero = gameObject;
        // These caps of 8, and 6 for slot 3, match the limits in CheckLevelUp and LevelUpSkill.
        maxSkillLevels[i] = 8;

        if (i == 3)
        {
            maxSkillLevels[i] = 6;
        }

        initiated[i] = true;

        // StartMe has already run, so this call has to start the skill itself.
        if (started[i])
        {
            go.BroadcastMessage("StartMe", SendMessageOptions.DontRequireReceiver);
        }

        // Builds the slot name from the index: slot 0 looks up "Skill01Slot".
        GameObject skillObj = GameObject.Find("Skill0" + (i + 1) + "Slot");

        skillIcons[i] = skillObj.transform.Find("Icon").GetComponent<SimpleSprite>();
        skillIcons[i].SetMaterial(attributes.heroStats.heroIconsMaterial);
        skillIcons[i].SetPixelDimensions(new Vector2(normalIcons[i].width, normalIcons[i].height));
        skillIcons[i].SetLowerLeftPixel(new Vector2(normalIcons[i].x, normalIcons[i].y));

        GameObject cancel = GameObject.Find("Skill0" + (i + 1) + "Slot/Cancel");
        cancelIcon.Add(cancel);
        cancel.SetActive(true);
        attributes.ChangeUI();

        EZButtonParameters skillButton = skillObj.GetComponent<EZButtonParameters>();
        skillButton.Target = GameObject.Find("InputManager");
    }

    /// <summary>
    /// A null go empties the slot and hides its button. Otherwise the item starts at level 1 with
    /// quantity 1, is started, and is shown. The item slots must already have been found by
    /// StartMe.
    /// </summary>
    public void SetItemSlot(int i, GameObject go)
    {
        if (go == null)
        {
            items[i] = null;
            itemMaxLevels[i] = 0;
            itemState[i] = state.Empty;

            SetItemSlotActive(i, false);

            attributes.ChangeUI();
            return;
        }

        MultiPlayerStoreManager.instance.SetUsingItem(go);
        items[i] = go;
        NetSkill tmpScript = items[i].GetComponentInChildren<NetSkill>();

        itemLevels[i] = 1;
        tmpScript.indexLevel = itemLevels[i] - 1;
        itemMaxLevels[i] = tmpScript.itemMaxLevel;
        items[i] = tmpScript.gameObject;
        tmpScript.hero = gameObject;
        itemNormalIcons[i] = tmpScript.picture;
        itemGrayIcons[i] = tmpScript.grayPicture;
        itemState[i] = state.Ready;
        itemQuantity[i] = 1;

        // The saved value is the level for a levelled item and the quantity for a counted item.
        if (tmpScript.itemMaxLevel > 1)
        {
            MultiPlayerStoreManager.instance.SaveItemQuantity(tmpScript.sName, itemLevels[i]);
        }
        else
        {
            MultiPlayerStoreManager.instance.SaveItemQuantity(tmpScript.sName, itemQuantity[i]);
        }

        items[i].SendMessage("StartMe", SendMessageOptions.DontRequireReceiver);
        tmpScript.myInGameTemplate.SetNewAttributes(tmpScript);
        itemIcons[i] = itemSlots[i].Find("Icon").GetComponent<SimpleSprite>();
        attributes.ChangeUI();

        itemSlots[i].GetComponent<EZButtonParameters>().Target = GameObject.Find("InputManager");

        if (itemMaxLevels[i] > 1)
        {
            itemQuantityTexts[i].Text = itemLevels[i].ToString();
        }
        else
        {
            itemQuantityTexts[i].Text = itemQuantity[i].ToString();
        }

        UpdateItemsHUD();
        SetItemSlotActive(i, true);
    }

    /// <summary>
    /// While the store is open, slot visibility is left unchanged.
    /// </summary>
    private void SetItemSlotActive(int slot, bool active)
    {
        if (!MultiPlayerStoreManager.instance.isOpened)
        {
            itemSlots[slot].gameObject.SetActive(active);
        }
    }

    /// <summary>
    /// Runs only for the local player's hero. It rewrites each filled slot's number and refreshes
    /// the store once per filled slot, and it hides empty slots.
    /// </summary>
    public void UpdateItemsHUD()
    {
        if (attributes.isPlayer)
        {
            for (int i = 0; i < itemState.Length; i++)
            {
                if (itemState[i] != state.Empty && items[i] != null)
                {
                    if (itemMaxLevels[i] > 1)
                    {
                        itemQuantityTexts[i].Text = itemLevels[i].ToString();
                    }
                    else
                    {
                        itemQuantityTexts[i].Text = itemQuantity[i].ToString();
                    }

                    if (!MultiPlayerStoreManager.instance.isOpened)
                    {
                        SetItemSlotActive(i, true);
                    }

                    MultiPlayerStoreManager.instance.UpdateStoreSlots();
                    MultiPlayerStoreManager.instance.UpdateButtons();
                }
                else
                {
                    SetItemSlotActive(i, false);
                }
            }
        }
    }

    /// <summary>
    /// Passive effects are removed only on the server. The slot is then emptied on every side.
    /// </summary>
    public void RemoveItem(int slot)
    {
        if (items[slot] != null)
        {
            if (uLink.Network.isServer)
            {
                if (items[slot].GetComponent<NetSkill>().isPassive)
                {
                    items[slot].SendMessage("DeactivatePassive", SendMessageOptions.DontRequireReceiver);
                }
            }

            SetItemSlot(slot, null);
        }
    }

    /// <summary>
    /// Adds one level or one unit to the item in slot index and returns whether anything changed.
    /// Example: with itemMaxLevel 3 and indexLevel 1, indexLevel becomes 2 and itemLevels becomes
    /// 3. The next call returns false because 3 &gt;= 3. An Empty slot also returns false.
    /// </summary>
    public bool AddItem(int index)
    {
        if (itemMaxLevels[index] > 1)
        {
            if (itemLevels[index] >= itemMaxLevels[index])
            {
                return false;
            }

            if (itemState[index] != state.Empty && items[index] != null)
            {
                NetSkill tmpScript = items[index].GetComponent<NetSkill>();

                if (tmpScript.indexLevel < tmpScript.itemMaxLevel - 1)
                {
                    // A passive item is turned off and then back on around the level change, so
                    // its effect is applied again at the new level.
                    if (tmpScript.isPassive)
                    {
                        tmpScript.DisablePassive();
                        tmpScript.indexLevel++;
                        itemLevels[index] = tmpScript.indexLevel + 1;
                        tmpScript.EnablePassive();
                    }
                    else
                    {
                        tmpScript.indexLevel++;
                        itemLevels[index] = tmpScript.indexLevel + 1;
                    }

                    UpdateItemsHUD();
                    return true;
                }
            }
        }
        else
        {
            if (itemState[index] != state.Empty && items[index] != null)
            {
                itemQuantity[index]++;
                items[index].GetComponent<NetSkill>().itemQuantity = itemQuantity[index];
                UpdateItemsHUD();
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Sets the absolute level or quantity sent by the other side. For a levelled item,
    /// level_quantity 2 gives indexLevel 2 and itemLevels 3. Once indexLevel has reached
    /// itemMaxLevel - 1, further values are ignored.
    /// </summary>
    public void SyncLevelQuantity(int index, int level_quantity)
    {
        if (itemMaxLevels[index] > 1)
        {
            if (itemState[index] != state.Empty && items[index] != null)
            {
                NetSkill tmpScript = items[index].GetComponent<NetSkill>();

                if (tmpScript.indexLevel < tmpScript.itemMaxLevel - 1)
                {
                    if (tmpScript.isPassive)
                    {
                        tmpScript.DisablePassive();
                        // Both branches take level_quantity as a zero-based index.
                        tmpScript.indexLevel = level_quantity;
                        itemLevels[index] = tmpScript.indexLevel + 1;
                        tmpScript.EnablePassive();
                    }
                    else
                    {
                        tmpScript.indexLevel = level_quantity;
                        itemLevels[index] = tmpScript.indexLevel + 1;
                    }

                    UpdateItemsHUD();
                }
            }
        }
        else
        {
            if (itemState[index] != state.Empty && items[index] != null)
            {
                itemQuantity[index] = level_quantity;
                items[index].GetComponent<NetSkill>().itemQuantity = itemQuantity[index];
                UpdateItemsHUD();
            }
        }
    }

    /// <summary>
    /// Refills slot i with the object stored under key index in the store's usedItems, first
    /// clearing the slot. The first matching key wins. If no key matches it returns false and the
    /// slot stays empty. Unlike SetItemSlot, it does not save the quantity or call
    /// SetNewAttributes. Its SendMessage requires a receiver.
    /// </summary>
    public bool ReUseItem(int index, int i)
    {
        if (items[i] != null)
        {
            RemoveItem(i);
        }
        foreach (KeyValuePair<int, GameObject> item in MultiPlayerStoreManager.instance.usedItems)
        {
            if (item.Key == index)
            {
                items[i] = item.Value;
                NetSkill tmpScript = items[i].GetComponentInChildren<NetSkill>();
                items[i] = tmpScript.gameObject;

                itemLevels[i] = 1;
                tmpScript.indexLevel = itemLevels[i] - 1;
                itemMaxLevels[i] = tmpScript.itemMaxLevel;
                tmpScript.hero = gameObject;
                itemNormalIcons[i] = tmpScript.picture;
                itemGrayIcons[i] = tmpScript.grayPicture;
                itemState[i] = state.Ready;
                itemQuantity[i] = 1;
                tmpScript.itemQuantity = itemQuantity[i];
                itemIcons[i] = itemSlots[i].Find("Icon").GetComponent<SimpleSprite>();
                attributes.ChangeUI();

                if (itemMaxLevels[i] > 1)
                {
                    itemQuantityTexts[i].Text = itemLevels[i].ToString();
                }
                else
                {
                    itemQuantityTexts[i].Text = itemQuantity[i].ToString();
                }

                UpdateItemsHUD();
                items[i].SendMessage("StartMe");
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// The server's answer to a purchase, on the server and the owner's client: the store's item fills
    /// the slot, or adds to the one already there.
    /// </summary>
    public void CreateItem(int index, int slot)
    {
        // Only the server and the owning player's client carry out the purchase; other peers
        // return here.
        if (!uLink.Network.isServer && !attributes.isPlayer)
        {
            return;
        }
        attributes.waitForShopResponse = false;
        // An occupied slot is stacked through AddItem. An empty slot gets a new instance of the
        // store's item number index.
        if (items[slot] != null && itemState[slot] != state.Empty)
        {
            AddItem(slot);
        }
        else
        {
            SetItemSlot(slot, (GameObject)Instantiate(MultiPlayerStoreManager.instance.inGameStoreItems[index]));
        }
    }

    /// <summary>
    /// A counted item with no uses left empties the slot. Any other item goes back to Ready.
    /// </summary>
    public void SetItemReady(int slot)
    {
        if ((itemMaxLevels[slot] <= 1) && (itemQuantity[slot] <= 0))
        {
            itemState[slot] = state.Empty;

            SetItemSlot(slot, null);
            return;
        }
        else
        {
            itemState[slot] = state.Ready;
        }
    }

    /// <summary>
    /// Spends one use of a counted item. The slot stays filled at 0 until SetItemReady empties it.
    /// A levelled item is not consumed.
    /// </summary>
    public void ConfirmItemActivation(int index)
    {
        if ((itemMaxLevels[index] <= 1) && (itemQuantity[index] > 0))
        {
            itemQuantity[index]--;
            items[index].GetComponent<NetSkill>().itemQuantity = itemQuantity[index];
            itemQuantityTexts[index].Text = itemQuantity[index].ToString();
        }
    }

    /// <summary>
    /// A passive item is never usable. A levelled item is usable whenever it is not Empty or
    /// InCooldown. A counted item also needs at least one use left.
    /// </summary>
    public bool CanUseItem(int index)
    {
        if (itemState[index] == state.Empty)
        {
            return false;
        }

        if (itemState[index] == state.InCooldown)
        {
            return false;
        }

        if (items[index].GetComponent<NetSkill>().isPassive)
        {
            return false;
        }

        if (itemMaxLevels[index] > 1)
        {
            return true;
        }
        else
        {
            if (itemQuantity[index] > 0)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Slot 3 needs a hero level of at least 5 × (skill level + 1), so levels 5, 10, 15 and so on,
    /// up to skill level 6. The other slots need at least 2 × skill level + 1, so levels 1, 3, 5
    /// and so on, up to skill level 8. Example: a skill at level 2 needs hero level 5.
    /// </summary>
    public bool CheckLevelUp(int skillIndex)
    {
        if (attributes.skillPoints <= 0)
        {
            return false;
        }

        if (skillIndex == 3)
        {
            if (attributes.levelCurrent >= 5 * (skillLevels[skillIndex] + 1) && skillLevels[skillIndex] < 6
                && attributes.skillPoints > 0)
            {
                return true;
            }
        }
        else
        {
            if (attributes.levelCurrent >= 2 * skillLevels[skillIndex] + 1 && skillLevels[skillIndex] < 8
                && attributes.skillPoints > 0)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Runs on the server, and through the RPC on every other peer with the same index. Each side
    /// checks and spends its own skillPoints and sets the skill's indexLevel to the new level minus
    /// 1.
    /// </summary>
    public void LevelUpSkill(int skillIndex)
    {
        if (!initiated[skillIndex])
        {
            return;
        }

        if (attributes.skillPoints <= 0)
        {
            return;
        }

        // The server's level goes to the clients, which show it (ChangeUI below).
        if (uLink.Network.isServer)
        {
            GetComponent<uLink.NetworkView>().RPC("LevelUpSkill", uLink.RPCMode.Others, skillIndex);
        }

        if (skillIndex == 3)
        {
            if (attributes.levelCurrent >= 5 * (skillLevels[skillIndex] + 1) && skillLevels[skillIndex] < 6
                && attributes.skillPoints > 0)
            {
                attributes.skillPoints--;

                if (attributes.isPlayer && attributes.skillPoints > 0)
                {
                    NetSceneInitializer.instance.ShowMessage(attributes.skillPoints + Strings.EVENT_FEEDBACK_INCREASE_SKILL_LEVEL);
                }

                skillLevels[skillIndex] = skillLevels[skillIndex] + 1;
                skill[skillIndex].GetComponent<NetSkill>().indexLevel = skillLevels[skillIndex] - 1;
                // Moves the hero level needed for the next slot 3 upgrade forward by the same
                // 5-level step used in the check.
                attributes.nextUltimateSkill += 5;
            }
        }
        else
        {
            if (attributes.levelCurrent >= 2 * skillLevels[skillIndex] + 1 && skillLevels[skillIndex] < 8
                && attributes.skillPoints > 0)
            {
                attributes.skillPoints--;

                if (attributes.isPlayer && attributes.skillPoints > 0)
                {
                    NetSceneInitializer.instance.ShowMessage(attributes.skillPoints + Strings.EVENT_FEEDBACK_INCREASE_SKILL_LEVEL);
                }

                skillLevels[skillIndex] = skillLevels[skillIndex] + 1;
                skill[skillIndex].GetComponent<NetSkill>().indexLevel = skillLevels[skillIndex] - 1;
            }
        }
        // The UI is refreshed even when no level was added.
        attributes.ChangeUI();
        if (attributes.isPlayer)
            NetPauseCharacterStats.instance.RefreshSkillPanel();
    }

    private void CheckDoubleTap()
    {
        for (int i = 0; i < 4; i++)
        {
            if (skillState[i] == state.Anticipation)
            {
                isSecondTap = true;
            }
        }
    }

    /// <summary>
    /// Only skills caught mid-cast (Using or Anticipation) whose resetSkill flag is set receive
    /// ResetScript.
    /// </summary>
    public void ResetSkills()
    {
        for (int i = 0; i < 4; i++)
        {
            if (skillState[i] == state.Using || skillState[i] == state.Anticipation)
            {
                if (attributes.resetSkill[i])
                {
                    skill[i].SendMessage("ResetScript");
                }
            }
        }
    }

    /// <summary>
    /// Finds the slots "Item01Slot" to "Item05Slot", caches each slot's quantity text and cancel
    /// icon, and points its button at the InputManager. Slots that are not found stay null. It then
    /// marks every skill started and starts those already installed.
    /// </summary>
    public void StartMe()
    {
        for (int i = 0; i < itemSlots.Length; i++)
        {
            GameObject itemObj = GameObject.Find("Item0" + (i + 1) + "Slot");
            if (itemObj != null)
            {
                Debug.Log("Found Item0" + (i + 1) + "Slot");
                itemSlots[i] = itemObj.transform;
                itemQuantityTexts[i] = itemSlots[i].Find("Quantity").GetComponent<SpriteText>();
                itemCancelIcon.Add(itemSlots[i].Find("Cancel").gameObject);
                EZButtonParameters temp = itemSlots[i].GetComponent<EZButtonParameters>();
                temp.Target = GameObject.Find("InputManager");
            }
            else
            {
                Debug.Log("Not found Item0" + (i + 1) + "Slot");
            }
            SetItemSlotActive(i, false);
        }
        int j = 0;
        foreach (GameObject item in skill)
        {
            started[j] = true;
            if (initiated[j])
            {
                // The broadcast goes from the parent of the stored NetSkill object, so it also
                // reaches the rest of the skill's hierarchy.
                item.transform.parent.BroadcastMessage("StartMe", SendMessageOptions.DontRequireReceiver);
            }
            j++;
        }
    }

    /// <summary>
    /// Server-only. It casts slot index only if the skill is Ready and learned, the hero is not
    /// dead, at zero HP, stunned or already casting, and skills are not disabled.
    /// </summary>
    public void UseSkill(int index)
    {
        if (!uLink.Network.isServer)
        {
            return;
        }

        if (skillState[index] != state.Ready)
        {
            return;
        }

        if (skillLevels[index] <= 0)
        {
            return;
        }

        // These names are behaviour-state names compared exactly as written.
        if (attributes.behavior.ActiveStateName == "Dead" || attributes.behavior.ActiveStateName == "Zero HP" || attributes.behavior.ActiveStateName == "Stun")
        {
            return;
        }

        if (skillState[index] == state.InCooldown || skillState[index] == state.Using)
        {
            return;
        }

        if (attributes.disableSkills)
        {
            return;
        }

        if (skillState[index] == state.Ready && attributes.behavior.ActiveStateName != SKILL)
        {
            NetSkill cast = skill[index].GetComponent<NetSkill>();
            cast.UseSkill(index);
            PlaceAtHero(cast, index);
        }
    }

    /// <summary>
    /// A skill or item aimed at the hero itself needs no aim from the owner: it is placed at once and
    /// the hero (here and on the clients) goes to "Skill".
    /// </summary>
    void PlaceAtHero(NetSkill cast, int index)
    {
        if (cast.positionType == NetSkill.typePosition.HeroLocal || cast.positionType == NetSkill.typePosition.HeroStay)
        {
            // The FSM variables are set before the event, so the state that handles
            // FinishAnticipation can read which skill and slot are being cast.
            cast.SetSkillPosType(cast.positionType);
            attributes.behavior.Fsm.GetFsmGameObject("currentSkill").Value = cast.gameObject;
            attributes.behavior.Fsm.GetFsmInt("indexSkill").Value = index;
            attributes.Wrapper.NetEvent("FinishAnticipation");
        }
    }

    /// <summary>The owner's aim for the skill it cast (the unit or the point it tapped next): the server places the skill there.</summary>
    public void SetSkillAim(int index, Vector3 at)
    {
        NetSkill aimed = skill[index].GetComponent<NetSkill>();
        // The aim is dropped if the skill was cast from another slot or its anticipation has not
        // started.
        if (!uLink.Network.isServer || aimed.indexSkill != index || !aimed.GetDidStartAnticipation())
        {
            return;
        }
        aimed.SetSkillPosType(aimed.positionType);
        NetSkillPosition position = aimed.GetComponentInChildren<NetSkillPosition>();
        // Opponent types aim at a unit and Local types aim at a point. Every other position type
        // turns the skill toward the given point.
        if (aimed.positionType == NetSkill.typePosition.Opponent || aimed.positionType == NetSkill.typePosition.WaveOpponent)
        {
            position.SetSkillOpponentTarget(at);
        }
        else if (aimed.positionType == NetSkill.typePosition.Local || aimed.positionType == NetSkill.typePosition.WaveLocal)
        {
            position.SetSkillLocationTarget(at);
        }
        else
        {
            position.SetSkillRotationTarget(at);
        }
        // The position worked out here is sent to the other peers. There SkillCall runs
        // SetTempLocation on their copy of the skill.
        GetComponent<uLink.NetworkView>().RPC("SkillCall", uLink.RPCMode.Others, index, "SetTempLocation", position.tmpLocation);
    }

    /// <summary>A call from the other side on this side's copy of a skill, through the hero's network view (the copies have none of their own).</summary>
    public void SkillCall(int index, string call, Vector3 at)
    {
        skill[index].BroadcastMessage(call, at, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Server-only. It uses the same gates as UseSkill, applied to the item's state. A hero that is
    /// not the local player has its item reset and set to Anticipation before use. Any exception is
    /// logged with the hero's name and slot, and nothing is rethrown.
    /// </summary>
    public void UseItem(int index)
    {
        if (!uLink.Network.isServer)
        {
            return;
        }
        Debug.Log("Using Item: " + index);
        if (itemState[index] != state.Ready)
        {
            return;
        }
        print("0");
        if (itemState[index] == state.Empty)
        {
            return;
        }
        print("1");
        if (attributes.behavior.ActiveStateName == "Dead" || attributes.behavior.ActiveStateName == "Zero HP" || attributes.behavior.ActiveStateName == "Stun")
        {
            return;
        }
        print("2");
        if (itemState[index] == state.InCooldown || itemState[index] == state.Using)
        {
            return;
        }
        print("3");
        if (attributes.disableSkills)
        {
            return;
        }
        try
        {
            if (itemState[index] == state.Ready && attributes.behavior.ActiveStateName != SKILL)
            {
                if (!attributes.isPlayer)
                {
                    items[index].GetComponentInChildren<NetSkill>().ResetScriptz();
                    itemState[index] = state.Anticipation;
                    print("Item in Anticipation");
                }

                items[index].GetComponent<NetSkill>().UseItem(index);
                PlaceAtHero(items[index].GetComponent<NetSkill>(), index);
            }
        }
        catch (Exception e)
        {
            Debug.Log("ERRO OLHAR AQUI" + attributes.gameObject.name + index + "     " + e);
            Debug.Log(attributes.behavior);
            Debug.Log(attributes.behavior.Fsm);
        }
    }

    /// <summary>
    /// Swaps the skill icon between its normal and gray UV rectangles. The flag is stored first, so
    /// it is kept even when the hero is not the player's or the slot is not yet installed.
    /// </summary>
    public void Grayscale(int index, bool setGray)
    {
        inGray[index] = setGray;

        if (!attributes.isPlayer || !initiated[index])
        {
            return;
        }

        if (setGray)
        {
            skillIcons[index].SetPixelDimensions(new Vector2(grayIcons[index].width, grayIcons[index].height));
            skillIcons[index].SetLowerLeftPixel(new Vector2(grayIcons[index].x, grayIcons[index].y));
        }
        else
        {
            skillIcons[index].SetPixelDimensions(new Vector2(normalIcons[index].width, normalIcons[index].height));
            skillIcons[index].SetLowerLeftPixel(new Vector2(normalIcons[index].x, normalIcons[index].y));
        }
    }

    /// <summary>
    /// Works like Grayscale, but uses the item's own pictures taken from its NetSkill. Empty slots
    /// are skipped.
    /// </summary>
    public void ItemGrayscale(int index, bool setGray)
    {
        itemInGray[index] = setGray;

        if (!attributes.isPlayer || itemState[index] == state.Empty)
        {
            return;
        }

        if (setGray)
        {
            itemIcons[index].SetPixelDimensions(new Vector2(itemGrayIcons[index].width, itemGrayIcons[index].height));
            itemIcons[index].SetLowerLeftPixel(new Vector2(itemGrayIcons[index].x, itemGrayIcons[index].y));
        }
        else
        {
            itemIcons[index].SetPixelDimensions(new Vector2(itemNormalIcons[index].width, itemNormalIcons[index].height));
            itemIcons[index].SetLowerLeftPixel(new Vector2(itemNormalIcons[index].x, itemNormalIcons[index].y));
        }
    }

    /// <summary>
    /// Only the renderers are turned off; the cancel objects stay active.
    /// </summary>
    public void ForceHideCancel()
    {
        foreach(GameObject cancel in cancelIcon)
        {
            cancel.GetComponent<Renderer>().enabled = false;
        }
    }
}
