/*
 * Puts the hero into a timed spirit form. ActivateSkill plays "skill3", attaches an effect to the
 * hero and pops it in and out with tweens, and sets the hero's disableSkills and isInvincible
 * flags. Update then moves through the states by elapsed time: SkillPass1 swaps the current skin
 * to a spirit material and hides the shadow, and SkillPass2 restores both, pops the effect again
 * and clears the flags. FinishSkill then calls ResetScript to park the effect and return control
 * to NetSkill. StartMe must run first, because it stores the skin material that SkillPass2 and
 * ResetScript switch back to.
 */
using UnityEngine;
using System.Linq;

public class NetGhostEmperorSpiritForm : MonoBehaviour
{
	private float timeInSkill;
	private NetSkill skill;
	private NetSkillPosition skillPosition;
	private NetSkillTargets skillTargets;
	private bool didEffect;
	
	/// <summary>
	/// Spirit-form length in seconds, indexed by skill.indexLevel like cooldown.
	/// </summary>
	public float[] effectDuration;
	public float[] cooldown;
	
	public Transform spriteEffect;

	/// <summary>
	/// Indexed by the hero's skinIndex, so it needs one material per skin.
	/// </summary>
	public Material[] spiritMaterial;
	
	private Transform myTransform;
	private Transform spriteEffectPivot;
	private Animation heroAnimation;
	private Material standardMaterial;
	private Renderer shadow;
	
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
	/// With effectDuration[level] = 3, Update enters SkillPass1 at 1 s and SkillPass2 at 4 s, and
	/// finishes at 5 s.
	/// </summary>
	private const float activationTime = 1f;

	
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

			shadow = skill.heroAttributes.shadow;

			// Captured once here; SkillPass2 and ResetScript put this material back after the
			// spirit material.
			standardMaterial = skill.heroAttributes.skins[skill.heroAttributes.skinIndex].skinMaterial;

			spriteEffect.position = disposePosition;
			
			spriteEffectPivot = spriteEffect.Find("Pivot");
		}
		
		bStarted = true;
	}
	
	public void ActivateSkill(int indexSkill)
	{

		if(isUsed)
			return;
		
		if(indexSkill != skill.indexSkill)
			return;
		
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
		
 		heroAnimation.CrossFade("skill3"); // Player animation
		
		spriteEffect.parent = heroAnimation.transform;
		spriteEffect.localPosition = Vector3.zero;

		spriteEffect.BroadcastMessage("Activate", SendMessageOptions.DontRequireReceiver);

		// Scale-in Effect
		iTween.ValueTo (gameObject, 
		                iTween.Hash("from",    Vector3.zero, 
		                            "to",   	Vector3.one * 2f,
		                            "time",     0.3f,
		                            "onupdate", "UpdateEffectScale",
		                            "oncomplete", "DismissEffect",
		                            "easetype", iTween.EaseType.linear
		                ));
				
		if(skill.sounds[0] != null)
			AudioManager.instance.Play(
				skill.heroAttributes.soundEffect, 
				skill.sounds[0]
			);

		// Both flags stay set from activation until SkillPass2 clears them, which is
		// activationTime plus the level's effect duration.
		skill.heroAttributes.disableSkills = true;
		skill.heroAttributes.isInvincible = true;
		skill.hero.SendMessage("DeactivateMovementParticles", SendMessageOptions.DontRequireReceiver);

		skill.heroAttributes.SetCooldown(skill.indexSkill, cooldown[skill.indexLevel]);
	}
	
	
	private void SkillPass1()
	{
		state = SkillState.SkillPass1;
		
		skill.heroAttributes.skins[skill.heroAttributes.skinIndex].SwitchMaterial(
			spiritMaterial[skill.heroAttributes.skinIndex]
		);
		// The shadow is off only while the spirit material is on; SkillPass2 and ResetScript turn
		// it back on.
		shadow.enabled = false;
		
		if(skill.sounds[1] != null)
			AudioManager.instance.Play(
				skillPosition.GetComponent<AudioSource>(), 
				skill.sounds[1],
				true
			);
	}
	
	private void SkillPass2()
	{
		state = SkillState.SkillPass2;
		
		skill.heroAttributes.skins[skill.heroAttributes.skinIndex].SwitchMaterial(standardMaterial);
		shadow.enabled = true;

		iTween.ValueTo (gameObject, 
		                iTween.Hash("from",    Vector3.zero, 
		                            "to",   	Vector3.one * 2f,
		                            "time",     0.3f,
		                            "onupdate", "UpdateEffectScale",
		                            "oncomplete", "DismissEffect",
		                            "easetype", iTween.EaseType.linear
		                ));

		spriteEffect.BroadcastMessage("Activate", SendMessageOptions.DontRequireReceiver);

		skill.heroAttributes.disableSkills = false;
		skill.heroAttributes.isInvincible = false;
	}
	
	private void FinishSkill()
	{
		state = SkillState.Finished;
		
		print ("FINISHED");
		ResetScript();
		
	}
	
	void Update()
	{
		if(isUsed)
		{
			timeInSkill += Time.deltaTime;
			
			if(state == SkillState.Activation && timeInSkill >= activationTime)
			{
				skill.exitSkillState = true;
				SkillPass1();
			}
			
			if(state == SkillState.SkillPass1 && timeInSkill >= activationTime + effectDuration[skill.indexLevel])
			{
				SkillPass2();
				
				// Stops the sound SkillPass1 started on the skill position's AudioSource at the
				// moment the form ends.
				AudioManager.instance.Stop(skillPosition.GetComponent<AudioSource>(), false, true, 0.5f);
			}
			
			// One more second after SkillPass2 gives its 0.6 s of grow and shrink tweens time to
			// play before ResetScript parks the effect.
			if(state == SkillState.SkillPass2 && timeInSkill >= activationTime + effectDuration[skill.indexLevel] + 1f)
				FinishSkill();
		}
	}
	
	/// <summary>
	/// iTween calls this on every update of the ValueTo tweens, so the pivot grows from scale 0 to
	/// 2 over 0.3 s, and DismissEffect then shrinks it back to 0 over another 0.3 s.
	/// </summary>
	private void UpdateEffectScale(Vector3 newScale)
	{
		spriteEffectPivot.localScale = newScale;
	}
	
	private void DismissEffect()
	{
		// Starts from the current pivot scale, so the shrink continues from wherever the grow
		// tween left it.
		iTween.ValueTo (gameObject, 
		                iTween.Hash("from",    spriteEffectPivot.localScale, 
		                            "to",   	Vector3.zero,
		                            "time",     0.3f,
		                            "onupdate", "UpdateEffectScale",
		                            "easetype", iTween.EaseType.linear
		                ));
	}
	
	private void ResetScript()
	{	
		if(isUsed)
		{	
			skill.heroAttributes.disableSkills = false;
			AudioManager.instance.Stop(skill.heroAttributes.soundEffect, false);
			skill.hero.SendMessage("ActivateMovementParticles", SendMessageOptions.DontRequireReceiver);

			print ("RESETED");

			skill.heroAttributes.isInvincible = false;

			// SkillPass1 is the one state with the spirit material on: before it nothing was
			// switched, and after it SkillPass2 has already switched back.
			if(state == SkillState.SkillPass1)
			{
				skill.heroAttributes.skins[skill.heroAttributes.skinIndex].SwitchMaterial(standardMaterial);
				shadow.enabled = true;
			}

			// Detaches the effect from the hero before parking it at disposePosition, so it no
			// longer follows the hero.
			spriteEffect.parent = null;
			spriteEffect.position = disposePosition;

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
