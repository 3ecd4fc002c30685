/*
 * Forwards a hero entering or leaving this trigger to TutorialManager by calling the configured
 * method name, each direction gated by its own flag.
 */
using UnityEngine;

public class TutorialTriggerHeroEvents : MonoBehaviour {

	public bool enterEvent;
	public bool exitEvent;

	public string EnterMethod;
	public string ExitMethod;

	const string HERO = "Hero";

	void OnTriggerEnter(Collider col) {
		if (!enabled)
			return;

		if (enterEvent && col.gameObject.CompareTag (HERO)) {
			// With DontRequireReceiver, a method name that matches no receiver is ignored rather
			// than logging an error.
			TutorialManager.instance.SendMessage(EnterMethod, SendMessageOptions.DontRequireReceiver);
		}
	}

	void OnTriggerExit(Collider col) {

		if (!enabled)
			return;

		if (exitEvent &&  col.gameObject.CompareTag (HERO)) {
			TutorialManager.instance.SendMessage(ExitMethod, SendMessageOptions.DontRequireReceiver);
		}
	}
}
