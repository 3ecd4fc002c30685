/*
 * Fires five staggered homing shots. Each one lands on its own entry in targets and leaves a
 * fireplace and a burning floor patch there. The lists shots, fireplace, burnFloor, targets and
 * trails are parallel: index a in one pairs with index a in the others, and the code reads indexes
 * 0–4. Update drives the timeline: SkillPass1 after 0.5 s schedules the five DoShot calls, and
 * Finished after 1.3 s releases the hero. Each arrival calls DeactiveShot, which schedules
 * RemoveWall after duration[level]; RemoveWall plays the fireplaces backwards and sets
 * dismissWall. With that flag set, DismissFireplace fades the floor, and the fade's completion
 * reaches FinishSkill and ResetScript.
 */
using UnityEngine;
using System.Collections.Generic;

public class PhoenixFirewall : MonoBehaviour {
	
	private GameObject hero;
	private Animation 	   heroAnimation;
	private Transform      heroTransform;
	private AttributesController heroAttributesController;
	
	
	private Skill skill;
	private SkillPosition skillPosition;
	private SkillTargets skillTargets;
	
	public float[] cooldown;
	public float[] duration;

	private int skillIndex = -1;
	private Transform myTransform;
	private Vector3 disposePosition;
	
	/// <summary>
	/// Shot a flies to targets[a], and its fireplace and floor patch are placed there.
	/// </summary>
	public List<Transform> targets = new List<Transform>();
	/// <summary>
	/// Built in StartMe from a child path under each shot, at the same index as shots.
	/// </summary>
	private List<Transform> trails = new List<Transform>();
	
	private const string ACTIVATE = "Activate";
	private const string DEACTIVATE = "Deactivate";

	/// <summary>
	/// One in-flight flag per shot; its length of 5 sets how many shots Update moves.
	/// </summary>
	private bool[] didShots = new bool[5];
	/// <summary>
	/// Set by the first SkillPass1 and only cleared in StartMe, so Update keeps scanning didShots
	/// after the first use.
	/// </summary>
	private bool didIt;
	/// <summary>
	/// Set by RemoveWall; DismissFireplace clears the wall only when it is true.
	/// </summary>
	private bool dismissWall;
	private bool burning;
	/// <summary>
	/// The next shot DoShot launches, wrapping at shots.Count.
	/// </summary>
	private int shotIndex;
	
	public List<Transform> shots = new List<Transform>();
	public List<Transform> fireplace = new List<Transform>();
	public List<Transform> burnFloor = new List<Transform>();
	
	/// <summary>
	/// Scratch fields reused for each shot inside the Update loop.
	/// </summary>
	private Vector3 target;
	private Transform shot;
	
	public float speed;
	public float minDistance;
	
	private float effectFrequency;
	private float effectFrequencyTimer;

	public bool bStarted = false;

	private bool didPass1 = false;
	private float timeToPass1 = 0.5f;
	private bool didFinish = false;
	private float timeToFinish = 1.3f;
	
	private bool isUsed;
	
	private float timeToSkill = 0f;

	// Use this for initialization
	void StartMe () {
		if(bStarted){
			return;
		}
		bStarted = true;
		
		disposePosition = new Vector3(0, -5000, 0);
		skillTargets = this.GetComponentInChildren<SkillTargets>();
		skillPosition = this.GetComponentInChildren<SkillPosition>();
		skill = this.GetComponent<Skill>();
		hero = skill.hero;
		heroAnimation = hero.transform.Find("Graphics").GetComponent<Animation>();
		heroTransform = hero.transform;
		heroAttributesController = hero.GetComponent<AttributesController>();
		myTransform = transform;
		didIt = false;
		
		// Each shot needs a child at this path; shots must hold at least didShots.Length entries.
		for(int a = 0; a < didShots.Length; a++){
			didShots[a] = false;
			trails.Add(shots[a].Find("ShotPivot/phoenix_shot/trail"));
		}
		
		effectFrequency = 1f;
		effectFrequencyTimer = effectFrequency;
	}
	
