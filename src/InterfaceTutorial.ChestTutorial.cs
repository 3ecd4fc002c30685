/*
 * Runs the chest-slot tutorial. It picks a filled slot that is not already unlocking, points the
 * player at it, and then walks that chest through opening and unlocking as NextPass advances
 * m_currPass. The chosen slot is kept in m_chestSlot, where NextPass and ChestTutorialListener
 * read it. ChestTutorialListener reacts to the chest UI's slot-ready event. Skipping the tutorial
 * and completing it both lead on to the map tutorial when its save key is not yet 1.
 */
using UnityEngine;
using Loot;
using Popup;
using Melmera;

public partial class InterfaceTutorial
{
	/// <summary>
	/// Slot index 0 to 2 under tutorial, or null when no chest tutorial is running;
	/// CompleteChestTutorial clears it.
	/// </summary>
	private byte? m_chestSlot = null;

	private void StartChestTutorial()
	{
		// Takes the first of the three slots that holds a chest and is not the unlocking slot; for
		// example, slot 0 empty and slot 1 filled gives slot 1.
		for (byte i = 0; i < 3; i++)
		{
			Profile.ChestInventory.ChestStats chest = Profile.instance.GetChest(i);

			if (chest != null && ! ChestUI.isUnlockingSlot(i))
			{
				StartChestTutorial(i);

				return;
			}
		}

		if (Profile.instance.RestoreInt(SaveKey.TUTORIAL_MENU_MAPS) != 1) // maps
		{
			StartMapTutorial();
		}
	}

	private void StartChestTutorial(byte slot)
	{
		// Without synced time, only a chest with id 3 keeps the tutorial going; any other chest
		// skips straight to the maps check.
		if (! DateTimeLogic.instance.synced && Profile.instance.GetChest(slot).id != 3) // first timer
		{
			if (Profile.instance.RestoreInt(SaveKey.TUTORIAL_MENU_MAPS) != 1) // maps
			{
				StartMapTutorial();
			}

			return;
		}

		m_chestSlot = slot;

		m_currType = TutorialType.Chest;
		m_currPass = 0;
		showingTutorial = true;

		// When another chest is unlocking, the tutorial starts at pass 2 so the next click
		// completes it. Nothing is targeted here if the slot is unlocking with more than 5 seconds
		// left, or is not unlocking and has an open time above zero.
		if (ChestUI.isOtherUnlocking)
		{
			if (ChestUI.isUnlockingSlot(slot))
			{
				if (NGSetupMatch.instance.chestUI.getUnlockingReady(slot))
				{
					m_currPass = 2;
					ChestTutorialTargetChest((byte)m_chestSlot);
				}
				else
				if (NGSetupMatch.instance.chestUI.getRemainingTime(slot) <= 5)
				{
					m_currPass = 2;
					HideHighlight();
					ToggleNoClick();
					// Waits for the slot to finish; the listener removes itself when the event
					// fires.
					NGSetupMatch.instance.chestUI.onChestSlotReady += ChestTutorialListener;
				}
			}
			else
			if (Melmera.Game.GameDataManager.GetDataBase<Loot.LootChestData>().GetChest(Profile.instance.GetChest((byte)m_chestSlot).id).openSecconds <= 0)
			{
				m_currPass = 2;
				ChestTutorialTargetChest((byte)m_chestSlot);
			}
		}
		else
		{
			ChestTutorialTargetChest((byte)m_chestSlot);
		}
	}

	private void ChestTutorialTargetChest(byte slot)
	{
		var target = NGSetupMatch.instance.chestUI.ChestSlotBgSprite(slot);

		ToggleMaskClick(target.transform, target.localSize, true);
		HighlightInterfaceObject(target.transform, false, 0, true);
	}

	private void ChestTutorialListener()
	{
		// Unsubscribing first makes this a one-shot reaction to the slot-ready event.
		NGSetupMatch.instance.chestUI.onChestSlotReady -= ChestTutorialListener;

		if ( ! NGSetupMatch.instance.chestUI.inScreen)
		{
			ChestTutorialTargetChest((byte)m_chestSlot);
		}
		else
		{
			CompleteChestTutorial(true);
		}
	}

	private void ToggleMaskUnlockChestButton()
	{
		var target = NGSetupMatch.instance.chestUI.UnlockChestButton.GetComponent<UISprite>();

		HighlightInterfaceObject(target.transform, false, 0, true);
		ToggleMaskClick(target.transform, target.localSize, true);
	}

	private void ToggleMaskSkipChestButton()
	{
		var target = NGSetupMatch.instance.chestUI.SkipChestButton.GetComponent<UISprite>();

		HighlightInterfaceObject(target.transform, false, 0, true);
		ToggleMaskClick(target.transform, target.localSize, true);
	}

	private void CompleteChestTutorial(bool openSlot = true)
	{
		// Opens the chest UI for the slot only when it is not already on screen; slot 0 maps to
		// ChestSlot1, slot 1 to ChestSlot2 and slot 2 to ChestSlot3.
		if (openSlot && ! NGSetupMatch.instance.chestUI.inScreen && m_chestSlot != null)
		{
			switch ((byte)m_chestSlot)
			{
				case 0:
					NGSetupMatch.instance.chestUI.ChestSlot1();
					break;
				case 1:
					NGSetupMatch.instance.chestUI.ChestSlot2();
					break;
				case 2:
					NGSetupMatch.instance.chestUI.ChestSlot3();
					break;
			}
		}

		m_chestSlot = null;

		HideHighlight();
		ToggleMaskClick();
		Profile.instance.Save(SaveKey.TUTORIAL_MENU_CHEST, 1, false);

		if (Melmera.DebugU.enabled) Debug.Log("TUTORIAL_MENU_CHEST save " + Profile.instance.RestoreInt(SaveKey.TUTORIAL_MENU_CHEST));

		// The tutorial event is counted only once the save reads back as 1.
		if (Profile.instance.RestoreInt(SaveKey.TUTORIAL_MENU_CHEST) == 1)
		{
			PlayEvents.IncrementTutorialEvent((int) m_currType);
		}

		// This must come after the event call, because clearing showingTutorial resets m_currType
		// to None (-1).
		showingTutorial = false;

		if (Profile.instance.RestoreInt(SaveKey.TUTORIAL_MENU_MAPS) != 1) // maps
		{
			StartMapTutorial();
		}
	}
}
