/*
 * Makes the hero leap, fly to a ground point and bring down a sword effect, in timed passes run by
 * Update after ActivateSkill. Activation plays the start animations, makes the hero invincible,
 * parents the BrightSword under Graphics and schedules an iTween lift. Passes run in the order of
 * their thresholds, not their declaration: SkillPass1 at 0.85 s shows the sword and starts the
 * flight, SkillPass2 at 1.0 s shakes the camera and plays the end animations, ImpactFX at 1.3 s
 * swaps the comet for explosion and fire, SkillPass3 at 1.5 s starts the fade, and ResetScript at
 * 2 s restores the hero. Only the isPlayer instance picks the target and sends it by RPC to the
 * other peers, whose copies fly via SetTargetOnProxy.
 */
using UnityEngine;
using System.Security.Cryptography;

public class NetPaladinEagleFlight : MonoBehaviour {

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

	private GameObject hero;
	private NetAttributesController heroAttributes;
	private Animation animator;
	private Animation eagleEffect;
	private GameObject blindingBall;

	/// <summary>
	/// Transform of the FSM "target" object, fetched only for the player and moved to the chosen
	/// point in SkillPass1.
	/// </summary>
	private Transform target;
	
	private NetSkill skill;

	private NetSkillPosition skillPosition;
	private NetSkillTargets skillTargets;

	private Transform brightAndMagicSwordOfHeavens;
	private Transform sword;
	private Transform cometa;
	private Transform explosion;
	private Transform fire;
	private Transform graphics;

	public float[] cooldown;

	private Transform heroTransform;
	private Vector3 targetPosition;

	private bool bStarted = false;
	private bool isUsed;

	private float flightTime = 0.35f;
	/// <summary>
	/// With lobHeight 5 and lobTime 1, the rise takes 0.5 s after a 0.5 s delay and the fall takes
	/// another 0.5 s.
	/// </summary>
	private float lobHeight = 5;
	private float lobTime = 1;
	
	public float fadeOutDelay = 1.0f;
	public float fadeOutTime = 1.0f;

	private float timeToSkill;
	private float timeToPass1 = 0.85f;
	private float timeToImpactFX = 1.3f;
	private float timeToPass2 = 1.0f;
	private float timeToPass3 = 1.5f;
	private float timeToReset = 2f;
	private bool didPass1;
	private bool didImpactFX;
	private bool didPass2;
	private bool didPass3;
	private bool didReset;


	private void StartMe()
	{
		if(bStarted) return;

		skillTargets = GetComponentInChildren<NetSkillTargets>();
		skillPosition = GetComponentInChildren<NetSkillPosition>();

		skill = GetComponent<NetSkill>();

		hero = skill.hero;
		heroTransform = hero.transform;

		heroAttributes = hero.GetComponent<NetAttributesController>();

		animator = heroTransform.Find("Graphics").GetComponent<Animation>();
		eagleEffect = heroTransform.Find("Graphics/EagleFlight").GetComponent<Animation>(); 
		blindingBall = heroTransform.Find("Graphics/blindingball").gameObject;

		brightAndMagicSwordOfHeavens = skill.transform.Find("BrightSword");
		sword = skill.transform.Find("BrightSword/big_sword");
		cometa = skill.transform.Find("BrightSword/big_sword/swordcometa");
		explosion = skill.transform.Find("BrightSword/big_sword/swordexplosion");
		fire = skill.transform.Find("BrightSword/big_sword/pivotFire/swordfire");

		graphics = animator.transform;

		// Hidden and reparented to this object at setup, so the sword starts inactive.
		DeactivateSword();

		bStarted = true;

	}
	void Update ()
	{
		if(isUsed)
		{
			timeToSkill += Time.deltaTime;
			
			if(timeToSkill>timeToPass1 && !didPass1)
			{
				SkillPass1();
			}
			
			if(timeToSkill>timeToImpactFX && !didImpactFX)
			{
				ImpactFX();
			}
			
			if(timeToSkill>timeToPass2 && !didPass2)
			{
				SkillPass2();
			}
			
			if(timeToSkill>timeToPass3 && !didPass3)
			{
				SkillPass3();
			}
			
			if(timeToSkill>timeToReset && !didReset)
			{
				ResetScript();
			}

		}
	}
	
