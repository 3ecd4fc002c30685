/*
 * Runs a targeted skill that fires a homing projectile at the current opponent and then attaches a
 * parasite to the target's head for a timed effect. ActivateSkill picks the target and starts the
 * hero animation. Update then drives three phases: after 0.5 s SkillPass1 launches the shot; while
 * didShot is set the shot homes in each frame until it is within minDistance, at which point
 * SkillPass2 attaches the parasite and applies the effect; the applyDamage timer then runs for the
 * stun duration plus one second before ResetScript. The target, shot and parasite transforms are
 * shared across these phases and are reset or moved away at the end.
 */
using UnityEngine;

public class MindEaterParasite : MonoBehaviour
{
	private GameObject hero;
	private Animation heroAnimation;
	private Transform heroTransform;
	private AttributesController heroAttributesController;
	private Skill skill;
	private SkillPosition skillPosition;
	private SkillTargets skillTargets;
	public float[] cooldown;

	private float speed = 6f;
	private float effectTick = 1f;
	private float timeSkillPass1 =  0.5f;
	private Vector3 disposePosition;
	private const string ACTIVATE = "Activate";
	private const string DEACTIVATE = "Deactivate";
	private Transform target;
	private Transform shot;
	public bool didShot = false;
	public float minDistance = 0.5f;
	private float effectDuration;
	private Transform attackPivot;
	public Transform parasiteParent;
	public Animation parasiteHead;
	public Animation parasite;
	public SkinnedMeshRenderer parasiteRenderer;
	private Animation brain;
	private Transform splash1;
	private Transform splash2;
	private Transform pivot;
	private Vector3 parasiteOffset;
	private bool doingDamage = false;
	private float timerDuration;
	private float timerTick;
	private int skillIndex = -1;
	private bool bStarted = false;
	private bool isUsed = false;
	private float fSkillPassDuration;
	private bool bActivateSound = false;
	bool didPass1 = false;
	float timeToSkill = 0f;
	public SkillEffect skillEffect;
	bool applyDamage = false;

	/// <summary>
	/// One-time setup. The shot, the second splash and the parasite renderer are parked at
	/// disposePosition until they are used.
	/// </summary>
	void StartMe()
	{
		if (!bStarted)
		{
			disposePosition = new Vector3 (0f, -5000f, 0f);

			parasiteOffset = new Vector3 (0f, 0.1f, 0f);

			skillTargets = GetComponentInChildren<SkillTargets>();
			skillPosition = GetComponentInChildren<SkillPosition>();
			skillPosition.GetComponent<AudioSource>().dopplerLevel = 1f;
			skillPosition.GetComponent<AudioSource>().minDistance = 3f;
			skillPosition.GetComponent<AudioSource>().maxDistance = 22f;

			skill = GetComponent<Skill> ();
			hero = skill.hero;
			heroAnimation = hero.transform.Find ("Graphics").GetComponent<Animation> ();
			heroTransform = hero.transform;
			attackPivot = heroTransform.Find("Graphics/AttackPivot");
			shot = heroTransform.Find ("Graphics/gosma");
			shot.position = disposePosition;

			heroAttributesController = hero.GetComponent<AttributesController> ();

			splash1 = heroTransform.Find ("Graphics/root/parasite_splash");
			splash2 = heroTransform.Find ("Graphics/splash2");
			splash2.position = disposePosition;

			parasiteParent = heroTransform.Find ("Graphics/parasita");
			parasiteHead = parasiteParent.GetComponentInChildren<Animation>();
			// The loop keeps overwriting parasite, so the last direct child of the head with an
			// Animation wins.
			foreach(Transform child in parasiteHead.transform)
			{
				if (child.GetComponent<Animation> () != null) {
					parasite = child.GetComponent<Animation> ();
				}
			}
			parasiteRenderer = parasite.GetComponentInChildren<SkinnedMeshRenderer>();
			parasiteRenderer.transform.position = disposePosition;

			didShot = false;
			bStarted = true;
		}
	}

	/// <summary>
	/// Public entry point. Repeat calls while a run is active, or for another skill slot, are
	/// ignored.
	/// </summary>
	public void ActivateSkill(int indexSkill)
	{
		if(isUsed)
			return;

		if(indexSkill != skill.indexSkill)
			return;

		hero.GetComponent<Rigidbody> ().isKinematic = true;
		hero.GetComponent<SkillController> ().skillState[indexSkill] = SkillController.state.Using;

		timeToSkill = 0;
		didPass1  = false;
		isUsed = true;
		skillIndex = indexSkill;
		skillPosition.SetPositions ();
		skillTargets.SetCanUseSkill (true);
		splash2.parent = null;

		skillPosition.SetPositions ();
		target = null;

		// The target is the opponent found by SkillPosition. If there is none, ResetScript runs
		// with isUsed already true, so the full teardown and cooldown apply instead of FailSKill.
		if(skillPosition.myOpponent != null)
			target = skillPosition.myOpponent.transform;
		if (target == null) {
			ResetScript ();
			return;
		}

		// The parasite phase lasts as long as this level's stun duration.
		effectDuration = skillEffect.stunDuration [skill.indexLevel];

		heroAttributesController.target.transform.position = target.position;
		heroTransform.LookAt(target);

		heroAnimation.Play("parasite");
	}

