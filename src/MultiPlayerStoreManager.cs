/*
 * Runs the in-match item store panel as a single instance. Awake claims the static instance and
 * finds the HUD objects. Start points the prefab's sprites at the HUD camera and calls StartStore,
 * which initializes child items and stretches the frames across the screen. Purchases act on the
 * local hero's skill controller through NetInputController.instance, whose item arrays are indexed
 * by slot in step with the slot lists here. usedItems and usedItemsQuantity keep, per store index,
 * the created item object and its last level or quantity, so an item swapped out can later return
 * with its count. FixedUpdate dims or lights the store button by distance to spawn.
 */
using UnityEngine;
using System.Collections.Generic;

public class MultiPlayerStoreManager : MonoBehaviour {
#region Script public variables
	public static MultiPlayerStoreManager instance; // singleton
	public AudioClip audioClick;
	public AudioClip audioBack;
	public PopUpFrame notEnoughCash;
	public Transform selectedSlotMark; // Currently selected bottom item.
	public int iSelectedSlot;
	public SpriteText orbAmount;
	public List<GameObject> inGameStoreItems = new List<GameObject>(); // All inGameItems.
	public SpriteText resumeText;
	public Transform background;
	public Transform upperFrame;
	public Transform bottomFrame;
	public Transform upperFrameDetail;
	public Transform bottomFrameDetail;
	public Transform leftShadow;
	public Transform rightShadow;
	public SpriteText playerLevel;
	public ItemInformationPopUp informationPopUp;
#endregion
	
#region Script private variables
	/// <summary>
	/// itemSlots, itemSlotsQuantity and itemSlotIcons are parallel lists indexed by slot, matching
	/// the skill controller's item arrays index for index.
	/// </summary>
	public List<Transform> itemSlots = new List<Transform>();
	public List<SpriteText> itemSlotsQuantity = new List<SpriteText>();
	public List<SimpleSprite> itemSlotIcons = new List<SimpleSprite>();
	Vector3 selectedOffset;
	EZGUIPanelManager panelManager; // GUI Panel with animation system.
	/// <summary>
	/// Maps a store index to the item object already created for the hero. A match here makes
	/// purchases reuse that object through ReUseItem instead of CreateItem.
	/// </summary>
	public List<KeyValuePair<int, GameObject>> usedItems = new List<KeyValuePair<int, GameObject>>(); // Which store items are slotted.
	/// <summary>
	/// Maps a store index to its last saved level or quantity, so an item swapped out of a slot can
	/// come back with its count.
	/// </summary>
	public List<KeyValuePair<int, int>> usedItemsQuantity = new List<KeyValuePair<int, int>>();
	private NetItemInformationInGame itemInformation; // Displaying information for info panel.
	private UIScrollList itemInformationList;
	private Options options;
	public bool isOpened = false; // Is it open or closed (Simple bool flag)
	SpriteText shopText; // Inside shop group for easier manipulation.
	EZGUIButton storeButton; // Button for in-game store opening 
	BtnStoreGlowEffect btnGloweffect; // Toggle off/on glow ring for store anims.
	bool storeEnabled = true;
	/// <summary>
	/// The store is usable within this many world units of the spawn point, or while the hero is
	/// dead.
	/// </summary>
	float maxStoreDistance = 3.0f; // Max enabled distance from store.
	Color opaque = new Color(0.5f,0.5f,0.5f,1f);
	Color transparent = new Color(0.5f,0.5f,0.5f,0.4f);
	Rect emptyTexture;
#endregion
	
#region Play sounds
	public void PlayClickSound() {
		AudioManager.instance.Play(audioClick);
	}
	public void PlayBackSound() {
		AudioManager.instance.Play(audioBack);
	}
#endregion
	

	
#region Script setup
	void Awake() {
		// The first instance wins, and a later one destroys its whole game object. The lookups
		// below by name and path need those HUD objects to be present.
		if (instance == null) {
			if (resumeText != null) {
				resumeText.Text = Strings.MENU_RESUME;
			}
		
			// Find the text in this shop Icon and setup UI.
			shopText = GameObject.Find("GUICamera/HUDPanel/BtnStore/Text").GetComponent<SpriteText>();
			btnGloweffect = GameObject.Find("GUICamera/HUDPanel/BtnStore/GlowEffectParent").GetComponent<BtnStoreGlowEffect>();
			shopText.Text = Strings.INGAME_STORE;
			
			instance = this;
			panelManager = GetComponent<EZGUIPanelManager>();
			itemInformation = GetComponentInChildren<NetItemInformationInGame>();
			itemInformationList = itemInformation.GetComponent<UIScrollList>();
			notEnoughCash = GameObject.Find("NotEnoughCash").GetComponent<PopUpFrame>();
			options = GameObject.Find("Pause").GetComponent<Options>();
			selectedOffset = new Vector3(0f, 0f, -1f);
			GameObject storeIcon = GameObject.Find("BtnStore");
			if (storeIcon != null) {
				storeButton = storeIcon.GetComponent<EZGUIButton>();
			}
		} else {
			Destroy(gameObject);
		}
	}
	void Start() {
		// The back button starts out pausing the game; OpenStore switches it to CloseStore, and
		// CloseStore switches it back.
		BackButtonManager.instance.SetButtonFunction(options.Pause);
		GameObject btnStore = GameObject.Find("BtnStore");
		// The store HUD button's invoke target is set to this component.
		btnStore.GetComponent<EZGUIButton>().scriptWithMethodToInvoke = this;
	
		Camera hudCam = GameObject.Find("GUICamera").GetComponent<Camera>();
		// Set all 2d objects inside our prefab to recognize the new renderCam
		foreach (SpriteRoot spriteObject in GetComponentsInChildren<SpriteRoot>()) {
			spriteObject.SetCamera(hudCam);
		}
		// Adjust the screen position of 2d objects inside our prefab to recognize the new camera
		foreach (EZScreenPlacement screenPlaceObj in GetComponentsInChildren<EZScreenPlacement>()) {
			screenPlaceObj.SetCamera(hudCam);
		}
		emptyTexture = new Rect(1024, 1024, 1025, 1025);
		StartStore();
	}
	
