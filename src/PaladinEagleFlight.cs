/*
 * Sequences a leap-and-strike skill on fixed timings measured from activation. ActivateSkill locks
 * the hero's physics, reads the target from the hero's behaviour FSM, starts the eagle animations
 * and schedules the graphics to rise. Update then fires SkillPass1 at 0.85 s (sword on, physics
 * back on, descent, linear flight to the chosen point through UpdatePosition), SkillPass2 at 1.0 s
 * (sound, camera shake, end animations), ImpactFX at 1.3 s (effect applied, explosion and fire),
 * SkillPass3 at 1.5 s (sword detached and faded) and ResetScript at 2.0 s. Each step has a
 * did-flag so it fires once. isInvincible stays on from activation until the reset.
 */
using UnityEngine;

public class PaladinEagleFlight : MonoBehaviour
{
	private GameObject hero;
	private Skill skill;
	private SkillPosition skillPosition;
	private SkillTargets skillTargets;
	
	public float[] cooldown;
	private AttributesController heroAttributes;
	private Transform heroTransform;
	private Transform target;
	private Vector3 targetPosition;
	
	private const string EAGLE_START = "eaglestart";
	private const string EAGLE_END = "eagleend";
	
	private const string FX_EAGLE_START = "EagleFlight _anima";
	private const string FX_EAGLE_END = "EagleFlight _end_anima";
	
	private const string TARGET = "target";
	private const string ACTIVATE = "Activate";
	private const string DEACTIVATE = "Deactivate";
	
	private const string ON_UPDATE = "onupdate";
	private const string UPDATE_POSITION = "UpdatePosition";
	private const string SKILL_PASS_2 = "SkillPass2";
	private const string TIME = "time";
	private const string DELAY = "delay";
	private const string EASE_TYPE = "easeType";
	private const string FROM = "from";
	private const string TO = "to";
	
	private Animation animator;
	private Animation eagleEffect;
	private GameObject blindingBall;
	/// <summary>
	/// Parts of the sword effect, all found under this object's BrightSword child.
	/// </summary>
	private Transform brightAndMagicSwordOfHeavens, sword, cometa, explosion, fire, graphics;

	private bool bStarted;
	private bool isUsed;
	private float timeToSkill;
	private bool didPass1;
	private bool didImpactFX;
	private bool didPass2;
	private bool didPass3;
	private bool didReset;

	//Skill Passes
	private float flightTime = 0.35f;
	private float lobHeight = 5f;
	private float lobTime = 1f;
	public float fadeOutDelay = 1f; 
	public float fadeOutTime = 1f;
	/// <summary>
	/// Times are seconds since activation. Update checks them in field order, but by value
	/// SkillPass2 (1.0) comes before ImpactFX (1.3).
	/// </summary>
	private float timeToPass1 = .85f; 
	private float timeToImpactFX = 1.3f; 
	private float timeToPass2 = 1f;
	private float timeToPass3 = 1.5f;
	private float timeToReset = 2f; 

	void StartMe()
	{
		// bStarted makes repeat calls do nothing; the Find paths must exist or the GetComponent
		// calls throw.
		if (bStarted)	return;

		skillTargets = GetComponentInChildren<SkillTargets>();
		skillPosition = GetComponentInChildren<SkillPosition>();
		skill = GetComponent<Skill>();
		hero = skill.hero;
		heroTransform = hero.transform;
		heroAttributes=hero.GetComponent<AttributesController>();
		animator=heroTransform.Find("Graphics").GetComponent<Animation>();
		eagleEffect = heroTransform.Find ("Graphics/EagleFlight").GetComponent<Animation> ();
		blindingBall = heroTransform.Find ("Graphics/blindingball").gameObject;
		brightAndMagicSwordOfHeavens = transform.Find ("BrightSword");
		sword = transform.Find ("BrightSword/big_sword");
		cometa = transform.Find ("BrightSword/big_sword/swordcometa");
		explosion = transform.Find ("BrightSword/big_sword/swordexplosion");
		fire = transform.Find ("BrightSword/big_sword/pivotFire/swordfire");
		graphics = animator.transform;
		// Hides the sword under this object until SkillPass1 shows it.
		DeactivateSword ();

		bStarted = true;
	}

	void Update()
	{
		if (isUsed)
		{
			timeToSkill+=Time.deltaTime;

			if (timeToSkill>timeToPass1 && !didPass1)
			{
				SkillPass1 ();
			}

			if (timeToSkill>timeToImpactFX && !didImpactFX)
			{
				ImpactFX();
			}

			if (timeToSkill>timeToPass2 && !didPass2)
			{
				SkillPass2 ();
			}

			if (timeToSkill>timeToPass3 && !didPass3)
			{
				SkillPass3 ();
			}

			if (timeToSkill>timeToReset && !didReset)
			{
				ResetScript ();
			}

		}
		
	}

