/*
 * Runs the ranged tutorial. It blocks clicks, selects hero 2 on the current character selection
 * panel, shows the ranged hint and points at the next button. The first click completes it, which
 * advances the setup and saves the ranged key.
 */
using UnityEngine;
using System.Collections;

using Popup;
using Melmera;

#region RangedTutorial
public partial class InterfaceTutorial
{
	private void StartSoulTutorial()
	{
		StartCoroutine(StartSoulTutorialRoutine());
	}

	private IEnumerator StartSoulTutorialRoutine()
	{
		showingTutorial = true;
		HideHighlight();
		m_currType = TutorialType.Ranged;
		m_currPass = 0;
		ToggleNoClick();

		yield return new WaitForEndOfFrame();

		((NGCharacterSelectionUI) AbsNGUIPanel.current).SelectHero(2);

		yield return new WaitForSeconds(0.5f);

		DisplayPopup(Strings.TUTO_INTERFACE_HERO_RANGED);
		TargetNextButton(45.0f);
	}

	private void CompleteSoulTutorial()
	{
		PlayEvents.IncrementTutorialEvent((int) m_currType);
		HideHighlight();
		ToggleMaskClick();
		SetUpMatch.instance.Next();
		showingTutorial = false;
		Profile.instance.Save(SaveKey.TUTORIAL_MENU_RANGED, 1, true);
	}
}
#endregion
