/*
 * Runs a temporary transformation buff: it swaps the hero's skin material, scales the hero
 * graphics up, applies a buff and later reverses all of it. StartMe instantiates the FX copy once,
 * one unit above this object, and records the hero's standard material and scale. ActivateSkill
 * marks the skill as Using and calls SkillPass1 at once, which starts the grow tween and the buff.
 * Update releases the skill state once the growth time has passed. After timeToFinish plus the
 * growth time it calls SkillPass2, whose shrink tween ends in Finished. Finished restores the
 * material, calls ResetScript and removes the buff.
 */
using UnityEngine;
 
public class R77Overdrive : MonoBehaviour {

	private GameObject hero;
	private float timeToSkill;
	private Skill skill;
	private SkillPosition skillPosition;
	private SkillTargets skillTargets;
	
	public GameObject FX;
	public float[] timeToFinish;
	public float timeToEffect;
	
	public float[] cooldown;
	public float effectScallingTime;
	public float effectScallingProportion;
	
	private Vector3 standardScale;
	
	private Material standardTexture;
	public Material[] effectTexture;
	
	private bool did;
	
	AttributesController heroAttributes;
	
	Transform heroGraphics;
	
	Animation animator;
	
	private const string RAGE = "blinding";
	
	private const string MAIN_TEX = "_MainTex";
	private const string ACTIVATE = "Activate";
	
	const string FROM = "from";
	const string TO = "to";
	const string TIME = "time";
	const string ON_UPDATE = "onupdate";
	const string UPDATE_SCALE = "UpdateScale";
	const string EASY_TYPE = "easytype";
	const string ON_COMPLETE = "oncomplete";
	const string FINISHED = "Finished";
	
	private bool reseted = false; 
	private bool bStarted = false;
	
	private bool isUsed;
	void StartMe ()
	{
		if (bStarted)
		{
			return;
		}
		if (FX != null)
		{
			Vector3 porra = new Vector3(transform.position.x,transform.position.y+1f,transform.position.z);
			// FX now refers to the scene instance rather than the assigned prefab.
			FX = Instantiate(FX,porra,transform.rotation) as GameObject;
		}
		skill = GetComponent<Skill> ();
		skillTargets = GetComponentInChildren<SkillTargets> ();
		skillPosition = GetComponentInChildren<SkillPosition> ();
		skillPosition.GetComponent<Renderer>().enabled = false;
		 
		hero = skill.hero;
		 
		heroAttributes = hero.GetComponent<AttributesController> ();
		heroGraphics = hero.transform.Find ("Graphics");
		 
		 
		animator = heroGraphics.GetComponent<Animation> ();
		
		// The material and scale are taken at StartMe time, using the skin index selected then.
		standardTexture = heroAttributes.skins[heroAttributes.skinIndex].skinMaterial;
		standardScale = heroGraphics.localScale;
		
		bStarted = true;
	}
	public void ActivateSkill (int indexSkill)
	{
		if (indexSkill != skill.indexSkill)		// if it's not this skill, do nothing
		{
			return;
		}

		if (isUsed)		// avoid multiple use
		{
			return;
		}

		reseted = false;
	
		hero.GetComponent<Rigidbody>().isKinematic = true;

		hero.GetComponent<SkillController> ().skillState [indexSkill] = SkillController.state.Using;

		isUsed = true;
	

		if( skill.sounds[0]!=null) AudioManager.instance.Play(heroAttributes.soundEffect, skill.sounds[0], false);

		if (FX != null)
		{
			FX.transform.parent = skillPosition.transform;
		}
		
		animator.CrossFade(RAGE);

		SkillPass1 ();
	}
	
	private void UpdateScale (Vector3 newScale)
	{
		// Once ResetScript has run, late tween updates restore the standard scale instead of
		// applying their value.
		heroGraphics.localScale = reseted? standardScale: newScale;
	}
	
	
	public void SkillPass1 ()
	{
		if( skill.sounds[1]!=null) AudioManager.instance.Play(skillTargets.GetComponent<AudioSource> (), skill.sounds[1], false);
		 
		skillPosition.SetPositions();
		 
		// effectTexture is indexed by skinIndex, so it needs one entry per skin.
		heroAttributes.skins[heroAttributes.skinIndex].SwitchMaterial(effectTexture[heroAttributes.skinIndex]);
		 
		// Example: proportion 1.5 and scaling time 0.5 grow a unit scale to 1.5 over half a
		// second, calling UpdateScale each step.
		iTween.ValueTo(gameObject,iTween.Hash(FROM,standardScale,TO,standardScale*effectScallingProportion,TIME,effectScallingTime,
		                                      ON_UPDATE,UPDATE_SCALE,EASY_TYPE,iTween.EaseType.linear));
		 
		skill.ApplyEffectBuff();
		 
		if (FX != null)
		{
			FX.GetComponent<Renderer>().enabled = true;
			FX.SendMessage(ACTIVATE);
		}
	}
	
	public void SkillPass2()
	{
		if( skill.sounds[2]!=null) AudioManager.instance.Play(skillTargets.GetComponent<AudioSource> (), skill.sounds[2], false);
		 
		iTween.ValueTo(gameObject,iTween.Hash(FROM,standardScale*effectScallingProportion,TO,standardScale,TIME,effectScallingTime,
		                                      ON_UPDATE,UPDATE_SCALE,ON_COMPLETE,FINISHED,EASY_TYPE,iTween.EaseType.linear));
		// Zeroing the timer makes the Update threshold hold only again after a full timeToFinish
		// plus scaling span, unless Finished has cleared isUsed first; did stays true, so the
		// skill state is not released twice.
		timeToSkill = 0;
		skillPosition.SetPositions ();
		
		if (FX != null)
		{
			FX.GetComponent<Renderer>().enabled = true;
			FX.SendMessage(ACTIVATE);
		}
	}
	private void Finished ()
	{
		if( skill.sounds[3]!=null) AudioManager.instance.Play(skillTargets.GetComponent<AudioSource> (), skill.sounds[3], false);
		skillPosition.transform.position = new Vector3(5000,0,0);
		heroAttributes.skins[heroAttributes.skinIndex].SwitchMaterial(standardTexture);
		ResetScript ();


		skill.RemoveBuff (hero);
	}
	
	void Update ()
	{
		if (isUsed)
		{
			timeToSkill += Time.deltaTime;
			
			if (timeToSkill >= effectScallingTime && !did)
			{
				// did is cleared only in ResetScript, so the skill state is released once per
				// activation.
				did = true;
				
				skill.exitSkillState = true;
			}
			
			if (timeToSkill > timeToFinish[skill.indexLevel] + effectScallingTime)
			{
				SkillPass2();
			}
		}
	}

	private void ResetScript ()
	{
		if (isUsed)		// avoid multiple use
		{
			skillPosition.updatePosition = false;
			transform.position = new Vector3(5000,0,0);
			// Set before the scale is restored so any tween update still pending keeps the
			// standard scale.
			reseted = true;
			
			heroAttributes.SetCooldown(skill.indexSkill, cooldown[skill.indexLevel]);
			
			did = false;
			timeToSkill = 0;
			heroGraphics.localScale = standardScale;
			heroAttributes.skins[heroAttributes.skinIndex].SwitchMaterial(standardTexture);
			skill.ResetScriptz();
			isUsed = false;
		}
		else
		{
			skillPosition.updatePosition = false;
			transform.position = new Vector3(5000,0,0);
			skill.FailSKill();
		}
		 
	}
}
