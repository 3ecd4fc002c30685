/*
 * Runs a timed area item that applies the skill's effect to targets in its area, makes their
 * rigidbodies kinematic and plays a pooled snare animation at each. ActivateSkill locks the item,
 * sets the cooldown and schedules SkillPass1 after 0.2 s. SkillPass1 hits the current targets,
 * turns on particles, then opens a window in which SetTarget takes newcomers until ResetScript
 * runs effectDuration later. Ally and enemy layers are set only by SetUserHero.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemEntangle : MonoBehaviour {

	private GameObject hero;
	private bool isUsed;
	
	private Skill skill;
	private SkillPosition skillPosition;
	private SkillTargets skillTargets;
	private int fxIndex;
	
	private Vector3 disposePosition;
	
	private Vector3 skillArea;
	
	public float effectDuration;
	
	int team;
	Transform myTransform;

	private bool affectEnemies;
	private bool affectAllies;

	private bool startedEffect;
	
	private int enemyLayer;
	private int allyLayer;

	/// <summary>
	/// Objects already hit in this cast; SetTarget checks it so each target is affected once.
	/// </summary>
	private List<GameObject> affectedTargets = new List<GameObject>();
	private List<Transform> affectedTrans = new List<Transform>();
	private List<Animation> affectedAnims = new List<Animation>();


    public Transform graphics;
    public Transform affectedGraphics;
	public string affectedGraphicsAnim;
	/// <summary>
	/// Next slot in affectedTrans and affectedAnims, wrapping to 0 after the last of the eight.
	/// </summary>
	int currentFX;

	private ParticleEmitter[] particles;

	private float radius;

	private const string PLAY = "Play";
	private const string ACTIVATE = "Activate";
	private const string DEACTIVATE = "Deactivate";
	private const string SKILL_PASS_1 = "SkillPass1";
	private const string SKILL_PASS_2 = "SkillPass2";
	
	void Start() {
		skillTargets = GetComponentInChildren<SkillTargets>();
		skillPosition = GetComponentInChildren<SkillPosition>();

		// Area radius in world units, e.g. scale x 4 and collider radius 0.5 give 2.
		radius = skillPosition.transform.localScale.x * skillPosition.GetComponent<SphereCollider>().radius;

		skillArea = skillPosition.transform.localScale;

		
		SkillEffect[] skilleff = GetComponentsInChildren<SkillEffect>();
		foreach (SkillEffect se in skilleff){
			if(se.targetType == SkillEffect.typeTarget.AllyTeam){
				affectAllies = true;
			} else if(se.targetType == SkillEffect.typeTarget.EnemyTeam) {
				affectEnemies = true;
			}
		}
		
		skill = GetComponent<Skill>();
		hero = skill.hero;
		myTransform = transform;
		
		disposePosition = new Vector3(0, -5000, 0);

		// The prefab reference is replaced by its instance, which starts with emission off and is
		// parented to skillPosition so it follows the area.
		graphics = (Transform)Transform.Instantiate(graphics, disposePosition, Quaternion.identity);
		particles = graphics.GetComponentsInChildren<ParticleEmitter>();
		foreach(ParticleEmitter part in particles) {
			part.emit = false;
		}

		graphics.eulerAngles = new Vector3(270, 0, 0);
		graphics.parent = skillPosition.transform;
		graphics.localPosition = Vector3.zero;
		Transform tfs = graphics.Find("Area");
		// The Area child moves directly under skillPosition at unit scale, so it takes on the
		// area's scale.
		tfs.parent = skillPosition.transform;
		tfs.localScale = Vector3.one;

		for(int i = 0; i<8; i++) {

			// Each new instance is stored back in affectedGraphics, so the next iteration clones
			// it.
			affectedGraphics = (Transform)Transform.Instantiate(affectedGraphics, disposePosition, Quaternion.identity);
			affectedTrans.Add(affectedGraphics);
			affectedAnims.Add(affectedGraphics.GetComponentInChildren<Animation>());
		}

		startedEffect = false;
	}
	
	public void SetUserTeam(int userTeam) {
		team = userTeam;
	}

	public void SetUserHero(GameObject userHero) {
		hero = userHero;

		allyLayer = hero.layer;
		if(allyLayer == LayerMask.NameToLayer("BlueSide")){
			enemyLayer = LayerMask.NameToLayer("RedSide");
		} else {
			enemyLayer = LayerMask.NameToLayer("BlueSide");		
		}

	}

	public void ActivateSkill(int indexSkill) {
		// Blocks re-activation during a cast; isUsed is cleared only by ResetScript.
		if(isUsed == true){
			return;
		}
		
		isUsed = true;
		
		startedEffect = false;

		affectedTargets.Clear();
		skillTargets.SetCanUseSkill(true);
		skillPosition.SetPositions();

		
		
		ItemManager.instance.ConfirmItemActivation(team, skill.indexSkill);				
		
		// Cooldown is the effect duration plus 0.45 s, e.g. 3 s gives 3.45 s.
		ItemManager.instance.SetCooldown(team, skill.indexSkill, effectDuration + 0.45f);
		
		Invoke ("SkillPass1", 0.2f);
	}
	
	public void SkillPass1() {

		if(skill.sounds[0] != null)
			AudioManager.instance.Play(skillPosition.GetComponent<AudioSource>(), skill.sounds[0], false);
		
		skillPosition.BroadcastMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);		
		foreach(ParticleEmitter part in particles) {
			part.emit = true;
		}

		if(affectEnemies) {
			List<GameObject> targetList = skillTargets.GetEnemyTargets(allyLayer);
			foreach(GameObject go in targetList) {
				affectedTargets.Add(go);
				skill.ApplyEffectCurrentAgent(go);

				// A kinematic rigidbody is no longer moved by physics forces.
				go.GetComponent<Rigidbody>().isKinematic = true;

				affectedTrans[currentFX].position = go.transform.position;
				affectedTrans[currentFX].rotation = Quaternion.identity;
				affectedAnims[currentFX].Play(affectedGraphicsAnim);
				
				currentFX ++;
				if(currentFX >= affectedTrans.Count) {
					currentFX = 0;
				}
			}
		}

		if(affectAllies) {
			List<GameObject> targetList = skillTargets.GetAllyTargets(allyLayer);
			foreach(GameObject go in targetList) {
				affectedTargets.Add(go);
				skill.ApplyEffectCurrentAgent(go);
				
				go.GetComponent<Rigidbody>().isKinematic = true;
				
				affectedTrans[currentFX].position = go.transform.position;
				affectedTrans[currentFX].rotation = Quaternion.identity;
				affectedAnims[currentFX].Play(affectedGraphicsAnim);
				
				currentFX ++;
				if(currentFX >= affectedTrans.Count) {
					currentFX = 0;
				}
			}
		}
		// From here SetTarget accepts new targets until ResetScript clears the flag.
		startedEffect = true;

		skill.exitSkillState = true;
		skill.dontResetOnNextExit = true;
		
		// The reset is timed from this pass, so it lands 0.2 s plus effectDuration after
		// activation.
		Invoke ("ResetScript", effectDuration);
	}
	
	private void SetTarget(Transform targ) {
		if(startedEffect){
			// Only a layer match qualifies; structure layers are not checked here.
			if((affectEnemies && targ.gameObject.layer == enemyLayer) || (affectAllies && targ.gameObject.layer == allyLayer)){

				if(affectedTargets.Contains(targ.gameObject)){
					return;
				}
				affectedTargets.Add(targ.gameObject);
				skill.ApplyEffectCurrentAgent(targ.gameObject);

				targ.GetComponent<Rigidbody>().isKinematic = true;
				
				affectedTrans[currentFX].position = targ.position;
				affectedTrans[currentFX].rotation = Quaternion.identity;
				affectedAnims[currentFX].Play(affectedGraphicsAnim);
				
				currentFX ++;
				if(currentFX >= affectedTrans.Count) {
					currentFX = 0;
				}
			}
		}
	}
	
	void ResetScript(){
		// The isUsed guard makes a repeated call do nothing.
		if(isUsed){
			affectedTargets.Clear();
		
			skillPosition.BroadcastMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);

			foreach(Transform tfs in affectedTrans) {
				tfs.position = disposePosition;
			}
			foreach(ParticleEmitter part in particles) {
				part.emit = false;
			}

			skillPosition.updatePosition = false;
			myTransform.position = disposePosition;
			isUsed = false;

			startedEffect = false;
			
			skill.exitSkillState = true;		
			skill.ResetScriptz();
		}
	}
}
