/*
 * Runs a timed burrow ability for its hero. ActivateSkill starts a clock that Update advances, and
 * fixed marks fire staged steps: the dig effects, a sound, then hiding the hero and raising an
 * armor pile. Invoke chains carry the sequence on from there. The armor stays up for
 * duration[level] seconds, then the hole reopens. Update brings the hero back once the clock,
 * reset in ArmorDown, passes a fourth mark, and Finished restores the hero's flags and parks this
 * object far below the scene. StartMe must have run before ActivateSkill, because every other
 * method uses the references it caches.
 */
using UnityEngine;

public class NetPillbugBurrow : MonoBehaviour
{
	private GameObject hero;
	private Animation heroAnimation;
	private Transform heroTransform;
	private int skillIndex = -1;
	private NetAttributesController heroAttributesController;
	private NetSkill skill;
	private NetSkillPosition skillPosition;
	private NetSkillTargets skillTargets;
	/// <summary>
	/// Cooldown seconds per skill level, indexed by skill.indexLevel, so it needs an entry for
	/// every level the skill can reach.
	/// </summary>
	public float[] cooldown;

	private Transform myTransform;
	private Vector3 disposePosition;

	private const string ACTIVATE = "Activate";
	private const string DEACTIVATE = "Deactivate";

	private Rigidbody heroRigidy;
	/// <summary>
	/// Seconds the armor pile stays raised, per skill level, before ArmorDown runs.
	/// </summary>
	public float[] duration;

	private Transform pileParent;
	private Animation pile;
	private Animation pileMoving;
	private Renderer stones;
	private Renderer avalanche;
	private Renderer shadow;

	private NetHealthBar healthBar;

	//hole
	private Transform explosion;
	private Animation hole;
	private Renderer holeRenderer;
	private Transform holeParent;
	private Transform enemyFeedback;
	private NetInteraction_Chase heroChase;

	private bool isUnder;
	/// <summary>
	/// The first three marks count from activation (0.01 s dig, 0.9 s sound, 1.2 s hero hidden);
	/// timeToPass4 counts from the clock reset in ArmorDown.
	/// </summary>
	private float timeToPass1 = 0.01f;
	private float timeToPass2 = 0.9f;
	private float timeToPass3 = 1.2f;
	private float timeToPass4 = 0.7f;

	private bool bStarted;
	private bool isUsed =false;
    private float timeToSkill = 0f;
	private bool didPass1 = false;
	private bool didPass2 = false;
	private bool didPass3 = false;
	private bool didPass4 = false;
	/// <summary>
	/// Set by ArmorDown; it keeps the fourth mark from firing during the first run of the clock.
	/// </summary>
	private bool didBurrow=false;

	Color newColor;
	



