/*
 * Holds the tutorial overlay's references and per-run state. On Start it resets the overlay and
 * migrates the old single step counter into per-tutorial keys. It also destroys the whole object
 * when the save keys match the listed combination.
 */
using UnityEngine;

using Melmera.Popup;
using Popup;

public partial class InterfaceTutorial
{
	// serialize fields
	[SerializeField] private GameObject m_tutorialPopup;
	[SerializeField] private UILabel m_tutorialPopupLabel;
	[SerializeField] private Transform m_interfaceHighLights;
	[SerializeField] private UIEventTrigger m_anywhereTrigger;
	[SerializeField] private UIEventTrigger m_maskTrigger;
	[SerializeField] private UIWidget m_mask;
	/// <summary>
	/// The step within the current tutorial; NextPass reads it and increments it.
	/// </summary>
	private int m_currPass = 0;
	private UIPlaySound m_sound;
	private UIScrollList m_mapScroll;

	// free item constants
	private byte m_freeItemAutoId = 8;
	/// <summary>
	/// Lets OnHeroSelection react only once.
	/// </summary>
	private bool m_tutorialShow = true;

	/// <summary>
	/// Runs after OnEnable has already subscribed the event handlers; the map scroller cached here
	/// is the one the showingTutorial setter toggles.
	/// </summary>
	private void Start()
	{
		// setup sound
		m_sound = GetComponent<UIPlaySound>();

		// set map scroll
		m_mapScroll = SetUpMatch.instance.mapScroller;

		// default setup
		HideHighlight();
		ToggleMaskClick();
		ToggleAnywhereClick(false);
		DismissPopup();

		// delete UI if not needed
		int currMenuStep = Profile.instance.RestoreInt(SaveKey.TUTORIAL_MENU_STEP);

		// check if has old last tutorial step
		if (currMenuStep <= OLD_LAST_STEP) // old last
		{
			// Step thresholds mark tutorials as finished; for example, a stored step of 6 marks
			// maps, heroes and ranged as done, but not skins or item.
			if (currMenuStep >= 3)
			{
				Profile.instance.Save(SaveKey.TUTORIAL_MENU_MAPS, 1, true);
			}

			if (currMenuStep >= 5)
			{
				Profile.instance.Save(SaveKey.TUTORIAL_MENU_HEROES, 1, true);
			}

			if (currMenuStep >= 6)
			{
				Profile.instance.Save(SaveKey.TUTORIAL_MENU_RANGED, 1, true);
			}

			if (currMenuStep >= 9)
			{
				Profile.instance.Save(SaveKey.TUTORIAL_MENU_SKINS, 1, true);
			}

			if (currMenuStep == OLD_LAST_STEP)
			{
				Profile.instance.Save(SaveKey.TUTORIAL_MENU_ITEM, 1, true);
			}
		
			// Writing OLD_LAST_STEP + 1 (13) makes this migration run once, since 13 fails the
			// check on later starts.
			currMenuStep = OLD_LAST_STEP + 1;
			Profile.instance.Save(SaveKey.TUTORIAL_MENU_STEP, currMenuStep, true);
		}

		if (Profile.instance.RestoreInt(SaveKey.TUTORIAL_MENU_CHEST) < 3
				&& Profile.instance.RestoreInt(SaveKey.TUTORIAL_MENU_MAPS) == 1
				&& Profile.instance.RestoreInt(SaveKey.TUTORIAL_MENU_FREECHEST) == 1
				&& Profile.instance.RestoreInt(SaveKey.TUTORIAL_MENU_HEROES) == 1
		) // if kill interface
		{
			// Returning right after Destroy keeps the click listeners from being added.
			Destroy(gameObject);

			return;
		}

		// add listeners
		m_anywhereTrigger.onClick.Add(new EventDelegate(OnClickAnywhere));
		m_maskTrigger.onClick.Add(new EventDelegate(OnMaskClick));
	}
}
