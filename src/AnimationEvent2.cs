/*
 * Animation-event handlers that broadcast Activate or Finish to two assigned objects.
 */
using UnityEngine;

public class AnimationEvent2 : MonoBehaviour {
	public GameObject objectToActivate;
	public GameObject objetctToFinish;

	void OnActivate(){
		objectToActivate.BroadcastMessage("Activate");
	}

	void OnFinish(){
		objetctToFinish.BroadcastMessage("Finish");
	}

}