	public void ActivateSkill (int indexSkill)
	{
		if(isUsed) return;
		
		if(indexSkill!=skill.indexSkill) return;
		
		if (hero.GetComponent<NetAttributesController>().isPlayer) hero.GetComponent<NetSkillController>().skillState[indexSkill] = NetSkillController.state.Using;

		// Only the player reads its target; on other peers target stays unset and the point
		// arrives through SyncProxys.
		if (hero.GetComponent<NetAttributesController>().isPlayer) target = skill.heroAttributes.behavior.Fsm.GetFsmGameObject(TARGET).Value.transform;

		isUsed = true;
		timeToSkill = 0;
		
		didPass1 = false;
		didImpactFX = false;
		didPass3 = false;
		didReset = false;
		didPass2 = false;

		animator.CrossFade(EAGLE_START);
		
		eagleEffect.GetComponent<Renderer>().enabled = true;
		eagleEffect.CrossFade(FX_EAGLE_START);

		heroTransform.eulerAngles = new Vector3(0f, heroTransform.eulerAngles.y, 0f); 
		
		// The sword follows the Graphics node through the lob.
		brightAndMagicSwordOfHeavens.parent = graphics;
		brightAndMagicSwordOfHeavens.localPosition = Vector3.zero;

		// Graphics rises 5 units from 0.5 s to 1.0 s after activation, while the blinding ball, a
		// child of Graphics, moves by the opposite amount so the rise cancels out for it.
		iTween.MoveBy(animator.gameObject, iTween.Hash("y", lobHeight, TIME, lobTime/2, DELAY, lobTime/2f, EASE_TYPE, iTween.EaseType.easeOutCubic));
		iTween.MoveBy(blindingBall, iTween.Hash("y", -lobHeight, TIME, lobTime/2, DELAY, lobTime/2f, EASE_TYPE, iTween.EaseType.easeOutCubic));
			
		skillPosition.SetPositions();
		skillTargets.SetCanUseSkill(true);
	
		// Invincibility lasts until ResetScript, about 2 s after activation.
		heroAttributes.isInvincible = true;
		Invoke("PlaySound", 0.4f);
	}

	/// <summary>
	/// iTween callback for the flight: each step moves the hero, turns it to face targetPosition
	/// and gives the sword the hero's yaw with no pitch or roll.
	/// </summary>
	private void UpdatePosition(Vector3 newPosition)
	{
		heroTransform.position = newPosition;
		heroTransform.LookAt(targetPosition);
		brightAndMagicSwordOfHeavens.eulerAngles = new Vector3 (0.0f, heroTransform.eulerAngles.y, 0.0f);
		
		 
	}
	
	public void SkillPass1()
	{
		didPass1 = true;
		
		ActivateSword();
		
		//ativa espada e tudo q ta relacionado (disparo)
		if(heroAttributes.isPlayer)
		{
			targetPosition = skillPosition.tmpLocation;
			targetPosition = new Vector3(targetPosition.x, 0, targetPosition.z);
			
			target.position = targetPosition;
			
			heroTransform.LookAt(targetPosition);

			// Graphics and the ball drop back by the same 5 units over 0.5 s, reversing the lift.
			iTween.MoveBy(animator.gameObject, iTween.Hash("y", -lobHeight, TIME, lobTime/2, EASE_TYPE, iTween.EaseType.easeInCubic));
			iTween.MoveBy(blindingBall, iTween.Hash("y", lobHeight, TIME, lobTime/2, EASE_TYPE, iTween.EaseType.easeInCubic));
				
			
			// The hero flies in 0.35 s; when the flight ends, SyncProxys sends the point to the
			// other peers.
			iTween.ValueTo(gameObject, iTween.Hash(FROM, hero.transform.position, TO, targetPosition, TIME, flightTime, ON_UPDATE, UPDATE_POSITION, "oncomplete", "SyncProxys", EASE_TYPE, iTween.EaseType.linear));
		}
	}

	/// <summary>
	/// Copies where isPlayer is false run the same drop and flight from their own current position
	/// to the point received; this tween has no oncomplete, so nothing is sent again.
	/// </summary>
	public void SetTargetOnProxy(Vector3 proxyTargetPosition)
	{
		if(!heroAttributes.isPlayer)
		{
			iTween.MoveBy(animator.gameObject, iTween.Hash("y", -lobHeight, TIME, lobTime/2, EASE_TYPE, iTween.EaseType.easeInCubic));
			iTween.MoveBy(blindingBall, iTween.Hash("y", lobHeight, TIME, lobTime/2, EASE_TYPE, iTween.EaseType.easeInCubic));

			iTween.ValueTo(gameObject, iTween.Hash(FROM, hero.transform.position, TO, proxyTargetPosition, TIME, flightTime, ON_UPDATE, UPDATE_POSITION, EASE_TYPE, iTween.EaseType.linear));
		}

	}
	private void SyncProxys()
	{
		// The RPC carries this skill's index, the method name SetTargetOnProxy and the target
		// point, and goes to every peer except this one.
		hero.GetComponent<uLink.NetworkView>().RPC("SkillCall", uLink.RPCMode.Others, skill.indexSkill, "SetTargetOnProxy", targetPosition);
	}
	private void PlaySound () {


		if(!isUsed) return;

		if(skill.sounds[0] != null)
			AudioManager.instance.Play(skillTargets.GetComponent<AudioSource>(), skill.sounds[0], false);

	}
	private void ActivateSword()
	{
		brightAndMagicSwordOfHeavens.gameObject.SetActive(true);
		cometa.SendMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);
		