	void AdjustLayout() {
#region Initializing data
		foreach (Transform slot in itemSlots) {
			// Appended in itemSlots order, so quantity text i belongs to slot i. Each slot needs a
			// child named QuantityText.
			itemSlotsQuantity.Add(slot.Find("QuantityText").GetComponent<SpriteText>());
		}
#endregion
		
#region Adjusting layout
		SimpleSprite backgroundDetail = background.GetComponent<SimpleSprite>();
		// Finds world units per screen pixel at the depth of bottomFrameDetail. It measures the
		// distance between the world points of pixel rows 0 and 1 on a plane through the render
		// camera.
		Plane frustumPlane = new Plane(backgroundDetail.renderCamera.transform.forward, backgroundDetail.renderCamera.transform.position);
		float distFromFrustumToPoint = frustumPlane.GetDistanceToPoint(this.bottomFrameDetail.position);
		float distInPixelToInWorldScale = Vector3.Distance(backgroundDetail.renderCamera.ScreenToWorldPoint(new Vector3(0, 1, distFromFrustumToPoint)), backgroundDetail.renderCamera.ScreenToWorldPoint(new Vector3(0, 0, distFromFrustumToPoint)));
		// Sprite widths are the screen width divided by the parent's x scale, so that once scaled
		// they span the screen. A 1280-pixel screen under a parent scale of 2 gives 640.
		backgroundDetail.SetPixelDimensions(new Vector2(1.0f /  background.parent.localScale.x * Screen.width, backgroundDetail.pixelDimensions.y));
		
		// These locals shadow the fields of the same name; the position updates below use this. to
		// reach the Transform fields.
		SimpleSprite upperFrameDetail = upperFrame.GetComponent<SimpleSprite>();
		upperFrameDetail.SetPixelDimensions(new Vector2(1.0f /  background.parent.localScale.x * Screen.width, upperFrameDetail.pixelDimensions.y));
		
		SimpleSprite bottomFrameDetail = bottomFrame.GetComponent<SimpleSprite>();
		bottomFrameDetail.SetPixelDimensions(new Vector2(1.0f /  background.parent.localScale.x * Screen.width, bottomFrameDetail.pixelDimensions.y));
		
		// Frame details go to the left screen edge: half the width in pixels, by integer division
		// (1281/2 = 640), times the units per pixel. At 0.01 units per pixel and 1280 pixels wide,
		// that is background.x - 6.4.
		this.bottomFrameDetail.position = new Vector3(background.position.x - (Screen.width/2) * distInPixelToInWorldScale, this.bottomFrameDetail.position.y, this.bottomFrameDetail.position.z);
		this.upperFrameDetail.position = new Vector3(background.position.x - (Screen.width/2) * distInPixelToInWorldScale, this.upperFrameDetail.position.y, this.upperFrameDetail.position.z);
		// The shadows round that offset up to whole units, so 6.4 becomes 7, on the left and on
		// the right.
		this.leftShadow.position = new Vector3(background.position.x - Mathf.CeilToInt((Screen.width/2) * distInPixelToInWorldScale), this.leftShadow.position.y, this.leftShadow.position.z);
		this.rightShadow.position = new Vector3(background.position.x + Mathf.CeilToInt((Screen.width/2) * distInPixelToInWorldScale), this.rightShadow.position.y, this.rightShadow.position.z);
#endregion
	}
#endregion
	
#region Script functions
	// Scripted this due to Unity fickleness to add to disabled object arrays
	// dynamically through the Editor - Also wanted item slots set by the
	// player in the equipment store - they'll need to be scripted regardless
	// because of this... We may adjust the slot quanity a lot anyway...
	public void StartStore() {
		// Children that receive StartInGameItems set up before the layout; having no receiver is
		// allowed.
		gameObject.BroadcastMessage("StartInGameItems", SendMessageOptions.DontRequireReceiver);
		AdjustLayout();
	}
	
