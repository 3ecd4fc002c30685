/*
 * Shows one entry of a language list as an on or off switch and keeps the static active index and
 * changed flag shared by all entries. Start marks the entry matching Constants.LANGUAGE.
 * SelectLanguage turns off the entry at the stored index before claiming it.
 */
using UnityEngine;

public class LanguageOption : MonoBehaviour
{
	public static bool changedLanguage;
	/// <summary>
	/// Position in languagesList of the entry now switched on; it must match that list's item
	/// order.
	/// </summary>
	public static int indexOfActiveLanguage = 0;
	public UIScrollList languagesList;
	public int myIndex;
	public Constants.LANGUAGES language;
	public Transform switchOn;
	public Transform switchOff;
		
		
	// Use this for initialization
	void Start () {
		// Depth -2000 hides a switch graphic and -1 shows it.
		switchOn.localPosition = new Vector3(switchOn.localPosition.x, switchOn.localPosition.y, -2000f);
		switchOff.localPosition = new Vector3(switchOn.localPosition.x, switchOn.localPosition.y, -1f);
		if (language == Constants.LANGUAGE)
		{
			switchOn.localPosition = new Vector3(switchOn.localPosition.x, switchOn.localPosition.y, -1f);
			switchOff.localPosition = new Vector3(switchOn.localPosition.x, switchOn.localPosition.y, -2000f);
			indexOfActiveLanguage = myIndex;
		}
	}
	

	void SelectLanguage()
	{
		// Turns off the previously active entry first. If this entry was already active, it is
		// switched off and then back on.
		languagesList.GetItem(indexOfActiveLanguage).gameObject.GetComponent<LanguageOption>().UnselectLanguage();
		indexOfActiveLanguage = myIndex;
		switchOn.localPosition = new Vector3(switchOn.localPosition.x, switchOn.localPosition.y, -1f);
		switchOff.localPosition = new Vector3(switchOn.localPosition.x, switchOn.localPosition.y, -2000f);
		// True only when the chosen language differs from Constants.LANGUAGE.
		if (language == Constants.LANGUAGE)
		{
			changedLanguage = false;
		}
		else
		{
			changedLanguage = true;
		}
	}

	public void UnselectLanguage()
	{
		switchOn.localPosition = new Vector3(switchOn.localPosition.x, switchOn.localPosition.y, -2000f);
		switchOff.localPosition = new Vector3(switchOn.localPosition.x, switchOn.localPosition.y, -1f);
	}
}
