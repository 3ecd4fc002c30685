/*
 * Sends a minion standing in this trigger on toward nextPoint by moving the target object held in
 * the minion's PlayMakerFSM.
 */
using UnityEngine;

public class TutorialMinionWaypoint : MonoBehaviour {

	public Transform nextPoint;
	GameObject target;

	const string TAG_MINION = "Minion";
	const string TARGET = "target";


	void OnTriggerStay(Collider col) {

		if (!enabled)
			return;

		if (col.gameObject.CompareTag (TAG_MINION))
		{
			col.GetComponent<PlayMakerFSM> ().FsmVariables.GetFsmGameObject (TARGET).Value.transform.position = nextPoint.position;
		}
	}
}