	public void OpenStore() {
		isOpened = true;
		// Cash, slot icons and buttons are refreshed before the panel animates in.
		UpdateCash();
		UpdateStoreSlots();
		UpdateButtons();
		options.HideHUD();
		panelManager.BringIn(0);
		// The item list is refreshed 0.2 seconds later. CloseStore and CloseImmediate cancel the
		// pending call, so it cannot fire after the store closes.
		Invoke("RefreshItemList", 0.2f);
		BackButtonManager.instance.SetButtonFunction(CloseStore);
	}
	
	void RefreshItemList() {
		// Deactivating and then reactivating the object runs its OnDisable and OnEnable handlers
		// again.
		itemInformation.gameObject.SetActive(false);
		itemInformation.gameObject.SetActive(true);
		NetSceneInitializer.instance.HideMessage(true);
	}
	
	public void CloseStore() {
		isOpened = false;
		CancelInvoke("RefreshItemList");
		PlayClickSound();
		options.ShowHUD_Network();
		UpdateItemSlots();
		UpdateStoreSlots();
		panelManager.Dismiss();
		BackButtonManager.instance.SetButtonFunction(options.Pause);
	}
	
	public void CloseImmediate() {
		isOpened = false;
		CancelInvoke("RefreshItemList");
		PlayClickSound();
		options.ShowHUD_Network();
		UpdateItemSlots();
		UpdateStoreSlots();
		// Dismisses the panel at once instead of through its animation.
		panelManager.DismissImmediate();
	}
	
	void UpdateItemSlots() {
		NetInputController.instance.heroInfo.skillController.UpdateItemsHUD();
	}
	
