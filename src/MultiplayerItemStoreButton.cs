using UnityEngine;

/// <summary>
/// Shows one of two coloured buttons for a multiplayer store item by moving the other to depth
/// 5000, and sets the label to match: orange when the hero already has the item, green when not.
/// </summary>
public class MultiplayerItemStoreButton : MonoBehaviour {

	public ItemTemplateInGame_MP template;
	public Transform buttonOrange, buttonGreen;
	public SpriteText buttonText;

	public void UpdateButton () {
		bool owned = MultiPlayerStoreManager.instance != null && template.GetQuantity() > 0;

		Transform shown = owned ? buttonOrange : buttonGreen;
		Transform hidden = owned ? buttonGreen : buttonOrange;

		shown.position = new Vector3(shown.position.x, shown.position.y, transform.position.z);
		hidden.position = new Vector3(hidden.position.x, hidden.position.y, 5000);

		if (owned) {
			// An owned item at its max level shows the MAX price label and can only be selected.
			buttonText.Text = template.price.Text == Strings.MULTIPLAYER_MAX ? Strings.MENU_SELECT_ITEM_SHORT : Strings.MENU_UPGRADE;
		} else buttonText.Text = Strings.MENU_BUY;

		// The label sits half a unit in front of the visible button so it draws on top.
		buttonText.transform.position = shown.position + new Vector3(0, 0, -0.5f);
	}

	public void ButtonPress () {
		template.BuyProduct();
	}
}
