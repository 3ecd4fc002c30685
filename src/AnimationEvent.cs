/*
 * Forwards an OnActivate message to objectToActivate by broadcasting either "Activate" or the
 * configured method name, unless dontSend suppresses it.
 */
using UnityEngine;

public class AnimationEvent : MonoBehaviour {
	public GameObject objectToActivate;
	public bool dontSend=false;
	public string method=string.Empty; // if( method == string.Empty ) objectToActivate.BroadcastMessage("Activate"); else objectToActivate.BroadcastMessage(method);

	private void OnActivate()
	{
		if(dontSend)
			return;

		if( method == string.Empty )
			objectToActivate.BroadcastMessage("Activate");
		else
			objectToActivate.BroadcastMessage(method);
	}
}
