/*
 * Runs a timed five-arrow area skill on pooled effect objects. StartMe builds the pool once and
 * parks every piece at a far-off dispose position. ActivateSkill starts a cast, and Update then
 * advances the state from elapsed time: targets appear at 0.5 s, the pentagram and enemy effects
 * fire at 2.05 s, and everything resets at 5.0 s. Invoke chains drive the launch and impact
 * arrows, while iTween drives the alpha fades through the two Update*Alpha methods.
 */
using UnityEngine;

public class NetDarkElfHailOfArrows : MonoBehaviour
{
	private enum SkillState
	{
		Activation =0,
		SkillPass1,
		SkillPass1b,
		SkillPass2,
		SkillPass3,
		Finished
	}

	private float timeOnSkill = 0;

	/// <summary>
	/// These are the seconds after ActivateSkill at which Update enters each pass. A pass can start
	/// only once the previous one has run.
	/// </summary>
	private float timeToPass1 = 0.5f;
	private float timeToPass1b = 1.1f;
	private float timeToPass2 = 2.05f;
	private float timeToPass3 = 5.0f;

	
	private NetSkill skill;
	private NetSkillPosition skillPosition;
	private NetSkillTargets skillTargets;
	
	public float[] cooldown;
	
	private Transform myTransform;
	private Animation heroAnimation;

	
	private bool isUsed = false;
	private bool bStarted = false;
	private Vector3 disposePosition;

	private int totalArrows = 5;
	private int launchedArrows = 0;
	private float[] fallingTimes;

	private SkillState state;

	public Transform arrowLaunch;
	public Transform pentagramAssets;
	public Transform enemyEffectPrefab;

	private Transform[] enemyEffects;
	private Animation[] arrowsFalling;
	private Renderer[] arrowTargets;
	private Renderer pentagram;
	private Renderer circle;

	private Animation arrowLaunchAnim;
	private TrailRenderer arrowLaunchTrail; 

	private float targetsAlphaTiming = 0.3f;
	private float pentagramAlphaTiming = 0.3f;

	private Color tmpTargetColor;
	private Color tmpPentagramColor;

	/// <summary>
	/// currentArrow starts at 1, names the falling clip and indexes fallingTimes. currentImpact is
	/// the zero-based index of the next arrow that ShowArrowImpact activates.
	/// </summary>
	private int currentArrow = 1;
	private int currentImpact = 0;

	private bool outOfSkill = false;

	private void StartMe()
	{

		// Setup must run once only. The Instantiate calls below replace the prefab references in
		// arrowLaunch and pentagramAssets with their instances, so a second run would clone the
		// clones.
		if (bStarted)
			return;
		disposePosition = new Vector3(-5000,-5000,-5000);
		skillTargets = GetComponentInChildren<NetSkillTargets>();
		skillPosition = GetComponentInChildren<NetSkillPosition>();
		skill = GetComponent<NetSkill>();
		heroAnimation = skill.hero.transform.Find("Graphics").GetComponent<Animation>();
		myTransform = transform;
		pentagramAssets = Instantiate(pentagramAssets,disposePosition,Quaternion.identity) as Transform;
		pentagramAssets.parent = skillPosition.transform;
		pentagramAssets.localPosition = Vector3.zero;
		
		Transform effects = pentagramAssets.Find("Effects");

		pentagram = effects.Find("pentagrama_darkelf").GetComponent<Renderer>();
		circle = effects.Find("circle").GetComponent<Renderer>();
		arrowTargets = effects.Find("targets").GetComponentsInChildren<Renderer>();

		// The five slots are filled in hierarchy order from children whose names contain
		// arrow_skill2. Each arrow starts deactivated until its impact.
		arrowsFalling = new Animation[5];
		int i = 0;
		foreach(Transform child in effects)
		{
			if(child.name.Contains("arrow_skill2"))
			{
				arrowsFalling[i] = child.GetComponent<Animation>();
				child.BroadcastMessage("Deactivate",SendMessageOptions.DontRequireReceiver);
				i++;

			}
		}

		enemyEffects = new [] {
			Instantiate(enemyEffectPrefab,disposePosition,Quaternion.identity) as Transform,
			Instantiate(enemyEffectPrefab,disposePosition,Quaternion.identity) as Transform,
			Instantiate(enemyEffectPrefab,disposePosition,Quaternion.identity) as Transform,
			Instantiate(enemyEffectPrefab,disposePosition,Quaternion.identity) as Transform,
			Instantiate(enemyEffectPrefab,disposePosition,Quaternion.identity) as Transform,
			Instantiate(enemyEffectPrefab,disposePosition,Quaternion.identity) as Transform
		};

		fallingTimes = new [] {
			0.25f,
			0.25f+0.32f,
			0.25f+0.32f+0.32f,
			0.25f+0.32f+0.32f+0.32f+0.32f,
			0.25f+0.32f+0.32f+0.32f
		};

		arrowLaunch = Instantiate(arrowLaunch,disposePosition,Quaternion.identity) as Transform;
		arrowLaunchAnim = arrowLaunch.GetComponentInChildren<Animation>();
		arrowLaunchTrail = arrowLaunch.GetComponentInChildren<TrailRenderer>();

		bStarted = true;
	}

