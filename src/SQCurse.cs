/*
 * Runs a timed curse skill for a hero. Once ActivateSkill accepts the matching skill index, Update
 * advances a chain of passes on timers: the hero turns to face its opponent and cast effects play.
 * A sphere and then a cylinder effect are attached to the opponent, the skill's buff and
 * health-over-time are applied, and the script resets. Three clocks drive the chain:
 * fSkillPassDuration restarts at most passes, fCastingDuration runs from activation to SkillPass2,
 * and timeToSkill times the whole cast against inspector-set thresholds. Alpha fades reach
 * UpdateAlphaSphere and UpdateAlphaCilindro through iTween callbacks, and StartMe must have run
 * first so the transforms and components they use are resolved.
 */
using UnityEngine;

public class SQCurse : MonoBehaviour {

	GameObject hero;
	float timeToSkill = 0;
	bool isUsed = false;

	Skill skill;
	SkillPosition skillPosition;
	SkillTargets skillTargets;

	int skillIndex = -1;
	
	bool didEffect1 = false;
	bool didEffect2 = false;
	bool didEffect3 = false;
	
	GameObject explosion;
	GameObject explosion2;

	public float[] timeToFinish;
	public float timeToEffect1;
	public float timeToEffect2;
	public float[] cooldown;

	Vector3 targetPosition;
	bool finishLookAt = false;
	
	AttributesController heroAttributesController;
	Transform myTransform;
	Animation heroAnimation;
	
	TrailRenderer[] trailRenderer;
	
	public Transform FXTargets;

	Transform target;
	Transform cilindro;
	Transform esfera;
	Transform plane_cursedown1;
	Transform plane_cursedown2;

	GameObject sphere_curse;
	GameObject cilindro_cursefinish1;
	GameObject cilindro_cursefinish2;

	
	bool doDamage = false;
	float timeToDamage = 0;
	
	bool bStarted = false;
	
	float timeActivated = 0.3f;
	/// <summary>
	/// timeSkillPass1 is measured on fSkillPassDuration from activation, timeSkillPass2 on
	/// fCastingDuration, and timeSkillPass6 on fSkillPassDuration from the moment SkillPass5
	/// restarts it.
	/// </summary>
	float timeSkillPass1 = 0.5f;
	float timeSkillPass2 = 1.25f;
	float timeSkillPass6 = 0.45f;

	float fSkillPassDuration = 0;
	float fCastingDuration = 0;

	enum SkillPass
	{
		Activated,
		SkillPass1,
		SkillPass2,
		SkillPass3,
		SkillPass4,
		SkillPass5,
		SkillPass6,
	}
	
	SkillPass currentPass;

	/// <summary>
	/// Set once SkillPass6 has run, so its trigger in Update cannot fire again for the same cast.
	/// </summary>
	bool completedCurse = false;

	/// <summary>
	/// Resolves the effect children under FXTargets, the Skill, SkillPosition and SkillTargets
	/// components, and the hero's animation and magic effects. The named children must exist
	/// because .gameObject is read straight off each Find result, and bStarted makes later calls do
	/// nothing.
	/// </summary>
	void StartMe()
	{
		if(bStarted)
		{
			return;
		}

		bStarted = true;

		cilindro = FXTargets.Find("cilindro");
		esfera = FXTargets.Find("esfera");
		plane_cursedown1 = FXTargets.Find("esfera/plane_cursedown1");
		plane_cursedown2 = FXTargets.Find("esfera/plane_cursedown2");
		
		sphere_curse = FXTargets.Find("esfera/sphere_curse").gameObject;
		cilindro_cursefinish1 = FXTargets.Find("cilindro/cilindro_cursefinish1").gameObject;
		cilindro_cursefinish2 = FXTargets.Find("cilindro/cilindro_cursefinish2").gameObject;

		skillTargets = GetComponentInChildren<SkillTargets>();
		skillPosition = GetComponentInChildren<SkillPosition>();
		skillPosition.GetComponent<AudioSource>().dopplerLevel = 1f;
		skillPosition.GetComponent<AudioSource>().minDistance = 3f;
		skillPosition.GetComponent<AudioSource>().maxDistance = 22f;
		
		skill = GetComponent<Skill>();

		hero = skill.hero;
		heroAttributesController = hero.GetComponent<AttributesController>();
		heroAnimation = hero.transform.Find("Graphics").GetComponent<Animation>();
		
		explosion = (GameObject) hero.transform.Find("Graphics/magic1").gameObject;
		explosion2 = (GameObject) hero.transform.Find("Graphics/magic2").gameObject;
		myTransform = transform;
	}

