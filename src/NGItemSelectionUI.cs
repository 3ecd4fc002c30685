/*
 * Builds and drives an NGUI panel for choosing, buying and equipping match items, and for an
 * optional rewarded-video card that grants two random items. Start loads every item prefab,
 * restores owned quantities and equipped slots into the shared SetUpMatch singleton, fills the
 * scroll grid with icons, and picks two random items whose names and icons go into MapInfoLoader.
 * Tapping an icon or slot calls SelectItem, which slides in a detail panel that UpdateSelectedItem
 * fills; buying, equipping and unequipping all go through SetUpMatch, then refresh that panel.
 * CheckRewardedVideoItem shows the reward card with a countdown, and OnRewardWatched grants its
 * items only while the card is still open.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Melmera;

[RequireComponent(typeof(UIPanel))]
public class NGItemSelectionUI : AbsNGUIPanel
	{
		#region Global Variables ---------------------------------------------------------------------------------------	

	[SerializeField] private UILabel[] m_labels;
	[SerializeField] private UIGrid m_itemGrid;
	[SerializeField] private UIScrollView m_itemScroll;
	[SerializeField] private UITweener m_itemTween;
	[SerializeField] private UIEventTrigger m_selectedHitbox;
	
	[Header("Item Information")]
	[SerializeField] private UILabel[] m_itemLabels;
	[SerializeField] private UISprite[] m_itemSprites;
	[SerializeField] private UIButton[] m_buyButton;
	[SerializeField] private GameObject[] m_equipButton;
	[SerializeField] private GameObject[] m_buttonsType;

	[Header("ItemSlots")]
	[SerializeField] private GameObject m_itemSlots;
	[SerializeField] private UIGrid m_slotsGrid;
	[SerializeField] private UISprite[] m_slotsFrame;
	[SerializeField] private UILabel[] m_slotsLabels;
	[SerializeField] private GameObject[] m_slotsQuantity;
	[SerializeField] private UIWidget m_plusIcon;

	[Header("RewardPanel")]
	[SerializeField] GameObject m_rewardedContainer;
	[SerializeField] UISprite[] m_rewardedIcons;
	[SerializeField] UIButton[] m_rewardedButtons;
	[SerializeField] UILabel[] m_rewardedLabels;

	[Header("Prefabs")]
	[SerializeField] GameObject m_itemSelectionPrefab;
	[SerializeField] UIAtlas m_itemIconAtlas;

	private Skill m_selectedItem;

		/// <summary>
		/// Parallel to m_randomItemsIndex: the ID at position p scrolls the grid to
		/// m_randomItemsIndex[p] when Display picks it, so ID 8 at position 1 snaps to index 2.
		/// </summary>
		private readonly List<byte> m_randomItemsIds = new List<byte> {2, 8, 11, 14, 5};
		private readonly int[] m_randomItemsIndex = {1, 2, 4, 5, 7};

		/// <summary>
		/// Parallel to m_itemsIndex, which pairs positions, so an ID at position p snaps to index p
		/// / 2; ID 12 at position 2 snaps to index 1.
		/// </summary>
		private readonly List<byte> m_itemsIds = new List<byte> {1,4,12,2,9,8,7,10,6,11,18,14,13,16,15,5,17,25,19,20,21,22,23,24};
		private readonly int[] m_itemsIndex = {0,0,1,1,2,2,3,3,4,4,5,5,6,6,7,7,8,8,9,9,10,10,11,11};

		/// <summary>
		/// Scroll view x after the first reset and the grid cell width, both recorded at the end of
		/// Start and read by SnapToIndex.
		/// </summary>
		private float m_firstScrollElementX;
	private float m_scrollElementWidth;

	/// <summary>
	/// Callback passed to CheckRewardedVideoItem, fired once the reward card closes by timeout, the
	/// second button or a granted reward.
	/// </summary>
	private System.Action onRewardVideoCardFinish;

	private Coroutine routine;

	/// <summary>
	/// The two distinct items offered on the reward card, granted together by OnRewardWatched.
	/// </summary>
	private List<Skill> rewardItems;

	#endregion ---------------------------------------------------------------------------------------------------------

	#region Interface ----------------------------------------------------------------------------------------------	

	/// <summary>
	/// selectedItemAutoID returns -1 when nothing is selected, so any selected item counts here.
	/// </summary>
	public bool itemSelected {	get { return selectedItemAutoID >= 0; }	}
	public sbyte selectedItemAutoID { get { return m_selectedItem == null ? (sbyte) -1 : (sbyte) m_selectedItem.ItemAutoID; } }

	public UIWidget plusIcon { get { return m_plusIcon; } }

	public UIButton buyButton { get { return m_buyButton[0]; } }

	#endregion ---------------------------------------------------------------------------------------------------------

	#region Behaviour Methods --------------------------------------------------------------------------------------	
	void Awake ()
	{
		// Labels are filled in Awake so they already hold their text before the first Display.
		UpdateLabels ();
	}

	void Start ()
	{
		SetUpMatch setUp = SetUpMatch.instance;
		// Every GameObject under the ItemsV2 resources folder is expected to carry a Skill
		// component; the cast and GetComponent below assume it.
		var itemPrefabs = Resources.LoadAll("ItemsV2", typeof(GameObject));
		
		List<byte> tempItems = new List<byte> ();

		for (byte i = 0, cnt = (byte) setUp.selectedItems.Length; i < cnt; i++)
		{
			// Each equipped slot stores an item ID under a per-slot key; a negative value marks
			// the slot as empty and it is skipped.
			if (Profile.instance.RestoreInt (SaveKey.PLAYER_TAKEN_ITEM_PREFIX + i) < 0)
				continue;

			tempItems.Add ((byte)Profile.instance.RestoreInt (SaveKey.PLAYER_TAKEN_ITEM_PREFIX + i));
		}

		for (int i = 0, cnt = itemPrefabs.Length; i < cnt; i++)
		{
			Skill item = (itemPrefabs[i] as GameObject).GetComponent<Skill>();
			item.itemQuantity = Profile.instance.RestoreInt (SaveKey.ITEMV2_QUANTITY_PREFIX + item.sName);

			// Only items with a saved quantity above zero count as owned, and only owned items are
			// equipped again from the saved slots.
			if (item.itemQuantity > 0)
			{
				setUp.allOwnedItemsV2.Add (item);

				if (tempItems.Contains (item.ItemAutoID))
					setUp.OnSelectItem (item);
			}
			else if (tempItems.Contains (item.ItemAutoID))
			{
				// An item saved in a slot but no longer owned has every slot key holding its ID
				// overwritten with 0.
				for (int slot = 0; slot < setUp.selectedItems.Length; slot++)
				{
					if (Profile.instance.RestoreInt (SaveKey.PLAYER_TAKEN_ITEM_PREFIX + slot) == item.ItemAutoID)
						Profile.instance.Save (SaveKey.PLAYER_TAKEN_ITEM_PREFIX + slot, 0, true);
				}
			}

			setUp.allItemsV2.Add (item);

			// Every item, owned or not, gets an icon in the scroll grid, so the grid's child order
			// follows the order Resources.LoadAll returns.
			NGItemSelectionIcon icon = NGUITools.AddChild(m_itemGrid.gameObject, m_itemSelectionPrefab).GetComponent<NGItemSelectionIcon>().Init(item);
		}

		byte[] randomNumbers = new byte[2];

		// Draws two indexes into allItemsV2 and redraws the current one until it differs from
		// every earlier one, so the two reward items are never the same.
		for (sbyte i = 0, cnt = (sbyte) randomNumbers.Length; i < cnt; i++)
		{
			bool valid = false;

			while (!valid)
			{
				valid = true;
				randomNumbers[i] = (byte) UnityEngine.Random.Range (0, setUp.allItemsV2.Count);

				for (sbyte x = (sbyte) (i - 1); x >= 0; x--)
					if (randomNumbers[x] == randomNumbers[i])
					{
						valid = false;
						break;
					}
			}

		}
		if (DebugU.enabled)
			Debug.LogError(setUp.allItemsV2.ToStringFull(true));
		if (DebugU.enabled)
			Debug.LogError(randomNumbers.ToStringFull());

		// Win and lose fields get the same item, so the first random item is shown whatever the
		// outcome; a missing description entry falls back to a placeholder string.
		Skill rewardItem = setUp.allItemsV2[randomNumbers[0]];
		string name1 = !Strings.ITEM_DESCRIPTIONV2.ContainsKey(rewardItem.ItemAutoID) ? "Missing string" : Strings.ITEM_DESCRIPTIONV2[rewardItem.ItemAutoID].ItemName;
		MapInfoLoader.itemLoseName1 = MapInfoLoader.itemWinName1 = name1;
		MapInfoLoader.itemWinIcon1 = MapInfoLoader.itemLoseIcon1 = rewardItem.picture;

		string desc1 = !Strings.ITEM_DESCRIPTIONV2.ContainsKey(rewardItem.ItemAutoID) ? "Missing string" : Strings.ITEM_DESCRIPTIONV2[rewardItem.ItemAutoID].ItemHint;
		MapInfoLoader.itemLoseDesc1 = MapInfoLoader.itemWinDesc1 = desc1;

		rewardItem = setUp.allItemsV2[randomNumbers[1]];
		string name2 = !Strings.ITEM_DESCRIPTIONV2.ContainsKey(rewardItem.ItemAutoID) ? "Missing string" : Strings.ITEM_DESCRIPTIONV2[rewardItem.ItemAutoID].ItemName;
		MapInfoLoader.itemLoseName2 = MapInfoLoader.itemWinName2 = name2;
		MapInfoLoader.itemWinIcon2 = MapInfoLoader.itemLoseIcon2 = rewardItem.picture;

		string desc2 = !Strings.ITEM_DESCRIPTIONV2.ContainsKey(rewardItem.ItemAutoID) ? "Missing string" : Strings.ITEM_DESCRIPTIONV2[rewardItem.ItemAutoID].ItemHint;
		MapInfoLoader.itemLoseDesc2 = MapInfoLoader.itemWinDesc2 = desc2;
		if (DebugU.enabled)
			Debug.LogError(MapInfoLoader.itemWinName1 + " " + MapInfoLoader.itemWinIcon1 + " " + MapInfoLoader.itemWinDesc1);
		if (DebugU.enabled)
			Debug.LogError(MapInfoLoader.itemWinName2 + " " + MapInfoLoader.itemWinIcon2 + " " + MapInfoLoader.itemWinDesc2);

		// The detail panel rests at half the root width and starts one widget width further right,
		// so PlayForward slides it in from the right and PlayReverse slides it back out.
		float halfWidth = NGSetupMatch.instance.rootWidth / 2f;
		TweenPosition positionTween = (TweenPosition) m_itemTween;
		var vect = m_itemTween.transform.localPosition;
		vect.x = halfWidth;
		positionTween.to = vect;
		vect.x += m_itemTween.GetComponent<UIWidget> ().width;
		m_itemTween.transform.localPosition = vect;
		positionTween.from = m_itemTween.transform.localPosition;
		m_selectedHitbox.onPress.Add (new EventDelegate (Back));
		// The grid is repositioned and the scroll reset before reading their values, because
		// SnapToIndex measures every jump from this resting x and cell width.
		m_itemGrid.Reposition ();
		m_itemScroll.ResetPosition ();
		m_firstScrollElementX = m_itemScroll.transform.localPosition.x;
		m_scrollElementWidth = m_itemGrid.cellWidth;
	}

	void OnEnable ()
	{
		// Subscribes only while enabled, so a disabled panel never grants reward items.
		AdsManager.onRewardedWatched += OnRewardWatched;
	}

	void OnDisable ()
	{
		AdsManager.onRewardedWatched -= OnRewardWatched;
	}

	void OnRewardWatched ()
	{
		// Acts only while the reward card is open; a rewarded video started elsewhere, such as
		// FreeItemVideo, grants nothing here.
		if (m_rewardedContainer.activeSelf)
		{
			SetUpMatch setup = SetUpMatch.instance;
			for(byte i = 0, cnt = (byte) rewardItems.Count; i < cnt; i++)
			{
				if (!setup.allOwnedItemsV2.Contains (rewardItems [i]))
					setup.allOwnedItemsV2.Add (rewardItems [i]);

				// Each reward item gains one unit, is saved and is equipped, then the slots redraw
				// with fresh icons before the card closes and the stored callback fires.
				rewardItems [i].itemQuantity++;
				Profile.instance.Save (SaveKey.ITEMV2_QUANTITY_PREFIX + rewardItems [i].sName, rewardItems [i].itemQuantity, true);

				setup.OnSelectItem (rewardItems [i]);
			}

			UpdateSlots (true);
			m_rewardedContainer.SetActive (false);

			onRewardVideoCardFinish.Fire ();
		}
	}

	#endregion ---------------------------------------------------------------------------------------------------------

	#region AbsNGUIMethods -----------------------------------------------------------------------------------------

	public override void Display(bool visible)
	{
		// Does nothing unless the visibility actually changes; the Next button label is refreshed
		// afterwards in every case.
		if(inScreen != visible)
		{
			gameObject.SetActive(visible);

			if(visible)
			{
				// Only one panel stays current: showing this one hides the previous current panel
				// first.
				if(current != null)
					current.Display(!visible);

				current = this;

				NGSetupMatch.instance.UpdateNextButtonLabel ();

				int itemID;

				// During the Heroes tutorial item 8 is always preselected; otherwise a random ID
				// from m_randomItemsIds is used.
				if(InterfaceTutorial.hasInstance && InterfaceTutorial.instance.showingTutorial && InterfaceTutorial.instance.curType == InterfaceTutorial.TutorialType.Heroes)
				{
					itemID = 8;
				}else
				{
					itemID = m_randomItemsIds[UnityEngine.Random.Range(0, m_randomItemsIds.Count)];
				}
				for(int i = 0, cnt = SetUpMatch.instance.allItemsV2.Count; i < cnt; i++)
				{
					if(SetUpMatch.instance.allItemsV2[i].ItemAutoID == itemID)
					{
                        SelectItem(SetUpMatch.instance.allItemsV2[i]);
						// The grid snaps to the position paired with the chosen ID, for example ID
						// 14 at position 3 snaps to index 5.
						SnapToIndex(m_randomItemsIndex[m_randomItemsIds.IndexOf(SetUpMatch.instance.allItemsV2[i].ItemAutoID)]);
						break;
					}
				}
			}
			else if (current == this)
				current = null;
		}

		NGSetupMatch.instance.UpdateNextButtonLabel ();
	}

	public void Back ()
	{
		// With an item open the first back step closes its details; only a second back step
		// returns to character selection.
		if (itemSelected)
			DeselectItem();
		else
        {
			NGSetupMatch.instance.charSelectionUI.Display(true);
		}
	}
	
	public void SlotClick1 ()
	{
		// While the panel is hidden a slot tap only opens it; once it is visible, the tap marks
		// that slot as the active slot in SetUpMatch.
		if (!inScreen)
			Display (true);
		else
		{
			SetUpMatch.instance.OnSelectItemSlot(0);
			// Slots are matched against the empty placeholder by name; a filled slot opens its
			// item's details and scrolls the grid to it.
			if (!SetUpMatch.instance.selectedItems[0].name.Equals(SetUpMatch.instance.emptyItem.name))
			{
				SelectItem(SetUpMatch.instance.selectedItems[0]);
				SnapToIndex(m_itemsIndex[m_itemsIds.IndexOf(SetUpMatch.instance.selectedItems[0].ItemAutoID)]);
			}
		}
	}

	public void SlotClick2 ()
	{
		if (!inScreen)
			Display (true);
		else
		{
			SetUpMatch.instance.OnSelectItemSlot(1);
			if (!SetUpMatch.instance.selectedItems[1].name.Equals(SetUpMatch.instance.emptyItem.name))
			{
				SelectItem(SetUpMatch.instance.selectedItems[1]);
				SnapToIndex(m_itemsIndex[m_itemsIds.IndexOf(SetUpMatch.instance.selectedItems[1].ItemAutoID)]);
			}
		}
	}

	public void SlotClick3 ()
	{
		if (!inScreen)
			Display (true);
		else
		{
			SetUpMatch.instance.OnSelectItemSlot(2);
			if (!SetUpMatch.instance.selectedItems[2].name.Equals(SetUpMatch.instance.emptyItem.name))
			{
				SelectItem(SetUpMatch.instance.selectedItems[2]);
				SnapToIndex(m_itemsIndex[m_itemsIds.IndexOf(SetUpMatch.instance.selectedItems[2].ItemAutoID)]);
			}
		}
	}

	public void DisplayItemUI ()
	{
		if (!inScreen)
			Display (true);
	}

	public void DisplaySlots (bool visible)
	{
		if (m_itemSlots.activeSelf != visible)
			m_itemSlots.SetActive (visible);
	}

	#endregion ---------------------------------------------------------------------------------------------------------

	#region Item Methods -------------------------------------------------------------------------------------------

	public void SelectItem (Skill item)
	{
		// The previous item is deselected first so its icon redraws without the selected look
		// before the new one is marked.
		if (m_selectedItem != null)
			DeselectItem ();

		m_selectedItem = item;

		item.itemIcon.UpdateIcon();

		UpdateSelectedItem ();

		// The hitbox is enabled with the slide-in so a press on it reaches Back and closes the
		// details.
		m_selectedHitbox.gameObject.SetActive (true);
		m_itemTween.PlayForward ();
	}

	public void EquipItem ()
	{
		// SetUpMatch decides which slot receives the item; the detail panel is then redrawn to
		// swap the equip and buy buttons.
		SetUpMatch.instance.OnSelectItem (m_selectedItem);

		UpdateSelectedItem ();
	}

	public void Unequip01 ()
	{
		UnequipItem (0);
	}

	public void Unequip02 ()
	{
		UnequipItem (1);
	}

	public void Unequip03 ()
	{
		UnequipItem (2);
	}

	void UnequipItem (byte index)
	{
		// SetUpMatch clears the slot at this index, from 0 to 2, and the detail panel redraws.
		SetUpMatch.instance.OnDeselectItem (index);
		UpdateSelectedItem ();
	}

	public void PurchaseItem ()
	{
		// In the FREE version the price is always itemPremiumGold[0] charged as gold; otherwise
		// gold is charged when itemGold[0] is positive, or else crystals at itemCrystal[0].
		bool isGold = Constants.VERSION == Constants.VERSIONS.FREE || m_selectedItem.itemGold[0] > 0;
		int price = Constants.VERSION == Constants.VERSIONS.FREE ? m_selectedItem.itemPremiumGold[0] : (isGold ? m_selectedItem.itemGold[0] : m_selectedItem.itemCrystal[0]);
		// ChargeCurrency returns false when the charge fails, which leads to the not-enough popup
		// for the currency that was tried.
		if (Profile.instance.ChargeCurrency(isGold, price, true, m_selectedItem.sName))
		{
			SetUpMatch setUp = SetUpMatch.instance;

			if (!setUp.allOwnedItemsV2.Contains(m_selectedItem))
				setUp.allOwnedItemsV2.Add (m_selectedItem);

			// A purchase adds one unit, saves the new count under the item's name key, then equips
			// the item and refreshes the quantity and gold displays.
			m_selectedItem.itemQuantity++;
			Profile.instance.Save (SaveKey.ITEMV2_QUANTITY_PREFIX + m_selectedItem.sName, m_selectedItem.itemQuantity, true);

			EquipItem ();

			UpdateItemQuantity ();

			setUp.UpdateGold ();
		}
		else if(isGold)
			SetUpMatch.instance.NotEnoughGoldPopUp();
		else
			SetUpMatch.instance.NotEnoughCrystalsPopUp();
	}

	public void DeselectItem ()
	{
		// Requires a selected item, because its icon is refreshed after the field is cleared; Back
		// checks itemSelected before calling this.
		Skill item = m_selectedItem;
		m_selectedItem = null;

		item.itemIcon.UpdateIcon();

		m_selectedHitbox.gameObject.SetActive (false);
		m_itemTween.PlayReverse ();
	}

	public void UpdateSlots (bool updateIcon)
	{
		var setUp = SetUpMatch.instance;

		Skill[] items = setUp.selectedItems;
		byte itemCount = 0;

		for (byte i = 0, cnt = (byte) items.Length; i < cnt; i++)
		{
			Skill item = items [i];

			// A slot frame is shown only when the slot does not hold the empty placeholder,
			// matched by sName.
			m_slotsFrame[i].gameObject.SetActive (!item.sName.Equals(setUp.emptyItem.sName));

			if (m_slotsFrame[i].gameObject.activeSelf)
			{
				// The slot that SetUpMatch marks as active gets the larger selected frame; passive
				// items hide their quantity counter.
				m_slotsFrame[i].spriteName = i == setUp.itemIndex ? "big_selected_frame" : "button_frame";
				m_slotsQuantity[i].SetActive(!item.isPassive);

				if(m_slotsQuantity[i].activeSelf)
				{
					m_slotsLabels[i].text = item.itemQuantity.ToString();
				}

				if(updateIcon)
				{
					// The atlas sprites itemIcon01 to itemIcon03 have their rects rewritten for
					// each filled slot, so MarkAsChanged below is needed for widgets to redraw
					// with them.
					m_itemIconAtlas.GetSprite("itemIcon" + (i + 1).ToString("D2")).SetRect(item.picture);
					m_itemIconAtlas.GetSprite("itemIcon" + (i + 1).ToString("D2") + "grey").SetRect(item.grayPicture);
						
				}

				itemCount++;
			}
		}

		// The plus icon stays visible while any slot is empty; with three slots and two filled it
		// is shown.
		m_plusIcon.gameObject.SetActive (itemCount < items.Length);

		if(updateIcon)
			m_itemIconAtlas.MarkAsChanged();

		m_slotsGrid.Reposition ();
	}

	public Skill FindItem (byte autoID)
	{
		// Searches the spawned grid icons rather than SetUpMatch lists and returns null when no
		// icon holds the ID.
		List<Transform> items = m_itemGrid.GetChildList ();

		for (byte i = 0, cnt = (byte) items.Count; i < cnt; i++)
		{
			NGItemSelectionIcon item = items[i].GetComponent<NGItemSelectionIcon>();

			if (item.item.ItemAutoID == autoID)
				return item.item;
		}

		return null;
	}

	#endregion ---------------------------------------------------------------------------------------------------------

	#region Animation Methods --------------------------------------------------------------------------------------	

	public void UpdateSelectedItem ()
	{
		if(itemSelected)
		{
			var description = Strings.ITEM_DESCRIPTIONV2.ContainsKey(m_selectedItem.ItemAutoID) ? Strings.ITEM_DESCRIPTIONV2[m_selectedItem.ItemAutoID] : null;
			m_itemLabels[0].text = description != null ? description.ItemName : "Missing strings";
			m_itemLabels[1].text = description != null ? description.ItemDescription[0] : "Missing strings";

			// Passive items show the permanent-equipment note, others show nothing; label 2 holds
			// the quantity and label 4 the price.
			m_itemLabels[3].text = description != null ? (m_selectedItem.isPassive ? Strings.STATS_PERMANENT_EQUIPMENT : string.Empty) : "Missing strings";
			UpdateItemQuantity();

			// The price shown is in crystals only when the crystal price is positive, and the FREE
			// version always shows itemPremiumGold[0].
			bool useGold = m_selectedItem.itemCrystal[0] <= 0;

			m_itemLabels[4].text = (Constants.VERSION == Constants.VERSIONS.FREE ? m_selectedItem.itemPremiumGold[0] : (useGold ? m_selectedItem.itemGold[0] : m_selectedItem.itemCrystal[0])).ToString();

			m_itemSprites[0].spriteName = "item" + m_selectedItem.ItemAutoID.ToString("D2");
			m_itemSprites[1].spriteName = useGold ? "gold" : "cyrstal";

			bool selected = false;

			for (byte i = 0, cnt = (byte) SetUpMatch.instance.selectedItems.Length; i < cnt; i++)
				if (SetUpMatch.instance.selectedItems[i].sName.Equals(m_selectedItem.sName))
				{
					selected = true;
					break;
				}

			m_buttonsType[0].SetActive(true);
			m_buttonsType[1].SetActive(false);
			
			// The buy button replaces the equip button when the item already sits in a slot or
			// none are owned; the second button pair stays hidden.
			m_buyButton[0].gameObject.SetActive (selected || m_selectedItem.itemQuantity <= 0);
			m_equipButton[0].SetActive(!m_buyButton[0].gameObject.activeSelf);
			
			m_buyButton[1].gameObject.SetActive(false);
			m_equipButton[1].SetActive(false);

			m_itemLabels[4].text = (Constants.VERSION == Constants.VERSIONS.FREE ? m_selectedItem.itemPremiumGold[0] : (useGold ? m_selectedItem.itemGold[0] : m_selectedItem.itemCrystal[0])).ToString();
			m_itemSprites[1].spriteName = useGold ? "gold" : "cyrstal";
		}
	}

	#endregion ---------------------------------------------------------------------------------------------------------

	public void SnapToIndex(float index)
	{
		var pos = m_itemScroll.transform.localPosition;
		// The index is clamped between 0 and the child count minus 1920 divided by the cell width;
		// with 24 children and a 240 width the maximum is 16.
		index = Mathf.Clamp(index, 0, m_itemGrid.GetChildList().Count - (1920 / m_scrollElementWidth));
		// Each step moves the scroll view left by one cell width, so index 5 with width 240
		// targets the first x minus 1200, and the spring then animates there.
		pos.x = m_firstScrollElementX - m_scrollElementWidth * index;
		SpringPanel.Begin(m_itemScroll.gameObject, pos, 8);
	}

	private void UpdateItemQuantity()
	{
		// The quantity label is only written while it is active; the grid icon is refreshed either
		// way.
		if(m_itemLabels[2].gameObject.activeSelf)
			m_itemLabels[2].text = m_selectedItem.itemQuantity.ToString();

		m_selectedItem.itemIcon.UpdateIcon();
	}

	public void FreeItemVideo ()
	{
		SetUpMatch.instance.PlayClickSound ();
		AdsManager.DisplayRewardVideo ("free_item");
	}

	public bool CheckRewardedVideoItem (System.Action onFinish)
	{
		// Counts filled slots as those whose ItemAutoID is not 255; the card is offered only when
		// at most one slot is filled.
		byte selectedItems = 0;

		for (byte i = 0, cnt = (byte)SetUpMatch.instance.selectedItems.Length; i < cnt; i++)
		{
			if(SetUpMatch.instance.selectedItems[i].ItemAutoID != 255)
				selectedItems++;
		}

		// Checks if the reward video item is available
		if (m_rewardedContainer != null && Constants.VERSION != Constants.VERSIONS.FREE && AdsManager.IsRewardAvailable () && Profile.instance.prematchCount >= Constants.PREMATCH_AMOUNT && PlayerPrefs.GetInt (SaveKey.GAMEFLOW_PLAYTIMES) >= 0 && Constants.rewardedVideoItem != null && Constants.rewardedVideoItem.amount > 0 && selectedItems <= 1)
		{
			// Checks if the interval is still running
			bool canShowReward = false;
			// The card is suppressed only while a saved deadline exists, parses and lies in the
			// future; with no deadline, an unreadable one or a zero interval it is shown.
			if (Constants.rewardedVideoItem.intervalMinute > 0) 
			{
				long temp = 0; 

				if (PlayerPrefs.HasKey ("rewardedVideoItemInterval") && long.TryParse (PlayerPrefs.GetString ("rewardedVideoItemInterval"), out temp))
				{
					DateTime tempDate = DateTime.FromBinary (temp);
					canShowReward = DateTime.UtcNow < tempDate;
				}
			}

			if (!canShowReward) 
			{
				// Listeners are cleared before adding so that repeated calls do not stack
				// handlers; the watch button stops the countdown so the card stays open until
				// OnRewardWatched closes it.
				m_rewardedButtons [0].onClick.Clear ();
				m_rewardedButtons [0].onClick.Add (new EventDelegate (delegate { 
					AdsManager.DisplayRewardVideo ("free_powerups");
					StopCoroutine (routine);
				}));

				m_rewardedButtons [1].onClick.Clear ();
				m_rewardedButtons [1].onClick.Add (new EventDelegate (delegate { 
					m_rewardedContainer.SetActive (false);
					onRewardVideoCardFinish.Fire ();
				}));
				
				// The next allowed time is stored as DateTime binary text, read back by the check
				// above on a later call.
				DateTime timeToPlay = DateTime.UtcNow.AddMinutes (Constants.rewardedVideoItem.intervalMinute);
				PlayerPrefs.SetString ("rewardedVideoItemInterval", timeToPlay.ToBinary ().ToString ());

				onRewardVideoCardFinish = onFinish;

				m_rewardedLabels [0].text = Strings.POPUP_BOOSTHERO;
				m_rewardedLabels [1].text = Strings.POPUP_ADSFORITEMS;
				m_rewardedLabels [2].text = Strings.POPUP_ADSFORITEMSDESC;
				m_rewardedLabels [3].text = Strings.POSTMATCH_REWARD;
				m_rewardedLabels [4].text = Strings.POPUP_OK;
				m_rewardedLabels [6].text = "1";
				m_rewardedLabels [7].text = "1";

				rewardItems = new List<Skill> ();


				// Draws random items until two distinct ones are collected; a duplicate draw
				// decrements i so the same position is drawn again, and each pick fills atlas
				// sprite itemIcon04 or itemIcon05 and label 8 or 9.
				for (byte i = 0, cnt = 2; i < cnt; i++) 
				{
					int iconIndex = UnityEngine.Random.Range(0, SetUpMatch.instance.allItemsV2.Count);
					if (!rewardItems.Contains (SetUpMatch.instance.allItemsV2 [iconIndex])) 
					{
						rewardItems.Add (SetUpMatch.instance.allItemsV2 [iconIndex]);
						m_itemIconAtlas.GetSprite("itemIcon" + (4 + i).ToString("D2")).SetRect(rewardItems [i].picture);
						m_rewardedLabels [8 + i].text = !Strings.ITEM_DESCRIPTIONV2.ContainsKey(rewardItems [i].ItemAutoID) ? "Missing string" : Strings.ITEM_DESCRIPTIONV2 [rewardItems [i].ItemAutoID].ItemName;
					}
					else 
						i--;
				}
				m_rewardedContainer.SetActive (true);
				// Returns true once the card is open; the onFinish stored above runs later when
				// the card closes, and on a false return it is never stored.
				routine = StartCoroutine (RewardedVideoRoutine (Constants.rewardedVideoItem.skipTime));

				return true;
            }
        }

		return false;
	}

    IEnumerator RewardedVideoRoutine (float dur)
	{
        float cur = 0;
		// Ticks every half second of unscaled time, so it runs while time is scaled to zero; with
		// dur 5 the label reads 5, then 4 twice, down to 0.
		m_rewardedLabels [5].text = Strings.MULTIPLAYER_TIME_REMAINING + ": " + (int) dur;
        while (cur < dur && m_rewardedContainer.activeSelf)
		{
            cur += 0.5f;
			m_rewardedLabels [5].text = Strings.MULTIPLAYER_TIME_REMAINING + ": " + (int) (dur - cur);
            yield return new WaitForUnscaledSeconds(0.5f);
        }

        // The callback fires here only if nothing else closed the card first, so a granted reward
        // or the close button does not fire it twice.
        if (m_rewardedContainer.activeSelf) {
            m_rewardedContainer.SetActive(false);
            onRewardVideoCardFinish.Fire();
        }
    }
	#region LocalizationMethods ------------------------------------------------------------------------------------
	#region GeneralMethods
	void UpdateLabels ()
	{
		// Two labels repeat the select and buy strings.
		m_labels[0].text = Strings.MENU_POWERUPS;
		m_labels[1].text = Strings.MENU_SELECT_ITEM_SHORT;
		m_labels[2].text = Strings.MENU_BUY;
		m_labels[3].text = Strings.ITEM_MAX;
		m_labels[4].text = Strings.MENU_SELECT_ITEM_SHORT;
		m_labels[5].text = Strings.MENU_BUY;
		m_labels[6].text = Strings.IAP_FREE;
	}
	#endregion
	#endregion ---------------------------------------------------------------------------------------------------------
}
