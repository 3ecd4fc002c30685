/*
 * Runs the in-game store panel as one static instance and loads the purchase catalogue. Awake
 * keeps only the first instance, wires HUD text, pop-ups, pause options and the GUI camera, then
 * picks one XML asset by build version, parses it and passes the document to IAPManager.
 * StartStore must run before the store opens, because AdjustLayout fills the per-slot background
 * and text lists that UpdateStoreSlots indexes. OpenStore refreshes cash, slots and buttons and
 * freezes time shortly after; CloseStore undoes that. The not-enough-cash pop-ups set isGold,
 * which ConfirmPurchase reads to choose the product.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.IO;

public class InGameStoreManager : MonoBehaviour {

	public static InGameStoreManager instance;
	public AudioClip audioClick, audioBack;
	public PopUpFrame notEnoughCash;
	public Transform selectedSlotMark;
	public int iSelectedSlot;
	public SpriteText crystalAmount, goldAmount, resumeText;
	public Transform background, upperFrame, bottomFrame, upperFrameDetail, bottomFrameDetail, leftShadow, rightShadow;
	public SpriteText playerLevel;
	public ItemInformationPopUpSingle infoPopUp;
	/// <summary>
	/// Added to the chosen slot's position so the selection mark sits one unit lower in z than the
	/// slot.
	/// </summary>
	private Vector3 selectedOffset;
	private EZGUIPanelManager panelManager;
	/// <summary>
	/// Set by the not-enough-cash pop-ups; true means the next ConfirmPurchase buys gold, false
	/// means crystals.
	/// </summary>
	public bool isGold;
	private ItemInformationInGame itemInformation;
	/// <summary>
	/// itemSlots, itemSlotIcons and the private background and text lists are parallel: index i in
	/// each belongs to the slot of ItemManager's item i.
	/// </summary>
	public List<Transform> itemSlots = new List<Transform>();
	private List<Transform> quantityBackground = new List<Transform>(), levelBakckground = new List<Transform>();
	private List<SpriteText> itemSlotsQuantity = new List<SpriteText>(), itemSlotsLevelText = new List<SpriteText>();
	public List<SimpleSprite> itemSlotIcons = new List<SimpleSprite>();
	public List<GameObject> inGameStoreItems = new List<GameObject>();
	/// <summary>
	/// Maps an item's ItemAutoID to its entry in the store list so OnSelectItemSlot can scroll to
	/// it.
	/// </summary>
	public Dictionary<System.Byte, IUIListObject> inGameStoreItemsDictionary = new Dictionary<System.Byte, IUIListObject>();
	private Analytics analytics;
	private Options options;

    public GameObject[] notInPremium;

    GameObject shopButton;
    SpriteText shopText;

	
	[SerializeField]
	[Header("IAP XML")]
	private TextAsset textItemsFile;
	[SerializeField]
	private TextAsset textItemsFilePremium;
	[SerializeField]
	private TextAsset textItemsFilePremiumMoveEnd;
	[SerializeField]
	private TextAsset textItemsFileSamsungApps;
	[SerializeField]
	private TextAsset textItemsFileAmazon;
	[SerializeField]
	private TextAsset textItemFilePixtel;
	
	
	public void PlayClickSound(){
		AudioManager.instance.Play(audioClick);
	}
	public void PlayBackSound(){
		AudioManager.instance.Play(audioBack);
	}
	
	void Awake () {
		// A second store instance destroys itself, leaving the first as instance.
		if (instance == null) {

            // In the premium offline version, the objects in notInPremium are removed before any
            // other setup.
            if (Constants.VERSION == Constants.VERSIONS.PREMIUM_OFFLINE)
            {
                foreach(GameObject go in notInPremium)
                {
                    Destroy(go);
                }
            }


            if (resumeText != null) resumeText.Text = Strings.MENU_RESUME;

            shopButton = GameObject.Find("GUICamera/HUDPanel/GameStore/BtnStore");
            shopText = GameObject.Find("GUICamera/HUDPanel/GameStore/BtnStore/Text").GetComponent<SpriteText>();
            shopText.Text = Strings.INGAME_STORE;
            
			instance = this;
			panelManager = GetComponent<EZGUIPanelManager>();
			itemInformation = GetComponentInChildren<ItemInformationInGame>();
			// Replaces any pop-up assigned in the inspector with the scene object named
			// NotEnoughCash.
			notEnoughCash = GameObject.Find("NotEnoughCash").GetComponent<PopUpFrame>();
			options = GameObject.Find("Pause").GetComponent<Options>();
			// Analytics is optional; without that scene object the field stays null.
			if(GameObject.Find("Analytics") != null) analytics = GameObject.Find("Analytics").GetComponent<Analytics>();
			selectedOffset = new Vector3(0, 0, -1f);
			// Every screen placement under the store is bound to the GUI camera so it positions
			// itself against that camera's view.
			EZScreenPlacement[] placements = GetComponentsInChildren<EZScreenPlacement>();
			foreach (EZScreenPlacement placement in placements)
			{
			placement.SetCamera(GameObject.Find("GUICamera").GetComponent<Camera>());
			}
			
			
			
			byte[] _bytes = null;
			// The EA premium build chooses between its two catalogue files by IAP version; other
			// builds use textItemFilePixtel only for the PIXTEL IAP version and textItemsFile
			// otherwise.
			if(Constants.VERSION == Constants.VERSIONS.EA_PREMIUM){
				switch(Constants.IAP_VERSION){
				case Constants.IAP_VERSIONS.EA_PREMIUM_MOV:
					_bytes = textItemsFilePremiumMoveEnd.bytes;
					break;
				default:
					_bytes = textItemsFilePremium.bytes;
					break;
				}
			} else if (Constants.IAP_VERSION == Constants.IAP_VERSIONS.PIXTEL){
				_bytes = textItemFilePixtel.bytes;
			} else _bytes = textItemsFile.bytes; 
			
			using (MemoryStream stream = new MemoryStream(_bytes))
			{
				XmlDocument xmlDoc = new XmlDocument();
			  	XmlTextReader tr = new XmlTextReader(stream);
				// With no resolver, the reader fetches no external DTDs or entities while loading.
				tr.XmlResolver = null;
				xmlDoc.Load(tr);
				// The first child node of the document is taken as the root, and each of its
				// children is read as one catalogue entry.
				XmlNode root = xmlDoc.ChildNodes[0];
				foreach (XmlNode node in root.ChildNodes) {
					
					
					string id = node.Attributes["ID"].Value;
					
					string description = null;
					
					int goldBonus = 0;
					int gold = 0;
					
					Texture2D image = null;
					NGIAPCard.Type cardType = NGIAPCard.Type.IAP;
					
					// Entries whose ID is empty are skipped before any child is read.
					if(string.IsNullOrEmpty(id)) continue;
					
					// Only the ID conversion marks a conversion card; every other ID is treated as
					// an ordinary purchase.
					switch (id)
					{
					case "conversion":
						cardType = NGIAPCard.Type.Conversion;
						break;
					default:
						cardType = NGIAPCard.Type.IAP;
						break;
					}
					
					// Each child element of an entry is checked by name, so DESCRIPTION, IMAGES
					// and the cost tags may come in any order.
					foreach (XmlNode attribute in node) {
						
						if(attribute.Name == "DESCRIPTION"){
							// Takes the text of the tag matching Constants.LANGUAGE; both Spanish
							// AP variants and any unlisted language use DEFAULT, several matches
							// leave the last one, and no match leaves null.
							foreach(XmlNode languageTag in attribute){
								
								switch(Constants.LANGUAGE){
								case Constants.LANGUAGES.PORTUGUESE:
									
									if(languageTag.Name == "BR") {
										description = languageTag.InnerText;
										
									}
									break;
								case Constants.LANGUAGES.RUSSIAN:
									if(languageTag.Name == "RU") {
										description = languageTag.InnerText;
									}
									break;
								case Constants.LANGUAGES.CHINESE:
									if(languageTag.Name == "CN") {
										description = languageTag.InnerText;
									}
									break;
								case Constants.LANGUAGES.SPANISH:
									if(languageTag.Name == "ES") {
										description = languageTag.InnerText;
									}
									break;
								case Constants.LANGUAGES.FRENCH:
									if(languageTag.Name == "FR") {
										description = languageTag.InnerText;
									}
									break;
                                case Constants.LANGUAGES.SpanishAP:
                                    if (languageTag.Name == "DEFAULT")
                                    {
                                        description = languageTag.InnerText;
                                    }
                                    break;
                                case Constants.LANGUAGES.SpanishMexicoAP:
                                    if (languageTag.Name == "DEFAULT")
                                    {
                                        description = languageTag.InnerText;
                                    }
                                    break;
                                case Constants.LANGUAGES.JAPANESE:
									if(languageTag.Name == "JP") {
										description = languageTag.InnerText;
									}
									break;
								default:
									if(languageTag.Name == "DEFAULT") {
										description = languageTag.InnerText;
									}
									break;
								}
								
							}
						}
						
						if(attribute.Name == "IMAGES"){
							
							foreach (XmlNode imageTag in attribute){
								// Resources.Load with an as-cast yields null when the path names
								// no Texture2D.
								if(imageTag.Name == "DEFAULT") image = Resources.Load (imageTag.InnerText, typeof(Texture2D)) as Texture2D;
							}
						}
						
						// Only conversion entries read CRYSTAL_COST and GOLD_AMOUNT; int.Parse
						// throws a FormatException on non-numeric text, which ends Awake early.
						if(cardType == NGIAPCard.Type.Conversion){
							if(attribute.Name == "CRYSTAL_COST") goldBonus = int.Parse(attribute.InnerText);
							if(attribute.Name == "GOLD_AMOUNT") gold = int.Parse(attribute.InnerText);
						}
						
					}
					
				};
				// The whole parsed document is handed to IAPManager once every entry has been
				// read.
				IAPManager.instance.SetXmlDoc(xmlDoc);
				
			}
			
		} else {
			Destroy(gameObject);
		}
	}
	
	void Start () {
		// While the store is closed, the back button pauses the game; OpenStore and CloseStore
		// swap this handler.
		BackButtonManager.instance.SetButtonFunction(options.Pause);
	}
	
	void AdjustLayout () {
		// Each call appends to the per-slot lists, and a slot lacking BackgroundLevel/ItemLevel or
		// Quantity/QuantityText causes a NullReferenceException.
		for(int i = 0; i < itemSlots.Count; i++){
			Transform slot = itemSlots[i];
			levelBakckground.Add(slot.Find("BackgroundLevel"));
			quantityBackground.Add(slot.Find("Quantity"));
			itemSlotsLevelText.Add(slot.Find("BackgroundLevel/ItemLevel").GetComponent<SpriteText>());
			itemSlotsQuantity.Add(slot.Find("Quantity/QuantityText").GetComponent<SpriteText>());
		}
		SimpleSprite sprite = background.GetComponent<SimpleSprite>();
		// A plane through the render camera facing its forward direction, so GetDistanceToPoint
		// gives the bottom frame detail's depth in front of the camera.
		Plane p = new Plane (sprite.renderCamera.transform.forward, sprite.renderCamera.transform.position);
		float distanceOfBottomFrame = p.GetDistanceToPoint(bottomFrameDetail.position);
		// widthRatio is the world length of one screen pixel at that depth, found by converting
		// two points one pixel apart.
		float widthRatio = Vector3.Distance (sprite.renderCamera.ScreenToWorldPoint (new Vector3(0,1,distanceOfBottomFrame)), sprite.renderCamera.ScreenToWorldPoint (new Vector3(0,0,distanceOfBottomFrame)));
		// Divides by the parent's x scale so the sprite spans the screen width after scaling; an
		// 800-pixel screen with parent scale 2 gives 400 pixels.
		sprite.SetPixelDimensions(new Vector2(1/(background.parent.localScale.x)*Screen.width, sprite.pixelDimensions.y));
		
		SimpleSprite upperFrameSprite = upperFrame.GetComponent<SimpleSprite>();
		upperFrameSprite.SetPixelDimensions(new Vector2(1/(background.parent.localScale.x)*Screen.width, upperFrameSprite.pixelDimensions.y));
		
		SimpleSprite bottomFrameSprite = bottomFrame.GetComponent<SimpleSprite>();
		bottomFrameSprite.SetPixelDimensions(new Vector2(1/(background.parent.localScale.x)*Screen.width, bottomFrameSprite.pixelDimensions.y));
		
		
		// Screen.width/2 is integer division, so an 801-pixel screen gives 400; with widthRatio
		// 0.01 the detail sits 4 units left of the background centre.
		bottomFrameDetail.position = new Vector3(background.position.x - (Screen.width/2)*widthRatio, bottomFrameDetail.position.y, bottomFrameDetail.position.z);
		upperFrameDetail.position = new Vector3(background.position.x - (Screen.width/2)*widthRatio, upperFrameDetail.position.y, upperFrameDetail.position.z);
		// CeilToInt rounds the shadow offset up to whole units, so 3.2 becomes 4 while 4.0 stays
		// 4.
		leftShadow.position = new Vector3(background.position.x - Mathf.CeilToInt((Screen.width/2)*widthRatio), leftShadow.position.y, leftShadow.position.z);
		rightShadow.position = new Vector3(background.position.x + Mathf.CeilToInt((Screen.width/2)*widthRatio), rightShadow.position.y, rightShadow.position.z);
	}
	
	public void StartStore () {
		// Calls StartInGameItems on this object and all its children, ignoring any that lack it,
		// before the layout reads the slots.
		gameObject.BroadcastMessage("StartInGameItems", SendMessageOptions.DontRequireReceiver);
		AdjustLayout ();
	}
	
	public void OpenStore () {
		
		
		
		// With a post-tutorial manager present, the store stays closed while changeHero is set;
		// otherwise the tutorial is told the shop opened.
		if (PosTutorialManager.instance != null) {
			
			if (PosTutorialManager.instance.changeHero) {
				return;
			}
			PosTutorialManager.instance.OnShopOpen();
		}
		
		
		
		
		UpdateCash ();
		UpdateItemSlots ();
		UpdateStoreSlots ();
		UpdateButtons ();
		options.HideHUD ();
		panelManager.BringIn (0);
		// OnSelectItemSlot takes a 1-based slot, so passing iSelectedSlot+1 reselects the current
		// slot and moves the mark onto it.
		OnSelectItemSlot (iSelectedSlot+1);
		// Invoke runs on scaled time, so the 0.2-second delay passes before RefreshItemList sets
		// the time scale to 0.
		Invoke ("RefreshItemList", 0.2f);
		BackButtonManager.instance.SetButtonFunction(CloseStore);
	}
	
	void RefreshItemList () {
		Time.timeScale = 0;
		SceneInitializer.instance.HideMessage (true);
	}
	
	public void CloseStore () {
		// Cancels a pending freeze so closing within 0.2 seconds of opening does not pause the
		// game after the store is gone.
		CancelInvoke("RefreshItemList");
		PlayClickSound();
		options.ShowHUD ();
		// Restores normal speed whatever the time scale was before the store opened.
		Time.timeScale = 1;
		UpdateItemSlots ();
		UpdateStoreSlots ();
		panelManager.Dismiss ();
		BackButtonManager.instance.SetButtonFunction(options.Pause);
		infoPopUp.Hide();
	}
	
	/// <summary>
	/// Keeps ItemManager's quantity, cooldown and icon lists in step with lstItens, growing a list
	/// when index i is new and overwriting it otherwise, then lets ItemManager redraw its slots.
	/// </summary>
	void UpdateItemSlots () {
		
		if (ItemManager.instance.lstItens.Count > 0) {
			for (int i = 0; i < ItemManager.instance.lstItens.Count; i++) {	
				
				if (ItemManager.instance.lstItens [i].isPassive) {
					 if (ItemManager.instance.itemsCount <= i)
						ItemManager.instance.itemQuantity.Add(Profile.instance.RestoreInt (SaveKey.ITEMV2_QUANTITY_PREFIX + ItemManager.instance.lstItens[i].sName));
					else
                        ItemManager.instance.itemQuantity[i] = Profile.instance.RestoreInt (SaveKey.ITEMV2_QUANTITY_PREFIX + ItemManager.instance.lstItens[i].sName);					
				} else {
					// Active items have their level background hidden at z -2000.
					ItemManager.instance.levelBackground[i].localPosition = new Vector3 (ItemManager.instance.levelBackground[i].localPosition.x, ItemManager.instance.levelBackground[i].localPosition.y, -2000);
					if (ItemManager.instance.itemQuantity.Count <= i)
						ItemManager.instance.itemQuantity.Add (Profile.instance.RestoreInt (SaveKey.ITEMV2_QUANTITY_PREFIX + ItemManager.instance.lstItens [i].sName));
					else
						ItemManager.instance.itemQuantity [i] = Profile.instance.RestoreInt (SaveKey.ITEMV2_QUANTITY_PREFIX + ItemManager.instance.lstItens [i].sName);
				}
				
				// A cooldown list shorter than i+1 marks item i as new, so it gets a zero cooldown
				// and receives StartMe only once.
				if (ItemManager.instance.cooldownLst.Count <= i) {
				
					ItemManager.instance.cooldownLst.Add (0f);
					ItemManager.instance.lstItens [i].SendMessage ("StartMe", SendMessageOptions.DontRequireReceiver);
				}
				
				if (ItemManager.instance.normalIcons.Count <= i)
					ItemManager.instance.normalIcons.Add (ItemManager.instance.lstItens [i].GetComponent<Skill> ().picture);
				else
					ItemManager.instance.normalIcons [i] = ItemManager.instance.lstItens [i].GetComponent<Skill> ().picture;
				
				if (ItemManager.instance.grayIcons.Count <= i)
					ItemManager.instance.grayIcons.Add (ItemManager.instance.lstItens [i].GetComponent<Skill> ().grayPicture);
				else
					ItemManager.instance.grayIcons [i] = ItemManager.instance.lstItens [i].GetComponent<Skill> ().grayPicture;
				
			}
			
			ItemManager.instance.UpdateItemSlots ();
		}
		
	}
	
	public void UpdateStoreSlots () {
		if (ItemManager.instance.lstItens.Count > 0) {
			for(int i = 0; i < ItemManager.instance.lstItens.Count; i++){
			if (ItemManager.instance.cooldownLst.Count <= i) ItemManager.instance.cooldownLst.Add (0f);
			
			// Items on cooldown and passive items use the gray picture's atlas position, and all
			// others the normal one; the size comes from the normal picture in both cases.
			if (ItemManager.instance.cooldownLst[i] > 0 || ItemManager.instance.lstItens[i].isPassive) {
				itemSlotIcons[i].SetPixelDimensions(ItemManager.instance.lstItens[i].picture.size);
				
				itemSlotIcons [i].SetLowerLeftPixel (ItemManager.instance.lstItens [i].ezgrayPictureVector);
					
			}	
			else{
				itemSlotIcons[i].SetPixelDimensions(ItemManager.instance.lstItens[i].picture.size);
				
				itemSlotIcons [i].SetLowerLeftPixel (ItemManager.instance.lstItens [i].ezPictureVector);
					
				}
				
				
				// Quantity and level text both show the same saved quantity, the level text with
				// the HUD_LV prefix.
				itemSlotsQuantity[i].Text = Profile.instance.RestoreInt(SaveKey.ITEMV2_QUANTITY_PREFIX + ItemManager.instance.lstItens[i].GetComponent<Skill>().sName).ToString();
				itemSlotsLevelText[i].Text = Strings.HUD_LV + Profile.instance.RestoreInt(SaveKey.ITEMV2_QUANTITY_PREFIX + ItemManager.instance.lstItens[i].GetComponent<Skill>().sName).ToString();
				// Active items show the quantity background at z 0.25 and passive items hide it;
				// both hide the level background at z -2000.
				if(!ItemManager.instance.lstItens[i].GetComponent<Skill>().isPassive) {
					quantityBackground[i].localPosition = new Vector3(quantityBackground[i].localPosition.x, quantityBackground[i].localPosition.y, 0.25f);
					levelBakckground[i].localPosition = new Vector3(levelBakckground[i].localPosition.x, levelBakckground[i].localPosition.y, -2000);
				} else { 
					quantityBackground[i].localPosition = new Vector3(quantityBackground[i].localPosition.x, quantityBackground[i].localPosition.y, -2000);
					levelBakckground[i].localPosition = new Vector3(levelBakckground[i].localPosition.x, levelBakckground[i].localPosition.y, -2000);
				}
				
			}
		}
		// Shows the highest current level among the heroes, or 0 if there are none; heroes at 3, 7
		// and 5 give 7.
		int playerLevelValue = 0;
		foreach(AttributesController ac in InputController.instance.myHeroes){
			if (ac.levelCurrent > playerLevelValue) {
				playerLevelValue = ac.levelCurrent;
			}
		}
		playerLevel.Text = Strings.MENU_LEVEL + playerLevelValue;
	}
	
	public void UpdateCash () {
		goldAmount.Text = Profile.instance.RestoreInt ("_gold").ToString();
		// The crystal label is optional; gold is always shown.
		if(crystalAmount != null)crystalAmount.Text = Profile.instance.RestoreInt ("_crystals").ToString();
	}
	
	public void NotEnoughGoldPopUp () {
		Debug.Log("NOTEGOLD");
		// With IAP disabled, only a message is shown; otherwise the pop-up offers to buy more.
		if (Constants.NO_IAP) PopUpManager.instance.ShowMessage(Strings.GOLD_NOTENOUGH);
		else{
			notEnoughCash.CreatePopUpButtons(string.Empty, Strings.GOLD_NOTENOUGH + Strings.BUY_MORE, 100);
			notEnoughCash.OnSelect();
		}
		// Remembers the currency so ConfirmPurchase buys gold after this pop-up.
		isGold = true;
	}
	
	public void NotEnoughCrystalsPopUp () {
		Debug.Log("NOTECRT");
		if (Constants.NO_IAP) PopUpManager.instance.ShowMessage(Strings.CRYSTALS_NOTENOUGH);
		else{
			notEnoughCash.CreatePopUpButtons(string.Empty, Strings.CRYSTALS_NOTENOUGH + Strings.BUY_MORE, 100);
			notEnoughCash.OnSelect();
		}
		isGold = false;
	}
	
	public void AskConfirmation () {
		Debug.Log("teste0");
		// Shows the waiting message and starts the purchase in the same call.
		PopUpManager.instance.SendMessage("WaitingPopUpIAP", Strings.IAP_WAITING);
		ConfirmPurchase ();
		
	}
	
	public void ConfirmPurchase () {
		// Crystals use one product ID for every IAP version; gold uses an ID chosen by IAP
		// version, and any other version starts no purchase.
		if (!isGold) {
			IAPManager.instance.Purchase ("lh_cristal_pack01", false);
		} else if(Constants.IAP_VERSION == Constants.IAP_VERSIONS.NAKAMA){
			IAPManager.instance.Purchase ("lh_gold_pack01", false);
		} else if (Constants.IAP_VERSION == Constants.IAP_VERSIONS.GTATRAVELS){
			IAPManager.instance.Purchase ("1040163", false);
		} else if (Constants.IAP_VERSION == Constants.IAP_VERSIONS.AMAZON){
			IAPManager.instance.Purchase ("lh_gold_pack01", false);
		} else if (Constants.IAP_VERSION == Constants.IAP_VERSIONS.SAMSUNGAPPS){
			IAPManager.instance.Purchase ("006", false);
		} else if (Constants.IAP_VERSION == Constants.IAP_VERSIONS.PIXTEL){
			IAPManager.instance.Purchase ("lh_gold_pack01", false);
		}
	}
	
	public void ShowInfo (Skill item, ItemTemplateInGame template) {
		
		infoPopUp.UpdatePopUp (item, template);
		infoPopUp.Show ();
	}
	
	public void UpdateButtons () {
		itemInformation.UpdateButtons();
	}
	
	public void OnSelectItemSlot (int slot) {
		PlayClickSound();
		// Slot 1 selects index 0.
		iSelectedSlot = slot-1;
		selectedSlotMark.position = itemSlots[iSelectedSlot].position + selectedOffset;
		// The list scrolls only when lstItens holds more items than the slot number and the
		// selected item has a store entry; with slot 2 and three items it scrolls, and with two it
		// does not.
		if(ItemManager.instance.lstItens != null)
			if(ItemManager.instance.lstItens.Count > slot) {
				if(inGameStoreItemsDictionary.ContainsKey(ItemManager.instance.lstItens[iSelectedSlot].ItemAutoID)){
					itemInformation.lstStoreItems.ScrollToItem(inGameStoreItemsDictionary[ItemManager.instance.lstItens[iSelectedSlot].ItemAutoID], 0.63f);
				}
			}
	}
	
	void OnDestroy () {
		// Only the live instance clears the static field, so a destroyed duplicate leaves it
		// intact.
		if (instance == this) instance = null;
	}
}