	public void ActivateSkill(int indexSkill)
	{
		if (isUsed)
		{
			return;
		}
		// Only the component whose slot matches indexSkill reacts, and a call that arrives while a
		// cast is in progress is ignored.
		if (indexSkill != skill.indexSkill)
		{
			return;
		}
        // disable auto state changer
        if (skill.heroAttributes.isPlayer)
            skill.hero.GetComponent<NetSkillController>().skillState[indexSkill] = NetSkillController.state.Using;
        
		isUsed = true;
		state = SkillState.Activation;

		arrowLaunch.position = heroAnimation.transform.position;
		arrowLaunch.parent = heroAnimation.transform;
		arrowLaunch.rotation = heroAnimation.transform.rotation;

		timeOnSkill = 0;
		UpdateTargetsAlpha(0);
		UpdatePentagramAlpha(0);

		skillPosition.SetPositions();
		skillTargets.SetCanUseSkill(true);
		heroAnimation.CrossFade("skill2");
		// The first launch comes at 0.45 s. ArrowUp then repeats every 0.2 s, giving launches at
		// 0.45, 0.65, 0.85, 1.05 and 1.25 s; launchedArrows drops back to 0 after the fifth.
		Invoke("ArrowUp",0.45f);

	}

	private void ArrowUp()
	{
		arrowLaunchTrail.enabled = false;
		arrowLaunchTrail.enabled = true;

		arrowLaunchAnim.Play("big_arrow");
		launchedArrows++;

		if (skill.sounds[0] != null)
			AudioManager.instance.Play(skill.heroAttributes.soundEffect, skill.sounds[0]);

		if (launchedArrows < totalArrows)
		{
			Invoke("ArrowUp",0.2f);
		}
		else
		{
			launchedArrows = 0;
		}

	}

	private void UpdateTargetsAlpha(float alpha)
	{
		foreach (Renderer r in arrowTargets)
		{
			// Only the alpha of _TintColor changes and the colour channels are kept. iTween calls
			// this on each frame of a fade with the interpolated value.
			tmpTargetColor = r.material.GetColor("_TintColor");
			tmpTargetColor.a = alpha;
			r.material.SetColor("_TintColor", tmpTargetColor);
		}
		tmpTargetColor = circle.material.GetColor("_TintColor");
		tmpTargetColor.a = alpha;
		circle.material.SetColor("_TintColor", tmpTargetColor);
	}

	private void UpdatePentagramAlpha(float alpha)
	{
		tmpPentagramColor = pentagram.material.GetColor("_TintColor");
		tmpPentagramColor.a = alpha;
		pentagram.material.SetColor("_TintColor", tmpPentagramColor);
	}