	public void ActivateSkill(int indexSkill)
	{
		if (isUsed)
			return;
		if (indexSkill != skill.indexSkill)
			return;
		
		hero.GetComponent<Rigidbody> ().isKinematic = true;
		hero.GetComponent<SkillController>().skillState[indexSkill]=SkillController.state.Using;
		// Uses the GameObject held in the FSM variable "target"; SkillPass1 later moves its
		// transform to the landing point.
		target = skill.heroAttributes.behavior.Fsm.GetFsmGameObject (TARGET).Value.transform;
		isUsed=true;
		timeToSkill=0;
		didPass1=false;
		didImpactFX=false;
		didPass3=false;
		didReset=false;
		didPass2=false;
		
		animator.CrossFade (EAGLE_START);
		eagleEffect.GetComponent<Renderer>().enabled = true;
		eagleEffect.CrossFade(FX_EAGLE_START);

		// Clears pitch and roll so the hero is upright, keeping only its heading.
		heroTransform.eulerAngles = new Vector3 (0, heroTransform.eulerAngles.y, 0);
		brightAndMagicSwordOfHeavens.parent = graphics;
		brightAndMagicSwordOfHeavens.localPosition = Vector3.zero;
		
		// With lobTime 1, this moves the graphics up by lobHeight (5) from 0.5 s to 1.0 s after
		// activation. The blinding ball gets the opposite move below.
		iTween.MoveBy (animator.gameObject, iTween.Hash ("y", lobHeight, 
		                                                 TIME, lobTime / 2,
		                                                 DELAY, lobTime / 2,
		                                                 EASE_TYPE, iTween.EaseType.easeOutCubic));
		iTween.MoveBy (blindingBall, iTween.Hash("y", -lobHeight, 
		                                         TIME, lobTime / 2,
		                                         DELAY, lobTime / 2,
		                                         EASE_TYPE, iTween.EaseType.easeOutCubic));
		
		skillPosition.SetPositions ();
		skillTargets.SetCanUseSkill (true);
		// The hero stays invincible until ResetScript clears this flag.
		heroAttributes.isInvincible = true;

		Invoke ("PlaySound", .4f);
	}

	/// <summary>
	/// iTween's onupdate callback for the flight. It moves the hero, keeps it facing the landing
	/// point and turns the sword to the same heading.
	/// </summary>
	private void UpdatePosition(Vector3 newPosition)
	{
		heroTransform.position = newPosition;
		heroTransform.LookAt (targetPosition);
		brightAndMagicSwordOfHeavens.eulerAngles = new Vector3  (0, heroTransform.eulerAngles.y, 0);
	}
	
	public void SkillPass1()
	{
		didPass1 =true;

		ActivateSword();

		// Physics comes back on here, before the flight, rather than at the reset.
		hero.GetComponent<Rigidbody>().isKinematic = false;
		targetPosition = skillPosition.tmpLocation;
		targetPosition = new Vector3(targetPosition.x,0,targetPosition.z);
		// The FSM's target object is moved to the landing point so the behaviour tracks it.
		target.position = targetPosition;
		heroTransform.LookAt (targetPosition);
		
		// Descent moves that undo the rise tweens from ActivateSkill, each over half of lobTime.
		iTween.MoveBy (animator.gameObject, iTween.Hash ("y", -lobHeight, 
		                                                 TIME, lobTime/2,
		                                                 EASE_TYPE, iTween.EaseType.easeInCubic));
		iTween.MoveBy (blindingBall, iTween.Hash ("y", lobHeight,
		                                          TIME, lobTime/2,
		                                          EASE_TYPE, iTween.EaseType.easeInCubic));
		
		// A 0.35 s linear flight from where the hero stands now, so with pass 1 at 0.85 s it lands
		// about 1.2 s after activation.
		iTween.ValueTo (base.gameObject, iTween.Hash(FROM, hero.transform.position, 
		                                            TO, targetPosition, 
		                                            TIME, flightTime, 
		                                            ON_UPDATE, UPDATE_POSITION, 
		                                            EASE_TYPE, iTween.EaseType.linear));
		
	}

	void PlaySound()
	{
		if (!isUsed)
			return;

		if (skill.sounds [0] != null)
		{
			AudioManager.instance.Play (skillTargets.GetComponent<AudioSource>(), skill.sounds [0], false);
		}
	}

	void ActivateSword()
	{
		brightAndMagicSwordOfHeavens.gameObject.SetActive(true);
		cometa.SendMessage (ACTIVATE, SendMessageOptions.DontRequireReceiver);
		// Tint alpha 0.5 matches the starting value of the fade in SkillPass3.
		UpdateFXAlpha (.5f);
	}

