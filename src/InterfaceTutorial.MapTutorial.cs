/*
 * Waits until the chest UI is neither animating nor on screen, then points at the next button with
 * the arrow turned 45 degrees. One click completes the tutorial, which saves the maps key and
 * calls SetUpMatch.Next.
 */
using UnityEngine;
using System.Collections;

using Popup;
using Melmera;

#region MapTutorial
public partial class InterfaceTutorial
{
	private void StartMapTutorial()
	{
		StartCoroutine(MapTutorialRoutine());
	}

	private IEnumerator MapTutorialRoutine()
	{
		while (NGSetupMatch.instance.chestUI.inAnimation
				|| NGSetupMatch.instance.chestUI.inScreen
		)
		{
			yield return null;
		}

		SetUpMatch setup = SetUpMatch.instance;

		HideHighlight();

		m_currType = TutorialType.Maps;
		m_currPass = 0;
		TargetNextButton(45.0f);
		showingTutorial = true;
	}

	private void CompleteMapTutorial()
	{
		PlayEvents.IncrementTutorialEvent((int) m_currType);
		HideHighlight();
		ToggleMaskClick();
		showingTutorial = false;
		SetUpMatch.instance.Next();
		Profile.instance.Save(SaveKey.TUTORIAL_MENU_MAPS, 1, true);
	}
}
#endregion