	public void ActivateSkill(int indexSkill){
		if(isUsed) return;
		if(indexSkill != skill.indexSkill) return;

		hero.GetComponent<SkillController>().skillState[indexSkill] = SkillController.state.Using;
		isUsed = true;
		didPass1 = false;
		didFinish = false;
		timeToSkill = 0f;

		hero.GetComponent<Rigidbody>().isKinematic = true;
		
		if(skill.sounds[0] != null){
			AudioManager.instance.Play(skillTargets.GetComponent<AudioSource>(), skill.sounds[0], false);
		}
		
		effectFrequencyTimer = effectFrequency;
		
		skillIndex = indexSkill;

		skillPosition.SetPositions();
		skillTargets.SetCanUseSkill(true);
		// DoShot parents shots to skillPosition, so aligning it to the hero's facing orients the
		// launch frame.
		skillPosition.transform.rotation = heroTransform.rotation;
		heroAnimation.Play("firewall");
		
		shotIndex = 0;
		dismissWall = false;
		burning = false;
		
		// Sends Activate to this object and every child; ResetScript sends Deactivate the same
		// way.
		gameObject.BroadcastMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);
		
		// Parks the first five pooled objects of each list so that nothing from a previous use
		// stays visible.
		for(int a = 0; a < 5; a++){
			fireplace[a].position = disposePosition;
			burnFloor[a].position = disposePosition;
			shots[a].position = disposePosition;
		}
	}
	
	public void DoShot(){
		if(!isUsed) return;
		didShots[shotIndex] = true;
		shots[shotIndex].parent = skillPosition.transform;
		// The shot starts at the hero's x/z at height 0.7, then steps 300 * 0.001 = 0.3 units
		// toward its target.
		shots[shotIndex].position = new Vector3(heroTransform.position.x, 0.7f, heroTransform.position.z);
		shots[shotIndex].LookAt(targets[shotIndex]);
		shots[shotIndex].Translate(shots[shotIndex].forward * 300 * 0.001f, Space.World);
		trails[shotIndex].gameObject.SetActive(true);
		
		shotIndex++;
		// Five DoShot calls with five shots use indexes 0 to 4 once each and leave the index back
		// at 0.
		if(shotIndex >= shots.Count) shotIndex = 0;
	}
	
	public void SkillPass1(){
		if(skill.sounds[1] != null){
			AudioManager.instance.Play(skillTargets.GetComponent<AudioSource>(), skill.sounds[1], false);
		}

		// The delays of 0, 0.1, 0.2, 0.3 and 0.4 s stagger the five launches.
		Invoke("DoShot", 0f);
		Invoke("DoShot", 100 * 0.001f);
		Invoke("DoShot", 200 * 0.001f);
		Invoke("DoShot", 300 * 0.001f);
		Invoke("DoShot", 400 * 0.001f);
		
		didIt = true;	
		didPass1 = true;
	}
	
	/// <summary>
	/// Runs when shot index arrives. Every arrival schedules its own RemoveWall, and each of those
	/// calls acts on all five fireplaces.
	/// </summary>
	public void DeactiveShot(int index){

		if(skill.sounds[2] != null){
			AudioManager.instance.Play(skillTargets.GetComponent<AudioSource>(), skill.sounds[2], true);
		}

		fireplace[index].position = targets[index].position;
		burnFloor[index].position = targets[index].position;
		// Fades the floor patch in to full alpha over 2 s.
		iTween.FadeTo(burnFloor[index].gameObject, iTween.Hash("alpha", 1, "time", 2));
		// Rewinds the clip to play forward from the start, since RemoveWall may have left it
		// reversed at its end.
		fireplace[index].GetComponent<Animation>()["firewall_fireplace"].speed = 1f;
		fireplace[index].GetComponent<Animation>()["firewall_fireplace"].time = 0f;
		fireplace[index].GetComponent<Animation>().Play();
		didShots[index] = false;
		trails[index].position = shots[index].position;
		shots[index].position = disposePosition;
		shots[index].parent = myTransform;
		shots[index].localScale = Vector3.one;
		
		Invoke("RemoveWall", duration[skill.indexLevel]);
	}
	
	/// <summary>
	/// Always plays the sound; the fireplaces are parked and the floor is faded only once
	/// RemoveWall has set dismissWall.
	/// </summary>
	public void DismissFireplace(){
		if(skill.sounds[3] != null){
			AudioManager.instance.Play(skillTargets.GetComponent<AudioSource>(), skill.sounds[3], false);
		}

		burning = false;
		
		if(dismissWall){
			if(skillTargets.GetComponent<AudioSource>().clip != null){
				AudioManager.instance.FadeOutSource(skillTargets.GetComponent<AudioSource>());
			}
			foreach(Transform fp in fireplace){
				fp.position = disposePosition;
			}
			// Only the first fade carries the oncomplete, so FinishSkill runs once, 1 s delay plus
			// 2 s fade = 3 s later.
			iTween.FadeTo(burnFloor[0].gameObject, iTween.Hash("alpha", 0, "time", 2, "delay", 1f, "oncomplete", "FinishSkill", "oncompletetarget", gameObject));
			iTween.FadeTo(burnFloor[1].gameObject, iTween.Hash("alpha", 0, "time", 2, "delay", 1f));
			iTween.FadeTo(burnFloor[2].gameObject, iTween.Hash("alpha", 0, "time", 2, "delay", 1f));
			iTween.FadeTo(burnFloor[3].gameObject, iTween.Hash("alpha", 0, "time", 2, "delay", 1f));
			iTween.FadeTo(burnFloor[4].gameObject, iTween.Hash("alpha", 0, "time", 2, "delay", 1f));
		}
	}
	
	public void FinishSkill(){
		// Guards against a late tween completion arriving after a reset.
		if(!isUsed) return;
		foreach(Transform bf in burnFloor){
			bf.position = disposePosition;
		}
		ResetScript();
	}
	
	// Update is called once per frame
	public void Update () {
		if(isUsed){
			timeToSkill += Time.deltaTime;
			if(timeToSkill > timeToPass1 && !didPass1){
				SkillPass1();	
			}
			if(timeToSkill > timeToFinish && !didFinish){
				Finished();	
			}
		}
		// Runs even when isUsed is false, and returns while the game is paused (timeScale 0) so
		// shots freeze.
		if(didIt){
			if(Time.timeScale <= 0) return;
			for(int a = 0; a < didShots.Length; a++){
				if(didShots[a]){
					target = targets[a].position;
					shot = shots[a];
					
					shot.LookAt(target);
					// Scaled by smoothDeltaTime, so speed is in units per second; speed 10 at 60
					// fps moves about 0.17 units per frame.
					shot.Translate(shot.forward * (speed * Time.smoothDeltaTime), Space.World);
					
					// DeactiveShot clears didShots[a], so each arrival is handled once.
					if(Vector3.Distance(shots[a].position, target) <= minDistance){
						DeactiveShot(a);
					}
				}
			}
		}
	}
	
	
	public void RemoveWall(){
		if(!isUsed) return;
		foreach(Transform trail in trails){
			trail.gameObject.SetActive(false);
			trail.position = disposePosition;
			// IndexOf pairs each trail with the fireplace at the same index; the clip then plays
			// backwards from its end at speed -1.
			fireplace[trails.IndexOf(trail)].GetComponent<Animation>()["firewall_fireplace"].speed = -1f;
			fireplace[trails.IndexOf(trail)].GetComponent<Animation>()["firewall_fireplace"].time = fireplace[trails.IndexOf(trail)].GetComponent<Animation>()["firewall_fireplace"].length;
			fireplace[trails.IndexOf(trail)].GetComponent<Animation>().Play();
			dismissWall = true;
		}
	}

	/// <summary>
	/// At 1.3 s the hero's physics is restored and Skill is told to exit, while the wall keeps
	/// burning on its own timers.
	/// </summary>
	public void Finished () {
			hero.GetComponent<Rigidbody>().isKinematic = false;			
			skill.exitSkillState = true;
			didFinish = true;
	}

	/// <summary>
	/// On a running skill this stops the audio, deactivates the children, parks this object and
	/// starts the cooldown; otherwise the Skill is told the activation failed.
	/// </summary>
	private void ResetScript () {
		if(isUsed){
			if(skill.sounds[2] != null){
				AudioManager.instance.Stop(skillTargets.GetComponent<AudioSource>(), true);
			}
			
			gameObject.BroadcastMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);
			myTransform.position = disposePosition;
			dismissWall = false;
			
			heroAttributesController.SetCooldown(skillIndex, cooldown[skill.indexLevel]);
			isUsed = false;
			skill.ResetScriptz();
		} else {
			skill.FailSKill();
		}
	}
}