	private void SkillPass1()
	{
		heroTransform.LookAt(target);
		splash1.SendMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);

		// The shot is unparented so it can travel in world space, starting from the hero's attack
		// pivot.
		shot.parent = null;
		shot.position = attackPivot.position;
		shot.gameObject.SetActive(true);
		shot.SendMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);
		didShot = true;

		skill.exitSkillState = true;
		// Skill state is exited here even though the projectile and parasite phases continue in
		// Update afterwards.
		skill.dontResetOnNextExit = true;

		if(skill.sounds[0] != null)
			AudioManager.instance.Play(skillPosition.GetComponent<AudioSource>(), skill.sounds[0]);
	}

	private void SkillPass2()
	{
		// The parasite is parented to the target's head pivot with a 0.1 upward offset and follows
		// the target from then on.
		pivot = target.GetComponent<AttributesController>().PivotHead;

		parasiteHead.transform.parent = pivot;
		parasiteHead.transform.rotation = pivot.rotation;
		parasiteHead.transform.localPosition = parasiteOffset;
		parasiteRenderer.enabled = true;
		parasite.Play("reaver");

		splash2.position = parasiteHead.transform.position;
		splash2.SendMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);

		// The effect is applied once at the moment of the hit, and applyDamage then only times the
		// remaining phase.
		skill.ApplyEffectCurrent();
		applyDamage = true;
	}

	public void Update()
	{
		if(isUsed)
		{
			timeToSkill += Time.deltaTime;
			// Guarded by didPass1 so the shot is launched once per use.
			if(timeToSkill >= timeSkillPass1 && didPass1 == false)
			{
				didPass1 = true;
				SkillPass1();
			}

			if(didShot == true)
			{
				// The shot re-aims at the target every frame and moves 6 units per second. At 60
				// fps that is about 0.1 units a frame, well under the 0.5 hit distance.
				shot.LookAt(target);
				shot.Translate(shot.forward * speed * Time.smoothDeltaTime, Space.World);

				// A hit is counted once the shot is within minDistance of the target's position.
				// Clearing didShot stops the homing so SkillPass2 runs only once.
				if(Vector3.Distance(shot.position, target.position) <= minDistance)
				{
					if(skill.sounds[1] != null)
						AudioManager.instance.Play(skillPosition.GetComponent<AudioSource>(), skill.sounds[1]);
					if(skill.sounds[2] != null)
						AudioManager.instance.Play(target.GetComponent<AttributesController>().soundEffect, skill.sounds[2], true);

					didShot = false;
					shot.gameObject.SetActive(false);
					SkillPass2();
				}
			}

			if(applyDamage == true)
			{
				timerDuration += Time.deltaTime;
				// The run ends one second after the effect duration. With a 2 s stun, ResetScript
				// follows 3 s after the hit.
				if(timerDuration >=  effectDuration + 1f)
				{
					timerDuration = 0f;
					applyDamage = false;
					print("parasite");
					ResetScript();
				}
			}
		}
	}

	private void ResetScript()
	{
		if(isUsed)
		{
			// The looping hit sound was started on the target's source, so it is faded only when
			// that sound exists and a target was found.
			if(skill.sounds[2] != null && target != null)
				AudioManager.instance.FadeOutSource(target.GetComponent<AttributesController>().soundEffect);

			timerDuration = 0f;
			timerTick = 0f;
			transform.position = disposePosition;
			shot.SendMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);

			// The parasite head goes back under its original parent, which is then moved to
			// disposePosition together with the splash.
			parasiteHead.transform.parent = parasiteParent;
			parasiteParent.position = disposePosition;
			parasiteRenderer.enabled = false;
			parasite.Stop();
			pivot = null;

			splash2.position = disposePosition;

			heroAttributesController.SetCooldown(skillIndex, cooldown[skill.indexLevel]);
			skill.exitSkillState = true;
			skill.ResetScriptz();
			// isUsed is cleared last, after the cooldown is set and Skill is reset, so a new
			// activation is blocked until teardown has finished.
			isUsed = false;
		}
		else
			skill.FailSKill();
	}
}
