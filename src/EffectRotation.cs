/*
 * Rotates the transform by rotationVector each physics step; when timeBased it is scaled by the
 * fixed step, making it degrees per second.
 */
using UnityEngine;

public class EffectRotation : MonoBehaviour {
	
	public bool timeBased;
	public Vector3 rotationVector = new Vector3(0,0,0);
	
	void FixedUpdate() {
		if (timeBased) {
			transform.Rotate(rotationVector*Time.fixedDeltaTime);
		} else {
			transform.Rotate(rotationVector);
		}
	}
}
