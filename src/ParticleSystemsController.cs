/*
 * Starts and stops several particle systems together with the object's active state. Awake stops
 * them all and hides the object at load.
 */
using UnityEngine;

public class ParticleSystemsController : MonoBehaviour
{
	[SerializeField]
	private ParticleSystem[] m_systems;
	private int len;

	private void Awake()
	{
		len = m_systems.Length;
		Deactivate();
	}

	public void Activate()
	{
		gameObject.SetActive(true);

		for (int i = 0; i < len; i++)
		{
			m_systems[i].Play();
		}
	}

	public void Deactivate()
	{
		for (int i = 0; i < len; i++)
		{
			m_systems[i].Stop();
		}

		gameObject.SetActive(false);
	}
}