	void DeactivateSword()
	{
		// Brings the sword back under this object before hiding it, which undoes the parenting to
		// the hero graphics.
		brightAndMagicSwordOfHeavens.parent = transform;
		brightAndMagicSwordOfHeavens.localPosition = Vector3.zero;
		cometa.SendMessage (DEACTIVATE, SendMessageOptions.DontRequireReceiver);
		fire.SendMessage (DEACTIVATE, SendMessageOptions.DontRequireReceiver);
		explosion.SendMessage (DEACTIVATE, SendMessageOptions.DontRequireReceiver);
		brightAndMagicSwordOfHeavens.gameObject.SetActive(false);
	}
	
	public void SkillPass2()
	{
		didPass2 =true;
		
		if (skill.sounds [2] != null)
		{
			AudioManager.instance.Play (skillTargets.GetComponent<AudioSource>(), skill.sounds [2], false);
		}
		
		// The shake waits flightTime, so it starts when the flight ends.
		iTween.ShakePosition (Camera.main.gameObject, iTween.Hash("y", .8f, 
		                                                          TIME, .3f,
		                                                          DELAY, flightTime));
		
		animator.CrossFade(EAGLE_END);
		eagleEffect.CrossFade(FX_EAGLE_END);
	}

	void ImpactFX()
	{
		didImpactFX = true;
		// The skill's effect is applied here, at impact, not at landing or reset.
		skill.ApplyEffectCurrent ();
		cometa.SendMessage (DEACTIVATE, SendMessageOptions.DontRequireReceiver);
		explosion.SendMessage (ACTIVATE, SendMessageOptions.DontRequireReceiver);
		fire.SendMessage (ACTIVATE, SendMessageOptions.DontRequireReceiver);
		brightAndMagicSwordOfHeavens.eulerAngles = new Vector3  (0, brightAndMagicSwordOfHeavens.eulerAngles.y, 0);
	}
	
	void SkillPass3()
	{
		didPass3 =true;
		
		if (skill.sounds [3] != null)
		{
			AudioManager.instance.Play (skillTargets.GetComponent<AudioSource>(), skill.sounds [3], false);
		}

		// Detaching leaves the sword in place in the world while it fades.
		brightAndMagicSwordOfHeavens.parent = null;

		skill.exitSkillState = true;
		// Alpha goes from 0.5 to 0 after fadeOutDelay over fadeOutTime. With the defaults it
		// reaches 0 at 3.5 s after activation, before DeactivateSword runs at 4.0 s (reset at 2 s
		// plus a 2 s Invoke).
		iTween.ValueTo (base.gameObject, iTween.Hash(FROM, .5f,
		                                             TO, 0, 
		                                             DELAY, fadeOutDelay,
		                                             TIME, fadeOutTime,
		                                             ON_UPDATE, "UpdateFXAlpha",
		                                             EASE_TYPE, iTween.EaseType.linear));
	}
	
	void UpdateFXAlpha(float newAlpha)
	{
		// The Vector4 converts to a mid-grey Color, and only alpha changes. Renderer.material
		// gives each renderer its own material instance.
		Color color = new Vector4(.5f,.5f,.5f, newAlpha);
		sword.GetComponent<Renderer>().material.SetColor("_TintColor", color);
		cometa.GetComponent<Renderer>().material.SetColor("_TintColor", color);
		explosion.GetComponent<Renderer>().material.SetColor("_TintColor", color);
		fire.GetComponent<Renderer>().material.SetColor("_TintColor", color);
	}

	private void ResetScript()
	{
		if (isUsed)
		{
			// didReset stops Update from calling this again in the same activation.
			didReset = true;
			didPass1 =false;
			didImpactFX = false;
			didPass3 =false;
			didPass2=false;
			heroAttributes.isInvincible = false;
			// Delayed so the detached sword can finish its fade before it is hidden and
			// re-parented.
			Invoke ("DeactivateSword",2f);
			base.transform.position = new Vector3 (5000,0,0);
			
			// Any exception thrown while setting the cooldown, such as a level index beyond the
			// cooldown array, is swallowed so the rest of the reset still runs.
			try
			{
				heroAttributes.SetCooldown(skill.indexSkill, cooldown[skill.indexLevel]);
			}
			catch (System.Exception)
			{
				
			}

			// Snaps the hero back to ground height (y = 0).
			heroTransform.position = new Vector3(heroTransform.position.x, 0, heroTransform.position.z);

			// Returns the graphics and ball to their rest offsets, undoing whatever the lob tweens
			// left behind.
			animator.transform.localPosition = Vector3.zero;
			blindingBall.transform.localPosition = Vector3.zero;
			eagleEffect.GetComponent<Renderer>().enabled = false;
			
			skill.ResetScriptz();
			isUsed=false;
			
		}
		else
		{
			skill.FailSKill();
		}
	}
}
