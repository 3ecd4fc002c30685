/*
 * Plays a one-shot icon swap by moving child icons along local z between a hidden depth of -2000
 * and visible depths of 5 or 0, and by fading and growing them. StartAnimation enters the first
 * pass, and Update then drives the passes in order: the white icon shows over the black one, then
 * it is swapped for the filled icon and fades out, then the increasing icon grows while fading.
 * The pass flags are not reset after the last pass, so a second StartAnimation does nothing until
 * Start runs again.
 */
using UnityEngine;

public class IconAnimation : MonoBehaviour {
	
	public Transform blackIcon, whiteIcon, emptyIcon, filledIcon, increasingIcon;
	/// <summary>
	/// farZ hides an icon, while nearZ and nearZeffect show it; animationScale is both the
	/// per-frame alpha drop and the per-frame scale growth.
	/// </summary>
	private float farZ, nearZ, nearZeffect, animationScale = 0.07f;
	private bool animationStarted, pass1, pass2, pass3;
	
	void Start () 
	{
		farZ = -2000f;
		nearZ = 5f;
		nearZeffect = 0f;
		blackIcon.localPosition = new Vector3(blackIcon.localPosition.x, blackIcon.localPosition.y, farZ);
		whiteIcon.localPosition = new Vector3(whiteIcon.localPosition.x, whiteIcon.localPosition.y, farZ);
		// emptyIcon is optional here and in StartPass1; the other icons are used without a null
		// check.
		if(emptyIcon != null) emptyIcon.localPosition = new Vector3(emptyIcon.localPosition.x, emptyIcon.localPosition.y, nearZ);
		filledIcon.localPosition = new Vector3(filledIcon.localPosition.x, filledIcon.localPosition.y, farZ);
		// Copies the filled icon's whole position, so the increasing icon starts hidden at the
		// filled icon's x and y.
		increasingIcon.localPosition = filledIcon.localPosition;
		animationStarted = pass1 = pass2 = pass3 = false;
		// Resets the white icon to fully opaque so the fade in pass 2 always starts from alpha 1.
		whiteIcon.GetComponent<Renderer>().material.color = new Color(whiteIcon.GetComponent<Renderer>().material.color.r, whiteIcon.GetComponent<Renderer>().material.color.g, whiteIcon.GetComponent<Renderer>().material.color.b, 1);
	}
	
	public void StartAnimation () {
		if(animationStarted) return;
		animationStarted = true;
		StartPass1();
	}
	
	void StartPass1 () {
		if(pass1) return;
		pass1 = true;
		if(emptyIcon != null) emptyIcon.localPosition = new Vector3(emptyIcon.localPosition.x, emptyIcon.localPosition.y, farZ);
		filledIcon.localPosition = new Vector3(filledIcon.localPosition.x, filledIcon.localPosition.y, farZ);
		whiteIcon.localPosition = new Vector3(whiteIcon.localPosition.x, whiteIcon.localPosition.y, nearZ);
		blackIcon.localPosition = new Vector3(blackIcon.localPosition.x, blackIcon.localPosition.y, nearZeffect);
	}
	
	void StartPass2 () {
		if(pass2) return;
		// Clearing pass1 lets Update's else-if chain reach the pass2 branch on the next frame.
		pass1 = false;
		pass2 = true;
		blackIcon.localPosition = new Vector3(blackIcon.localPosition.x, blackIcon.localPosition.y, farZ);
		filledIcon.localPosition = new Vector3(filledIcon.localPosition.x, filledIcon.localPosition.y, nearZ);
		whiteIcon.localPosition = new Vector3(whiteIcon.localPosition.x, whiteIcon.localPosition.y, nearZeffect);
	}
	
	void StartPass3 () {
		if (pass3) return;
		pass2 = false;
		pass3 = true;
		increasingIcon.localPosition = new Vector3(increasingIcon.localPosition.x, increasingIcon.localPosition.y, nearZeffect);
	}
	
	void Update () {
		if(animationStarted){
			if(pass1) StartPass2();
			else if(pass2){
				whiteIcon.GetComponent<Renderer>().material.color = new Color(whiteIcon.GetComponent<Renderer>().material.color.r, whiteIcon.GetComponent<Renderer>().material.color.g, whiteIcon.GetComponent<Renderer>().material.color.b, whiteIcon.GetComponent<Renderer>().material.color.a-animationScale);
				// From alpha 1, losing 0.07 per frame, alpha is 0.02 after 14 frames and -0.05
				// after 15, so pass 3 begins on the fifteenth frame.
				if (whiteIcon.GetComponent<Renderer>().material.color.a < 0) StartPass3();
			}
			else if(pass3){
				increasingIcon.localScale = new Vector3(increasingIcon.localScale.x + animationScale, increasingIcon.localScale.y + animationScale,increasingIcon.localScale.z);
				increasingIcon.GetComponent<Renderer>().material.color = new Color(increasingIcon.GetComponent<Renderer>().material.color.r, increasingIcon.GetComponent<Renderer>().material.color.g, increasingIcon.GetComponent<Renderer>().material.color.b, increasingIcon.GetComponent<Renderer>().material.color.a-animationScale);
				// Ends the animation; with every pass flag false, Update changes nothing more.
				if(increasingIcon.GetComponent<Renderer>().material.color.a <= 0) pass3 = false;
			}
		}
	}
}