	/// <summary>
	/// Starts a cast only when none is running and indexSkill equals this skill's index, otherwise
	/// it returns with nothing changed. It marks the skill as Using in the hero's SkillController,
	/// zeroes the clocks and every effect flag, and turns the hero toward the opponent
	/// SkillPosition reports.
	/// </summary>
	public void ActivateSkill(int indexSkill)
	{

		if(isUsed)
		{
			return;
		}

		if(indexSkill != skill.indexSkill)
		{
			return;
		}
		else
		{
			hero.GetComponent<SkillController>().skillState[indexSkill] = SkillController.state.Using;
		}

		isUsed = true;

		fSkillPassDuration = 0f;

		currentPass = SkillPass.Activated;

		fCastingDuration = 0f;


		if(hero == null)
		{
			return;
		}

		targetPosition = skillPosition.tmpLocation;
		// Flattens the aim point onto the ground plane, e.g. (3, 1.2, 7) becomes (3, 0, 7).
		targetPosition = new Vector3(targetPosition.x, 0f, targetPosition.z);

		skillPosition.SetPositions();

		skillTargets.SetCanUseSkill(true);
		// Later passes face this transform and attach effects to it, so an opponent must be
		// available here.
		target = skillPosition.myOpponent.transform;

		((Animation)heroAnimation.gameObject.GetComponent<Animation>())["curse"].speed=2f;
		heroAnimation.CrossFade("curse");
		didEffect1 = false;
		didEffect2 = false;
		didEffect3 = false;

		// Kinematic stops physics from moving the hero during the cast; SkillPass2 and ResetScript
		// release it.
		hero.GetComponent<Rigidbody>().isKinematic = true;
		hero.transform.LookAt(target);
		finishLookAt = false;

		timeToSkill = 0f;
		timeToDamage = 0f;
		completedCurse = false;
		
		didEffect1 = false;
		didEffect2 = false;
		didEffect3 = false;
		finishLookAt = false;
		doDamage = false;
	}

	/// <summary>
	/// Runs timeSkillPass1 seconds after activation: plays the first sound through the
	/// SkillPosition audio source when one is set, re-faces the target, and shows and activates
	/// both magic effects.
	/// </summary>
	public void SkillPass1()
	{
		fSkillPassDuration = 0f;
		currentPass = SkillPass.SkillPass1;
		
		if(skill.sounds[0]!=null)AudioManager.instance.Play(skillPosition.GetComponent<AudioSource>(), skill.sounds[0], false);

		hero.transform.LookAt(target);
		explosion.GetComponent<Renderer>().enabled = true;
		explosion.SendMessage("Activate");
		explosion2.GetComponent<Renderer>().enabled = true;
		explosion2.SendMessage("Activate");
	}
	
	/// <summary>
	/// Setting finishLookAt ends the per-frame LookAt in Update and also keeps this pass from
	/// firing again, since its trigger needs finishLookAt to be false. The Skill is then told to
	/// leave its skill state without resetting on that exit.
	/// </summary>
	public void SkillPass2()
	{
		fCastingDuration = 0f;
		currentPass = SkillPass.SkillPass2;
		
		finishLookAt = true;
		hero.GetComponent<Rigidbody>().isKinematic = false;

		skill.exitSkillState = true;
		skill.dontResetOnNextExit = true;
	}

