/*
 * Summons an army that walks from target to target for a fixed time. After activation, Update runs
 * a timeline on one timer: at 1.2 s Pass1 starts the army's particles and animation and raises the
 * leader, and at 2 s Finished frees the hero. From Pass1 on, the army moves for armyDuration
 * seconds before FinishedSkill schedules ResetScript 0.7 s later. Targets come in through
 * SetArmyTarget into a queue: the first becomes currTarget directly, and NextTarget takes later
 * ones once the current target is reached dead. StartMe must run before ActivateSkill, since it
 * clones the glow and army prefabs and caches the hero's components.
 */
using UnityEngine;
using System.Collections.Generic;


public class GhostEmperorEternalArmy : MonoBehaviour {
	
	int skillIndex = -1;
	GameObject hero;
	Animation heroAnimation;
	Transform heroTransform;
	AttributesController heroAttributesController;
	Skill skill;
	SkillPosition skillPosition;
	SkillTargets skillTargets;
	public float[] cooldown;

	Transform myTransform;
	Vector3 disposePosition;

	const string ACTIVATE = "Activate";
	const string DEACTIVATE = "Deactivate";

	bool armyMoving = false;
	bool armyStarted = false;
	public float speed;

	Transform currTarget;
	AttributesController currTargetAtt;
	public List<Collider> targets = new List<Collider>();

	bool bStarted;
	bool didPass1;
	bool didFinish;
	bool isUsed;
	float timeToSkill;
	float timeToPass1 = 1.2f;
	float timeToFinish = 2f;

	float damageTick = 1F;
	float damageTickTimer;

	public float armyDuration = 8f;
	float armyDurationTimer = 0f;

	public Transform army;
	Animation leaderArmy;
	Transform leaderArmyTransform;
	public Transform handGlow;
	Animation[] glow;

	ParticleEmitter[] pSystem;
	
	void StartMe() {
		
		if (bStarted)
			return;
		
		bStarted = true;
		
		disposePosition = new Vector3(0, -5000, 0);
		
		skillTargets = GetComponentInChildren<SkillTargets>();
		skillPosition = GetComponentInChildren<SkillPosition>();
		currTarget = null;
		skill = GetComponent<Skill>();
		hero = skill.hero;
		heroAnimation = hero.GetComponentInChildren<Animation>();
		heroTransform = hero.transform;
		heroAttributesController = hero.GetComponent<AttributesController>();
		myTransform = transform;
		
		armyMoving = false;
		
		myTransform.position = disposePosition;
		targets.Clear();
		

		// The clone replaces the prefab reference and sits at the dispose point until activation
		// parents it to the hero's Graphics.
		handGlow = (Transform)Instantiate(handGlow, disposePosition, Quaternion.identity);
		glow = handGlow.GetComponentsInChildren<Animation>();

		// The army is cloned under this object; its emitters start off and the leader's animation
		// is stopped until Pass1.
		army = (Transform) Instantiate(army);
		army.parent = myTransform;
		army.localPosition = Vector3.zero;
		leaderArmy = army.Find("leader_army").GetComponent<Animation>();
		leaderArmyTransform = leaderArmy.transform;
		leaderArmy.Stop();

		pSystem = army.GetComponentsInChildren<ParticleEmitter>();
		foreach (ParticleEmitter p in pSystem)
		{
			p.emit = false;
		}
	}
	
	public void ActivateSkill (int indexSkill)
	{
		if (isUsed)
			return;
		
		if (indexSkill != skill.indexSkill)
			return;
		
		hero.GetComponent<SkillController>().skillState[indexSkill] = SkillController.state.Using;
		isUsed = true;

		targets.Clear();

		handGlow.parent = heroTransform.Find("Graphics");
		handGlow.localPosition = Vector3.zero;
		handGlow.localRotation = Quaternion.Euler(Vector3.zero);

		didPass1 = false;
		didFinish = false;
		timeToSkill = 0;
		damageTickTimer = 0f;
		armyDurationTimer = 0f;

		armyMoving = false;
		
		hero.GetComponent<Rigidbody>().isKinematic = true;
		
		skillIndex = indexSkill;
		
		// During the skill the army is unparented, and Update sets its world position to this
		// object's position each frame.
		army.parent = null;
		army.position = disposePosition;
		
		skillTargets.SetCanUseSkill(true);
		skillPosition.SetPositions();
		
		heroAnimation.CrossFade("skill4");
		foreach (Animation g in glow)
			g.Play();
		
		armyStarted = false;

		if(skill.sounds[0] != null) AudioManager.instance.Play(skill.heroAttributes.soundEffect, skill.sounds[0], false);

		// The leader is sunk one unit so that Pass1's tween can raise its local y from -1 to 0
		// over one second.
		leaderArmyTransform.localPosition = new Vector3(leaderArmyTransform.localPosition.x, -1f, leaderArmyTransform.localPosition.z);
	}
	
