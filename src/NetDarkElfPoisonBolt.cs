/*
 * Runs a single-target bolt skill on pooled objects. StartMe instantiates the bolt, the hit effect
 * and the enemy effect once and parks them far away. ActivateSkill starts a cast and applies the
 * cooldown at once. Update then places the skill at 0.38 s and launches the wave at 0.5 s.
 * SetTarget locks onto the first enemy-layer transform it receives, attaches the effects to it and
 * schedules ResetScript; a wave with no target is reset after 2.5 s.
 */
using UnityEngine;

public class NetDarkElfPoisonBolt : MonoBehaviour
{
	private enum SkillState
	{
		Activation =0,
		SkillPass1,
		SkillPass2,
		SkillPass3,
		Finished
	}
	
	private float timeOnSkill = 0;

	public float effectDuration = 5.0f;
	private float timeToPass1 = 0.5f;
	private float timeToPass2 = 2.05f;
	private float timeToPass3 = 5.0f;

	private int poisonToApply = 5;
	private int poisonApplied = 0;
	
	private NetSkill skill;
	private NetSkillPosition skillPosition;
	private NetSkillTargets skillTargets;
	
	public float[] cooldown;
	
	private Transform myTransform;
	private Animation heroAnimation;

	private bool isUsed = false;
	private bool bStarted = false;
	private Vector3 disposePosition;

	private SkillState state;

	public Transform poisonBolt;
	public Transform hitEffect;
	public Transform enemyEffect;

	private TrailRenderer boltTrail;
	private Transform target;

	private bool outOfSkill = false;

	private int enemylayer;
	private float waveDuration = 2.5f;
	private bool waveStarted = false;
	private float waveTime = 0.0f;

	private bool positioned = false;

	private Transform pivot;

	private void StartMe()
	{
		
		// Setup must run once only. It also swaps the prefab fields for their instances, so
		// repeating it would clone those instances again.
		if (bStarted)
			return;
		disposePosition = new Vector3(-5000,-5000,-5000);
		skillTargets = GetComponentInChildren<NetSkillTargets>();
		skillPosition = GetComponentInChildren<NetSkillPosition>();
		skill = GetComponent<NetSkill>();
		heroAnimation = skill.hero.transform.Find("Graphics").GetComponent<Animation>();
		myTransform = transform;

		poisonBolt = Instantiate(poisonBolt,disposePosition,Quaternion.identity) as Transform;
		hitEffect = Instantiate(hitEffect,disposePosition,Quaternion.identity) as Transform;
		enemyEffect = Instantiate(enemyEffect,disposePosition,Quaternion.identity) as Transform;
		poisonBolt.parent = skillPosition.transform;
		poisonBolt.localPosition = Vector3.zero;
		boltTrail = poisonBolt.GetComponentInChildren<TrailRenderer>();
		boltTrail.enabled = false;

		// The enemy is the opposite side, and a hero on neither side leaves enemylayer at 0.
		// ActivateSkill recomputes this on every cast from the hero's current layer.
		if (skill.hero.layer == LayerMask.NameToLayer("BlueSide"))
		{
			enemylayer = LayerMask.NameToLayer("RedSide");
		}
		else if (skill.hero.layer == LayerMask.NameToLayer("RedSide"))
		{
			enemylayer = LayerMask.NameToLayer("BlueSide");
		}

		bStarted = true;
	}

	
	public void ActivateSkill(int indexSkill)
	{

		if (isUsed)
		{
			return;
		}
		if (indexSkill != skill.indexSkill)
		{
			return;
		}
		if (skill.hero.layer == LayerMask.NameToLayer("BlueSide"))
		{
			enemylayer = LayerMask.NameToLayer("RedSide");
		}
		else if (skill.hero.layer == LayerMask.NameToLayer("RedSide"))
		{
			enemylayer = LayerMask.NameToLayer("BlueSide");
		}

        // disable auto state changer
        if (skill.heroAttributes.isPlayer)
            skill.hero.GetComponent<NetSkillController>().skillState[indexSkill] = NetSkillController.state.Using;
        
		isUsed = true;
		positioned = false;
		state = SkillState.Activation;

		timeOnSkill = 0;
		target = null;
		waveStarted = false;
		waveTime = 0;


		heroAnimation.Play("attack1");
		// Unlike the hail skill, the cooldown starts as soon as the cast begins, indexed by skill
		// level.
		skill.heroAttributes.SetCooldown(skill.indexSkill, cooldown[skill.indexLevel]);

	}

