/*
 * Drives a timed skill that shows the hero's brain animation and rays and attaches eye markers to
 * targets on the hero's own layer. StartMe caches references once, and ActivateSkill starts a run.
 * From there Update calls SkillPass1 after 0.5 s (which starts a sound on the hero),
 * DeactivateBrain after animDuration, and SkillPass2 after 0.5 s plus effectDuration. SkillPass2
 * calls ResetScript, which detaches the eyes, stops the sound and sets the cooldown. SetTarget and
 * UnsetTarget move eyes onto and off targets in between, sharing eyeIndex and the mindEyes array.
 */
using UnityEngine;

public class MindEaterHiveMind : MonoBehaviour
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
	public Material brainMaterial;
	public Material raysMaterial;
	public float effectDuration;
	private float animDuration;

	public Transform[] mindEyes;
	private Vector3 mindEyesScale;
	private int eyeIndex;
	private Transform pivot;
	private Vector3 offset;

	private int skillIndex = -1;
	private bool bStarted = false;
	private float timeToPass1 = 0.5f;
	private bool didPass1 = false;
	private bool didPass2 = false;
	private bool didDeactivateBrain = false;
	private float timeToSkill = 0f;
	private bool isUsed = false;
	private AttributesController heroAttributes;

	/// <summary>
	/// One-time setup guarded by bStarted. Unlike the eye array, which is expected to be assigned
	/// beforehand, the brain and rays are looked up by path under the hero.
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
			heroAttributes = hero.GetComponent<AttributesController>();

			brain = hero.transform.Find("Graphics/root/brain").GetComponent<Animation>();
			rays = hero.transform.Find("Graphics/root/rays").GetComponent<Renderer>();

			// The brain stays visible for three plays of its clip. A 1 s clip gives 3 s.
			animDuration = brain.GetClip("cerebro_alpha").length * 3f;

			// mindEyes must hold at least one entry. Its scale is the one every eye gets back when
			// detached.
			mindEyesScale = mindEyes[0].localScale;
		}
	}

	private void ActivateSkill(int indexSkill)
	{
		// Ignores a repeat activation while a run is active, and activations for another skill
		// slot.
		if(isUsed)
			return;
		if(indexSkill != skill.indexSkill)
			return;

		hero.GetComponent<Rigidbody>().isKinematic = true;
		hero.GetComponent<SkillController>().skillState[indexSkill] = SkillController.state.Using;

		// The schedule flags and timer are cleared so Update starts the run from zero.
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

		// PLAY SOUNDS
		if(skill.sounds[0] != null)
			AudioManager.instance.Play(heroAttributes.soundEffect, skill.sounds[0]);
	}

	private void Update()
	{
		if(isUsed)
		{
			timeToSkill += Time.deltaTime;

			if(timeToSkill > timeToPass1 && didPass1 == false)
				SkillPass1();

			if(timeToSkill > animDuration && didDeactivateBrain == false)
				DeactivateBrain();

			// effectDuration is one value for all levels. With 4 s, the run ends just after 4.5 s.
			if(timeToSkill > timeToPass1 + effectDuration && didPass2 == false)
				SkillPass2();
		}
	}

	private void SkillPass1()
	{
		didPass1 = true;

		// This sound goes on the hero's soundEffect source, which ResetScript later checks by clip
		// before stopping it.
		if(skill.sounds[1] != null)
			AudioManager.instance.Play(skill.heroAttributes.soundEffect, skill.sounds[1], true);

		pivot = null;

		skill.exitSkillState = true;
	}

	private void SetTarget(Transform target)
	{
		// Only objects on the hero's own layer receive an eye.
		if(target.gameObject.layer != skill.hero.layer)
			return;

		// Eyes are handed out in rotation. Once the last slot is used, the next target takes eye 0
		// from wherever it was.
		if(eyeIndex >= mindEyes.Length)
			eyeIndex = 0;
		if(mindEyes[eyeIndex] == null)
			return;

		pivot = target.GetComponent<AttributesController>().PivotTop;

		mindEyes[eyeIndex].parent = pivot;
		mindEyes[eyeIndex].localPosition = Vector3.zero;
		mindEyes[eyeIndex].SendMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);
		eyeIndex++;
	}

	private void UnsetTarget(Transform target)
	{
		if(target.gameObject.layer != skill.hero.layer)
			return;

		// An eye belongs to this target when its parent is the target's PivotTop.
		pivot = target.GetComponent<AttributesController>().PivotTop;

		foreach(Transform t in mindEyes)
		{
			if(t.parent == pivot)
			{
				t.parent = transform;
				t.SendMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);
				t.localScale = mindEyesScale;
			}
		}
	}

	private void SkillPass2()
	{
		didPass2 = true;

		ResetScript();
	}

	private void DeactivateBrain()
	{
		didDeactivateBrain = true;

		// The brain is hidden only while its material still comes from this skill, so a material
		// set by another skill is left in place.
		if(brain.GetComponent<Renderer>().material.name.Contains("hivemind"))
		{
			brain.Stop();
			brain.GetComponent<Renderer>().enabled = false;
			rays.SendMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);
		}
	}

	private void ResetScript()
	{
		// Without an active run, the skill is reported as failed and no cooldown is applied.
		if(isUsed)
		{
			skillPosition.updatePosition = false;
			transform.position = new Vector3(5000f, 0f, 0f);

			isUsed = false;

			foreach(Transform t in mindEyes)
			{
				t.parent = transform;
				t.SendMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);
				t.localScale = mindEyesScale;
			}
			// The hero's sound is stopped only if it is still this skill's clip, so a sound
			// started since then keeps playing.
			if(skill.heroAttributes.soundEffect.clip == skill.sounds[1])
				AudioManager.instance.Stop(skill.heroAttributes.soundEffect, true);

			DeactivateBrain();

			transform.position = disposePosition;
			// Uses the current level's cooldown entry.
			heroAttributes.SetCooldown(skillIndex, cooldown[skill.indexLevel]);
			skill.ResetScriptz();
		}
		else skill.FailSKill();
	}
}
