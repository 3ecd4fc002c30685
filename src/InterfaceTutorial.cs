/*
 * Declares the tutorial singleton's shared state: which tutorial is running and whether one is
 * showing.
 */
using UnityEngine;

using Melmera;
using Melmera.Popup;

public partial class InterfaceTutorial : Singleton<InterfaceTutorial>
{
	public const byte OLD_LAST_STEP = 12;
	public const byte LAST_STEP = 16;

	// tutorial type
	public enum TutorialType
	{
		None = -1,
		/// <summary>
		/// These values are passed as ints to PlayEvents.IncrementTutorialEvent; for example, Chest
		/// reports 10.
		/// </summary>
		Chest = 10,
		Maps = 11,
		Heroes = 12,
		FreeChest = 13,
		Item = 14,
		Ranged = 15,
		Skins = 16
	}

	// has showing tutorial?
	private bool m_showingTutorial = false;
	public bool showingTutorial
	{
		get
		{
			return m_showingTutorial;
		}

		set
		{
			// Setting this to true turns off touch scrolling on the map scroller once Start has
			// cached it; setting it to false also resets m_currType to None.
			m_showingTutorial = value;

			if (m_mapScroll != null)
			{
				m_mapScroll.touchScroll = ! showingTutorial;
			}

			if ( ! showingTutorial)
			{
				m_currType = TutorialType.None;
			}
		}
	}

	// current tutorial type
	private TutorialType m_currType = TutorialType.None;
	public TutorialType curType
	{
		get
		{
			return m_currType;
		}
	}
}
