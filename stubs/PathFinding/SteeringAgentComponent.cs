// Stand-in for the path-finding asset's steering agent (not the real asset): moves in a straight line at m_maxSpeed per second.
using UnityEngine;

public class SteeringAgentComponent : MonoBehaviour
{
	public float m_arrivalDistance = 0.5f;
	public float m_maxSpeed = 1f;

	private GameObject m_target;

	public bool IsSteering
	{
		get { return m_target != null; }
	}

	public void SteerTo(GameObject target)
	{
		m_target = target;
	}

	public void StopSteering()
	{
		m_target = null;
	}

	void Update()
	{
		if (m_target == null)
		{
			return;
		}
		if (Step(transform, m_target.transform.position, m_maxSpeed * Time.deltaTime, m_arrivalDistance))
		{
			m_target = null;
			SendMessage("OnNavigationRequestSucceeded", SendMessageOptions.DontRequireReceiver);
		}
	}

	// Moves t on the ground plane up to step toward target, facing it; true once within arrival.
	public static bool Step(Transform t, Vector3 target, float step, float arrival)
	{
		Vector3 pos = t.position;
		float dx = target.x - pos.x;
		float dz = target.z - pos.z;
		float dist = Mathf.Sqrt(dx * dx + dz * dz);
		if (dist <= arrival)
		{
			return true;
		}
		float move = Mathf.Min(step, dist - arrival);
		t.LookAt(new Vector3(target.x, pos.y, target.z));
		t.position = new Vector3(pos.x + dx / dist * move, pos.y, pos.z + dz / dist * move);
		return dist - move <= arrival;
	}
}
