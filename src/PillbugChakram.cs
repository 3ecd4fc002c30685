/*
 * Drives a thrown-chakram skill on a timer. Once activated, Update advances timeToSkill and fires
 * three one-shot steps, each guarded by a did* flag: show the held chakram, throw it, then release
 * the hero. While the chakram flies, Update steers it from target to target and applies the
 * skill's effect on each arrival. SetTarget and UnsetTarget keep the queue of targets current
 * during this. NextTarget, FinishedSkill and ResetScript wind the throw down, and ResetScript
 * restores the shared state and starts the cooldown. StartMe must run before ActivateSkill,
 * because it fills the cached references that the other methods use.
 */
using UnityEngine;
using System.Collections.Generic;

public class PillbugChakram : MonoBehaviour {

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

	// Gameobjects
	private Renderer holdingChakram;
	private Transform chakram;
	private Renderer chakramRenderer;
	private Transform trail;
	/// <summary>
	/// Four hit markers are reused in rotation. hitIndex picks the next one and wraps from 3 back
	/// to 0.
	/// </summary>
	private Transform[] chakramHit = new Transform[4];
	private int hitIndex;

	// Variaveis de controle
	private bool chakramMoving = false;
	public float speed;
	private Transform currTarget;
	private List<Transform> targets = new List<Transform>();
	private int skillIndex = -1;

	public int targetNumbers;
	/// <summary>
	/// Upper bound on hits per throw, counted by targetsCounter in NextTarget.
	/// </summary>
	public int numberOfTargets = 3;
	private float timeToPass1 = 0.25f;
	private float timeToPass2 = 1f;
	private float timeToFinish = 1.5f;
	/// <summary>
	/// Seconds the chakram may fly before Update abandons the throw and calls ResetScript directly.
	/// </summary>
	private float crakramTimeout = 3f;
	
	private int targetsCounter = 0;
	private bool bStarted = false;
	
	private bool didPass1 = false;
	private bool didPass2 = false;
	private bool didFinish = false;
	
	private bool isUsed = false;
	private float timeToSkill = 0.0f;
	private float chakramTimerTimeout = 0.0f;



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
		heroAnimation = hero.GetComponentInChildren<Animation>();
		heroTransform = hero.transform;
		heroAttributesController = hero.GetComponent<AttributesController>();
		myTransform = transform;

		//gameobjects
		holdingChakram = heroTransform.Find("Graphics/PillbugPelvis/PillbugSpine1/PillbugSpine2/PillbugSpine3/PillbugRibcage/PillbugRCollarbone/PillbugRUpperarm/PillbugRForearm/PillbugRPalm/pill_rang").GetComponent<Renderer>();
		chakram = myTransform.Find("pill_rang_pivot");
		trail = myTransform.Find("pill_rang_pivot/trail");
		chakramHit[0] = myTransform.Find("pill_rang_pivot/chakram_hit1");
		chakramHit[1] = myTransform.Find("pill_rang_pivot/chakram_hit2");
		chakramHit[2] = myTransform.Find("pill_rang_pivot/chakram_hit3");
		chakramHit[3] = myTransform.Find("pill_rang_pivot/chakram_hit4");
		chakramMoving = false;
		trail.gameObject.SetActive(false);
		chakramRenderer = myTransform.Find("pill_rang_pivot/pill_rangAnimation/pill_Rang").GetComponent<Renderer>();
		chakramRenderer.enabled = false;
		chakram.position = disposePosition;

