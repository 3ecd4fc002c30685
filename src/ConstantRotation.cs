/*
 * Forces the world rotation after each frame's updates to a fixed or starting angle.
 */
using UnityEngine;

public class ConstantRotation : MonoBehaviour
{
	public bool useInitialRotation = true;
	public Vector3 myRotation;
	private Transform myTransform;

	void Start()
	{
		if (useInitialRotation)
			myRotation = transform.eulerAngles;
	}

	void LateUpdate()
	{
		transform.eulerAngles = myRotation;
	}
}