	public void UpdateStoreSlots() {
		// Slot i of the controller drives icon i and quantity text i. A slot in the Empty state
		// shows the item's picture, other states its grayPicture; a slot with no item gets a
		// zero-size icon and "0".
		for (int i=0; i < NetInputController.instance.heroInfo.skillController.items.Length; i++) {
			if (NetInputController.instance.heroInfo.skillController.items[i] != null) {
				if (NetInputController.instance.heroInfo.skillController.itemState[i] == NetSkillController.state.Empty) {
					Rect iconCoord = NetInputController.instance.heroInfo.skillController.items[i].GetComponent<NetSkill>().picture;
					itemSlotIcons[i].SetPixelDimensions(new Vector2(iconCoord.width, iconCoord.height));
					itemSlotIcons[i].SetLowerLeftPixel(new Vector2(iconCoord.x, iconCoord.y));
				} else {
					Rect iconCoord = NetInputController.instance.heroInfo.skillController.items[i].GetComponent<NetSkill>().grayPicture;
					itemSlotIcons[i].SetPixelDimensions(new Vector2(iconCoord.width, iconCoord.height));
					itemSlotIcons[i].SetLowerLeftPixel(new Vector2(iconCoord.x, iconCoord.y));
				}
								
				// Items with more than one level show their current level, and others their
				// quantity. An item with itemMaxLevel 3 at level 2 shows "2".
				if (NetInputController.instance.heroInfo.skillController.itemMaxLevels[i] > 1) {
					itemSlotsQuantity[i].Text = NetInputController.instance.heroInfo.skillController.itemLevels[i].ToString();
				} else {
					itemSlotsQuantity[i].Text = NetInputController.instance.heroInfo.skillController.itemQuantity[i].ToString();
				}
			} else {
				itemSlotIcons[i].SetPixelDimensions(Vector2.zero);
				itemSlotsQuantity[i].Text = "0";
			}
		}
		
		int level = NetInputController.instance.heroInfo.levelCurrent;
		playerLevel.Text = "Level " + level.ToString();
	}
	
	public void UpdateCash() {	
		orbAmount.Text = NetInputController.instance.heroInfo.currOrbs.ToString();
	}
	
	public bool HasItem(int index) {
		for (int i = 0; i < NetInputController.instance.heroInfo.skillController.items.Length; i++) {
			// Items are matched by sName against the first NetSkill under the store prefab,
			// inactive children included.
			if (NetInputController.instance.heroInfo.skillController.items[i] != null && NetInputController.instance.heroInfo.skillController.items[i].GetComponent<NetSkill>().sName == inGameStoreItems[index].GetComponentsInChildren<NetSkill>(true)[0].sName) {
				return true;
			}
		}
		return false;
	}
	
	public bool HasEmptySlots() {
		for (int i=0; i < NetInputController.instance.heroInfo.skillController.itemState.Length; i++) {
			// A slot counts as free when it holds no item or its state is Empty.
			if (NetInputController.instance.heroInfo.skillController.items[i] != null) {
				if (NetInputController.instance.heroInfo.skillController.itemState[i] == NetSkillController.state.Empty) {
					return true;
				}
			} else {
				return true;
			}
		}
		return false;
	}
	