	//initialization
	void StartMe()
	{
		// Later calls return at once, so the path lookups below run a single time; a missing child
		// in the hero hierarchy makes them throw a NullReferenceException.
		if (bStarted)
			return;
		bStarted = true;
		// Between uses the skill object is moved here, well out of view.
		disposePosition = new Vector3(0, -5000, 0);
		skillTargets = GetComponentInChildren<NetSkillTargets>();
		skillPosition = GetComponentInChildren<NetSkillPosition>();
		AudioSource skillPAudioSource = skillPosition.GetComponent<AudioSource>();
		skillPAudioSource.dopplerLevel = 1f;
		skillPAudioSource.minDistance = 3;
		skillPAudioSource.maxDistance = 22;
		skill = GetComponent<NetSkill>();
		hero = skill.hero;
		heroAnimation = hero.transform.Find("Graphics").GetComponent<Animation>();
		heroTransform = hero.transform;

		heroAttributesController = hero.GetComponent<NetAttributesController>();
		myTransform = transform;
		heroChase = hero.GetComponent<NetInteraction_Chase>();
		heroRigidy = hero.GetComponent<Rigidbody>();

		pileParent = heroTransform.Find("Graphics/burrow_pile_pivot");
        shadow = heroTransform.Find("Graphics/_high/shadow").GetComponent<Renderer>();
		pile = pileParent.Find("burrow_pile").GetComponent<Animation>();
		pileMoving = pileParent.Find("burrow_pile/monte3").GetComponent<Animation>();
		explosion = heroTransform.Find("Graphics/burrow_explosion");
		hole = heroTransform.Find("Graphics/burrow_hole").GetComponent<Animation>();
		holeParent = hole.transform.parent;
		// burrow_in plays at double speed.
		hole["burrow_in"].speed = 2f;
		holeRenderer = hole.GetComponent<Renderer>();
		avalanche = heroTransform.Find("Graphics/burrow_pile_pivot/burrow_pile/avalanche").GetComponent<Renderer>();
		stones = heroTransform.Find("Graphics/burrow_pile_pivot/burrow_pile/pedras").GetComponent<Renderer>();
        // The pile stays hidden until BringArmor shows it.
        pileParent.gameObject.SetActive(false);
		
		healthBar = skill.hero.GetComponent<NetHealthManager>().healthBar.GetComponent<NetHealthBar>();
	}

	
	public void ActivateSkill(int indexSkill)
	{
		// Calls are ignored while a use is running or when the index is not this skill's;
		// otherwise every stage flag and the clock are cleared so Update replays the timeline from
		// the start.
		if (isUsed) return;
		if (indexSkill != skill.indexSkill)
			return;

		if (hero.GetComponent<NetAttributesController>().isPlayer)
			hero.GetComponent<NetSkillController>().skillState[indexSkill] = NetSkillController.state.Using;
		isUsed = true;
		timeToSkill = 0;
		didPass1 = false;
		didPass2 = false;
		didPass3 = false;
		didPass4 = false;
		didBurrow = false;
		skillIndex = indexSkill;
		skillTargets.SetCanUseSkill(true);
		skillPosition.SetPositions();
		
	    // ClampForever holds the last frame of burrowin until another clip replaces it.
	    heroAnimation.wrapMode = WrapMode.ClampForever;
		heroAnimation["burrowin"].speed = 1.5f;
		heroAnimation.CrossFade("burrowin");
		// These stay set for the whole burrow; only ResetScript clears them.
		heroAttributesController.disableSkills = true;
		heroAttributesController.isInvincible = true;
        // The cooldown starts at activation, so it runs down while the burrow plays.
        skill.heroAttributes.SetCooldown(skillIndex, cooldown[skill.indexLevel]);
	}

