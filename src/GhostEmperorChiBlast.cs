/*
 * Drives a straight-line strike skill. On activation the hero plays its animation while an energy
 * sphere fades in and out at the hero; 0.7 s later a dragon head flies forward across the skill
 * area with a particle trail, and the skill's effect is applied once. StartMe must run before
 * ActivateSkill, because it clones the dragon and sphere prefabs and caches every component the
 * rest of the class reads. Update drives only the first step, Invoke chains the rest, and
 * ResetScript parks the visuals and starts the cooldown.
 */
using UnityEngine;


public class GhostEmperorChiBlast : MonoBehaviour {



	GameObject hero;
	float timeInSkill;
	Skill skill;
	SkillPosition skillPosition;
	SkillTargets	skillTargets;
	bool didEffect;

	public int timesToEffect;
	public float timeEffectInterval;
	public float[] cooldown;
	public Transform dragonHead;
	public Animation energySphere;

	float range;
	Transform myTransform;
	MeshRenderer[] dragonEffects;
	TrailRenderer dragonTrail;
	MeshRenderer[] sphereEffects;
	ParticleEmitter particlesTrail;
	Animation heroAnimation;
	Vector3 destinyPosition;
	Vector3 disposePosition;
	int effectedTimes;
	bool isUsed;
	Color fxColor;
	bool bStarted;

	SkillState state;

	enum SkillState {Activation,
		SkillPass1,
		SkillPass2,
		Finished}

	const float timeToSkillPass1 = 0.7f;


	void StartMe()
	{
		if (bStarted)
			return;

		disposePosition = new Vector3(5000, -5000, 5000);
		// The clones replace the prefab references in the same fields and wait far below the scene
		// until used; the bStarted guard keeps them from being cloned twice.
		dragonHead = (Transform) Instantiate(dragonHead, new Vector3(0, -5000, 0), Quaternion.identity);
		dragonEffects = dragonHead.GetComponentsInChildren<MeshRenderer>();
		dragonTrail = dragonHead.GetComponentInChildren<TrailRenderer>();
		energySphere = (Animation) Instantiate(energySphere, new Vector3(0, -5000, 0), Quaternion.identity);
		sphereEffects = energySphere.GetComponentsInChildren<MeshRenderer>();

		particlesTrail = dragonHead.GetComponentInChildren<ParticleEmitter>();
		// Particle lifetime covers the whole hit sequence, e.g. an interval of 0.4 s with 3 hits
		// gives each particle 1.2 s.
		particlesTrail.maxEnergy = timeEffectInterval * timesToEffect;
		particlesTrail.minEnergy = timeEffectInterval * timesToEffect;
		particlesTrail.emit = false;


		skillTargets = GetComponentInChildren<SkillTargets>();
		skillPosition = GetComponentInChildren<SkillPosition>();
		skill = GetComponent<Skill>();
		hero = skill.hero;
		heroAnimation = hero.transform.Find("Graphics").GetComponent<Animation>();

		myTransform = transform;
		// Twice the half-depth is the full depth of the skill area's collider bounds, which
		// becomes the dragon's flight distance.
		range = 2 * skillPosition.GetComponent<Collider>().bounds.extents.z;

		bStarted = true;
	}

