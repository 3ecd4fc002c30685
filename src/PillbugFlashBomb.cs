/*
 * Runs a thrown flash-bomb skill on a timer. After activation, Update fires three one-shot steps:
 * at 0.25 s it shows the bomb in hand and fixes the landing point, at 0.5 s it throws, and at 1.25
 * s it releases the hero. The throw is three iTween tweens running together and ending in Explode.
 * Explode applies the skill's effect and schedules ResetScript one second later. The hand-held
 * bomb is touched only when the hero's name is Pill Bug.
 */
using UnityEngine;

public class PillbugFlashBomb : MonoBehaviour {

	// Skillz
	private GameObject hero;
	private Animation heroAnimation;
	private Transform heroTransform;
	private AttributesController heroAttributesController;

	// Scripts
	private Skill skill;
	private SkillPosition skillPosition;
	private SkillTargets skillTargets;

	// Variables
	public float[] cooldown;
	
	// Objects
	private Transform myTransform;
	private Vector3 disposePosition;

	// Constants
	private const string ACTIVATE = "Activate";
	private const string DEACTIVATE = "Deactivate";

	// GameObjects
	private Renderer holdingBomb;
	private Transform flashBomb;
	private Animation explosion;
	private float height = 1.4f;
	private float time = .6f;
	
	private Vector3 targetPosition;
	
	private int skillIndex = -1;
	
	/// <summary>
	/// Times in seconds since activation. Each step runs on the first frame past its time.
	/// </summary>
	private float timeToPass1 = 0.25f;
	private float timeToPass2 = 0.5f;
	private float timeToFinish = 1.25f;
	
	private bool bStarted = false;
	
	private bool didPass1 = false;
	private bool didPass2 = false;
	private bool didFinish = false;
	
	private bool isUsed = false;
	private float timeToSkill = 0.0f;


	
	public void Update () {

		if(isUsed){
			timeToSkill += Time.deltaTime;
			if (timeToSkill > timeToPass1 && !didPass1){
				SkillPass1();
			}
			if (timeToSkill > timeToPass2 && !didPass2){
				SkillPass2();
			}
			if (timeToSkill > timeToFinish && !didFinish){
				Finished();
			}
		}
	}

	// Metodo que inicia
	void StartMe(){
		if(bStarted){
			return;
		}
		bStarted = true;
		
		// Variaveis base
		disposePosition = new Vector3(0, -5000, 0);
	
		// Objetos
		skillTargets = GetComponentInChildren<SkillTargets>();
		skillPosition = GetComponentInChildren<SkillPosition>();
		skillPosition.GetComponent<AudioSource>().dopplerLevel = 1;
		skillPosition.GetComponent<AudioSource>().minDistance = 3;
		skillPosition.GetComponent<AudioSource>().maxDistance = 22;
		skill = GetComponent<Skill>();
		
		// Objetos na cena
		hero = skill.hero;
		heroAnimation = hero.transform.Find("Graphics").GetComponent<Animation>();
		heroTransform = hero.transform;
		heroAttributesController = hero.GetComponent<AttributesController>();
		myTransform = transform;

		// GameObjects
		if(heroAttributesController.sName == "Pill Bug")
			holdingBomb = heroTransform.Find("Graphics/PillbugPelvis/PillbugSpine1/PillbugSpine2/PillbugSpine3/PillbugRibcage/PillbugRCollarbone/PillbugRUpperarm/PillbugRForearm/PillbugRPalm/Flash_bomb").GetComponent<Renderer>();
		flashBomb = myTransform.Find("FlashBomb_pivot");
		explosion = myTransform.Find("TargetsPosition/explosion_pivot/FlashBomb_explosion").GetComponent<Animation>();

		flashBomb.gameObject.SetActive(false);

	}

