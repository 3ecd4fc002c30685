/*
 * Places eye markers on targets that share the hero's layer for a fixed time. StartMe caches
 * components and the first eye's scale. ActivateSkill marks the skill as Using, turns the hero
 * toward the target location and plays the first sound. Update calls SkillPass1 after 0.5 s, which
 * plays the second sound and releases the skill state. After 0.5 s plus effectDuration, SkillPass2
 * calls ResetScript, which pulls every eye back, stops that sound if it is still on the hero's
 * source, moves the object to disposePosition and starts the cooldown. SetTarget and UnsetTarget
 * move single eyes between a target's PivotTop and this object.
 */
using UnityEngine;

public class R77Empower : MonoBehaviour {
	
	private GameObject hero;

	private Skill skill;
	private SkillPosition skillPosition;
	private SkillTargets skillTargets;
	public float[] cooldown;
	private Vector3 disposePosition;
	
	private const string ACTIVATE = "Activate";
	private const string DEACTIVATE = "Deactivate";
	
	public float effectDuration;
	private float animDuration;
	
	public Transform [] mindEyes;
	private Vector3 mindEyesScale;
	private int eyeIndex;
	private Transform pivot;
	private Vector3 offset;
	
	private bool bStarted = false;
	
	private AttributesController heroAttributes;
	
	private int skillIndex = -1;
	
	private float timeToPass1 = 0.5f;
	
	void StartMe ()
	{
		if (!bStarted)
		{
			
			bStarted = true;
			
			disposePosition = new Vector3(0,-5000f,0);
			
			skillTargets = GetComponentInChildren<SkillTargets> ();
			skillPosition = GetComponentInChildren<SkillPosition> ();
			skillPosition.GetComponent<AudioSource> ().dopplerLevel = 1.0f;
			skillPosition.GetComponent<AudioSource> ().minDistance = 3.0f;
			skillPosition.GetComponent<AudioSource> ().maxDistance = 22.0f;
			skill = GetComponent<Skill> ();
			hero = skill.hero;
			
			heroAttributes = hero.GetComponent <AttributesController>();
			
			// The first eye's scale is the one every eye is given back when it is returned.
			mindEyesScale = mindEyes[0].localScale;
		}
	}
	
	private float timeToSkill;
	private bool didPass1;
	private bool didPass2;
	private bool isUsed;
	
	private void ActivateSkill (int indexSkill)
	{
		if (isUsed)		// avoid multiple use
		{
			return;
		}
		
		if (indexSkill != skill.indexSkill)		// if it's not this skill, do nothing
		{
			return;
		}
		
		hero.GetComponent<Rigidbody>().isKinematic = true;

		hero.GetComponent<SkillController> ().skillState [indexSkill] = SkillController.state.Using;
		
		timeToSkill = 0f;

		didPass1 = false;
		didPass2 = false;

		isUsed = true;
		skillIndex = indexSkill;
		skillTargets.SetCanUseSkill (true);
		skillPosition.SetPositions ();
		hero.transform.LookAt(skillPosition.tmpLocation);

		if( skill.sounds[0]!=null) AudioManager.instance.Play(heroAttributes.soundEffect, skill.sounds[0], false);
	}
	
	void Update ()
	{
		if (isUsed)
		{
			timeToSkill += Time.deltaTime;
			if (timeToSkill > timeToPass1 && !didPass1)
			{
				SkillPass1 ();
			}
			// The 0.5 matches timeToPass1, so with effectDuration 4 the reset comes about 4.5 s
			// after activation.
			if (timeToSkill > 0.5f + effectDuration && !didPass2)
			{
				SkillPass2 ();
			}
		}
	}
	
	private void SkillPass1 ()
	{
		didPass1 = true;

		if( skill.sounds[1]!=null) AudioManager.instance.Play(skill.heroAttributes.soundEffect, skill.sounds[1], true);

		pivot = null;
		skill.exitSkillState = true;
		
	}
	
	private void SetTarget(Transform target)
	{
		// Only targets on the hero's own layer receive an eye.
		if (target.gameObject.layer != skill.hero.layer)
		{
			return;
		}
		// Wraps the index back to the start; with three eyes, eyeIndex 3 becomes 0 and the first
		// eye is moved to the new target.
		if (eyeIndex >= mindEyes.Length || mindEyes[eyeIndex] == null)
		{
			eyeIndex = 0;
		}
		
		// An empty slot ends the round, so the next target takes the first eye again; with an
		// empty first slot no eye is handed out.
		if ( mindEyes[eyeIndex] == null)
		{
			return;
		}
		
		pivot = target.GetComponent<AttributesController>().PivotTop;
		
		// With a zero local position the eye sits exactly on the target's top pivot.
		mindEyes[eyeIndex].parent = pivot;
		mindEyes[eyeIndex].localPosition = Vector3.zero;
		mindEyes[eyeIndex].SendMessage(ACTIVATE,SendMessageOptions.DontRequireReceiver);
		eyeIndex ++;
	}
	
	private void UnsetTarget(Transform target)
	{
		if (target.gameObject.layer != skill.hero.layer)
		{
			return;
		}
		pivot = target.GetComponent<AttributesController>().PivotTop;
		foreach(Transform eye in mindEyes)
		{
			// An eye is known to belong to this target only by being parented to its pivot.
			if (eye != null && eye.parent == pivot)
			{
				eye.parent = transform;
				eye.SendMessage(DEACTIVATE,SendMessageOptions.DontRequireReceiver);
				eye.localScale = mindEyesScale;
			}
		}
	}
	
	private void SkillPass2 ()
	{
		didPass2 = true;
		ResetScript ();
	}
	
	private void ResetScript ()
	{
		if (isUsed)		// avoid multiple use
		{
			skillPosition.updatePosition = false;
			// This position is overwritten by disposePosition below before the method ends.
			transform.position = new Vector3(5000,0,0);
			
			isUsed = false;

			foreach(Transform eye in mindEyes)
			{
				if (eye == null) continue;
				eye.parent = this.transform;
				eye.SendMessage(DEACTIVATE,SendMessageOptions.DontRequireReceiver);
				eye.localScale = mindEyesScale;
			}

			// Stops the source only if it still holds this skill's second clip, leaving any sound
			// started since then untouched.
			if(skill.heroAttributes.soundEffect.clip == skill.sounds[1])
			{
				AudioManager.instance.Stop(skill.heroAttributes.soundEffect,true);
			}

			transform.position = disposePosition;
			heroAttributes.SetCooldown(skillIndex, cooldown[skill.indexLevel]);
			skill.ResetScriptz();
		}
		else
		{
			skill.FailSKill();
		}
	}
}
