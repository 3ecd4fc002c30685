/*
 * Walks the player through buying a skin in three clicks. The start routine advances the setup and
 * highlights the skins button. The first click opens the skin list and highlights the second skin
 * frame, and the second click refocuses that skin and points at the next button. The third click
 * buys the skin with a free charge and goes back. Each coroutine waits half a second before its
 * popup and highlight appear.
 */
using UnityEngine;
using System.Collections;

using Popup;
using Melmera;

#region SkinsTutorial
public partial class InterfaceTutorial
{
	private void StartSkinsTutorial()
	{
		StartCoroutine(StartSkinsTutorialRoutine());
	}

	private IEnumerator StartSkinsTutorialRoutine()
	{
		showingTutorial = true;
		m_currType = TutorialType.Skins;
		m_currPass = 0;
		ToggleNoClick();

		yield return new WaitForEndOfFrame();

		SetUpMatch.instance.Next();

		yield return new WaitForSeconds(0.5f);

		DisplayPopup(Strings.TUTO_INTERFACE_SKIN1);

		var target = ((NGCharacterSelectionUI) AbsNGUIPanel.current).skinsBtn;

		HighlightInterfaceObject(target.transform, true, 45.0f, true);
		ToggleMaskClick(target.transform, target.widget.localSize, true);
	}

	private IEnumerator HeroSkinUIRoutine()
	{
		((NGCharacterSelectionUI) AbsNGUIPanel.current).HeroSkins();
		HideHighlight();
		m_sound.Play();

		// Index 1 is the second skin frame; the mask is placed on it before the wait and again
		// after it.
		var target = ((NGCharacterSelectionUI) AbsNGUIPanel.current).skinUI.skinsUI[1].frame;

		ToggleMaskClick(target.transform, target.localSize, true);

		yield return new WaitForSeconds(0.5f);

		DisplayPopup(Strings.TUTO_INTERFACE_SKIN2);
		ToggleMaskClick(target.transform, target.localSize, true);
		HighlightInterfaceObject(target.transform, false, 0, true);
	}

	private void CompleteSkinsTutorial()
	{
		PlayEvents.IncrementTutorialEvent((int) m_currType);
		// Grants a free charge right before PurchaseSkin is called.
		Profile.instance.FreeNextCharge();
		AbsNGUIPanel panel = AbsNGUIPanel.current;
		((NGCharacterSelectionUI) panel).skinUI.PurchaseSkin();
		HideHighlight();
		ToggleMaskClick();
		DismissPopup();
		m_sound.Play();
		((NGCharacterSelectionUI) AbsNGUIPanel.current).Back();
		showingTutorial = false;
		Profile.instance.Save(SaveKey.TUTORIAL_MENU_SKINS, 1, true);
	}
}
#endregion
