/*
 * Fades a full-screen material between black and transparent as one instance kept across scene
 * loads. FadeToBlack and FadeToTransparent set the input blocker, snap the start color, then start
 * a coroutine that eases the color and fires the callback.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using Melmera;

public class SceneTransitionEffect : MonoBehaviour {

	public static SceneTransitionEffect instance;
	bool bInstance;

	public Material fadeMaterial ;
	public string sceneToFade = string.Empty;
	public Color fullBlack = Color.black, transparent = new Color (0, 0, 0, 0);
	public bool fadeToTransparent = true;
	public bool fadeToBlack;

	GameObject detroyObject;
	GameObject transitionInvoker;
	public GameObject blockInput;
	Action onFaded;

	public bool inTransition { get; private set; }

	/// <summary>
	/// Fade length in seconds: each frame adds deltaTime / 0.42 to progress, so at 60 fps a fade
	/// takes about 26 frames.
	/// </summary>
	float transitionSpeed = 0.42f;

	string methodToInvoke = string.Empty;

	void Awake () {
        if (instance == null) {
			instance = this;
			bInstance = true;

			fadeMaterial = (GetComponentInChildren<Renderer>() as Renderer).material;
			fadeMaterial.color = fullBlack;

			DontDestroyOnLoad (gameObject);
		} else {
			// A later copy destroys itself with bInstance still false, so its OnDestroy leaves
			// instance untouched.
			Destroy (gameObject);
		}
	}

	//we use this with the event system of UI
	public void FadeToBlack () {
	}

	public void FadeToBlack (Action onFaded = null) {
		blockInput.SetActive (true);
		fadeMaterial.color = transparent;
		Fade (fullBlack, onFaded);
	}

	public void FadeToTransparent (Action onFaded = null) {
		blockInput.SetActive (false);
		fadeMaterial.color = fullBlack;
		Fade (transparent, onFaded);
	}

	void Fade (Color target, Action onFaded) {
		// A new fade replaces the pending callback, so an interrupted fade never fires its own.
		this.onFaded = onFaded;
		if (inTransition) {
			StopAllCoroutines ();
		}

		StartCoroutine (FadeRoutine (target));
	}

	IEnumerator FadeRoutine (Color target) {
		inTransition = true;
		var progress = 0f;
		var from = fadeMaterial.color;

		while (progress < 1f) {
			progress += Time.deltaTime / transitionSpeed;

            fadeMaterial.color = Color.Lerp(from, target, MathU.LerpDamper(DamperType.RepeatedIterationQuadratic, progress));

            yield return null;
		}

		inTransition = false;
		onFaded.Fire ();
	}

	public void SetFullBlack() {
		fadeMaterial.color = fullBlack;
	}

	void OnDestroy () {
		if (bInstance) {
			instance = null;
		}
	}
}