		targets.Clear();
		hitIndex = 0;

	}

	/// <summary>
	/// Ignores calls while a throw is in progress or when they are for another skill slot.
	/// Unparenting the hit markers keeps markers already placed in the world from moving with this
	/// object.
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
		chakramTimerTimeout = 0;
		chakramMoving = false;
		hero.GetComponent<Rigidbody>().isKinematic = true;
		skillIndex = indexSkill;

		skillTargets.SetCanUseSkill(true);
		skillPosition.SetPositions();

		heroAnimation.Play("chakram");

		for(int i=0;i<chakramHit.Length;i++){
			chakramHit[i].parent = null;
		}

	}


	/// <summary>
	/// Queues each target once, skipping the hero's own layer and the Morto layer.
	/// </summary>
	public void SetTarget(Transform targ){
		if(targ.gameObject.layer != hero.layer && targ.gameObject.layer != LayerMask.NameToLayer("Morto") && !targets.Contains(targ))
			targets.Add(targ);
	}

	public void UnsetTarget(Transform targ){
		if(targ.gameObject.layer != hero.layer && targets.Contains(targ))
			targets.Remove(targ);
	}

	
	public void SkillPass1(){
		didPass1 = true;
		holdingChakram.enabled = true;
	}

	/// <summary>
	/// Fires 1 s into the skill. After the opponent is taken as currTarget, the queue holds only
	/// the remaining enemies.
	/// </summary>
	private void SkillPass2(){
		didPass2 = true;
		if(skill.sounds[0] != null)
			AudioManager.instance.Play(heroAttributesController.soundEffect, skill.sounds[0], false);

		if(skill.sounds[1] != null)
			AudioManager.instance.Play(skillPosition.GetComponent<AudioSource>(),skill.sounds[1],true);

		holdingChakram.enabled = false;
		chakram.parent = null; 
		chakram.position = heroTransform.position; 
		// The skill's own opponent is placed first, and only once, so the throw hits it before any
		// queued enemy.
		targets.Remove(skillPosition.myOpponent.transform);
		targets.Insert(0, skillPosition.myOpponent.transform);
		currTarget = targets[0];	
		targets.RemoveAt(0);
		chakram.LookAt(currTarget);

		chakramMoving = true;
		chakramRenderer.enabled = true;
		trail.gameObject.SetActive(true);
	}

	private void Finished(){
		didFinish = true;
		hero.GetComponent<Rigidbody>().isKinematic = false;
		skill.exitSkillState = true;
	}

	
	/// <summary>
	/// Timeline: 0.25 s shows the held chakram, 1 s throws it, 1.5 s hands control back. Each step
	/// runs on the first frame past its threshold.
	/// </summary>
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




		if (Time.timeScale > 0){
			if (chakramMoving){
				
				chakramTimerTimeout+=Time.deltaTime;
				if(chakramTimerTimeout >= crakramTimeout){
					chakramMoving = false;
					ResetScript();
				} else if (Vector3.Distance(chakram.position,currTarget.position) <= speed * Time.smoothDeltaTime * 2){
					
					if(skill.sounds[2] != null)
						AudioManager.instance.Play(currTarget.GetComponent<AttributesController>().soundEffect, skill.sounds[2], false);

					skill.ApplyEffectCurrentAgent(currTarget.gameObject);
					// Drops the marker at height 0.3 under the chakram, keeping its x and z.
					chakramHit[hitIndex].position = new Vector3(chakram.position.x,0.3f,chakram.position.z);
					chakramHit[hitIndex].SendMessage(ACTIVATE,SendMessageOptions.DontRequireReceiver);

					NextTarget();
				} else {
					chakram.LookAt(currTarget.position);
					chakram.Translate(chakram.forward * (speed * Time.smoothDeltaTime),Space.World);
				}
				
			}
		}
		
	}
	
	/// <summary>
	/// With numberOfTargets 3, the counter reads 1, 2 and 3 after successive hits, so the third hit
	/// ends the throw even if targets remain. A dead or Morto-layer target is popped and the
	/// counter is decremented before the recursive call, so it costs no hit. Targets without an
	/// AttributesController are still used.
	/// </summary>
	private void NextTarget(){
		targetsCounter++;
		hitIndex++;
		if(hitIndex >= chakramHit.Length)
			hitIndex = 0;
		
		
		if (targets.Count > 0 && targetsCounter < numberOfTargets){
			
			currTarget = targets[0];	
			targets.RemoveAt(0);
			
			if(currTarget.gameObject.GetComponent<AttributesController>() != null){
				if (currTarget.gameObject.GetComponent<AttributesController>().hpCurrent <= 0 || currTarget.gameObject.layer == LayerMask.NameToLayer("Morto")){
					targetsCounter--;// Don't count the next, doesn't exist
					NextTarget();
				} else {
					skillPosition.parent = currTarget.gameObject;
				}
			}
			
		} else {
			chakramMoving = false;
			FinishedSkill();
		}
		
	}
	
	/// <summary>
	/// Hides the chakram and empties the queue, leaving the full reset for 0.7 s later. The trail
	/// stays on until then.
	/// </summary>
	private void FinishedSkill(){
		
		for(int i=0;i<chakramHit.Length;i++){
			chakramHit[i].parent = myTransform;
		}
		hitIndex = 0;
		
		targetsCounter = 0;
		Invoke("ResetScript",0.7f);
		chakramRenderer.enabled = false;
		targets.Clear();
		
		if(skill.sounds[1] != null)
			AudioManager.instance.FadeOutSource(skillPosition.GetComponent<AudioSource>());
	}

	
	/// <summary>
	/// Runs either 0.7 s after the last hit or at the flight timeout. If a throw is active, it
	/// restores everything and sets the cooldown for the skill's current level. Otherwise it
	/// reports the skill as failed.
	/// </summary>
	private void ResetScript(){
		
		
		if(isUsed){
			
			for(int i=0;i<chakramHit.Length;i++){
				chakramHit[i].parent = myTransform;
			}
			hitIndex = 0;
			
			targetsCounter = 0;
			targets.Clear();
			chakramMoving = false;
			chakramTimerTimeout = 0;
			chakramRenderer.enabled = false;
			trail.gameObject.SetActive(false);
			holdingChakram.enabled = false;
			chakram.parent = myTransform; 
			chakram.localPosition = Vector3.zero; 
			myTransform.position = disposePosition;
			
			if(skill.sounds[1] != null)
				AudioManager.instance.Stop(skillPosition.GetComponent<AudioSource>(), true);
			
			heroAttributesController.SetCooldown(skillIndex, cooldown[skill.indexLevel]);
			
			skill.ResetScriptz();
			isUsed = false;
		} else {
			skill.FailSKill();
		}
	}
	
}
