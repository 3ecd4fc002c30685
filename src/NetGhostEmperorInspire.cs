/*
 * Runs a timed hero skill. ActivateSkill plays the hero's "skill2" animation and attaches the
 * activation effect to the hero's graphics. Through SkillPass1 it also schedules Invoke callbacks
 * that show the floor effect and light the fire renderers one after another. Update moves a small
 * state machine forward by elapsed time and calls FinishSkill, whose ResetScript hides the fires,
 * moves the effect and this object to disposePosition and hands control back to NetSkill. StartMe
 * must run before ActivateSkill, because it fills the skill, animation and effect references that
 * every later step uses.
 */
using UnityEngine;

public class NetGhostEmperorInspire : MonoBehaviour
{
	private float timeInSkill;
	private NetSkill skill;
	private NetSkillPosition skillPosition;
	private NetSkillTargets skillTargets;
	private bool didEffect;
	
	public float effectDuration;
	public float[] cooldown;
	
	public Transform spriteEffect;
	public Transform activationEffect;
	
	private float effectedTime;
	
	private Transform myTransform;
	private Animation heroAnimation;
	private Animation effectAnimation;
	private Animation activationAnimation;
	
	/// <summary>
	/// Holds the InspireComponent on spriteEffect; its fireList renderers are the fires that
	/// LightMyFire enables and OffFire disables.
	/// </summary>
	private InspireComponent fireList;

	private Vector3 disposePosition;
	
	private enum SkillState
	{
		Activation,
		SkillPass1,
		SkillPass2,
		Finished
	}
	private bool isUsed;
	private bool bStarted;
	private SkillState state;
	/// <summary>
	/// Seconds after activation when Update sets skill.exitSkillState; the skill ends
	/// effectDuration seconds later, so with effectDuration 2 it finishes at 3.25 s.
	/// </summary>
	private const float activationTime = 1.25f;
	
	/// <summary>
	/// Next fire renderer to enable; it wraps back to 0 once every entry has been lit.
	/// </summary>
	private int fireIndex;
	private bool position;

	
	void StartMe()
	{
		if(!bStarted)
		{
			disposePosition = new Vector3(5000, -5000, 5000);
			
			myTransform = transform;
			skillTargets = GetComponentInChildren<NetSkillTargets>();
			skillPosition = GetComponentInChildren<NetSkillPosition>();
			skill = GetComponent<NetSkill>();
			heroAnimation = skill.hero.transform.Find("Graphics").GetComponent<Animation>();

			spriteEffect.localScale = skillPosition.transform.localScale;
			
			spriteEffect.parent = myTransform;
			spriteEffect.localPosition = Vector3.zero;
			
			effectAnimation = spriteEffect.Find("Pivot/skill2_floor").GetComponent<Animation>();
			fireList = spriteEffect.GetComponent<InspireComponent>();
			
			OffFire();
			
			activationAnimation = activationEffect.GetComponentInChildren<Animation>();
			
			// Floor effect renderers start hidden; ActivateRender turns them on 0.2 s into each
			// use.
			foreach(Renderer r in effectAnimation.GetComponent<Transform>().GetComponentsInChildren<Renderer>())
				r.enabled = false;
		}
		
		bStarted = true;
	}
	
	public void ActivateSkill(int indexSkill)
	{

		if(isUsed)
			return;
		
		// Only the slot this NetSkill owns triggers the skill, and the isUsed check above blocks a
		// second activation until ResetScript clears it.
		if(indexSkill != skill.indexSkill)
			return;

		foreach(Renderer r in effectAnimation.GetComponent<Transform>().GetComponentsInChildren<Renderer>())
			r.enabled = false;
		
		if(skill.heroAttributes.isPlayer)
		{
			skill.hero
				.GetComponent<NetSkillController>()
				.skillState[indexSkill] = NetSkillController.state.Using;
		}
		
		isUsed = true;
		timeInSkill = 0;

		skillPosition.SetPositions();
		
		state = SkillState.Activation;
		
 		heroAnimation.CrossFade("skill2"); // Player animation
		
		spriteEffect.localPosition = Vector3.zero;
		
		activationEffect.parent = heroAnimation.transform;
		activationEffect.localPosition = Vector3.zero;
		
		OffFire();
		
		SkillPass1();
		
		// The cooldown is read per level, so cooldown needs an entry for every value of
		// skill.indexLevel.
		skill.heroAttributes.SetCooldown(skill.indexSkill, cooldown[skill.indexLevel]);
	}
	
	
	private void LightMyFire()
	{
		// Each call enables one renderer and re-invokes itself after 0.04 s; with 5 fires they
		// light at 0.83, 0.87, 0.91, 0.95 and 0.99 s after activation.
		if(fireList.fireList.Count> 0)
		{	
			fireList.fireList[fireIndex].enabled = true;
			fireIndex ++;
			
			if(fireIndex < fireList.fireList.Count)
				Invoke ("LightMyFire", 0.04f);
			else
				fireIndex = 0;
		}
	}
	
	private void OffFire()
	{
		foreach(Renderer fire in fireList.fireList)
			fire.enabled = false;
	}
	
	private void SkillPass1()
	{
		activationAnimation.Play("skill2_flare");
		effectAnimation.Play("skill2_floor_start");
		
		Invoke("LightMyFire", 0.83f);
		Invoke("PlaySound", 0.83f);
		Invoke("ActivateRender", 0.20f);
	}
	
	private void ActivateRender()
	{
		foreach(Renderer r in effectAnimation.GetComponent<Transform>().GetComponentsInChildren<Renderer>())
			r.enabled = true;
	}
	
	private void PlaySound()
	{
		if(skill.sounds[0] != null)
			AudioManager.instance.Play(
				skill.heroAttributes.soundEffect, 
				skill.sounds[0]
			);
	}
	
	private void FinishSkill()
	{
		state = SkillState.Finished;
		ResetScript();
		
	}
	
	void Update()
	{
		if(isUsed)
		{
			timeInSkill += Time.deltaTime;
			
			// Sets the effect's world rotation to identity every frame, so its parent's rotation
			// never carries over to it.
			spriteEffect.eulerAngles = Vector3.zero;
			
			if(state == SkillState.Activation && timeInSkill >= activationTime)
			{
				skill.exitSkillState = true;
				state = SkillState.SkillPass1;
			}
			
			if(state == SkillState.SkillPass1 && timeInSkill >= activationTime + effectDuration)
				FinishSkill();
		}
	}
	
	private void ResetScript()
	{	
		// Called while not in use, it reports failure through skill.FailSKill instead of
		// resetting.
		if(isUsed)
		{	
			OffFire();

			skillPosition.updatePosition = false;
			spriteEffect.parent = myTransform;
			spriteEffect.localPosition = disposePosition;
			timeInSkill = 0;
			
			myTransform.position = disposePosition;
			
			skill.ResetScriptz();
			
			isUsed = false;
		}
		else
		{
			skill.FailSKill();
		}
	}
}