		// Starts the sword effects at alpha 0.5, the value the SkillPass3 fade begins from.
		UpdateFXAlpha(0.5f);
	}
	private void DeactivateSword()
	{
		// Returns the sword to this object, stops its three effects and hides it, undoing
		// ActivateSword and the reparenting done in ActivateSkill.
		brightAndMagicSwordOfHeavens.parent = transform;
		brightAndMagicSwordOfHeavens.localPosition = Vector3.zero;

		cometa.SendMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);
		fire.SendMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);
		explosion.SendMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);
		brightAndMagicSwordOfHeavens.gameObject.SetActive(false);
	}

	public void SkillPass2()
	{
		didPass2 = true;
		
		if(skill.sounds[2] != null)
			AudioManager.instance.Play(skillTargets.GetComponent<AudioSource>(), skill.sounds[2], false);

		// The shake waits flightTime (0.35 s), then moves the main camera by up to 0.8 on y for
		// 0.3 s.
		iTween.ShakePosition(Camera.main.gameObject, iTween.Hash("y", 0.8, TIME,0.3, DELAY, flightTime));

		animator.CrossFade(EAGLE_END);

		eagleEffect.CrossFade(FX_EAGLE_END);
	}

	private void ImpactFX()
	{
		didImpactFX = true;
		
		cometa.SendMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);
		explosion.SendMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);
		fire.SendMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);
		brightAndMagicSwordOfHeavens.eulerAngles = new Vector3 (0.0f, brightAndMagicSwordOfHeavens.eulerAngles.y, 0.0f);
	}

	private void SkillPass3()
	{
		didPass3 = true;
		
		if(skill.sounds[3] != null)
			AudioManager.instance.Play(skillTargets.GetComponent<AudioSource>(), skill.sounds[3], false);

		if(heroAttributes.isPlayer)
		{
			// On the player the sword is detached, and Unity keeps its world position, so it stays
			// at the impact point while the hero is reset.
			brightAndMagicSwordOfHeavens.parent = null;
		}

		skill.exitSkillState = true;
		// Starting about 1.5 s after activation, the fade waits fadeOutDelay (1 s) and runs for
		// fadeOutTime (1 s), so alpha reaches 0 near 3.5 s, before DeactivateSword runs at about 4
		// s.
		iTween.ValueTo(gameObject, iTween.Hash(FROM, 0.5f, TO, 0, DELAY, fadeOutDelay, TIME, fadeOutTime, ON_UPDATE, "UpdateFXAlpha", EASE_TYPE, iTween.EaseType.linear));
	}

	private void UpdateFXAlpha(float newAlpha)
	{
		// Grey at half strength with the given alpha, written to "_TintColor" on all four effect
		// materials.
		Color newColor = new Color(0.5f, 0.5f, 0.5f, newAlpha);

		sword.GetComponent<Renderer>().material.SetColor("_TintColor", newColor);
		cometa.GetComponent<Renderer>().material.SetColor("_TintColor", newColor);
		explosion.GetComponent<Renderer>().material.SetColor("_TintColor", newColor);
		fire.GetComponent<Renderer>().material.SetColor("_TintColor", newColor);
	}

	private void ResetScript()
	{
		
		if(isUsed)
		{
			didReset = true;
			
			didPass1 = false;
			didImpactFX = false;
			didPass3 = false;
			didPass2 = false;

			heroAttributes.isInvincible = false;
			// DeactivateSword runs 2 s later, about 4 s after activation, after the fade has
			// ended.
			Invoke("DeactivateSword", 2.0f);
			transform.position = new Vector3(5000,0,0);
			
			// Any exception from SetCooldown, such as a level index past the end of cooldown, is
			// swallowed so the rest of the reset still runs.
			try
			{
				heroAttributes.SetCooldown(skill.indexSkill, cooldown[skill.indexLevel]);
			}
			catch
			{
			
			}
			
			// Drops the hero to y = 0 and zeroes the Graphics and ball offsets left by the lob
			// tweens.
			heroTransform.position = new Vector3(heroTransform.position.x, 0, heroTransform.position.z);
			animator.transform.localPosition = Vector3.zero;
			blindingBall.transform.localPosition = Vector3.zero;

			eagleEffect.GetComponent<Renderer>().enabled = false;
			
			skill.ResetScriptz();
			isUsed = false;

		}
		
		else
		{
			skill.FailSKill();
		}
	}
}