	/// <summary>
	/// Refuses a new activation while the skill is in use or when the call is for another skill
	/// slot.
	/// </summary>
	public void ActivateSkill(int indexSkill) {
		if(isUsed){
			return;
		}
		if(indexSkill != skill.indexSkill)
			return;
		hero.GetComponent<SkillController>().skillState[indexSkill] = SkillController.state.Using;
		isUsed = true;


		didPass1 = false;
		didPass2 = false;
		didFinish = false;
		
		timeToSkill = 0;

		hero.GetComponent<Rigidbody>().isKinematic = true;
		skillIndex = indexSkill;

		skillTargets.SetCanUseSkill(true);
		skillPosition.SetPositions();

		if(heroAttributesController.sName == "Pill Bug"){
			heroAnimation.gameObject.GetComponent<Animation>()["flashbomb"].speed = 1.8f;
			heroAnimation.CrossFade("flashbomb");
		}
	}

	
	private void SkillPass1(){
		didPass1 = true;
		if(heroAttributesController.sName == "Pill Bug")
			holdingBomb.enabled = true;
		
		// Reads the landing point here, 0.25 s before the throw, and the throw uses this value.
		targetPosition = skillPosition.tmpLocation;

	}
	
	private void SkillPass2(){
		didPass2 = true;
		
		if(skill.sounds[0] != null)
			AudioManager.instance.Play(skillPosition.GetComponent<AudioSource>(),skill.sounds[0],false);

		if(heroAttributesController.sName == "Pill Bug")
			holdingBomb.enabled = false;

		// The bomb starts out facing the same way as the hero.
		flashBomb.rotation = heroTransform.rotation;

		flashBomb.gameObject.SetActive(true);
		
		// Rises 1.4 over 0.3 s, then falls 1.4 starting at 0.27 s, giving an arc that matches the
		// 0.6 s horizontal tween.
		iTween.MoveBy(flashBomb.gameObject, iTween.Hash("y", height,"time",time/2, "easeType", iTween.EaseType.easeOutCubic));
		iTween.MoveBy(flashBomb.gameObject, iTween.Hash("y", -height, "time", time/2, "delay",time/2-.03f, "easeType", iTween.EaseType.easeInCubic));
		// The tween runs on the bomb, but its callbacks go to this object: UpdatePosition on each
		// step, and Explode on completion about 1.1 s after activation.
		iTween.ValueTo(flashBomb.gameObject, iTween.Hash(
			"from", hero.transform.position,
			"to", targetPosition,
			"time", time,
			"onupdate", "UpdatePosition",
			"onupdatetarget", gameObject,
			"oncomplete", "Explode",
			"oncompletetarget",gameObject,
			"easeType",iTween.EaseType.linear));
	}
	
	/// <summary>
	/// Takes only x and z from the tween, so the height from the MoveBy arc is kept.
	/// </summary>
	private void UpdatePosition(Vector3 newPosition){
		flashBomb.position = new Vector3 (newPosition.x,flashBomb.position.y,newPosition.z);
	}
	
	private void Explode(){
		
		if(skill.sounds[1] != null)
			AudioManager.instance.Play(skillPosition.GetComponent<AudioSource>(),skill.sounds[1],false);

		flashBomb.gameObject.SetActive(false);
		explosion.Play();
		explosion.BroadcastMessage(ACTIVATE,SendMessageOptions.DontRequireReceiver);
		skill.ApplyEffectCurrent();
		// The reset comes about 2.1 s after activation, after Finished has already run at 1.25 s.
		Invoke("ResetScript",1);
		
		
	}

	private void Finished(){
		didFinish = true;
		hero.GetComponent<Rigidbody>().isKinematic = false;
		skill.exitSkillState = true;
	}
	
	/// <summary>
	/// If the skill is active, it stops the explosion, parks this object, sets the cooldown for the
	/// current level and clears isUsed. Otherwise it reports failure.
	/// </summary>
	private void ResetScript(){
		
		
		if(isUsed){
			explosion.Stop();
			explosion.BroadcastMessage(DEACTIVATE,SendMessageOptions.DontRequireReceiver);
			myTransform.position = disposePosition;
			
			if(heroAttributesController.sName == "Pill Bug")
				holdingBomb.enabled = false;
			
			heroAttributesController.SetCooldown(skillIndex, cooldown[skill.indexLevel]);

			skill.ResetScriptz();
			isUsed = false;
		} else {
			skill.FailSKill();
		}
	}
}