	/// <summary>
	/// When timeToSkill passes timeToEffect1, FXTargets is reparented onto the target with zero
	/// local offset and rotation so the sphere follows the opponent, and the sphere fades from
	/// alpha 0 to 0.5 over half a second.
	/// </summary>
	void SkillPass3()
	{
		fSkillPassDuration = 0f;
		currentPass = SkillPass.SkillPass3;

		FXTargets.parent = target;
		FXTargets.localPosition = Vector3.zero;
		FXTargets.localEulerAngles = Vector3.zero;

		iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 0.5f, "time", 0.5f, "onupdate", "UpdateAlphaSphere", "easetype", iTween.EaseType.linear));

		esfera.BroadcastMessage("Activate", SendMessageOptions.DontRequireReceiver);
		plane_cursedown1.GetComponent<Renderer>().enabled = true;
		plane_cursedown2.GetComponent<Renderer>().enabled = true;

		didEffect1 = true;
		// With FXTargets no longer under it, this object itself is parked far away at x = 5000.
		myTransform.position = new Vector3(5000, 0, 0);
	}
	
	/// <summary>
	/// iTween onupdate callback: a grey tint where only alpha varies, written to the sphere and
	/// both ground planes. Renderer.material gives each renderer its own material instance, so the
	/// shared material keeps its tint.
	/// </summary>
	void UpdateAlphaSphere(float newAlpha)
	{
		Color newColor = new Color(0.5f, 0.5f, 0.5f, newAlpha);
		sphere_curse.GetComponent<Renderer>().material.SetColor("_TintColor", newColor);
		plane_cursedown1.GetComponent<Renderer>().material.SetColor("_TintColor", newColor);
		plane_cursedown2.GetComponent<Renderer>().material.SetColor("_TintColor", newColor);
	}
	
	void UpdateAlphaCilindro(float newAlpha)
	{
		Color newColor = new Color(0.5f, 0.5f, 0.5f, newAlpha);
		cilindro_cursefinish1.GetComponent<Renderer>().material.SetColor("_TintColor", newColor);
		cilindro_cursefinish2.GetComponent<Renderer>().material.SetColor("_TintColor", newColor);
	}

	/// <summary>
	/// At timeToEffect2 the sphere fades 0.5 to 0 while the cylinders fade 0 to 0.5, both over 0.5
	/// s, and the Skill applies its buff and health-over-time.
	/// </summary>
	void SkillPass4()
	{
		fSkillPassDuration = 0f;
		currentPass = SkillPass.SkillPass4;

		didEffect2 = true;

		iTween.ValueTo(gameObject, iTween.Hash("from", 0.5f, "to", 0f, "time", 0.5f, "onupdate", "UpdateAlphaSphere", "easetype", iTween.EaseType.linear));
		cilindro.BroadcastMessage("Activate", SendMessageOptions.DontRequireReceiver);
		iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 0.5f, "time", 0.5f, "onupdate", "UpdateAlphaCilindro", "easetype", iTween.EaseType.linear));

		doDamage = true;
		
		skill.ApplyEffectBuff();
		skill.ApplyHealthOverTime();
	}

	/// <summary>
	/// At timeToFinish for the current level the cylinders fade out, and restarting
	/// fSkillPassDuration begins the timeSkillPass6 countdown.
	/// </summary>
	void SkillPass5()
	{
		fSkillPassDuration = 0f;
		currentPass = SkillPass.SkillPass5;

		didEffect3 = true;

		iTween.ValueTo(gameObject, iTween.Hash("from", 0.5f, "to", 0, "time", 0.5f, "onupdate", "UpdateAlphaCilindro", "easetype", iTween.EaseType.linear));
	}
	
	/// <summary>
	/// Closes the cast about 0.45 s after SkillPass5, e.g. with timeToFinish[level] = 4 the reset
	/// comes near 4.45 s.
	/// </summary>
	void SkillPass6()
	{
		fSkillPassDuration = 0f;
		currentPass = SkillPass.SkillPass6;

		timeToSkill = 0;
		ResetScript();
		completedCurse = true;
	}
	
	/// <summary>
	/// Each pass check is a separate if, so several passes can fire in one frame when their
	/// thresholds are crossed together. The SkillPass6 check runs before the timeToSkill checks, so
	/// it only sees didEffect3 once a previous frame has set it.
	/// </summary>
	void Update () 
	{
		if(isUsed)
		{
			fSkillPassDuration += Time.deltaTime;
			fCastingDuration += Time.deltaTime;

			if(currentPass == SkillPass.Activated && fSkillPassDuration >= timeSkillPass1)
			{
				SkillPass1();
			}
			
			if(fCastingDuration >= timeSkillPass2 && !finishLookAt)
			{
				SkillPass2();
			}
			
			if(didEffect3 && fSkillPassDuration >= timeSkillPass6 && !completedCurse)
			{
				SkillPass6();
			}

			if(!finishLookAt && hero != null && target != null)
			{
				hero.transform.LookAt(target);
			}
			
			timeToSkill = timeToSkill + Time.deltaTime;

			if(timeToSkill > timeToEffect1 && !didEffect1)
			{
				SkillPass3();
			}

			if(timeToSkill > timeToEffect2 && !didEffect2)
			{
				SkillPass4();	
			}	
			// timeToFinish and cooldown are indexed by the skill's level, so each array needs an
			// entry for every level the Skill can reach.
			if(timeToSkill > timeToFinish[skill.indexLevel] && !didEffect3)
			{
				SkillPass5();
			}
		}
	}
	
	/// <summary>
	/// Clearing isUsed stops Update. The sphere and cylinder effects are deactivated, FXTargets
	/// returns under this object, the level's cooldown starts, the magic effects are hidden and
	/// hero physics is released. With no cast running, the Skill is told the skill failed instead.
	/// </summary>
	void ResetScript()
	{
		if(isUsed)
		{
			isUsed = false;
			
			esfera.BroadcastMessage("Deactivate", SendMessageOptions.DontRequireReceiver);

			cilindro.BroadcastMessage("Deactivate", SendMessageOptions.DontRequireReceiver);
			
			FXTargets.parent = myTransform;
			FXTargets.localPosition = Vector3.zero;
			FXTargets.localEulerAngles = Vector3.zero;
			myTransform.position = new Vector3(5000, 0, 0);
			
			fCastingDuration = 0f;
			fSkillPassDuration = 0f;
			
			AttributesController attController = hero.GetComponent<AttributesController>();
			attController.SetCooldown(skill.indexSkill, cooldown[skill.indexLevel]);
			explosion.GetComponent<Renderer>().enabled = false;
			explosion2.GetComponent<Renderer>().enabled = false;
			
			hero.GetComponent<Rigidbody>().isKinematic = false;

			skill.ResetScriptz();
		}
		else
		{
			skill.FailSKill();
		}
	}
}