	public bool ConfirmPurchase(int index, int price) {
		// Check if we already have the item then upgrade it.
		for (int i = 0; i < NetInputController.instance.heroInfo.skillController.items.Length; i++) {
			// Only the first slot with the same sName is tried, and AddItem's result is returned.
			// On success, the new level or quantity is saved under this store index.
			if (NetInputController.instance.heroInfo.skillController.items[i] != null && NetInputController.instance.heroInfo.skillController.items[i].GetComponent<NetSkill>().sName == inGameStoreItems[index].GetComponentsInChildren<NetSkill>(true)[0].sName) {
				if (NetInputController.instance.heroInfo.skillController.AddItem(i)) {
					if (NetInputController.instance.heroInfo.skillController.items[i].GetComponent<NetSkill>().itemMaxLevel > 1) {
						SaveItemQuantity(index, NetInputController.instance.heroInfo.skillController.itemLevels[i]);
					} else {
						SaveItemQuantity(index, NetInputController.instance.heroInfo.skillController.itemQuantity[i]);
					}
					return true;
				}
				
				return false;
			}
		}
		
		// Try finding an empty slot first.
		for (int i=0; i < NetInputController.instance.heroInfo.skillController.itemState.Length; i++) {
			// Only the first Empty slot is used. If this store index already has an object in
			// usedItems, that object is reused and its count saved; otherwise a new item is
			// created there and true is returned without saving a count.
			if (NetInputController.instance.heroInfo.skillController.itemState[i] == NetSkillController.state.Empty) {
				foreach (KeyValuePair<int, GameObject> usedItem in usedItems) {
					if (index == usedItem.Key) {
						if (NetInputController.instance.heroInfo.skillController.ReUseItem(index, i)) {
							if (NetInputController.instance.heroInfo.skillController.items[i].GetComponent<NetSkill>().itemMaxLevel > 1) {
								SaveItemQuantity(index, NetInputController.instance.heroInfo.skillController.itemLevels[i]);
							} else {
								SaveItemQuantity(index, NetInputController.instance.heroInfo.skillController.itemQuantity[i]);
							}
							return true;
						} else {
							return false;
						}
					}

				}
				NetInputController.instance.heroInfo.skillController.CreateItem(index, i);
				return true;
			}
		}
		
		// Otherwise let the player replacing an equiped item.
		SelectStoredItem(index);
		// With no Empty slot, the item replaces the one in iSelectedSlot, and the purchase still
		// returns false.
		return false;
	}
	
	/// <summary>
	/// Saves the outgoing slot's count under the outgoing item's index before the slot is replaced; this
	/// assumes the selected slot holds an item.
	/// </summary>
	public void SelectStoredItem(int index) {
		// The string overload maps the outgoing item's sName back to its store index before the
		// count is saved.
		if (NetInputController.instance.heroInfo.skillController.items[iSelectedSlot].GetComponent<NetSkill>().itemMaxLevel > 1) {
			SaveItemQuantity(NetInputController.instance.heroInfo.skillController.items[iSelectedSlot].GetComponent<NetSkill>().sName, NetInputController.instance.heroInfo.skillController.itemLevels[iSelectedSlot]);
		} else {
			SaveItemQuantity(NetInputController.instance.heroInfo.skillController.items[iSelectedSlot].GetComponent<NetSkill>().sName, NetInputController.instance.heroInfo.skillController.itemQuantity[iSelectedSlot]);
		}
		foreach (KeyValuePair<int, GameObject> usedItem in usedItems) {
			// A store index that already has an object is reused in the selected slot, and the
			// method returns without syncing a count.
			if (index == usedItem.Key) {
				if (NetInputController.instance.heroInfo.skillController.ReUseItem(index, iSelectedSlot)) {
				}
				return;
			}
		}
		NetInputController.instance.heroInfo.skillController.CreateItem(index, iSelectedSlot);
		// A newly created item takes the count saved earlier for this index, or 0 when none was
		// saved.
		NetInputController.instance.heroInfo.skillController.SyncLevelQuantity(iSelectedSlot, GetQuantity(index));
	}
	
	public void ShowItemInfo(int index) {
		if (informationPopUp != null) {
			NetSkill storeSkill = null;
			// The popup uses the hero's own item object when there is one, since it carries the
			// item's current state, and falls back to the store prefab.
			foreach (KeyValuePair<int, GameObject> usedItem in usedItems) {
				if (usedItem.Key == index) {
					storeSkill = usedItem.Value.GetComponentInChildren<NetSkill>();
					break;
				}
			}
			if (storeSkill == null) {
				storeSkill = inGameStoreItems[index].GetComponentsInChildren<NetSkill>(true)[0];
			}
			
			informationPopUp.UpdatePopUp(storeSkill, index);
			informationPopUp.Show();
		} else {
			Debug.LogWarning("Information Pop up is missing.");
		}
	}
	
