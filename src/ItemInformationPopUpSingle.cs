/*
 * Fills a single item's detail pop-up from a Skill and its ItemTemplateInGame, and sends the buy
 * button back to that template. UpdatePopUp must run before BuyUpgrade, because it stores the
 * template that BuyUpgrade calls. Passive items treat itemQuantity as their owned level and price
 * the next level from per-level gold or crystal arrays. Other items take their price and currency
 * from the template. Labels, icons, backgrounds and the buy button are shown or hidden by changing
 * their z position or their Renderer, and the pop-up itself by moving its transform.
 */
using UnityEngine;

public class ItemInformationPopUpSingle : MonoBehaviour 
{

	public SpriteText ItemName;
	public SimpleSprite ItemPicture;
	
	public SpriteText[] AttributeNames;
	public SpriteText[] AttributeLevelCurrent;
	public SpriteText[] AttributeLevelNext;
	
	public EZGUIButton[] AttributesArrows;
	
	public SpriteText ItemLevelCurrentLabel;
	public SpriteText ItemLevelNextLabel;
	public SpriteText ItemQuantity;
	public SpriteText ItemLevel;
	public SpriteText ItemValue;
	public SpriteText ItemDescription;
	
	public SpriteText ButtonText;
	
	private int currentItemIndex;
	private int currentItemPrice;
	/// <summary>
	/// Cleared when the next level of a passive item has no gold price and is priced in crystals
	/// instead.
	/// </summary>
	private bool isGold = true; 
	/// <summary>
	/// Set by UpdatePopUp and used by BuyUpgrade, which throws a NullReferenceException if no item
	/// has been shown yet.
	/// </summary>
	private ItemTemplateInGame itemTemplate; 
	public Transform buttonParent;

	public Transform crystalIcon; 
	public Transform goldIcon; 

	public Transform quantityBackground;
	public Transform levelBackground;

	public Renderer backgroundRenderer;

	void Start()
	{
		// The next-level label text is set once here; UpdatePopUp only toggles whether it is
		// drawn.
		ItemLevelNextLabel.Text = Strings.MULTIPLAYER_NEXT_LEVEL; 
	}
	
	public void Show()
	{
		transform.position = new Vector3(0, 0, -194);
	}
	
	public void Hide()
	{
		// Hides the pop-up by moving it far below the view instead of deactivating it, so its
		// components keep running.
		transform.position = new Vector3(0, -20000, 0);
	}
	
	public void BuyUpgrade()
	{
		// The purchase itself, including the currency check, is left to the item's template.
		itemTemplate.BuyProduct(); 
		Hide();
	}
	