	private void PositionSkill()
	{
		positioned = true;
		skillPosition.SetPositions();
	}
	
	private void SkillPass1()
	{
		

		state = SkillState.SkillPass1;

		skillPosition.StartWave();
		boltTrail.enabled = true;
		waveStarted = true;
		skill.exitSkillState = true;
		outOfSkill = true;
		if (skill.sounds[0] != null)
			AudioManager.instance.Play(skill.heroAttributes.soundEffect, skill.sounds[0]);
	}

	private void SetTarget(Transform collision)
	{
		// Only the first collider on the enemy layer counts; later ones are ignored while target
		// is set.
		if (collision.gameObject.layer == enemylayer && target == null)
		{
			target = collision.transform;
			pivot = target.GetComponent<NetAttributesController>().PivotRip;
			enemyEffect.parent = pivot;
			enemyEffect.localPosition = Vector3.zero;
			hitEffect.parent = pivot;
			hitEffect.localPosition = Vector3.zero;
			hitEffect.BroadcastMessage("Activate",SendMessageOptions.DontRequireReceiver);
			enemyEffect.BroadcastMessage("Activate",SendMessageOptions.DontRequireReceiver);
			// With the default effectDuration of 5, the reset comes 6 s after the hit.
			Invoke("ResetScript",effectDuration+1);
			boltTrail.enabled = false;
			skillPosition.StopWave();
			if (skill.sounds[1] != null)
				AudioManager.instance.Play(skillPosition.GetComponent<AudioSource>(), skill.sounds[1]);

			myTransform.position = disposePosition;
		}
	}

	public void SetTargetClient(Transform target)
	{
		// Repeats SetTarget's visuals for the given target but skips the layer check, the stored
		// target and the scheduled ResetScript. While isUsed is true, the 2.5 s wave timeout still
		// ends the cast.
		pivot = target.GetComponent<NetAttributesController>().PivotRip;
		enemyEffect.parent = pivot;
		enemyEffect.localPosition = Vector3.zero;
		hitEffect.parent = pivot;
		hitEffect.localPosition = Vector3.zero;
		hitEffect.BroadcastMessage("Activate",SendMessageOptions.DontRequireReceiver);
		enemyEffect.BroadcastMessage("Activate",SendMessageOptions.DontRequireReceiver);
		boltTrail.enabled = false;
		skillPosition.StopWave();
		if (skill.sounds[1] != null)
			AudioManager.instance.Play(skillPosition.GetComponent<AudioSource>(), skill.sounds[1]);
		
		myTransform.position = disposePosition;
	}


	
	private void Update()
	{
		
		if (isUsed)
		{
			timeOnSkill+= Time.deltaTime;
			// PositionSkill fires once from 0.38 s. The else-if keeps SkillPass1 out of that same
			// frame, so even a first frame past 0.5 s positions first and launches on the next
			// frame.
			if (timeOnSkill >= (timeToPass1-0.12f) && !positioned)
			{
				PositionSkill();
			}
			else if (timeOnSkill >= timeToPass1 && state == SkillState.Activation && positioned)
			{
				SkillPass1();
			}
			if (waveStarted)
			{
				waveTime += Time.deltaTime;
				// A wave with no target times out 2.5 s after launch, about 3.0 s into the cast.
				// Once a target is locked, this check stops and the scheduled Invoke handles the
				// reset.
				if (waveTime >= waveDuration && target == null)
				{
					ResetScript();
				}
			}
		}
	}
	
	private void ResetScript()
	{
		if (isUsed)
		{
			myTransform.position = disposePosition;
			target = null;
			waveStarted = false;
			waveTime = 0;
			poisonApplied = 0;

			enemyEffect.parent = null;
			enemyEffect.position = disposePosition;
			enemyEffect.BroadcastMessage("Deactivate",SendMessageOptions.DontRequireReceiver);
			hitEffect.parent = null;
			hitEffect.position = disposePosition;
			hitEffect.BroadcastMessage("Deactivate",SendMessageOptions.DontRequireReceiver);

			isUsed = false;
			// exitSkillState is raised here only if SkillPass1 has not already done so.
			if (!outOfSkill)
				skill.exitSkillState = true;

			skill.ResetScriptz();

			
		}
		else
		{
			// When called with no cast active, it reports failure to NetSkill.
			skill.FailSKill();
		}
	}
}
