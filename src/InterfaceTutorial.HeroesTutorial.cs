/*
 * Runs the heroes tutorial as a coroutine. It blocks clicks and selects the default hero. If that
 * hero is below level 2, it points at the level-up button at pass 0. Otherwise it skips to the
 * next button at pass 1. NextPass carries on from there, and completion saves the heroes key and
 * advances the setup.
 */
using UnityEngine;
using System.Collections;

using Popup;
using Melmera;

public partial class InterfaceTutorial
{
	private void StartHeroesTutorial()
	{
		StartCoroutine(StartHeroesTutorialRoutine());
	}

	private IEnumerator StartHeroesTutorialRoutine()
	{
		showingTutorial = true;
		HideHighlight();
		m_currType = TutorialType.Heroes;
		m_currPass = 0;
		ToggleNoClick();

		yield return new WaitForEndOfFrame();

		// The current panel must be the character selection UI; the cast throws otherwise.
		AbsNGUIPanel panel = AbsNGUIPanel.current;
		((NGCharacterSelectionUI) panel).SelectHero(Constants.defaultCharacterId);

		yield return new WaitForSeconds(0.5f);

		if (HeroSelectionTemplate.GetHeroStats((byte) NGSetupMatch.instance.charSelectionUI.selectedHeroAutoID[0]).levelCurrent < 2)
		{
			var focus = NGSetupMatch.instance.charSelectionUI.levelUpButton;

			HighlightInterfaceObject(focus.transform, true, 45.0f, true);
			ToggleMaskClick(focus.transform, focus.widget.localSize, true);
		}
		else
		{
			m_currPass = 1;
			TargetNextButton();
		}
	}

	private void CompleteHeroesTutorial()
	{
		PlayEvents.IncrementTutorialEvent((int) m_currType);
		HideHighlight();
		ToggleMaskClick();
		SetUpMatch.instance.Next();
		Profile.instance.Save(SaveKey.TUTORIAL_MENU_HEROES, 1, true);
		showingTutorial = false;
	}
}
