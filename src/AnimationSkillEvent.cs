/*
 * Handles animation-event messages: HitSound and Attack each play attackSound1 through
 * AudioManager when it is assigned, while Attack2, RangedAttack and RangedAttack2 do nothing.
 */
using UnityEngine;

public class AnimationSkillEvent : MonoBehaviour
{
	public string[] functionToActivate; 
	public string[] functionToDeactivate;
	
	public string[] fxEvent1;
	public string[] fxEvent2;
	public string[] fxEvent3; 

	public string[] soundFX;
	public AudioSource attackSound1;
	public AudioSource attackSound2;

	private void HitSound()
	{
		if (attackSound1 != null)
			AudioManager.instance.Play(attackSound1);
	}

	private void Attack()
	{
		if (attackSound1 != null)
			AudioManager.instance.Play(attackSound1);
	}
	
	private void Attack2()
	{
	}
	
	private void RangedAttack()
	{

	}
	
	private void RangedAttack2()
	{

	}
}
