/*
 * Runs a timed self-buff for the hero: activation swaps the hero's skin material, grows the hero's
 * graphics with an iTween scale tween and applies the skill's buff. Update then times the hold and
 * starts the shrink tween, and the completion of that tween restores everything. StartMe caches
 * the hero, its graphics and its components, and it must run before ActivateSkill, which reads
 * those fields. The reseted, isUsed and did flags are shared by Update, UpdateScale, Finished and
 * ResetScript so that late tween callbacks cannot undo a reset.
 */
using UnityEngine;

public class BarbarianBersek : MonoBehaviour {
	
	private GameObject hero;
	private float timeToSkill=0;
	private Skill skill;
	private SkillPosition skillPosition;
	private SkillTargets skillTargets;
	
	/// <summary>
	/// StartMe replaces this prefab reference with its own instance, so later code works on the
	/// spawned copy.
	/// </summary>
	public GameObject FX;
	
	public float[] timeToFinish;
	public float timeToEffect;
	
	public float[] cooldown;
	
	public float effectScallingTime;
	public float effectScallingProportion; 
	
	Vector3 standardScale;
	
	Material standardTexture;
	public Material[] effectTexture;
	
	private bool did = false;
	
	private AttributesController heroAttributes;
	private Transform heroGraphics;
	private Animation animator;

	[SerializeField]
	private Animation m_skillAnim;

	private const string MAIN_TEX		= "_MainTex";
	private const string ACTIVATE 		= "Activate";
	private const string FROM			= "from";
	private const string TO 			= "to";
	private const string TIME			= "time";
	private const string ON_UPDATE		= "onupdate";
	private const string UPDATE_SCALE	= "UpdateScale";
	private const string EASY_TYPE		= "easytype";
	private const string ON_COMPLETE	= "oncomplete";
	private const string FINISHED		= "Finished";
	
	/// <summary>
	/// ResetScript sets this; while it is true, UpdateScale ignores tween values and keeps the
	/// graphics at standardScale.
	/// </summary>
	private bool reseted = false;
	private bool bStarted;
	private bool isUsed;

	private void StartMe()
	{
		if(bStarted)
			return;

		if(FX != null)
		{
			Vector3 position = new Vector3(transform.position.x, transform.position.y+1f, transform.position.z);
			FX = Instantiate(FX, position, transform.rotation) as GameObject;
		}
		
		skill = GetComponent<Skill>();
		
		skillTargets = GetComponentInChildren<SkillTargets>();
		skillPosition = GetComponentInChildren<SkillPosition>();
		skillPosition.GetComponent<Renderer>().enabled = false;
		hero = skill.hero;
		heroAttributes = hero.GetComponent<AttributesController>();
		heroGraphics = hero.transform.Find("Graphics");
		animator = heroGraphics.GetComponent<Animation>();
				
		// Saved before any swap so Finished and ResetScript can put the original skin material
		// back.
		standardTexture = heroAttributes.skins[heroAttributes.skinIndex].skinMaterial;
		standardScale = heroGraphics.localScale;
		
		bStarted = true;
	}
	
	public void ActivateSkill(int indexSkill)
	{
		// Calls for another skill index, and repeat calls while the buff runs, are ignored.
		if(indexSkill != skill.indexSkill)
			return;

		if(isUsed)
			return;
		
		// Cleared so the grow tween started in SkillPass1 can drive the scale again.
		reseted = false;
		
		hero.GetComponent<SkillController>().skillState[indexSkill] = SkillController.state.Using;
		
		skill.hero.GetComponent<Rigidbody>().isKinematic = true; 
		
		isUsed = true;
		
		if(skill.sounds[0] != null)
		{
			AudioManager.instance.Play(heroAttributes.soundEffect, skill.sounds[0], false);
		}
		
		if(FX != null)
			FX.transform.parent = skillPosition.transform;
		
		m_skillAnim.Play("skill4");
		
		animator.CrossFade("skill4");
		
		SkillPass1();
		
	}
	