	public void Pass1 ()
	{
		didPass1 = true;

		foreach (ParticleEmitter p in pSystem)
		{
			p.emit = true;
		}

		leaderArmy.Play();
	
		armyStarted = true;
		
		iTween.ValueTo(base.gameObject, iTween.Hash ("from", -1f,"to", 0,"time", 1,"onupdate", "UpdateArmyPosition", "easetype", iTween.EaseType.linear));

		if(skill.sounds[1] != null) AudioManager.instance.Play(skillPosition.GetComponent<AudioSource>(), skill.sounds[1], true);
	}

	void UpdateArmyPosition (float y)
	{
		leaderArmyTransform.localPosition = new Vector3 (leaderArmyTransform.localPosition.x, y, leaderArmyTransform.localPosition.z);
	}

	void Finished ()
	{
		didFinish = true;

		hero.GetComponent<Rigidbody>().isKinematic = false;

		skill.exitSkillState = true;
	}

	
	public void SetArmyTarget (Collider targ)
	{
		// Colliders on the hero's own layer or the Morto layer are skipped. While no target is
		// held, the accepted collider becomes currTarget at once and leaves the queue; later ones
		// wait in arrival order.
		if (targ.gameObject.layer != hero.layer && targ.gameObject.layer != LayerMask.NameToLayer("Morto"))
		{
			if (!targets.Contains(targ))
				targets.Add(targ);

			if (currTarget == null)
			{
				currTarget = targ.transform;
				currTargetAtt = currTarget.GetComponent<AttributesController>();
				targets.Remove(targ);
			}
		}

	}
	
	public void UnsetArmyTarget (Collider targ)
	{
		if (targ.gameObject.layer != hero.layer && targets.Contains(targ))
			targets.Remove(targ);
	}
	
	public void Update ()
	{
		// While time is stopped, the whole update is skipped.
		if (Time.timeScale > 0)
		{

		if(isUsed)
		{

		timeToSkill += Time.deltaTime;
		
		// The didPass1 and didFinish flags make each step fire once per activation, though the
		// timer keeps growing.
		if (timeToSkill >= timeToPass1 && !didPass1)
		{
			Pass1();
		}
		
		if (timeToSkill >= timeToFinish && !didFinish)
		{
			Finished();
		}
		
		
		if (armyStarted)
		{
				if (currTarget != null)
				{
					armyMoving = true;
				}
				
				else
				{
					armyMoving = false;
				}

				// This timer only counts from Pass1, so with the default 8 s the army stops 9.2 s
				// after activation and the reset follows 0.7 s later.
				armyDurationTimer += Time.deltaTime;

				if (armyDurationTimer >= armyDuration)
				{
					armyDurationTimer = 0f;
					armyMoving = false;
					FinishedSkill();
				}

				army.position = myTransform.position;
				
				if (armyMoving)
				{
					// A target is only left once the army is within 0.1 units of it and its hp is
					// zero or less; a reached target that is still alive holds the army in place.
					if (Vector3.Distance(myTransform.position, currTarget.position) <= 0.1f)
					{
						if (currTargetAtt.hpCurrent <= 0)
						{
							currTarget = null;
							NextTarget();
						}
					}
					
					else
					{
						transform.LookAt(currTarget.position);
						// Moves this object, and with it the army, toward the target at one unit
						// per second.
						transform.Translate(transform.forward * (1f * Time.smoothDeltaTime), Space.World);
					}
				}
		}

		}
		}
	}

	void NextTarget ()
	{
			// Pops the head of the queue and recurses past entries that are dead or on the Morto
			// layer. With an empty queue, currTarget keeps the null that Update set, so armyMoving
			// turns false on the next frame.
			if (targets.Count > 0)
			{
				currTarget = targets[0].transform;
				currTargetAtt = currTarget.GetComponent<AttributesController>();
				targets.RemoveAt(0);
				
				if (currTarget.gameObject.GetComponent<AttributesController>() != null)
				{
				if (currTarget.gameObject.GetComponent<AttributesController>().hpCurrent <= 0 || currTarget.gameObject.layer == LayerMask.NameToLayer("Morto"))
					{
						NextTarget();
					}
				}
			}
	}

	void FinishedSkill ()
	{
		armyStarted = false;

		// The queue is emptied now, while the visual teardown waits 0.7 s.
		Invoke("ResetScript", 0.7f);

		targets.Clear();
	}
	
	void ResetScript ()
	{
		if(isUsed)
		{

		foreach (ParticleEmitter p in pSystem)
		{
			p.emit = false;
		}

		leaderArmy.Stop();

		didPass1 = false;
		didFinish = false;
		
		armyStarted = false;
	
		army.parent = transform.parent;

		AudioManager.instance.Stop(skillPosition.GetComponent<AudioSource>(), false, true, 0.5f);
		
		currTarget = null;
		armyMoving = false;
		armyDurationTimer = 0f;
		damageTickTimer = 0f;

		army.parent = myTransform;
		transform.localPosition = Vector3.zero;

		myTransform.position = disposePosition;
		
		// The cooldown uses the slot index saved at activation and the current skill level.
		heroAttributesController.SetCooldown(skillIndex, cooldown[skill.indexLevel]);
		skill.ResetScriptz();
		
		isUsed = false;

		targets.Clear();
		}

		else skill.FailSKill();
	}

}