	public void UpdatePopUp(Skill item, ItemTemplateInGame template)
	{
		itemTemplate = template; 

		int itemID = item.ItemAutoID;

		int itemMaxLevel = item.itemMaxLevel;
		int currentLevel = item.indexLevel+1;

		bool isUpgrade = false; 
		bool isPassive = false; 

		ItemQuantity.Text = item.itemQuantity.ToString(); 
		// Both labels start with the quantity; for a passive item the level label is then
		// rewritten with the level prefix.
		ItemLevel.Text = item.itemQuantity.ToString(); 

		// Only one of the two backgrounds is in place at a time, chosen by z: passive items show
		// the level background, all other items show the quantity background.
		if (item.isPassive) 
		{
			isPassive = true; 
			levelBackground.localPosition = new Vector3(levelBackground.localPosition.x, levelBackground.localPosition.y, 0.5f); 
			quantityBackground.localPosition = new Vector3(quantityBackground.localPosition.x, quantityBackground.localPosition.y, -5000f); 
			ItemLevel.Text = Strings.HUD_LV + item.itemQuantity.ToString(); 
		}
		else
		{
			levelBackground.localPosition = new Vector3(levelBackground.localPosition.x, levelBackground.localPosition.y, -5000f);
			quantityBackground.localPosition = new Vector3(quantityBackground.localPosition.x, quantityBackground.localPosition.y, 0.5f); 
			ItemQuantity.Text = item.itemQuantity.ToString(); 
		}


		// The item counts as an upgrade if any non-null owned item in ItemManager has the same
		// sName.
		for (int i = 0; i < ItemManager.instance.lstItens.Count; i++) 
		{
			if (ItemManager.instance.lstItens[i] != null) 
			{
				if (ItemManager.instance.lstItens[i].sName == item.sName) 
				{
					isUpgrade = true;
					break;
				}
			}
		}

		// For a passive item the next level is indexed by itemQuantity. For example, with quantity
		// 2, itemGold[2]=0 and itemCrystal[2]=15, the price becomes 15 crystals and the crystal
		// icon is shown. At max level both icons and the price text are cleared, and
		// currentItemPrice keeps its previous value.
		if (isPassive) 
		{
			if (item.itemQuantity < item.itemMaxLevel) 
			{
				int value = (item.itemGold[item.itemQuantity]); 
				if (value <= 0) 
				{
					isGold = false; 
					value = (item.itemCrystal[item.itemQuantity]); 
					crystalIcon.transform.localPosition = new Vector3 (crystalIcon.transform.localPosition.x, crystalIcon.transform.localPosition.y, -1f);
					goldIcon.transform.localPosition = new Vector3 (goldIcon.transform.localPosition.x, goldIcon.transform.localPosition.y, -2000f);
				} 
				else
				{
					crystalIcon.transform.localPosition = new Vector3 (crystalIcon.transform.localPosition.x, crystalIcon.transform.localPosition.y, -2000f);
					goldIcon.transform.localPosition = new Vector3 (goldIcon.transform.localPosition.x, goldIcon.transform.localPosition.y, -1f);
				}
				
				ItemValue.Text = value.ToString ();
				currentItemPrice = value;
			} 
			else 
			{
				goldIcon.transform.localPosition = new Vector3 (goldIcon.transform.localPosition.x, goldIcon.transform.localPosition.y, -2000f);
				crystalIcon.transform.localPosition = new Vector3 (crystalIcon.transform.localPosition.x, crystalIcon.transform.localPosition.y, -2000f);
				ItemValue.Text = string.Empty; 
			}
		} 
		else
		{
			// A non-passive item takes its price and currency from the template, not from the
			// Skill's arrays.
			currentItemPrice = template.iPrice;

			if (template.isGold) 
			{
				crystalIcon.transform.localPosition = new Vector3 (crystalIcon.transform.localPosition.x, crystalIcon.transform.localPosition.y, -2000f);
				goldIcon.transform.localPosition = new Vector3 (goldIcon.transform.localPosition.x, goldIcon.transform.localPosition.y, -1f);
			} 
			else
			{
				crystalIcon.transform.localPosition = new Vector3 (crystalIcon.transform.localPosition.x, crystalIcon.transform.localPosition.y, -1f);
				goldIcon.transform.localPosition = new Vector3 (goldIcon.transform.localPosition.x, goldIcon.transform.localPosition.y, -2000f);
			}

			ItemValue.Text = currentItemPrice.ToString(); 
		}

		// Only a passive item that is already owned gets the Upgrade label; everything else shows
		// Buy.
		if(isUpgrade&&isPassive)
			ButtonText.Text = Strings.MENU_UPGRADE; 
		else
			ButtonText.Text = Strings.MENU_BUY;
		
		// The cast to byte wraps IDs above 255, for example 260 becomes 4. The description is then
		// picked per level by indexLevel.
		ItemName.Text = Strings.ITEM_DESCRIPTIONV2 [(byte)itemID].ItemName;
		ItemDescription.Text = Strings.ITEM_DESCRIPTIONV2 [(byte)itemID].ItemDescription [item.indexLevel];
		
		ItemPicture.SetPixelDimensions(new Vector2(item.picture.width, item.picture.height));
		ItemPicture.SetLowerLeftPixel(item.ezPictureVector);


		// Each name slot gets a stat name, and slots beyond the item's stat count are blanked.
		for (int i = 0; i < AttributeNames.Length; i++) 
		{
			if (i < Strings.ITEM_DESCRIPTIONV2 [(byte)itemID].ItemStats.Length) 
			{
				AttributeNames [i].Text = Strings.ITEM_DESCRIPTIONV2 [(byte)itemID].ItemStats [i].SkillStatName;
			} 
			else
			{
				AttributeNames [i].Text = string.Empty;
			}
		}

		for (int i = 0; i < AttributeLevelCurrent.Length; i++) 
		{
			if (i < Strings.ITEM_DESCRIPTIONV2 [(byte)itemID].ItemStats.Length) 
			{
				// A passive item that is not yet owned (quantity 0) shows "0" in place of its
				// level-0 values.
				if(item.itemQuantity>0 || !item.isPassive)
				{
					AttributeLevelCurrent[i].Text = Strings.ITEM_DESCRIPTIONV2 [(byte)itemID].ItemStats [i].SkillStatValues [item.indexLevel];
				}
				else
				{
					AttributeLevelCurrent[i].Text = "0";
				}
			} 
			else
			{
				AttributeLevelCurrent [i].Text = string.Empty;
			}
		}
		
		// There are three layouts. A single-level item hides all level and next-value widgets. An
		// item at max level shows only the current level and pushes the buy button out of place (z
		// -2000). Any other item shows the current and next columns.
		if (itemMaxLevel<=1)
		{
			ItemLevelCurrentLabel.GetComponent<Renderer>().enabled = false;
			ItemLevelNextLabel.GetComponent<Renderer>().enabled = false;
			
			for (int i = 0; i < AttributeLevelNext.Length; i++) 
			{
				if(AttributeLevelNext[i]!=null)
					AttributeLevelNext[i].GetComponent<Renderer>().enabled = false;
			}
			
			for (int i = 0; i < AttributesArrows.Length; i++) 
			{
				if(AttributesArrows[i]!=null)
					AttributesArrows[i].GetComponent<Renderer>().enabled = false;
			}
			
			buttonParent.localPosition = new Vector3(buttonParent.localPosition.x, buttonParent.localPosition.y, -1);
		}
		else if(item.itemQuantity>=itemMaxLevel)
		{
			ItemLevelCurrentLabel.Text = Strings.MENU_LEVEL + " " + item.itemQuantity;
			ItemLevelCurrentLabel.GetComponent<Renderer>().enabled = true;
			ItemLevelNextLabel.GetComponent<Renderer>().enabled = false;
			
			for (int i = 0; i < AttributeLevelNext.Length; i++) 
			{
				if(AttributeLevelNext[i]!=null)
					AttributeLevelNext[i].GetComponent<Renderer>().enabled = false;
			}
			
			for (int i = 0; i < AttributesArrows.Length; i++) 
			{
				if(AttributesArrows[i]!=null)
					AttributesArrows[i].GetComponent<Renderer>().enabled = false;
			}	

			
			buttonParent.localPosition = new Vector3(buttonParent.localPosition.x, buttonParent.localPosition.y, -2000);
		}
		else
		{
			ItemLevelCurrentLabel.Text = Strings.MENU_LEVEL + " " + item.itemQuantity;
			ItemLevelCurrentLabel.GetComponent<Renderer>().enabled = true;
			ItemLevelNextLabel.GetComponent<Renderer>().enabled = true;
			
			for (int i = 0; i < AttributeLevelNext.Length; i++) 
			{
				if(AttributeLevelNext[i]!=null)
					AttributeLevelNext[i].GetComponent<Renderer>().enabled = true;
			}
			
			for (int i = 0; i < AttributesArrows.Length; i++) 
			{
				if(AttributesArrows[i]!=null)
					AttributesArrows[i].GetComponent<Renderer>().enabled = true;
			}

			for (int i = 0; i < AttributeLevelNext.Length; i++) 
			{
				if (i < Strings.ITEM_DESCRIPTIONV2 [(byte)itemID].ItemStats.Length) 
				{
					// Next values are indexed by itemQuantity, while current values use
					// indexLevel.
					AttributeLevelNext [i].Text = Strings.ITEM_DESCRIPTIONV2 [(byte)itemID].ItemStats [i].SkillStatValues [item.itemQuantity];
				} 
				else
				{
					// Spare slots hide both the value and its arrow, so AttributesArrows must be
					// at least as long as AttributeLevelNext.
					AttributeLevelNext [i].GetComponent<Renderer>().enabled = false;
					AttributesArrows [i].GetComponent<Renderer>().enabled = false;
				}
			}
			
			buttonParent.localPosition = new Vector3(buttonParent.localPosition.x, buttonParent.localPosition.y, -1);
		}
	}
}
