/*
 * Places this object at local position 0, 0, -5 once, when it starts.
 */
using UnityEngine;

public class FrameCorrection : MonoBehaviour {

	void Start () {
		transform.localPosition = new Vector3(0f,0f,-5f);
	}
}