	public void SetUsingItem(GameObject item) {
		string itemName = item.GetComponentInChildren<NetSkill>().sName;
		for (int i = 0; i < inGameStoreItems.Count; i++) {
			// The first store prefab whose NetSkill has the same sName links its index to this
			// object.
			if (inGameStoreItems[i].GetComponentsInChildren<NetSkill>(true)[0].sName == itemName) {
				usedItems.Add(new KeyValuePair<int, GameObject>(i, item));
				break;
			}
		}
	}
	
	public bool StoreButtonEnabled() {
		if (NetInputController.instance.heroInfo != null && NetInputController.instance.heroInfo.spawnPoint != null) {
			// With no hero or no spawn point, the store is unavailable.
			return NetInputController.instance.heroInfo.isDead || Vector3.Distance(NetInputController.instance.heroInfo.transform.position, NetInputController.instance.heroInfo.spawnPoint.position) < maxStoreDistance;
		} else {
			return false;
		}
	}
#endregion
	
#region Coroutines
	void FixedUpdate() {
		// Glow, button tint and label tint change only when availability flips. storeEnabled
		// starts true, so the first unavailable check dims them to alpha 0.4.
		if (StoreButtonEnabled()) {
			if (!storeEnabled) {
				btnGloweffect.SetEffectActive(true);
				storeEnabled = true;
				storeButton.GetComponent<Renderer>().material.SetColor("_Color", opaque);
				shopText.GetComponent<Renderer>().material.SetColor("_Color", opaque);
			}
		} else {
			if (storeEnabled) {
				btnGloweffect.SetEffectActive(false);
				storeEnabled = false;
				storeButton.GetComponent<Renderer>().material.SetColor("_Color", transparent);
				shopText.GetComponent<Renderer>().material.SetColor("_Color", transparent);
			}
		}
	}
#endregion
	
#region Push messages
	public void NotEnoughOrbsPopUp() {
		PopUpManager.instance.ShowMessage(Strings.ORBS_NOTENOUGH);
	}
	
	public void UpdateButtons() {
		itemInformation.UpdateButtons();
	}
	
	public void OnSelectItemSlot(int slot) {
		PlayClickSound();
		// Slot numbers from the UI start at 1: slot 1 selects index 0. The marker is placed on
		// that slot, offset by -1 on z.
		iSelectedSlot = slot - 1;
		selectedSlotMark.position = itemSlots[iSelectedSlot].position + selectedOffset;
	}
#endregion
	
#region Functions for HeroQuantity
	public int GetQuantity(int index) {
		foreach (KeyValuePair<int, int> itemQuantity in usedItemsQuantity) {
			// The first matching entry wins; an index with no saved count yields 0.
			if (itemQuantity.Key == index) {
				return itemQuantity.Value;
			}
		}
		return 0;
	}
	
	public void SaveItemQuantity(int index, int quantity) {
		for (int i = 0; i < usedItemsQuantity.Count; i++) {
			if (usedItemsQuantity[i].Key == index) {
				// KeyValuePair cannot be changed in place, so the entry is replaced with a new
				// pair; an unseen index is appended.
				usedItemsQuantity[i] = new KeyValuePair<int, int>(index, quantity);
				return;
			}
		}
		usedItemsQuantity.Add(new KeyValuePair<int, int>(index, quantity));
	}
	
	public void SaveItemQuantity(string itemName, int quantity) {
		// Find the index of the item.
		for (int i = 0; i < inGameStoreItems.Count; i++) {
			// Every store index whose prefab has this sName is updated, not only the first.
			if (inGameStoreItems[i].GetComponentsInChildren<NetSkill>(true)[0].sName == itemName) {
				SaveItemQuantity(i, quantity);
			}
		}
	}
#endregion
	
#region Cleanup
	private void OnDestroy() {
		// Only the registered instance clears the static, so a duplicate destroyed in Awake leaves
		// the singleton in place.
		if(instance == this) {
			instance=null;
		}
	}
#endregion
}
