// Stand-in for Unity Standard Assets' SmoothFollow camera script (not the real asset).
using UnityEngine;

public class SmoothFollow : MonoBehaviour
{
	public Transform target;
	public float distance = 10f;
	public float height = 5f;
	public float heightDamping = 2f;

	// Keeps the camera distance behind (-z) and height above the target, easing toward it, and looks at it.
	void LateUpdate()
	{
		if (target == null)
		{
			return;
		}
		Vector3 t = target.position;
		Vector3 wanted = new Vector3(t.x, t.y + height, t.z - distance);
		Vector3 pos = transform.position;
		float k = heightDamping > 0f ? Mathf.Clamp(heightDamping * Time.deltaTime, 0f, 1f) : 1f;
		transform.position = new Vector3(wanted.x, Mathf.Lerp(pos.y, wanted.y, k), wanted.z);
		transform.LookAt(t);
	}
}
