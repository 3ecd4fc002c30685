/*
 * Runs a timed buff on the caster and on allied heroes. Update fires SkillPass1 at 0.25 s, which
 * starts the effect and sound. At 0.5 s, SkillPass2 swaps the hero's skin material, applies the
 * skill effect and signals exit. Debuff runs at 0.5 s plus buffDuration for the current level.
 * While the skill is active, SetTarget records each same-layer hero other than the caster and pins
 * a pair of pooled effects above it. Debuff clamps hp back to hpMax for every recorded hero and
 * the caster and restores the skin. Half a second later, DeactiveBirds reaches ResetScript, which
 * returns the pooled effects and starts the cooldown.
 */
using UnityEngine;
using System.Collections.Generic;

public class PhoenixFlameOfHope : MonoBehaviour {

	private GameObject hero;
	private Transform heroTransform;
	private Animation heroAnimation;
	private AttributesController heroAttributesController;
	/// <summary>
	/// The skin material captured once in StartMe; Debuff and ResetScript restore it after
	/// SkillPass2 swaps it.
	/// </summary>
	private Material standardTexture;
	
	private SkillPosition skillPosition;
	private SkillTargets skillTargets;
	private Skill skill;
	
	public Animation explosion;
	
	public float[] cooldown;
	public float[] buffDuration;
	
	private int skillIndex = -1;
	private const string ACTIVATE = "Activate";
	private const string DEACTIVATE = "Deactivate";
	private const string DEBUFF = "Debuff";
	private Vector3 disposePosition;
	
	private Transform myTransform;
	
	private Transform effect;
	
	const string MAIN_TEX = "_MainTex";
	/// <summary>
	/// Indexed by the hero's skinIndex, so it needs one entry per skin.
	/// </summary>
	public Material[] effectTexture;
	public bool bStarted = false;

	private bool didPass1 = false;
	private float timeToPass1 = 0.25f;
	private bool didPass2 = false;
	private float timeToPass2 = 0.5f;
	private bool didDebuff = false;
	
	private bool isUsed;
	
	private float timeToSkill = 0f;
	
	void Update () {
		if(isUsed){
			timeToSkill += Time.deltaTime;
			if(timeToSkill > timeToPass1 && !didPass1){
				SkillPass1();	
			}
			if(timeToSkill > timeToPass2 && !didPass2){
				SkillPass2();	
			}
			// For example, with buffDuration[level] = 5, Debuff runs 5.5 s after activation;
			// didDebuff keeps it to once.
			if(timeToSkill > timeToPass2 + buffDuration[skill.indexLevel] && !didDebuff){
				Debuff();	
			}
		}
	}
	
	void StartMe(){
		if(bStarted){
			return;
		}
		bStarted = true;
		
		// FX2Targets is a field initializer, so it is filled before StartMe runs, and every pooled
		// effect starts deactivated.
		foreach(Transform t in FX2Targets){
			t.BroadcastMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);
		}
		
		skillTargets = this.GetComponentInChildren<SkillTargets>();
		skillPosition = this.GetComponentInChildren<SkillPosition>();
		skill = this.GetComponent<Skill>();
		hero = skill.hero;
		heroTransform = hero.transform;
		heroAttributesController = hero.GetComponent<AttributesController>();
		heroAnimation = hero.transform.Find("Graphics").GetComponent<Animation>();
		standardTexture = heroAttributesController.skins[heroAttributesController.skinIndex].skinMaterial;
		myTransform = transform;
		disposePosition = new Vector3(0, -5000, 0);
		