	private void SkillPass1()
	{
		

		state = SkillState.SkillPass1;
		iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 0.5f, "time", targetsAlphaTiming, "onupdate", "UpdateTargetsAlpha", "easetype", iTween.EaseType.linear));
		foreach (Renderer r in arrowTargets)
		{
			r.enabled = true;
			r.SendMessage("Activate",SendMessageOptions.DontRequireReceiver);
			r.SendMessage("Play","out_symbol",SendMessageOptions.DontRequireReceiver);
			r.SendMessage("Play","in_symbol",SendMessageOptions.DontRequireReceiver);
		}
		currentArrow = 1;
		currentImpact = 0;

		// Each falling arrow plays its numbered clip, from "1 - arrow_skill2" up to "5 -
		// arrow_skill2", and schedules one impact.
		foreach (Animation a in arrowsFalling)
		{
			a.Play(currentArrow.ToString() + " - arrow_skill2");
			
			PrepareArrowImpact();
			currentArrow++;
		}
	}

	private void SkillPass1b()
	{
		state = SkillState.SkillPass1b;
	}

	private void PrepareArrowImpact()
	{
		Invoke("ShowArrowImpact",fallingTimes[currentArrow-1]);
	}

	private void ShowArrowImpact()
	{
		if (skill.sounds[1] != null)
			AudioManager.instance.Play(skill.heroAttributes.soundEffect, skill.sounds[1]);

		// Impacts use the running counter, not the arrow that scheduled them. Given the delays
		// 0.25, 0.57, 0.89, 1.53 and 1.21 s, arrows 0 to 4 are activated in turn at 0.25, 0.57,
		// 0.89, 1.21 and 1.53 s.
		arrowsFalling[currentImpact].BroadcastMessage("Activate",SendMessageOptions.DontRequireReceiver);
		currentImpact++;
	}

	private void SkillPass2()
	{
		state = SkillState.SkillPass2;
		pentagram.SendMessage("Activate",SendMessageOptions.DontRequireReceiver);
		if (skill.sounds[2] != null)
			AudioManager.instance.Play(skillPosition.GetComponent<AudioSource>(), skill.sounds[2]);

		iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 0.5f, "time", pentagramAlphaTiming, "onupdate", "UpdatePentagramAlpha", "easetype", iTween.EaseType.linear));

		int i = 0;
		// The six enemyEffects are reused modulo their count. With eight targets, the seventh and
		// eighth targets take effects 0 and 1 away from the first two.
		foreach(GameObject g in skillTargets.GetEnemyTargets(skill.hero.layer))
		{
			enemyEffects[i].parent = g.transform;
			enemyEffects[i].localPosition = Vector3.zero;
			enemyEffects[i].BroadcastMessage("Activate",SendMessageOptions.DontRequireReceiver);
			i++;
			if (i >= enemyEffects.Length)
				i = 0;
		}
		// The hero's skill state is released here, before the 5.0 s reset, and outOfSkill keeps
		// ResetScript from raising it again.
		skill.exitSkillState = true;
		outOfSkill = true;
		// Both fades back to 0 start 1.5 s after SkillPass2, around 3.55 s into the cast, and end
		// near 3.85 s. The oncomplete call pins the targets at exactly 0.
		iTween.ValueTo(gameObject, iTween.Hash("from", 0.5f, "to", 0, "delay",1.5f, "time", pentagramAlphaTiming, "onupdate", "UpdatePentagramAlpha", "easetype", iTween.EaseType.linear));
		iTween.ValueTo(gameObject, iTween.Hash("from", 0.5f, "to",0, "delay",1.5f, "time", targetsAlphaTiming, "onupdate", "UpdateTargetsAlpha", 
		                                       "oncomplete","UpdateTargetsAlpha", "oncompleteparams",0, "easetype", iTween.EaseType.linear));
	}

	private void SkillPass3()
	{
		state = SkillState.SkillPass3;
		ResetScript();
	}

	
	private void Update()
	{
		
		if (isUsed)
		{
			timeOnSkill+= Time.deltaTime;
			
			// The checks are sequential ifs, so one long frame can run several passes. If
			// timeOnSkill jumps from 0.4 to 1.2, SkillPass1 and SkillPass1b both run in that
			// frame.
			if (timeOnSkill >= timeToPass1 && state == SkillState.Activation)
			{
				SkillPass1();
			}
			if (timeOnSkill >= timeToPass1b && state == SkillState.SkillPass1)
			{
				SkillPass1b();
			}
			if (timeOnSkill >= timeToPass2 && state == SkillState.SkillPass1b)
			{
				SkillPass2();
			}
			if (timeOnSkill >= timeToPass3 && state == SkillState.SkillPass2)
			{
				SkillPass3();
			}
		}
	}
	
	private void ResetScript()
	{
		if (isUsed)
		{
			// The cooldown starts only at the end of the cast and uses the entry for the current
			// skill level.
			skill.heroAttributes.SetCooldown(skill.indexSkill, cooldown[skill.indexLevel]);
			
			// Pooled pieces are detached and parked at the dispose position rather than destroyed,
			// so the next cast reuses them.
			myTransform.position = disposePosition;

			pentagram.SendMessage("Deactivate",SendMessageOptions.DontRequireReceiver);
			arrowLaunch.transform.parent = null;
			arrowLaunch.transform.position = disposePosition;

			foreach(Transform t in enemyEffects)
			{
				t.parent = null;
				t.position = disposePosition;
			}

			foreach (Renderer r in arrowTargets)
			{
				r.enabled = false;
				r.SendMessage("Stop",SendMessageOptions.DontRequireReceiver);
			}

			isUsed = false;
			if (!outOfSkill)
				skill.exitSkillState = true;


			skill.ResetScriptz();
			
		}
		else
		{
			// When called with no cast active, it reports failure to NetSkill instead.
			skill.FailSKill();
		}
	}
}
