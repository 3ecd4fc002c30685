/*
 * Runs a timed area item that repeatedly applies a fixed health change to every unit or structure
 * in the scene that is on a matching layer. ActivateSkill locks the item, sets the cooldown,
 * starts optional camera shake and sound, then schedules SkillPass1 after 0.2 s. SkillPass1
 * gathers targets once and hands off to SkillPass2, which hits them again on a one-second Invoke
 * until the pulse count is passed; then SkillPass3 restores everything. Team layers are set only
 * by SetUserHero, so it needs to run before SkillPass1.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemEarthquake : MonoBehaviour {

	private GameObject hero;
	
	private Skill skill;
	private SkillPosition skillPosition;
	private SkillTargets skillTargets;
	
	public float effectInterval = 1.0f;
	private int skillIndex = -1;
	
	public int effectTimes = 1;
	
	int team;
	
	/// <summary>
	/// Units collected once in SkillPass1 and hit on every pulse; cleared in ResetScript.
	/// </summary>
	List<AttributesController> affectedUnits = new List<AttributesController>();
	
	/// <summary>
	/// Pool of hit effects, filled with eight instances in Start when a prefab is set, and reused
	/// round-robin across targets.
	/// </summary>
	public List<Transform> affectedEffects = new List<Transform>();
	public Transform affectedEffectPrefab;

	private bool affectEnemies;
	private bool affectAllies;

	public bool affectStructures;
	public bool affectUnits;
	
	private int enemyLayer;
	private int enemyStructures;
	private int allyLayer;
	private int allyStructures;

	public bool shakeCamera;
	
	public bool playSoundInLoop = true;

	/// <summary>
	/// Pulses done so far; compared against effectTimes in SkillPass2 and zeroed in ResetScript.
	/// </summary>
	private int effectedTimes;
	
	void Start() {
		skillTargets = GetComponentInChildren<SkillTargets>();
		skillPosition = GetComponentInChildren<SkillPosition>();
		skill = GetComponent<Skill>();
		hero = skill.hero;
		// Far-off point where pooled effects are parked while not in use.
		disposePosition = new Vector3(5000, -5000, 5000);

		if(affectedEffectPrefab != null)
			for(int t = 0; t < 8; t++) {
				affectedEffects.Add((Transform)Transform.Instantiate(affectedEffectPrefab, disposePosition, Quaternion.identity));
			}

		SkillEffect[] skilleff = GetComponentsInChildren<SkillEffect>();
		// Team flags are OR-ed over all child SkillEffects; damage keeps the last nonzero health
		// value at the current level, rounded, so 37.6 becomes 38.
		foreach (SkillEffect se in skilleff){
			if(se.targetType == SkillEffect.typeTarget.AllyTeam){
				affectAllies = true;
			} else if(se.targetType == SkillEffect.typeTarget.EnemyTeam) {
				affectEnemies = true;
			}

			if(se.effectHealthValue[skill.indexLevel] != 0f) {
				damage = Mathf.RoundToInt( se.effectHealthValue[skill.indexLevel] );
			}

		}

	}
	
	public void SetUserTeam(int userTeam) {
		team = userTeam;
	}
	public void SetUserHero(GameObject userHero) {
		hero = userHero;
		
		allyLayer = hero.layer;
		if(allyLayer == LayerMask.NameToLayer("BlueSide")){
			enemyLayer = LayerMask.NameToLayer("RedSide");
			
			enemyStructures = LayerMask.NameToLayer("RedStructures");
			allyStructures = LayerMask.NameToLayer("BlueStructures");
		} else {
			enemyLayer = LayerMask.NameToLayer("BlueSide");	
			
			enemyStructures = LayerMask.NameToLayer("BlueStructures");
			allyStructures = LayerMask.NameToLayer("RedStructures");
		}		
	}
	
	public void ActivateSkill(int indexSkill) {
		// Blocks re-activation during a cast; isUsed is cleared only by ResetScript.
		if(isUsed == true){
			return;
		}
		
		isUsed = true;
		skillIndex = indexSkill;		

		skillTargets.SetCanUseSkill(true);
		skillPosition.SetPositions();
		
		Invoke (SKILL_PASS_1, 0.2f);
		
		
		
		skill.exitSkillState = true;

		ItemManager.instance.ConfirmItemActivation(team, skillIndex);
		
		// Cooldown covers all pulses plus 1.5 s, e.g. effectTimes 1 and interval 1.0 give 2.5 s.
		ItemManager.instance.SetCooldown(team, indexSkill, effectTimes * effectInterval + 1.5f);

        if (shakeCamera)
            ShakePosition();

        AudioManager.instance.Play(skillPosition.GetComponent<AudioSource>(), playSoundInLoop, true);
    }

    public void SkillPass1() {
		// Scans every AttributesController in the scene; a unit is added when its layer matches an
		// enabled side and an enabled category (units or structures).
		AttributesController[] units = FindObjectsOfType(typeof (AttributesController)) as AttributesController[];
		foreach( AttributesController unit in units){
			
			if(affectAllies) {
				if(affectUnits && unit.gameObject.layer == allyLayer) {
					affectedUnits.Add(unit);
				}
				if(affectStructures && unit.gameObject.layer == allyStructures) {
					affectedUnits.Add(unit);
				}
			}

			if(affectEnemies) {
				if(affectUnits && unit.gameObject.layer == enemyLayer) {
					affectedUnits.Add(unit);
				}
				if(affectStructures && unit.gameObject.layer == enemyStructures) {					
					affectedUnits.Add(unit);
				}
			}
		}
				
		SkillPass2();
	}

	private void SkillPass2() {
		
		if(affectedEffects.Count > 0) {
			int index = 0;
			foreach(AttributesController unit in affectedUnits) {
				// Wraps to the first pooled effect when targets outnumber effects, so with eight
				// effects the ninth unit takes over effect 0.
				if(index >= affectedEffects.Count) {
					index = 0;
				}
				unit.SetCurrentHealth(damage, true);
				affectedEffects[index].parent = unit.transform;
				affectedEffects[index].localPosition = Vector3.zero;
				affectedEffects[index].BroadcastMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);
				
				index ++;
			}
		} else {
			foreach(AttributesController unit in affectedUnits) {
				unit.SetCurrentHealth(damage, true);
			}
		}
		
		
		// The counter rises after the hit, so one more hit happens than effectTimes: with
		// effectTimes 1 there is a hit now, another one second later, then SkillPass3.
		effectedTimes ++;
		if(effectedTimes <= effectTimes) {
			Invoke (SKILL_PASS_2, 1f);
		} else {
			SkillPass3();
		}
	}
	
	private void SkillPass3() {
		skill.ResetScriptz();
		
		ResetScript();
	}

    private void ShakePosition() {
        // Shake lasts the whole pulse span plus half a second.
        iTween.ShakePosition(Camera.main.gameObject, iTween.Hash("x", 2, "y", 2, "z", 2, "time", effectInterval * effectTimes + 0.5f));
        iTween.ShakeRotation(Camera.main.gameObject, iTween.Hash("x", 2, "y", 2, "z", 2, "time", effectInterval * effectTimes + 0.5f));
    }
	
	private int damage;
	
	private const string PLAY = "Play";
	private const string ACTIVATE = "Activate";
	private const string DEACTIVATE = "Deactivate";
	private const string SKILL_PASS_1 = "SkillPass1";
	private const string SKILL_PASS_2 = "SkillPass2";
	private const string SKILL_PASS_3 = "SkillPass3";	
	private const string ON_UPDATE = "onupdate";
	private const string ON_COMPLETE = "oncomplete";
	private const string UPDATE_VALUE = "UpdateValue";
	private const string COMPLETE_TWEEN = "CompleteTween";
	private const string TIME = "time";
	private const string DELAY = "delay";
	private const string EASE_TYPE = "easeType";
	private const string FROM = "from";
	private const string TO = "to";

	Vector3 disposePosition;
	
	private bool isUsed;
	
	private void ResetScript(){
		isUsed = false;
		
		// Drops any pending SkillPass1 or SkillPass2 call, so no further pulse fires after a
		// reset.
		CancelInvoke();
		
		AudioManager.instance.Stop(skillPosition.GetComponent<AudioSource>(), false);
		
		skillPosition.updatePosition = false;
		this.transform.position = new Vector3(5000, 0, 0);

		skill.exitSkillState = true;
		// Effects go back under this object, offset to disposePosition, and receive Deactivate.
		foreach(Transform tfs in affectedEffects) {
			tfs.parent = this.transform;
			tfs.localPosition = disposePosition;
			tfs.BroadcastMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);
		}
		
		affectedUnits.Clear();
		effectedTimes = 0;
	}
}
