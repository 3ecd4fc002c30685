/*
 * Runs the item tutorial over three clicks. StartItemTutorial points at the plus icon. The first
 * click opens the item UI, selects the item with id m_freeItemAutoId and then highlights the buy
 * button. The second click buys three free charges and points at the back button. The third closes
 * the item UI and hands over to the ranged tutorial.
 */
using UnityEngine;
using System.Collections;

using Popup;
using Melmera;

#region ItemTutorial
public partial class InterfaceTutorial
{
	private void StartItemTutorial()
	{
		showingTutorial = true;
		m_currType = TutorialType.Item;
		m_currPass = 0;
		HideHighlight();
		DisplayPopup(Strings.TUTO_INTERFACE_ITEMNEW1);

		var target = NGSetupMatch.instance.itemSelectionUI.plusIcon;

		ToggleMaskClick(target.transform, target.localSize, true);
		HighlightInterfaceObject(target.transform, false, 0, true);
		m_sound.Play();
	}

	private IEnumerator ItemTutorialRoutine()
	{
		var itemUI = NGSetupMatch.instance.itemSelectionUI;
		var target = itemUI.buyButton.widget;

		itemUI.DisplayItemUI();
		m_sound.Play();
		HideHighlight();
		Debug.Log(target == null);
		ToggleMaskClick(target.transform, target.localSize, true);

		// One frame passes after DisplayItemUI before the item is looked up and selected.
		yield return null;

		itemUI.SelectItem(itemUI.FindItem(m_freeItemAutoId));

		yield return new WaitForSeconds(0.5f);

		ToggleMaskClick(target.transform, target.localSize, true);
		HighlightInterfaceObject(target.transform, false, 0, true);
	}

	private void CompleteItemTutorial()
	{
		PlayEvents.IncrementTutorialEvent((int) m_currType);
		var itemUI = NGSetupMatch.instance.itemSelectionUI;
		m_sound.Play();
		HideHighlight();
		ToggleMaskClick();
		DismissPopup();
		itemUI.Back();
		itemUI.Back();
		showingTutorial = false;
		Profile.instance.Save(SaveKey.TUTORIAL_MENU_ITEM, 1, true);

		// Chains straight into StartSoulTutorial, which sets showingTutorial back to true.
		StartSoulTutorial();
	}
}
#endregion
