/*
 * Shows one of three buttons for a store item by moving it to this object's z and sending the
 * other two to z 5000, then sets the label and places it on the visible button. An item found in
 * ItemManager's list gets the orange button, an unowned item with a saved quantity above zero gets
 * the blue one, and any other item gets the green one. Pressing plays the click and hands the
 * purchase to the template.
 */
using UnityEngine;

public class InGameItemStoreButton : MonoBehaviour {

	public ItemTemplateInGame template;
	public Transform buttonBlue, buttonOrange, buttonGreen;
	public SpriteText buttonText;
	
	public void UpdateButton () {
		bool isBough = false;
		foreach (Skill item in ItemManager.instance.lstItens) {
			// Items are matched by name, and the break means only the first matching item decides
			// the button.
			if (item.sName == template.sName){
				isBough = true;
				buttonOrange.transform.position = new Vector3(buttonOrange.transform.position.x, buttonOrange.transform.position.y, transform.position.z);
				buttonBlue.transform.position = new Vector3(buttonBlue.transform.position.x, buttonBlue.transform.position.y, 5000);
				buttonGreen.transform.position = new Vector3(buttonGreen.transform.position.x, buttonGreen.transform.position.y, 5000);
				if(item.isPassive) {
					// With itemMaxLevel 3, indexLevel 2 is the last level and shows the select
					// label, while indexLevel 1 shows upgrade.
					if(item.indexLevel >= item.itemMaxLevel - 1){
						buttonText.Text = Strings.MENU_SELECT_ITEM_SHORT;
					} else buttonText.Text = Strings.MENU_UPGRADE;
				} else buttonText.Text = Strings.MENU_BUY;
				// The label keeps the visible button's x and y and sits half a unit lower in z.
				buttonText.transform.position = buttonOrange.transform.position + new Vector3(0, 0, -0.5f);
				break;
			}
		}
		if(!isBough) {
			// The saved quantity is read under the quantity prefix plus the item name.
			if(Profile.instance.RestoreInt(SaveKey.ITEMV2_QUANTITY_PREFIX+template.sName) > 0){
				buttonBlue.transform.position = new Vector3(buttonBlue.transform.position.x, buttonBlue.transform.position.y, transform.position.z);
				buttonOrange.transform.position = new Vector3(buttonOrange.transform.position.x, buttonOrange.transform.position.y, 5000);
				buttonGreen.transform.position = new Vector3(buttonGreen.transform.position.x, buttonGreen.transform.position.y, 5000);
				buttonText.Text = Strings.MENU_SELECT_ITEM_SHORT;
				buttonText.transform.position = buttonBlue.transform.position + new Vector3(0, 0, -0.5f);
			} else {
				buttonGreen.transform.position = new Vector3(buttonGreen.transform.position.x, buttonGreen.transform.position.y, transform.position.z);
				buttonBlue.transform.position = new Vector3(buttonBlue.transform.position.x, buttonBlue.transform.position.y, 5000);
				buttonOrange.transform.position = new Vector3(buttonOrange.transform.position.x, buttonOrange.transform.position.y, 5000);
				buttonText.Text = Strings.MENU_BUY;
				buttonText.transform.position = buttonGreen.transform.position + new Vector3(0, 0, -0.5f);
			}
		}
	}
	
	public void ButtonPress () {
		InGameStoreManager.instance.PlayClickSound();
		template.BuyProduct();
	}
}
