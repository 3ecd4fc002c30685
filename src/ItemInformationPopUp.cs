/*
 * Multiplayer item pop-up that shows itself by moving to a visible spot and hides itself by moving
 * far off-screen. Its buy button sends the stored item index and price to MultiPlayerStoreManager,
 * then hides the pop-up.
 */
using UnityEngine;

public class ItemInformationPopUp : MonoBehaviour 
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
	public Transform buttonParent;
	public Transform levelBackground;
	public Transform quantityBackground;

	public void Show()
	{
		// The z of -194 puts the pop-up in front of the store layer.
		transform.position = new Vector3(0, 0, -194);
	}

	public void Hide()
	{
		transform.position = new Vector3(0, -20000, 0);
	}

	public void BuyUpgrade()
	{
		// The purchase is confirmed with the stored index and price, so both must be set before
		// the button is pressed.
		MultiPlayerStoreManager.instance.ConfirmPurchase(currentItemIndex, currentItemPrice);
		Hide();
	}

	public void UpdatePopUp(NetSkill item, int indexStore)
	{
	}
}
