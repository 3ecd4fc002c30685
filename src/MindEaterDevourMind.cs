/*
 * Runs a timed, self-contained skill effect for the hero: it shows the brain animation and rays,
 * and marks enemy targets with stun markers. StartMe caches components and markers once, and
 * ActivateSkill starts a run by setting isUsed and resetting the timers. Update then advances
 * timeToSkill and fires three one-shot steps in turn: SkillPass1 after 0.5 s, DeactivateBrain
 * after animDuration, and SkillPass2, which calls ResetScript and ends the run. SetTarget and
 * UnsetTarget attach and detach markers in between. The bStarted, isUsed and didPass flags are the
 * shared state that keeps each step from repeating.
 */
using System;
using UnityEngine;

public class MindEaterDevourMind : MonoBehaviour
{
	private GameObject hero;
	private Skill skill;
	private SkillPosition skillPosition;
	private SkillTargets skillTargets;
	public float[] cooldown;

	private Vector3 disposePosition;
	private const string ACTIVATE = "Activate";
	private const string DEACTIVATE = "Deactivate";
	private Animation brain;
	private Renderer rays;
	private Transform devourCircle;
	public Material brainMaterial;
	public Material raysMaterial;
	public float[] effectDuration;
	private float animDuration;

	public Transform[] devourStun;
	private Vector3 devourStunScale;
	private int stunIndex;
	private Transform pivot;
	private int enemyLayer;

	private int skillIndex = -1;
	private bool bStarted = false;
	private float timeToPass1 = 0.5f;
	private bool didPass1 = false;
	private bool didPass2 = false;
	private bool didDeactivateBrain = false;
	private float timeToSkill = 0f;
	private bool isUsed = false;

	/// <summary>
	/// One-time setup guarded by bStarted. Every later method relies on the references it caches
	/// (skill, hero, brain, rays, markers).
	/// </summary>
	private void StartMe()
	{
		if(!bStarted)
		{
			bStarted = true;

			disposePosition = new Vector3(0f, -5000f, 0f);

			skillTargets = GetComponentInChildren<SkillTargets>();
			skillPosition = GetComponentInChildren<SkillPosition>();
			skillPosition.GetComponent<AudioSource>().dopplerLevel = 1f;
			skillPosition.GetComponent<AudioSource>().minDistance = 3f;
			skillPosition.GetComponent<AudioSource>().maxDistance = 22f;

			skill = GetComponent<Skill>();

			hero = skill.hero;

			brain = hero.transform.Find("Graphics/root/brain").GetComponent<Animation>();
			rays = hero.transform.Find("Graphics/root/rays").GetComponent<Renderer>();
			devourCircle = hero.transform.Find("Graphics/root/devour_circle");

			// The brain stays visible for three plays of its clip. A 1.2 s clip gives animDuration
			// = 3.6 s.
			animDuration = brain.GetClip("cerebro_alpha").length * 3f;

			// Replaces any inspector array with up to 12 child transforms named "devour_stun".
			// Unused slots stay null, which is why the loops below skip null entries.
			devourStun = new Transform[12];

			int stun = 0;
			foreach(Transform t in transform)
			{
				if(t.name == "devour_stun")
				{
					devourStun[stun] = t;
					stun++;
					if(stun >= devourStun.Length)
						break;
				}
			}

			// The enemy layer is the side opposite the hero's. If the hero is on neither layer,
			// enemyLayer keeps its default of 0.
			if(hero.layer == LayerMask.NameToLayer("BlueSide"))
				enemyLayer = LayerMask.NameToLayer("RedSide");

			else if(hero.layer == LayerMask.NameToLayer("RedSide"))
				enemyLayer = LayerMask.NameToLayer("BlueSide");

			// At least one "devour_stun" child must exist, because slot 0's scale is the value
			// every marker is restored to when it is detached.
			devourStunScale = devourStun[0].localScale;
		}
	}

