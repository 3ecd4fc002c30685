/*
 * Hooks the tutorial into map selection, hero selection and chest arrival, and uses the saved
 * tutorial keys to decide which tutorial to start. Map selection tries the free chest, chest slot
 * and maps tutorials in that order. Chest arrival tries only the first two, using the slot just
 * received. Hero selection can start the heroes tutorial at most once per component lifetime.
 */
using UnityEngine;

using Loot;
using Melmera.Popup;
using Popup;
using Melmera;

public partial class InterfaceTutorial
{
	private void OnEnable()
	{
		SetUpMatch setup = SetUpMatch.instance;

		// Subscriptions are made only when a SetUpMatch instance exists at enable time.
		if (setup != null)
		{
			setup.onMapSelection += OnMapSelection;
			setup.onHeroSelection += OnHeroSelection;
			NGSetupMatch.instance.chestUI.onChestReceived += OnChestReceived;
		}
	}

	private void OnDisable()
	{
		if (SetUpMatch.hasInstance)
		{
			SetUpMatch setup = SetUpMatch.instance;
			setup.onMapSelection -= OnMapSelection;
			setup.onHeroSelection -= OnHeroSelection;
			NGSetupMatch.instance.chestUI.onChestReceived -= OnChestReceived;
		}
	}

	private void OnMapSelection()
	{
		// Nothing starts while a tutorial, a chest animation or a popup is already on screen.
		if (showingTutorial
				|| NGSetupMatch.instance.chestUI.inAnimation
				|| UIPopup.inScreen) return;
		
		if (Profile.instance.prematchCount >= Constants.PREMATCH_AMOUNT
				&& Profile.instance.RestoreInt(SaveKey.TUTORIAL_MENU_FREECHEST) != 1
				&& Profile.instance.RestoreInt(SaveKey.TUTORIAL_MENU_HEROES) == 1
		) // free chest
		{
			StartFreeChestTutorial();
		}
		else
		if (Profile.instance.RestoreInt(SaveKey.TUTORIAL_MENU_CHEST) < 3) // slot
		{
			StartChestTutorial();
		}
		else
		if (Profile.instance.RestoreInt(SaveKey.TUTORIAL_MENU_MAPS) != 1) // maps
		{
			StartMapTutorial();
		}
	}

	private void OnHeroSelection()
	{
		if ( ! m_tutorialShow || showingTutorial) return;

		// The flag is cleared before the key check, so every later hero selection is ignored
		// whatever the key holds.
		m_tutorialShow = false;

		if (Profile.instance.RestoreInt(SaveKey.TUTORIAL_MENU_HEROES) != 1)
		{
			StartHeroesTutorial();
		}
	}

	private void OnChestReceived(byte slot)
	{
		// Stops any waiting coroutine on this component, such as a pending map routine or free
		// chest routine.
		StopAllCoroutines();
		Profile.ChestInventory.ChestStats chest = Profile.instance.GetChest(slot);

		// Unlike on map selection, the free chest tutorial here also needs the chest key to be at
		// least 2.
		if (Profile.instance.prematchCount >= Constants.PREMATCH_AMOUNT
				&& Profile.instance.RestoreInt(SaveKey.TUTORIAL_MENU_FREECHEST) != 1
				&& Profile.instance.RestoreInt(SaveKey.TUTORIAL_MENU_CHEST) >= 2
				&& Profile.instance.RestoreInt(SaveKey.TUTORIAL_MENU_HEROES) == 1
		) // free chest
		{
			StartFreeChestTutorial();
		}
		else
		if (Profile.instance.RestoreInt(SaveKey.TUTORIAL_MENU_CHEST) < 3) // slot
		{
			StartChestTutorial(slot);
		}
	}
}
