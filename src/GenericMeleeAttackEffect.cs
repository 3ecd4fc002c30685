/*
 * Plays one named animation clip on a detached effect object and shows its graphics for exactly
 * the clip's length. Activate restarts a running clip, and Finish hides it.
 */
using UnityEngine;

public class GenericMeleeAttackEffect : MonoBehaviour
{
	[SerializeField]
	private Animation m_animation;
	[SerializeField]
	private string m_animationName;
	
	[SerializeField]
	private GameObject m_graphics;

	private float m_animationLength;
	
	private void Awake ()
	{
		transform.parent = null;
		m_animationLength = m_animation.GetClip(m_animationName).length;
		
		Finish();
	}
	
	private void Activate ()
	{
		if (m_animation.isPlaying)
		{
			Finish();
		}
		
		// Drops any pending Finish so an earlier timer cannot cut the replayed clip short.
		CancelInvoke("Finish");
		
		m_graphics.SetActive(true);
		
		m_animation.Play(m_animationName, AnimationPlayMode.Stop);
		Invoke("Finish", m_animationLength);
	}
	
	private void Finish()
	{
		m_animation.Stop();
		m_graphics.SetActive(false);
	}
}