	/// <summary>
	/// Fires at the 0.01 s mark: it starts the dig effect, makes the hero invisible and unable to
	/// attack, and shows the hole.
	/// </summary>
	void SkillPass1()
	{
        explosion.SendMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);
		heroAttributesController.isInvisible = true;
		heroAttributesController.cannotAttack = true;
		holeRenderer.enabled = true;
		hole.Play("burrow_in");
	
	}

	void PlaySound()
	{
		// sounds must hold at least one element; a null entry only skips the sound.
		if (skill.sounds [0] != null) {
			AudioManager.instance.Play (skillPosition.GetComponent<AudioSource> (), skill.sounds [0], false);
		}
	}

	/// <summary>
	/// Fires at 1.2 s. The hole is detached so it stays on the ground while its alpha fades from
	/// 0.5 to 0 over 2 s; AttachHole then puts it back on the hero.
	/// </summary>
	void SkillPass2()
	{
		hole.transform.parent = null;
		iTween.ValueTo(gameObject, iTween.Hash("from", 0.5f, "to", 0, "time", 2.0f, "onupdate","UpdateAlpha","oncomplete","AttachHole", "easeType", iTween.EaseType.linear));
        heroAttributesController.ActiveHeroRenderer(false);
		Invoke("BringArmor",0.1f);
		explosion.SendMessage(DEACTIVATE,SendMessageOptions.DontRequireReceiver);
	}

	void BringArmor()
	{
		// isUnder marks the hero as underground until ArmorDown.
		isUnder = true;
		pileParent.gameObject.SetActive(true);
		pile.Play("armorOut");
		// The buff and the armor timer start 0.2 s after the pile appears.
		Invoke("StartArmorAnimation",.2f);

		if (skill.sounds [1] != null) {
			AudioManager.instance.Play (heroAttributesController.soundEffect,skill.sounds[1], true);
		}
	}

	/// <summary>
	/// Each mark has its own flag, so it fires once even if one frame crosses several marks; a
	/// frame that moves the clock from 0.8 to 1.3 runs PlaySound and SkillPass2 together.
	/// </summary>
	void Update()
	{
		if (isUsed) {
			timeToSkill += Time.deltaTime;
			if (timeToSkill >= timeToPass1 && !didPass1) {
				didPass1 = true;
				SkillPass1 ();
			}
			if (timeToSkill >= timeToPass2 && !didPass2) {
				didPass2 = true;
				PlaySound ();
			}
			if (timeToSkill >= timeToPass3 && !didPass3) {
				didPass3 = true;
				SkillPass2 ();
			}
			// By the time ArmorDown resets the clock, the first three flags are already set, so
			// only the 0.7 s return step is still pending.
			if (didBurrow) {
				if (timeToSkill >= timeToPass4 && !didPass4) {
					didPass4 = true;
					BringPillbugBack ();
				}
			}
		}
	}

	void StartArmorAnimation()
	{
		// exitSkillState is raised here, while the armor is still up and ArmorDown is only
		// scheduled.
		skill.ApplyEffectBuff();

		Invoke("ArmorDown", duration[skill.indexLevel]);
		skill.exitSkillState = true;
	}

	/// <summary>
	/// Timeline from here: the hole opens at 0.3 s, the hero reappears at 0.7 s on the next Update,
	/// and Finished runs at 2 s.
	/// </summary>
	void ArmorDown()
	{
		if (skill.sounds [1] != null) {
			AudioManager.instance.Stop (heroAttributesController.soundEffect, true);
		}
		isUnder = false;
		didBurrow = true;
		hero.SendMessage ("ClearChaseTarget", SendMessageOptions.DontRequireReceiver);
		pile.Play("armorIn");
		Invoke("OpenHoleOut",.3f);
		timeToSkill = 0;
		Invoke("Finished",2f);

	}

	void OpenHoleOut()
	{
		explosion.SendMessage (ACTIVATE, SendMessageOptions.DontRequireReceiver);
		holeRenderer.enabled = true;
		hole.Play ("burrow_out");
	}

	void BringPillbugBack()
	{
		if (skill.sounds [2] != null) {
			AudioManager.instance.Play (heroAttributesController.soundEffect, skill.sounds [2], false);
		}
		heroAttributesController.ActiveHeroRenderer(true);
		heroAnimation.wrapMode = WrapMode.ClampForever;
		heroAnimation["burrowout"].speed = 1.7f;
		heroAnimation.Play("burrowout");
		hole.transform.parent = null;
		iTween.ValueTo(gameObject, iTween.Hash("from", 0.5f, "to", 0, "time", 2.0f, "onupdate","UpdateAlpha","oncomplete","AttachHole", "easeType", iTween.EaseType.linear));
	}

	void AttachHole()
	{
		// Scale zero, tint alpha back to 1 and the renderer off, so the next use starts with a
		// hidden, opaque hole.
		hole.transform.localScale = Vector3.zero;
		hole.transform.parent = holeParent;
		hole.transform.localPosition = new Vector3(0,0.01f,0);
		holeRenderer.material.SetColor("_TintColor",new Color(0.5f,0.5f,0.5f,1.0f));
		holeRenderer.enabled = false;
	}

	/// <summary>
	/// iTween onupdate callback that receives each interpolated alpha.
	/// </summary>
	void UpdateAlpha(float newAlpha)
	{
		newColor = new Color (0.5f, 0.5f, 0.5f, newAlpha);
		holeRenderer.material.SetColor ("_TintColor", newColor);
	}

	void Finished()
	{
		// Only the player's hero gets the FSM event and the idle cross-fade; the reset runs for
		// all heroes.
		if (heroAttributesController.isPlayer) {
			skill.heroAttributes.behavior.Fsm.Event ("OnNavigationRequestFailed");
			hero.SendMessage ("ClearChaseTarget", SendMessageOptions.DontRequireReceiver);
			heroAnimation.wrapMode = WrapMode.ClampForever;
			heroAnimation.CrossFade ("idle");
		}
		ResetScript ();
	}

	void ResetScript()
	{
		// didPass3, didPass4 and didBurrow are left set here; ActivateSkill clears them at the
		// next use. Without a use in progress, NetSkill is told of a failure instead.
		if (isUsed) {
			didPass1 = false;
			didPass2 = false;
			timeToSkill = 0;
			hole.transform.localScale = Vector3.zero;
			hole.transform.parent = holeParent;
			hole.transform.localPosition = new Vector3(0,0.01f,0);
			holeRenderer.material.SetColor("_TintColor",new Color(0.5f,0.5f,0.5f,1.0f));
			pileParent.gameObject.SetActive(false);
			heroAttributesController.disableSkills = false;
			heroAttributesController.isInvincible = false;
			heroAttributesController.isInvisible = false;
			heroAttributesController.cannotAttack = false;
            explosion.SendMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);
			myTransform.position = disposePosition;
			isUsed = false;
			skill.ResetScriptz();
		} else {
			skill.FailSKill ();
		}
	}
}
