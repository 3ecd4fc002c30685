/*
 * Keeps the object's world rotation fixed at -45° yaw every LateUpdate; a static object gets it
 * once and disables the component.
 */
using UnityEngine;

public class keepRotation : MonoBehaviour {
	
	Transform myTransform;
	
	Vector3 rotation = new Vector3 (0,-45,0);
	
	void Awake()
	{
		if(gameObject.isStatic)
		{
			transform.eulerAngles = rotation;
			enabled = false;
			return;
		}

		myTransform = transform;
	}
	
	void LateUpdate () {
		myTransform.eulerAngles = rotation;
	}
}
