/*
 * Turns clicks on the overlay into tutorial progress: both the anywhere trigger and the click mask
 * lead to NextPass, which dispatches on the current tutorial type and the pass counter. Each
 * switch on m_currPass++ matches the current pass and leaves the counter one higher for the next
 * click. So a start method that sets m_currPass to 2 makes the next click run case 2. NextPass
 * does nothing unless a tutorial is showing and SetUpMatch exists.
 */
using UnityEngine;

using Popup;
using Melmera;

public partial class InterfaceTutorial
{
	private void OnClickAnywhere()
	{
		// Clicks outside the mask advance only when no mask is up; while a target is masked,
		// progress needs a click on the mask itself.
		if ( ! m_mask.gameObject.activeSelf)
		{
			NextPass();
		}
	}

	private void OnMaskClick()
	{
		NextPass();
	}

	public void NextPass()
	{
		SetUpMatch setup = SetUpMatch.instance;

		if (showingTutorial && setup != null)
		{
			switch (m_currType)
			{
				case TutorialType.Chest:
					switch (m_currPass++)
					{
						case 0:
							// A chest with no open time completes at once and opens its slot.
							// Otherwise the slot's chest UI is opened and the unlock button is
							// masked after a short delay.
							if (Melmera.Game.GameDataManager.GetDataBase<Loot.LootChestData>().GetChest(Profile.instance.GetChest((byte)m_chestSlot).id).openSecconds <= 0)
							{
								CompleteChestTutorial(true);
							}
							else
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

								HideHighlight();
								ToggleNoClick();
								// Invoke finds the method by its name string, so renaming
								// ToggleMaskUnlockChestButton stops this delayed call.
								Invoke("ToggleMaskUnlockChestButton", 0.21f);
							}

							break;
						case 1:
							// After the unlock starts, there are three outcomes. An open time of 5
							// seconds or less waits for the slot-ready event. Chest id 3, when ads
							// are allowed, masks the skip button after a delay. Anything else
							// completes without reopening the slot.
							NGSetupMatch.instance.chestUI.UnlockChestCur();

							if (Melmera.Game.GameDataManager.GetDataBase<Loot.LootChestData>().GetChest(Profile.instance.GetChest((byte)m_chestSlot).id).openSecconds <= 5)
							{
								HideHighlight();
								ToggleNoClick();
								NGSetupMatch.instance.chestUI.onChestSlotReady += ChestTutorialListener;
							}
							else
							if (Melmera.Game.GameDataManager.GetDataBase<Loot.LootChestData>().GetChest(Profile.instance.GetChest((byte)m_chestSlot).id).id == 3
									&& ! Constants.NO_ADS_BUTTON
							) // first chest
							{
								HideHighlight();
								ToggleNoClick();
								Invoke("ToggleMaskSkipChestButton", 1.05f);
							}
							else
							{
								CompleteChestTutorial(false);
							}
							break;
						case 2:
							if (Melmera.Game.GameDataManager.GetDataBase<Loot.LootChestData>().GetChest(Profile.instance.GetChest((byte)m_chestSlot).id).id == 3) // first chest
							{
								CompleteChestTutorial(true);
								// For chest id 3, completion is followed by a reward video
								// request.
								AdsManager.DisplayRewardVideo("skip-timer", null, true);
							}
							else
							{
								CompleteChestTutorial(true);
							}
							break;
					}

					break;
				case TutorialType.Maps:
					switch (m_currPass++)
					{
						case 0:
							CompleteMapTutorial();
							break;
					}
					break;
				case TutorialType.Heroes:
					switch (m_currPass++)
					{
						case 0:
							NGSetupMatch.instance.charSelectionUI.HeroLevelUp();
							// Saves 1 under the default hero's skill level key, which is built
							// from the hero name, the prefix and "1".
							Profile.instance.Save(HeroSelectionTemplate.GetHeroStats(Constants.defaultCharacterId).sName + SaveKey.HERO_SKILL_LEVEL_PREFIX + "1", 1, true);
							TargetNextButton();
							break;
						case 1:
							// Pass 1 advances the setup and retargets the next button, so the
							// following click completes the tutorial at pass 2.
							setup.Next();
							TargetNextButton();

							break;
						case 2:
							CompleteHeroesTutorial();
							break;
					}
					break;
				case TutorialType.FreeChest:
					switch (m_currPass++)
					{
						case 0:
							NGSetupMatch.instance.freeChest.FreeChest(true);
							CompleteFreeChestTutorial();
							break;
						// CompleteFreeChestTutorial clears showingTutorial, so a later NextPass
						// returns before reaching this case.
						case 1:
							break;
					}
					break;
				case TutorialType.Item:
					switch (m_currPass++)
					{
						case 0:
							StartCoroutine(ItemTutorialRoutine());
							break;
						case 1:
							var nItemUI = NGSetupMatch.instance.itemSelectionUI;
							var skill = nItemUI.FindItem(m_freeItemAutoId);

							// Three rounds, each granting one free charge and then making one
							// purchase.
							for (int i = 0; i < 3; i++)
							{
								Profile.instance.FreeNextCharge();
								nItemUI.PurchaseItem();
							}

							var backBtn = NGSetupMatch.instance.backBtn.widget;

							ToggleMaskClick(backBtn.transform, backBtn.localSize, true);
							HighlightInterfaceObject(backBtn.transform, false, 0, true);
							m_sound.Play();

							break;
						case 2:
							CompleteItemTutorial();
							break;
					}
					break;
				case TutorialType.Ranged:
					switch (m_currPass++)
					{
						case 0:
							CompleteSoulTutorial();
							break;
					}
					break;
				case TutorialType.Skins:
					switch (m_currPass++)
					{
						case 0:
							StartCoroutine(HeroSkinUIRoutine());
							break;
						case 1:
							// Shows the first skin hint again, focuses the second skin and points
							// at the next button for the final click.
							DisplayPopup(Strings.TUTO_INTERFACE_SKIN1);
							((NGCharacterSelectionUI) AbsNGUIPanel.current).skinUI.FocusSkin2();
							TargetNextButton();
							m_sound.Play();
							break;
						case 2:
							CompleteSkinsTutorial();
							break;
					}
					break;
			}
		}
	}
}