	public void ActivateSkill (int indexSkill)
	{
		if (isUsed)
			return;

		if (indexSkill != skill.indexSkill)
			return;

		hero.GetComponent<Rigidbody>().isKinematic = true;
		hero.GetComponent<SkillController>().skillState[indexSkill] = SkillController.state.Using;
		isUsed = true;
		timeInSkill = 0;
		skillPosition.SetPositions();
		state = SkillState.Activation;
		effectedTimes = 0;
		particlesTrail.emit = false;
		// The dragon starts invisible and is only faded in when Update launches the flight.
		FadeDragon(0);
		
		dragonHead.position = hero.GetComponent<AttributesController>().PivotHead.position;
		dragonHead.BroadcastMessage("Activate", SendMessageOptions.DontRequireReceiver);
		energySphere.transform.parent = heroAnimation.transform;
		energySphere.transform.localPosition = Vector3.zero;
		energySphere.Play("skill1_dummy");

		heroAnimation.CrossFade("skill1");

		destinyPosition = dragonHead.position + heroAnimation.transform.forward * range;

		// Sphere alpha rises from 0 to 1 over 0.25 s, then falls back to 0 between 0.5 s and 1 s.
		iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1, "time", 0.25f, "onupdate", "FadeSphere", "easetype", iTween.EaseType.linear));
		iTween.ValueTo(gameObject, iTween.Hash("from", 1, "to", 0, "delay", 0.5f, "time", 0.5f, "onupdate", "FadeSphere", "easetype", iTween.EaseType.linear));

		Invoke("PlayAudio", 0.6f);

		if(skill.sounds[2] != null) AudioManager.instance.Play(skill.heroAttributes.soundEffect, skill.sounds[2], false);
	}


	void PlayAudio ()
	{
		AudioManager.instance.Play(skill.heroAttributes.soundEffect, skill.sounds[0], false);
	}



	void SkillPass1 ()
	{
		state = SkillState.SkillPass1;
		skill.ApplyEffectCurrent();
		skill.ApplyHealthOverTime();
		effectedTimes ++;

		// effectedTimes is zeroed on activation and raised once, so the delay is one
		// timeEffectInterval. With an interval of 0.5 s, SkillPass2 runs 0.5 s after the flight
		// starts and FinishSkill runs 1 s after that.
		Invoke("SkillPass2", effectedTimes * timeEffectInterval);
	}

	void SkillPass2 ()
	{
		state = SkillState.SkillPass2;

		Invoke("FinishSkill", 1f);
	}

	void FadeSphere (float alpha)
	{
		foreach (MeshRenderer fx in sphereEffects)
		{
			fxColor = fx.material.GetColor("_TintColor");
			fxColor.a = alpha;
			fx.material.SetColor("_TintColor", fxColor);
		}
	}

	void FadeDragon (float alpha)
	{
		foreach (MeshRenderer fx in dragonEffects)
		{
			fxColor = fx.material.GetColor("_TintColor");
			fxColor.a = alpha;
			fx.material.SetColor("_TintColor", fxColor);
		}
	}

	void MoveDragon (Vector3 newPosition)
	{
		dragonHead.LookAt(newPosition);
		dragonHead.position = newPosition;
	}


	void FinishSkill ()
	{
		state = SkillState.Finished;
		ResetScript();
	}

	

	void StartParticles ()
	{
		particlesTrail.emit = true;
	}

	void StopParticles ()
	{
		particlesTrail.emit = false;
	}


	void Update ()
	{
		if(isUsed)
		{
			timeInSkill += Time.deltaTime;
			
			
			// Only Activation is handled here, and it moves the state on through SkillPass1(), so
			// this block fires once per activation.
			switch (state)
			{
			case SkillState.Activation:
				
				if(timeInSkill >= timeToSkillPass1)
				{
					
				skill.exitSkillState = true;
					AudioManager.instance.Play(skillPosition.GetComponent<AudioSource>(), skill.sounds[1], true);
					// Dragon alpha rises to 0.5 in 0.25 s and falls back to 0 between 0.5 s and
					// 0.75 s, in step with the 0.75 s flight below.
					iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 0.5f, "time", 0.25f, "onupdate", "FadeDragon", "easetype", iTween.EaseType.linear));
					iTween.ValueTo(gameObject, iTween.Hash("from", 0.5f, "to", 0, "delay", 0.5f, "time", 0.25f, "onupdate", "FadeDragon", "easetype", iTween.EaseType.linear));
					
					iTween.ValueTo(gameObject, iTween.Hash("from", dragonHead.position, "to", destinyPosition, "time", 0.75f, "onupdate", "MoveDragon","oncomplete", "StopParticles", "easetype", iTween.EaseType.linear));
					
					// The trail starts 0.2 s into the flight and is stopped by the movement
					// tween's oncomplete.
					Invoke("StartParticles", 0.2f);
					
					SkillPass1 ();
				}

				break;
			}
		}
	}
	
	
	
	void ResetScript ()
	{
		
		// A reset while the skill is not in use reports failure to Skill instead of clearing
		// state.
		if(isUsed)
		{
			timeInSkill = 0;
			myTransform.position = disposePosition;
			
			dragonHead.position = disposePosition;
			dragonHead.BroadcastMessage("Deactivate", SendMessageOptions.DontRequireReceiver);
			
			AudioManager.instance.Stop(skillPosition.GetComponent<AudioSource>(), false, true, 0.8f);
			// cooldown is indexed by the skill level, so it needs one entry per level.
			skill.heroAttributes.SetCooldown(skill.indexSkill, cooldown[skill.indexLevel]);
			particlesTrail.emit = false;
			effectedTimes = 0;
			
			skill.ResetScriptz();
			
			isUsed = false;
		}

		else skill.FailSKill();
	}
}