	/// <summary>
	/// iTween calls this on every step of the tween with the interpolated scale.
	/// </summary>
	private void UpdateScale(Vector3 newScale)
	{
		heroGraphics.localScale = reseted ? standardScale : newScale;
	}
	
	public void SkillPass1()
	{
		skillPosition.SetPositions();
		
		// The effect material is picked by the same skin index, so effectTexture needs an entry
		// for each skin.
		heroAttributes.skins[heroAttributes.skinIndex].SwitchMaterial(effectTexture[heroAttributes.skinIndex]);
		// Example: with effectScallingProportion 1.5 and standard scale (1,1,1), the graphics grow
		// linearly to (1.5,1.5,1.5) over effectScallingTime seconds.
		iTween.ValueTo(gameObject, iTween.Hash(FROM, standardScale, TO, standardScale * effectScallingProportion, TIME, effectScallingTime, ON_UPDATE, UPDATE_SCALE, EASY_TYPE, iTween.EaseType.linear));
		skill.ApplyEffectBuff();
	
		if(FX != null)
		{
			FX.GetComponent<Renderer>().enabled = true;
			FX.SendMessage(ACTIVATE);
		}
		
		if(skill.sounds[1] != null)
		{
			 AudioManager.instance.Play(skillTargets.GetComponent<AudioSource>(), skill.sounds[1], true, true);
		}
		
	}
	
	public void SkillPass2()
	{
		iTween.ValueTo(gameObject, iTween.Hash(FROM, standardScale * effectScallingProportion, TO, standardScale, TIME, effectScallingTime, ON_UPDATE, UPDATE_SCALE, ON_COMPLETE, FINISHED, EASY_TYPE, iTween.EaseType.linear));
		// Restarting the counter keeps Update from calling SkillPass2 again before the shrink
		// tween completes and Finished clears isUsed.
		timeToSkill=0;
		
		skillPosition.SetPositions();
		
		if(FX != null)
		{
			FX.GetComponent<Renderer>().enabled = true;
			FX.SendMessage(ACTIVATE);
		}
	}
	
	/// <summary>
	/// Runs as the oncomplete callback of the shrink tween started in SkillPass2.
	/// </summary>
	void Finished()
	{
		skillPosition.transform.position = Vector3.zero;
		
		heroAttributes.skins[heroAttributes.skinIndex].SwitchMaterial(standardTexture);
		
		if(skill.sounds[1] != null)
		{
			AudioManager.instance.FadeOutSource(skillPosition.GetComponent<AudioSource>());
		}
		
		ResetScript();

		skill.RemoveBuff(hero);
	}
	
	void Update()
	{
		if(isUsed)
		{
			timeToSkill+=Time.deltaTime;
			
			// Fires once per use, when the grow tween is done; it lets the skill state exit while
			// the buff keeps running.
			if(timeToSkill >= effectScallingTime && !did)
			{
				did = true;
				skill.exitSkillState = true;
			}
			
			// Example: with effectScallingTime 0.5 and timeToFinish[level] 3, the shrink starts at
			// 3.5 s and Finished runs at about 4 s.
			if(timeToSkill > (timeToFinish[skill.indexLevel] + effectScallingTime))
			{
				SkillPass2();
			}
		}
	}
	
	private void ResetScript()
	{
		if(isUsed)
		{
			skillPosition.updatePosition = false;
			
			transform.position = new Vector3(5000, 0, 0);
			reseted = true;
			
			// The cooldown length comes from the current skill level.
			heroAttributes.SetCooldown(skill.indexSkill, cooldown[skill.indexLevel]);
			
			did = false;
			timeToSkill=0;
			
			heroGraphics.localScale = standardScale;
			heroAttributes.skins[heroAttributes.skinIndex].SwitchMaterial(standardTexture);
			
			skill.ResetScriptz();
			
			isUsed = false;
		}
		else
		{
			// With no active use, the object is still parked and the skill reports failure instead
			// of setting a cooldown.
			skillPosition.updatePosition = false;
			
			transform.position = new Vector3(5000, 0, 0);
			
			skill.FailSKill();
		}
	}
	
}