	private void ActivateSkill(int indexSkill)
	{
		// Ignores a second activation while a run is in progress, and messages meant for a
		// different skill slot.
		if(isUsed)
			return;
		if(indexSkill != skill.indexSkill)
			return;

		// The hero is made kinematic and its slot is marked as Using for the length of the skill.
		hero.GetComponent<Rigidbody>().isKinematic = true;
		hero.GetComponent<SkillController>().skillState[indexSkill] = SkillController.state.Using;

		// These fields must be cleared here so the Update schedule starts again from zero on each
		// use.
		timeToSkill = 0;
		didPass1 = false;
		didPass2 = false;
		didDeactivateBrain = false;
		isUsed = true;
		skillIndex = indexSkill;
		skillTargets.SetCanUseSkill(true);
		skillPosition.SetPositions();
		hero.transform.LookAt(skillPosition.tmpLocation);

		// PLAY BRAIN ANIM
		rays.material = raysMaterial;
		rays.SendMessage("SetMaterial", raysMaterial, SendMessageOptions.DontRequireReceiver);
		rays.SendMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);
		brain.GetComponent<Renderer>().material = brainMaterial;
		brain.GetComponent<Renderer>().enabled = true;
		brain.Stop();
		brain.Play("cerebro_alpha");
		devourCircle.SendMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);

		// PLAY SOUNDS
		if(skill.sounds[0] != null)
			AudioManager.instance.Play(skillPosition.GetComponent<AudioSource>(), skill.sounds[0]);
		if(skill.sounds[1] != null)
			AudioManager.instance.Play(hero.GetComponent<AttributesController>().soundEffect, skill.sounds[1]);
	}

	private void SkillPass1()
	{
		didPass1 = true;
		pivot = null;

		skill.exitSkillState = true;
	}

	private void SkillPass2()
	{
		didPass2 = true;

		ResetScript();
	}

	private void Update()
	{
		if(isUsed)
		{
			timeToSkill += Time.deltaTime;

			// Each step runs at most once per use because of its flag. With effectDuration[level]
			// = 2, SkillPass2 fires after 2.5 s, while the brain hides after animDuration
			// regardless.
			if(timeToSkill > timeToPass1 && didPass1 == false)
				SkillPass1();

			if(timeToSkill > animDuration && didDeactivateBrain == false)
				DeactivateBrain();

			if(timeToSkill > timeToPass1 + effectDuration[skill.indexLevel] && didPass2 == false)
				SkillPass2();
		}
	}

	private void DeactivateBrain()
	{
		didDeactivateBrain = true;

		// The brain is only hidden if its material still comes from this skill, so a material set
		// later by another skill is left alone.
		if(brain.GetComponent<Renderer>().material.name.Contains("devour"))
		{
			brain.Stop();
			brain.GetComponent<Renderer>().enabled = false;
			rays.SendMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);
		}
	}

	private void SetTarget(Transform target)
	{
		// Only objects on the enemy layer get a marker.
		if(target.gameObject.layer != enemyLayer)
			return;

		// Markers are reused round-robin: after the last filled slot the next target takes the
		// first marker from its earlier target.
		if(stunIndex >= devourStun.Length || devourStun[stunIndex] == null)
			stunIndex = 0;
		// Reached only when slot 0 is empty, meaning no markers were found.
		if(devourStun[stunIndex] == null)
			return;

		pivot = target.GetComponent<AttributesController>().PivotTop;

		devourStun[stunIndex].parent = pivot;
		devourStun[stunIndex].localPosition = Vector3.zero;
		devourStun[stunIndex].SendMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);
		stunIndex++;
	}

	private void UnsetTarget(Transform target)
	{
		if(target.gameObject.layer != enemyLayer)
			return;

		// A marker is detected as belonging to this target by its parent being the target's
		// PivotTop. Detaching reparents it to this object, deactivates it and restores the saved
		// scale.
		pivot = target.GetComponent<AttributesController>().PivotTop;

		foreach(Transform t in devourStun)
		{
			if(t != null && t.parent == pivot)
			{
				t.parent = transform;
				t.SendMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);
				t.localScale = devourStunScale;
			}
		}
	}

	private void ResetScript()
	{
		// Without an active run there is nothing to undo, so the skill is reported as failed and
		// no cooldown is set.
		if(isUsed)
		{
			skillPosition.updatePosition = false;
			transform.position = new Vector3(5000f, 0f, 0f);

			isUsed  = false;

			// Every marker is pulled back from whatever target still holds it before the object is
			// moved away.
			foreach(Transform t in devourStun)
			{
				if(t == null)
					continue;
				t.parent = transform;
				t.SendMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);
				t.localScale = devourStunScale;
			}

			DeactivateBrain();

			transform.position = disposePosition;
			AttributesController attributesController = hero.GetComponent<AttributesController>();
			// The cooldown is taken from the current level's entry, so cooldown needs an entry for
			// each level.
			attributesController.SetCooldown(skillIndex, cooldown[skill.indexLevel]);
			skill.ResetScriptz();
		}
		else skill.FailSKill();
	}
}
