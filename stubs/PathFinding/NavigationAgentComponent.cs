// Stand-in for the path-finding asset's navigation agent (not the real asset): no obstacles, the path is a straight line.
using UnityEngine;

public class NavigationAgentComponent : MonoBehaviour
{
	private SteeringAgentComponent m_steering;
	private GameObject m_target;

	public bool MoveToGameObject(GameObject target, float replanInterval)
	{
		if (target == null)
		{
			return false;
		}
		if (m_steering == null)
		{
			m_steering = GetComponent<SteeringAgentComponent>();
			if (m_steering == null)
			{
				m_steering = gameObject.AddComponent<SteeringAgentComponent>();
			}
		}
		m_target = target;
		m_steering.SteerTo(target);
		return true;
	}

	void Update()
	{
		// the target went away before it was reached
		if (!ReferenceEquals(m_target, null) && m_target == null)
		{
			m_target = null;
			m_steering.StopSteering();
			SendMessage("OnNavigationRequestFailed", SendMessageOptions.DontRequireReceiver);
		}
		else if (m_target != null && !m_steering.IsSteering)
		{
			m_target = null;
		}
	}
}
