/*
 * Shows one item in the item selection list and selects it on click. Init draws the name, cost and
 * currency icon and registers itself as the item's icon, and UpdateIcon refreshes the selected
 * frame and quantity.
 */
using UnityEngine;

public class NGItemSelectionIcon : MonoBehaviour
{
	public enum State { Unlocked, Locked, Free, FreeTomorrow }

	[SerializeField] private UISprite[] m_sprites;
	[SerializeField] private UILabel[] m_labels;

	private UIButton m_btn;
	private Skill m_item;
    
    public Skill item { get { return m_item; } }

	void Awake()
    {
		m_btn = GetComponent<UIButton>();
		m_btn.onClick.Add (new EventDelegate (Click));
	}

	public NGItemSelectionIcon Init(Skill item)
    {
		m_item = item;
        // The icon id is padded to two digits, e.g. 5 gives item05, and passive item names get an
        // orange tag.
        m_sprites[0].spriteName = "item" + item.ItemAutoID.ToString("D2");
        m_labels[0].text = (item.isPassive ? "[E28E18]" : string.Empty) + (Strings.ITEM_DESCRIPTIONV2.ContainsKey(m_item.ItemAutoID)
            ? Strings.ITEM_DESCRIPTIONV2[m_item.ItemAutoID].ItemName : "Missing strings");
        // A crystal price of zero or less means a gold price; the ADVENTURE version always shows
        // itemPremiumGold.
        bool isGold = item.itemCrystal[0] <= 0;
        m_labels[2].text = (Constants.VERSION == Constants.VERSIONS.ADVENTURE ? item.itemPremiumGold[0]
            : (isGold ? item.itemGold[0] : item.itemCrystal[0])).ToString();
        m_sprites[1].spriteName = isGold ? "gold" : "cyrstal";
		
        UpdateIcon();
        item.itemIcon = this;
		return this;
	}

	public void UpdateIcon(){
		NGItemSelectionUI itemSelUI = NGSetupMatch.instance.itemSelectionUI;
		
        m_btn.normalSprite = itemSelUI.selectedItemAutoID != m_item.ItemAutoID ? "scroll_box" : "big_selected_frame";

		// The quantity is only written while its label is active.
		if(m_labels[1].gameObject.activeSelf)
		   m_labels[1].text = m_item.itemQuantity.ToString();
	}

	void Click(){
		if(AbsNGUIPanel.current != null && AbsNGUIPanel.current is NGItemSelectionUI){
			NGItemSelectionUI itemSelUI = (NGItemSelectionUI)AbsNGUIPanel.current;
			if(itemSelUI.selectedItemAutoID != m_item.ItemAutoID){
				itemSelUI.SelectItem(m_item);
			}
		}
	}
}
