/*
 * Points the player at the free chest button once device time is synced. It first hides the chest
 * UI, unless that UI is mid-animation, in which case the start is dropped. One click on the masked
 * button claims the free chest and completes the tutorial through NextPass.
 * FreeChestTutorialRoutine is a deferred route to NextPass that waits until no popup or chest UI
 * is showing.
 */
using UnityEngine;
using System.Collections;

using Popup;
using Melmera;

#region FreeChestTutorial
public partial class InterfaceTutorial
{
	private void StartFreeChestTutorial()
	{
		if ( ! DateTimeLogic.instance.synced) return;

		if (NGSetupMatch.instance.chestUI.inScreen)
		{
			if (NGSetupMatch.instance.chestUI.inAnimation)
			{
				return;
			}
			else
			{
				NGSetupMatch.instance.chestUI.Hide();
			}
		}

		showingTutorial = true;
		m_currType = TutorialType.FreeChest;
		m_currPass = 0;
		var target = NGSetupMatch.instance.freeChestButton;
		HighlightInterfaceObject(target.transform, true, 45.0f, true);
		ToggleMaskClick(target.transform, target.widget.localSize, true);
	}

	private void OnFreeChestResponse()
	{
		// Removes itself, so each response starts the waiting routine only once.
		NGSetupMatch.instance.freeChest.onFreeChestResponse -= OnFreeChestResponse;
		StartCoroutine(FreeChestTutorialRoutine());
	}

	private IEnumerator FreeChestTutorialRoutine()
	{
		yield return new WaitForEndOfFrame();

		// Polls once per frame until popups and the chest UI are gone and the chest UI has stopped
		// animating.
		while (UIPopup.inScreen
				|| NGSetupMatch.instance.chestUI.inScreen
				|| NGSetupMatch.instance.chestUI.inAnimation
		)
		{
			yield return null;
		}

		NextPass();
	}

	private void CompleteFreeChestTutorial()
	{
		PlayEvents.IncrementTutorialEvent((int) m_currType);
		Profile.instance.Save(SaveKey.TUTORIAL_MENU_FREECHEST, 1, true);
		HideHighlight();
		ToggleMaskClick();
		showingTutorial = false;
	}
}
#endregion