		// The effect lives at a fixed path under the hero's Graphics and is switched off until
		// SkillPass1.
		effect = heroTransform.Find("Graphics/Rebirth/selfExplosion");
		effect.SendMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);
	}
	
	public void ActivateSkill(int indexSkill){
		if(isUsed) return;
		if(indexSkill != skill.indexSkill) return;
		
		hero.GetComponent<Rigidbody>().isKinematic = true;

		hero.GetComponent<SkillController>().skillState[indexSkill] = SkillController.state.Using;
		isUsed = true;
		didPass1 = false;
		didPass2 = false;
		didDebuff = false;
		timeToSkill = 0f;

		skillIndex = indexSkill;
		
		heroAnimation.CrossFade("flameOfHope");
		skillIndex = indexSkill;
		skillTargets.SetCanUseSkill(true);
		skillPosition.SetPositions();
		explosion.Play();
	}
	
	public void SkillPass1(){
		didPass1 = true;

		if(skill.sounds[0] != null){
			AudioManager.instance.Play(skillTargets.GetComponent<AudioSource>(), skill.sounds[0], false);
		}

		effect.BroadcastMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);
	}

	void SkillPass2(){
		didPass2 = true;
		// Switches the current skin to the effect material that matches its index.
		heroAttributesController.skins[heroAttributesController.skinIndex].SwitchMaterial(effectTexture[heroAttributesController.skinIndex]);
		skill.ApplyEffectCurrent();
		skill.exitSkillState = true;
	}

	public List<Transform> FXTargets = new List<Transform>();
	public List<Transform> FX2Targets = new List<Transform>();

	/// <summary>
	/// Heroes already buffed in this activation; the Contains check stops duplicates, and Debuff
	/// and ResetScript clear the list.
	/// </summary>
	List<Transform> lstHeroes = new List<Transform>();
	
	public void SetTarget(Transform targ){
		if(!isUsed) return;
		// Accepts only heroes on the caster's layer, never the caster, and each hero once.
		if(targ != heroTransform && skill.hero.layer == targ.gameObject.layer && !lstHeroes.Contains(targ)){
			lstHeroes.Add(targ);
			// With an empty pool the hero is still recorded, and so is still clamped in Debuff,
			// but gets no effects.
			if(FXTargets.Count > 0){
				Transform T = targ.GetComponent<AttributesController>().PivotTop;
				
				// Both pools are read at fxIndex, so FX2Targets must be at least as long as
				// FXTargets.
				FXTargets[fxIndex].parent = T;
				FXTargets[fxIndex].localPosition  = Vector3.zero;

				FXTargets[fxIndex].LookAt(Camera.main.transform);
				FXTargets[fxIndex].GetComponent<Animation>().Play();
				
				FX2Targets[fxIndex].parent = T;
				FX2Targets[fxIndex].localPosition  = Vector3.zero;

				FX2Targets[fxIndex].BroadcastMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);
				FX2Targets[fxIndex].GetComponent<Animation>().Play();

				// Round robin: with 3 pooled pairs, a fourth ally takes pair 0 away from the
				// first.
				fxIndex++;
				if(fxIndex >= FXTargets.Count){
					fxIndex = 0;
				}
			}
		}
	}
	
	private int fxIndex;
	private AttributesController affectedAtt;
	
	/// <summary>
	/// Returns any pooled effects hanging under this hero's PivotTop, clamps its hp, and forgets
	/// it.
	/// </summary>
	private void UnsetTarget ( Transform targ ) {
			Transform T = targ.GetComponent<AttributesController>().PivotTop;
			foreach(Transform t in FX2Targets){
			if(t.parent == T){
				t.parent = myTransform;
				t.localPosition = Vector3.zero;
				t.BroadcastMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);
				}
			}
		
			foreach(Transform t in FXTargets){
				if(t.parent == T){
					t.parent = myTransform;
					t.localPosition = Vector3.zero;
					t.BroadcastMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);
				}
			}
			affectedAtt = targ.GetComponent<AttributesController>();
			
			// For example, hpMax 100 with hpCurrent 130 becomes 100, and the health display is
			// restarted at max before the value is set.
			if(affectedAtt.hpCurrent > affectedAtt.hpMax){
				affectedAtt.hpCurrent = affectedAtt.hpMax;
				affectedAtt.healthManager.StartHealth(affectedAtt.hpMax);
				affectedAtt.healthManager.SetHp(affectedAtt.hpCurrent);
			}
			
			lstHeroes.Remove(targ);
	}
	
	public void Debuff(){
		if(!isUsed) return;
		didDebuff = true;
		foreach(Transform t in FX2Targets){
			// Effects still attached to a hero play their closing animation; those already back
			// under this object are skipped.
			if(t.parent != myTransform){
				t.GetComponent<Animation>().Play("flame_of_hope_deactive1");
			}
		}
		
		foreach(Transform t in lstHeroes){
			affectedAtt = t.GetComponent<AttributesController>();
			
			if(affectedAtt.hpCurrent > affectedAtt.hpMax){
				affectedAtt.hpCurrent = affectedAtt.hpMax;
				affectedAtt.healthManager.StartHealth(affectedAtt.hpMax);
				affectedAtt.healthManager.SetHp(affectedAtt.hpCurrent);
			}
		}
		lstHeroes.Clear();
		// ResetScript runs 0.5 s later, after the closing animations have started.
		Invoke("DeactiveBirds", 0.5f);
		
		// The caster is clamped directly, with only a label refresh and no healthManager calls.
		if(heroAttributesController.hpCurrent > heroAttributesController.hpMax){
			heroAttributesController.hpCurrent = heroAttributesController.hpMax;
		}
		heroAttributesController.RefreshHPLabel();
		heroAttributesController.skins[heroAttributesController.skinIndex].SwitchMaterial(standardTexture);
	}
	
	public void DeactiveBirds(){
		if(!isUsed) return;
		ResetScript();
	}

	/// <summary>
	/// On a running skill this reparents every pooled effect, restores the skin, starts the
	/// cooldown and clears isUsed last; otherwise it parks the object and reports failure without a
	/// cooldown.
	/// </summary>
	private void ResetScript () {
		if(isUsed){
			foreach(Transform t in FX2Targets){
				if(t.parent != myTransform){
					t.parent = myTransform;
					t.localPosition = Vector3.zero;
				
					t.BroadcastMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);
				}
			}
			foreach(Transform t in FXTargets){
				if(t.parent != myTransform){
					t.parent = myTransform;
					t.localPosition = Vector3.zero;
					t.BroadcastMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);
				}
			}
			
			transform.localPosition = disposePosition;
			heroAttributesController.RefreshHPLabel();
			lstHeroes.Clear();
			
			skillPosition.updatePosition = false;
			myTransform.position = disposePosition;
			
			heroAttributesController.skins[heroAttributesController.skinIndex].SwitchMaterial(standardTexture);
			effect.BroadcastMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);

			heroAttributesController.SetCooldown(skillIndex, cooldown[skill.indexLevel]);
			skill.ResetScriptz();
			isUsed = false;
		} else {
			skillPosition.updatePosition = false;
			myTransform.position = disposePosition;
			skill.FailSKill();
		}
	}
}
