/*
 * Builds the in-game store list from the GameObject prefabs under Resources/ItemsV2, keeping only
 * active skills flagged for the in-game store. Each kept prefab is recorded in
 * InGameStoreManager's item list and ID dictionary and gets a list row set up from it.
 * UpdateButtons later refreshes every row that carries an ItemTemplateInGame.
 */
using UnityEngine; 
using System.Collections;
using System.Collections.Generic;

public class ItemInformationInGame : MonoBehaviour 
{
	public UIScrollList lstStoreItems;
	public GameObject itemTemplate;
	public GameObject emptySpace;

	void StartInGameItems()
	{
		StartCoroutine(StartRoutine()); 
	}


	IEnumerator StartRoutine()
	{
		
		// A spacer row goes first, and another goes after the loop, so the real items sit between
		// two empty rows.
		lstStoreItems.CreateItem(emptySpace); 
		List<IUIListObject> itemList = new List<IUIListObject>(); 

		#region Resources
		Object[] objects = Resources.LoadAll("ItemsV2", typeof(GameObject));
		
		foreach (GameObject o in objects)
		{
			Skill sk = o.GetComponent<Skill> ();

			// Every loaded prefab must carry a Skill, or GetComponent returns null and this check
			// throws.
			if (sk.isPassive || !sk.inGameStore) continue;

			InGameStoreManager.instance.inGameStoreItems.Add(o);
			IUIListObject item = lstStoreItems.CreateItem(itemTemplate);

			((IUIObject)item).gameObject.GetComponent<ItemTemplateInGame> ().SetTemplate (o);

			itemList.Add (item); 


			// Only the first prefab with a given ItemAutoID gets into the dictionary, but a
			// duplicate still gets its own list row.
			if (!InGameStoreManager.instance.inGameStoreItemsDictionary.ContainsKey(sk.ItemAutoID))
			{
				InGameStoreManager.instance.inGameStoreItemsDictionary.Add(sk.ItemAutoID, item);
			}
		}
		#endregion

		lstStoreItems.CreateItem(emptySpace);

		// The scale is applied one frame later, so it comes after the list has finished laying out
		// the new rows.
		yield return new WaitForEndOfFrame();

		foreach (var i in itemList)
			i.transform.localScale *= 1.21f; 
	}

	public void UpdateButtons()
	{
		for (int i = 0; i < lstStoreItems.Count; i++) 
		{
			// Spacer rows have no ItemTemplateInGame and are skipped.
			if (lstStoreItems.GetItem (i).gameObject.GetComponent<ItemTemplateInGame> () != null) 
			{
				lstStoreItems.GetItem (i).gameObject.GetComponent<ItemTemplateInGame> ().UpdateButton ();
			}
		}
	}
}
