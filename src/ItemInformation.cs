/*
 * Forwards store package callbacks to the matching ItemPackage in itemsPackInstances, using the
 * index carried by each callback, so one entry shows its localized price and another reacts to a
 * completed purchase.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemInformation : MonoBehaviour
{
	public GameObject template;
	public GameObject lastItem;
	private UIScrollList list;

	public ItemPackage[] powerUpPacks;

	private string indexWinItem1 = string.Empty;
	private string indexWinItem2 = string.Empty;
	private string indexLoseItem1 = string.Empty;
	private string indexLoseItem2 = string.Empty;

	private int tempIndex1 = -1;
	private int tempIndex2 = -1;
	private bool foundWinItem1 = false;
	private bool foundWinItem2 = false;
	private bool foundLoseItem1 = false;
	private bool foundLoseItem2 = false;
	private bool isFeatured;

	public Dictionary<string, ItemTemplate> templateDict = new Dictionary<string, ItemTemplate>();
	/// <summary>
	/// The callbacks address packages by position in this list, so each package's index must equal
	/// its place here; an index outside the list throws ArgumentOutOfRangeException.
	/// </summary>
	private List<ItemPackage> itemsPackInstances = new List<ItemPackage>();
	private SetUpMatch setupMatch;

	private void Start()
	{
	}

	#region Packages
	//callBack showing the packages price when needed
	void UpdatePrice ( IAPManager.PackageInfo packInfo )
	{
		// Passes the price and currency symbol through unchanged; the package does its own
		// formatting.
		itemsPackInstances[packInfo.index].UpdatePrice(packInfo.price, packInfo.currencySymbol);
	}

	//callBack for when a package was bought
	void PurchasedItemPack ( int index )
	{
		// Only the package at this index is told about the purchase.
		itemsPackInstances[index].PackagePurchased();
	}

	void ShowNotification()
	{
	}
	#endregion Packages
}
