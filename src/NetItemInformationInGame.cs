/*
 * Fills a scroll list with one entry per in-game store object, with a spacer at each end, and
 * later refreshes each entry's button.
 */
using UnityEngine;

public class NetItemInformationInGame : MonoBehaviour {

    public UIScrollList lstStoreItems;
    public GameObject itemTemplate;
    public GameObject emptySpace;

    // Use this for initialization
    private void StartInGameItems()
    {
        lstStoreItems.CreateItem(emptySpace);
        int i = 0;
        foreach (GameObject go in MultiPlayerStoreManager.instance.inGameStoreItems)
        {
            // Inactive children are searched too. Each store object needs at least one NetSkill,
            // and the first one feeds the template together with the store index i.
            var s = go.GetComponentsInChildren<NetSkill>(true)[0];
            var item = lstStoreItems.CreateItem(itemTemplate);
            item.gameObject.GetComponent<ItemTemplateInGame_MP>().SetTemplate(s.gameObject, i);
            i++;
        }
        lstStoreItems.CreateItem(emptySpace);
    }

    public void UpdateButtons()
    {
        for (int i = 0; i < lstStoreItems.Count; i++)
        {
            // Spacer items have no template component, so this check skips them.
            if (lstStoreItems.GetItem(i).gameObject.GetComponent<ItemTemplateInGame_MP>() != null)
            {
                lstStoreItems.GetItem(i).gameObject.GetComponent<ItemTemplateInGame_MP>().UpdateButton();
            }
        }
    }
}
