/*
 * Teleports the hero after a delay, then keeps the skill active for a buff period. ActivateSkill
 * makes the hero invincible and starts the cooldown, and Invoke runs SkillPass1 after
 * timeToActivate. SkillPass1 hides the hero, picks a destination and tweens the hero there over
 * movementTime, and CompleteTeleport runs when that time is up. Update then counts buffDuration
 * and calls ResetScript, which parks both effects and tells NetSkill the skill is done. With the
 * defaults, the teleport starts at 1 s, completes at 1.25 s, and the reset comes at 6.25 s.
 */
using UnityEngine;
using uLink;

public class NetDarkElfVoidStep : MonoBehaviour
{
	private Transform heroTransform;
	private NetSkill skill;
	private NetSkillPosition skillPosition;
	public float[] cooldowns;
	public Transform FX1;
	public Transform FX2;
	private int skillIndex;
	private int team;
	private Transform myTransform;
	private Vector3 disposePosition;
	private bool isUsed;
	/// <summary>
	/// Set by CompleteTeleport after it raises skill.exitSkillState, so ResetScript raises it only
	/// if the teleport never completed.
	/// </summary>
	private bool outOfSKill;
	private bool completedTeleport;
	/// <summary>
	/// Hero destination; FX2 is placed there while y is 0.5, and y is then set to 0 for the hero.
	/// </summary>
	private Vector3 teleportTarget;
	private float timeWithBuff;
	private const string PLAY = "Play";
	private const string ACTIVATE = "Activate";
	private const string DEACTIVATE = "Deactivate";
	private const string SKILL_PASS_1 = "SkillPass1";
	private const string ON_UPDATE = "onupdate";
	private const string ON_COMPLETE = "oncomplete";
	private const string UPDATE_POSITION = "UpdatePosition";
	private const string COMPLETE_TELEPORT = "CompleteTeleport";
	private const string TIME = "time";
	private const string DELAY = "delay";
	private const string EASE_TYPE = "easeType";
	private const string FROM = "from";
	private const string TO = "to";
	public bool isTowngate;
	/// <summary>
	/// Records that the hero was already invincible at activation, so CompleteTeleport leaves that
	/// invincibility in place instead of clearing it.
	/// </summary>
	private bool alreadyInvi;
	private bool bStarted;
	public float buffDuration = 5f;
	public float timeToActivate = 1f;
	public float movementTime = 0.25f;
	private void StartMe()
	{
		if (this.bStarted)
		{
			return;
		}
		this.bStarted = true;
		this.skillPosition = base.GetComponentInChildren<NetSkillPosition>();
		this.skill = base.GetComponent<NetSkill>();
		this.myTransform = base.transform;
		this.heroTransform = this.skill.hero.transform;
		this.disposePosition = new Vector3(0f, -6000f, 0f);
	}
	public void ActivateSkill(int indexSkill)
	{
		if (this.isUsed)
		{
			return;
		}
		this.isUsed = true;
		if (this.skill.heroAttributes.isPlayer)
		{
			this.skill.hero.GetComponent<NetSkillController>().skillState[indexSkill] = NetSkillController.state.Using;
		}
		this.skillIndex = indexSkill;
		this.skillPosition.SetPositions();
		base.Invoke("SkillPass1", this.timeToActivate);
		// The attributes reference is refreshed from the hero before its invincible flag is read
		// and changed.
		this.skill.heroAttributes = this.skill.hero.GetComponent<NetAttributesController>();
		this.alreadyInvi = false;
		if (this.skill.heroAttributes.isInvincible)
		{
			this.alreadyInvi = true;
		}
		if (!this.alreadyInvi)
		{
			this.skill.heroAttributes.isInvincible = true;
		}
		this.completedTeleport = false;
		this.timeWithBuff = 0f;
		// The cooldown starts at activation and uses the entry of cooldowns for the current level.
		this.skill.heroAttributes.SetCooldown(this.skill.indexSkill, this.cooldowns[this.skill.indexLevel]);
	}
	private void UpdatePosition(Vector3 newPosition)
	{
		this.heroTransform.position = newPosition;
	}
	private void CompleteTeleport()
	{
		if (!this.alreadyInvi)
		{
			this.skill.heroAttributes.isInvincible = false;
		}
		this.alreadyInvi = false;
		this.FX2.BroadcastMessage("Activate", SendMessageOptions.DontRequireReceiver);
		if (this.skill.sounds[0] != null)
		{
			AudioManager.instance.Play(this.skillPosition.GetComponent<AudioSource>(), this.skill.sounds[0], false);
		}
		// Physics is turned back on only on the server, and only if the hero is not on the "Morto"
		// layer.
		if (this.skill.hero.layer != LayerMask.NameToLayer("Morto") && uLink.Network.isServer)
		{
			this.skill.hero.GetComponent<Rigidbody>().isKinematic = false;
		}
		// The hero reappears 0.15 s after arriving. The position is also set directly so the hero
		// ends exactly on the target, whatever the tween's last step was.
		base.Invoke("ShowHero", 0.15f);
		this.heroTransform.position = this.teleportTarget;
		this.outOfSKill = true;
		this.skill.exitSkillState = true;
		this.completedTeleport = true;
	}
	private void ShowHero()
	{
		this.skill.heroAttributes.ActiveHeroRenderer(true);
	}
	public void SkillPass1()
	{
		// Detaching FX1 leaves it where the hero started instead of letting it follow the hero.
		this.FX1.parent = null;
		this.FX1.position = this.skill.heroAttributes.PivotRip.position;
		this.FX1.BroadcastMessage("Activate", SendMessageOptions.DontRequireReceiver);
		if (this.skill.hero.layer != LayerMask.NameToLayer("Morto") && uLink.Network.isServer)
		{
			this.skill.hero.GetComponent<Rigidbody>().isKinematic = false;
		}
		this.skill.heroAttributes.ActiveHeroRenderer(false);
		if (this.isTowngate)
		{
			// For a towngate the destination is the FSM's SpawnPoint; otherwise it is the skill
			// object's x and z.
			this.teleportTarget = this.skill.heroAttributes.behavior.Fsm.GetFsmGameObject("SpawnPoint").Value.transform.position;
		}
		else
		{
			this.teleportTarget = new Vector3(this.skill.transform.position.x, 0.5f, this.skill.transform.position.z);
		}
		this.FX2.position = this.teleportTarget;
		this.teleportTarget.y = 0f;
		iTween.ValueTo(base.gameObject, iTween.Hash(new object[]
		{
			"from",
			this.heroTransform.position,
			"to",
			this.teleportTarget,
			"time",
			this.movementTime,
			"easeType",
			iTween.EaseType.linear,
			"onupdate",
			"UpdatePosition"
		}));
		// The Invoke uses the same duration as the tween, so CompleteTeleport runs as the movement
		// ends.
		base.Invoke("CompleteTeleport", this.movementTime);
	}
	private void Update()
	{
		if (!this.isUsed)
		{
			return;
		}
		if (this.completedTeleport)
		{
			// The buff timer runs only after the teleport has completed, so the reset comes
			// buffDuration after arrival rather than after activation.
			this.timeWithBuff += Time.deltaTime;
			if (this.timeWithBuff >= this.buffDuration)
			{
				this.ResetScript();
			}
		}
	}
	private void ResetScript()
	{
		if (this.isUsed)
		{
			this.isUsed = false;
			this.completedTeleport = false;
			this.myTransform.position = new Vector3(5000f, 0f, 0f);
			if (!this.outOfSKill)
			{
				this.skill.exitSkillState = true;
			}
			this.FX1.BroadcastMessage("Deactivate", SendMessageOptions.DontRequireReceiver);
			this.FX1.parent = this.myTransform;
			this.FX1.localPosition = this.disposePosition;
			this.FX2.BroadcastMessage("Deactivate", SendMessageOptions.DontRequireReceiver);
			this.FX2.parent = this.myTransform;
			this.FX2.localPosition = this.disposePosition;
			this.outOfSKill = false;
			// Cancels any calls still pending from Invoke on this object before NetSkill is told
			// to reset.
			base.CancelInvoke();
			this.skill.ResetScriptz();
		}
		else
		{
			this.skill.FailSKill();
		}
	}
}
