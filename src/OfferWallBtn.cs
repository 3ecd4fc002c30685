/*
 * Fills the offer-wall button's two labels with text from Strings when it starts.
 */
using UnityEngine;

public class OfferWallBtn : MonoBehaviour {

	[SerializeField]private UILabel labelFree;
	[SerializeField]private UILabel labelSpecial;

	private void Start()
	{
		this.labelFree.text = Strings.IAP_FREE;
		this.labelSpecial.text = Strings.MENU_SPECIAL_OFFER;
	}
	
	public void OpenOfferWall()
	{
	}
}
