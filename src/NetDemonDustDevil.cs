/*
 * Runs a timed skill that pulls the hero's current opponent toward the hero, stuns it, and then
 * readies the skill to be cast again. ActivateSkill arms the cast and restarts the pass clock.
 * Update advances two clocks each frame. One drives the passes Activated, SkillPass2 and Final;
 * the other fires the trail flags, FinishAnimation and ToFinish at fixed times. ResetScript ends
 * the cast by clearing that state, parking the object and setting the cooldown. StartMe must run
 * first, because the other methods use the references it caches.
 */
using UnityEngine;

public class NetDemonDustDevil : MonoBehaviour
{
	private GameObject hero;
    private float timeToSkill;
    private bool isUsed;
	private int skillIndex = -1;
    private NetSkill skill;
    private NetSkillPosition skillPosition;
	private NetSkillTargets skillTargets;
	/// <summary>
	/// Cooldown values per skill level, read with skill.indexLevel, so there must be an entry for
	/// every level the skill can reach.
	/// </summary>
	public float[] cooldown;
	private Vector3 targetPosition;
	private NetAttributesController heroAttributesController;
	private Animation heroAnimation;
	private GameObject myOpponent;
	private Transform skillTarget;
	private float timeSkillPass2 = 0.75f;
	private Transform target;
	private bool bStarted;

	public GameObject enemyEffectPivot;

	/// <summary>
	/// Clock for the current pass. SkillPass2 and Final zero it, so timeFinal is measured from
	/// SkillPass2, not from activation.
	/// </summary>
	private float fSkillPassDuration;

	/// <summary>
	/// Clock from activation for the trails, the animation end and the finish. Only ResetScript
	/// zeroes it, not ActivateSkill.
	/// </summary>
	private float fCastingDuration;

	private float timeToFinishAnimation = 2.5f;

	/// <summary>
	/// With timeSkillPass2 at 0.75 and timeFinal at 1, Final runs about 1.75 s after activation.
	/// </summary>
	private float timeFinal = 1f;

	private float timeStartTrail = 1.1f;

	private float timeFinishTrail = 1.8f;

	private float timeToFinish = 4f;

	private SkillPass currentPass;

	private NetAttributesController targetAttributes;

	private bool bStartedTrails;

	private bool bFinishedTrails;

	private bool bFinished;

	private bool didFinishAnimation;

    private bool activateSoundPlayed;

	private Transform handFX1;

	private Transform handFX2;

	private Transform maraca1;

	private Transform maraca2;

	/// <summary>
	/// Range used normally and range used while the hero's demonRain flag is set. Update applies
	/// whichever one matches, every frame.
	/// </summary>
	public float range;
	public float rangRain;

	private enum SkillPass
	{
		Activated,
		SkillPass2,
		Final
	}

	/// <summary>
	/// The bStarted guard makes repeat calls do nothing. Find returns null when a rig path does not
	/// match, and the Renderer calls in ActivateSkill would then throw.
	/// </summary>
	private void StartMe()
	{

		if (!this.bStarted)
		{
			this.skillTargets = base.GetComponentInChildren<NetSkillTargets>();
			this.skillPosition = base.GetComponentInChildren<NetSkillPosition>();
			this.skillPosition.GetComponent<AudioSource>().dopplerLevel = 1f;
			this.skillPosition.GetComponent<AudioSource>().minDistance = 3f;
			this.skillPosition.GetComponent<AudioSource>().maxDistance = 22f;
			this.skill = base.GetComponent<NetSkill>();
			this.hero = this.skill.hero;
			this.heroAttributesController = this.hero.GetComponent<NetAttributesController>();
			this.heroAnimation = this.hero.transform.Find("Graphics").GetComponent<Animation>();
			this.skillTarget = this.hero.transform.Find("skillTarget");
			this.handFX1 = this.heroAnimation.transform.Find("Eletric DemonPelvis/Eletric DemonSpine1/Eletric DemonSpine2/Eletric DemonSpine3/Eletric DemonRibcage/Eletric DemonLCollarbone/Eletric DemonLUpperarm/Eletric DemonLForearm/Eletric DemonLPalm/skill3_start");
			this.handFX2 = this.heroAnimation.transform.Find("Eletric DemonPelvis/Eletric DemonSpine1/Eletric DemonSpine2/Eletric DemonSpine3/Eletric DemonRibcage/Eletric DemonRCollarbone/Eletric DemonRUpperarm/Eletric DemonRForearm/Eletric DemonRPalm/skill3_start");
			this.maraca1 = this.heroAnimation.transform.Find("Eletric DemonPelvis/Eletric DemonSpine1/Eletric DemonSpine2/Eletric DemonSpine3/Eletric DemonRibcage/Eletric DemonLCollarbone/Eletric DemonLUpperarm/Eletric DemonLForearm/Eletric DemonLPalm/skill2_item001");
			this.maraca2 = this.heroAnimation.transform.Find("Eletric DemonPelvis/Eletric DemonSpine1/Eletric DemonSpine2/Eletric DemonSpine3/Eletric DemonRibcage/Eletric DemonRCollarbone/Eletric DemonRUpperarm/Eletric DemonRForearm/Eletric DemonRPalm/skill2_item");
			this.bStarted = true;
		}
	}

	public void StartTrail()
	{
		this.bStartedTrails = true;
	}

	public void FinishTrail()
	{
		this.bFinishedTrails = true;
	}

	/// <summary>
	/// Does nothing while a cast is running or when the index belongs to another skill.
	/// </summary>
	public void ActivateSkill(int indexSkill)
	{
		if (this.isUsed)
		{
			return;
		}
		if (indexSkill != this.skill.indexSkill)
		{
			return;
		}

		hero.GetComponent<NetSkillController>().skillState[indexSkill] = NetSkillController.state.Using;

		this.isUsed = true;

		if (skillPosition.myOpponent != null)
		{
			target = skillPosition.myOpponent.transform;
		}

		skillPosition.SetPositions();
		skillTargets.SetCanUseSkill(true);

		this.handFX1.GetComponent<Renderer>().enabled = true;
		this.handFX2.GetComponent<Renderer>().enabled = true;
		this.maraca1.GetComponent<Renderer>().enabled = true;
		this.maraca2.GetComponent<Renderer>().enabled = true;

		this.heroAnimation.gameObject.GetComponent<Animation>()["skill3"].speed = 1.1f;
		this.heroAnimation.CrossFade("skill3");

		// target is only assigned when the skill position has an opponent (never on a client's
		// copy), so it may be null here.
		this.targetAttributes = (this.target != null) ? this.target.GetComponent<NetAttributesController>() : null;
		this.activateSoundPlayed = false;

		// A zero-delay Invoke runs PlaySound on a later frame, after isUsed is true. This first
		// call plays the activation clip.
		Invoke("PlaySound", 0.0f);

		this.didFinishAnimation = false;

		// save target position before going to negative:
		this.targetPosition = this.skillPosition.tmpLocation;

		this.targetPosition = new Vector3(targetPosition.x, 0, targetPosition.z);

		this.hero.GetComponent<Rigidbody>().isKinematic = true;

		this.myOpponent = this.skillPosition.myOpponent;

		this.enemyEffectPivot.transform.localPosition = Vector3.zero;

		this.fSkillPassDuration = 0f;

		this.currentPass = NetDemonDustDevil.SkillPass.Activated;
	}

	/// <summary>
	/// Plays the dust devil clip on the target's own audio source. It then stuns the opponent and
	/// tweens it linearly over 1 s from where it stands to the hero's skillTarget, passing each
	/// step to UpdatePosition. Without an opponent, only the pass change and the sound call happen.
	/// </summary>
	public void SkillPass2()
	{
		this.fSkillPassDuration = 0f;
		this.currentPass = NetDemonDustDevil.SkillPass.SkillPass2;


		Invoke("PlaySound", 0.0f);

		if (this.myOpponent == null)
		{
			return;
		}
		this.StunEffect(this.myOpponent.GetComponent<NetAttributesController>());
		iTween.ValueTo(base.gameObject, iTween.Hash(new object[]
		{
			"from",
			this.myOpponent.transform.position,
			"to",
			this.skillTarget.position,
			"time",
			1f,
			"onupdate",
			"UpdatePosition",
			"easetype",
			iTween.EaseType.linear
		}));
	}

	/// <summary>
	/// Nothing in Update acts on the Final pass, so from here the cast runs on fCastingDuration
	/// until ToFinish at 4 s.
	/// </summary>
	private void Final()
	{
		AudioManager.instance.Play(this.heroAttributesController.attackSound1);

		this.currentPass = NetDemonDustDevil.SkillPass.Final;
		this.fSkillPassDuration = 0f;
	}

    /// <summary>
    /// The first call of a cast plays sounds[0] on the hero's source. Later calls play sounds[1] on
    /// the target's source, which needs a target. If sounds[0] is null, even the first call moves
    /// on to sounds[1].
    /// </summary>
    private void PlaySound()
    {
        if (!this.isUsed)
        {
            return;
        }

        // demon cry effect
        if (!activateSoundPlayed && skill.sounds[0] != null)
        {
            AudioManager.instance.Play(skill.heroAttributes.soundEffect, skill.sounds[0]);
            activateSoundPlayed = true;
            return;
        }

        // dust devil effect
        if (skill.sounds[1] != null && this.targetAttributes != null)
        {
            AudioManager.instance.Play(this.targetAttributes.soundEffect, skill.sounds[1], true);
        }
    }

	/// <summary>
	/// iTween calls this on every step. The opponent stays put once the cast has reset or while it
	/// is invincible, but the tween keeps calling until its 1 s ends.
	/// </summary>
	private void UpdatePosition(Vector3 newPosition)
	{
		if (this.isUsed && !this.myOpponent.GetComponent<NetAttributesController>().isInvincible)
		{
			this.myOpponent.transform.position = newPosition;
		}
	}

	/// <summary>
	/// Skips agents in the listed respawn, death, spawn or idle states, as well as invisible ones,
	/// ones on the Morto layer and invincible ones. A casting agent's active skill script, chosen
	/// by the FSM's indexSkill, is sent ResetScript before stunTime 2.6 and ToStun go over the
	/// network.
	/// </summary>
	private void StunEffect(NetAttributesController agent)
	{
		if (agent.behavior.ActiveStateName == "Waiting Respawn" || agent.behavior.ActiveStateName == "Dead" || agent.behavior.ActiveStateName == "Zero HP" || agent.behavior.ActiveStateName == "Spawn" || agent.behavior.ActiveStateName == "Check Idle" || agent.behavior.ActiveStateName == "start")
		{
			return;
		}
		if (agent.isInvisible)
		{
			return;
		}
		if (agent.gameObject.layer != LayerMask.NameToLayer("Morto"))
		{
			if (!agent.isInvincible)
			{
				if (agent.behavior.ActiveStateName == "Skill")
				{
					agent.GetComponent<NetSkillController>().skill[agent.behavior.Fsm.GetFsmInt("indexSkill").Value].SendMessage("ResetScript");
				}
				agent.Wrapper.SetNetFloat("stunTime", 2.6f);
				agent.Wrapper.NetEvent("ToStun");
			}
		}
	}

	private void ToFinish()
	{
		this.bFinished = true;
		this.ResetScript();
	}

	/// <summary>
	/// The range block runs every frame, even when idle. NetDemonReapTheWhirlwind raises demonRain
	/// on activation and clears it on reset. ChangeRange runs only when the value actually differs.
	/// </summary>
	private void Update()
	{
		if (this.heroAttributesController != null && this.skill != null)
		{
			if (this.heroAttributesController.demonRain)
			{
				if (this.skill.skillRange != this.rangRain)
				{
					this.skill.skillRange = this.rangRain;
					this.skill.ChangeRange();
				}
			}
			else
			{
				if (this.skill.skillRange != this.range)
				{
					this.skill.skillRange = this.range;
					this.skill.ChangeRange();
				}
			}
		}

		if (!this.isUsed)
		{
			return;
		}

		if (this.myOpponent != null)
		{
			if (this.hero != null && !this.didFinishAnimation)
			{
				this.hero.transform.LookAt(this.myOpponent.transform);
			}
			this.enemyEffectPivot.transform.position = this.myOpponent.transform.position;
		}

		// The checks run before the clocks advance, so each step fires on the first frame whose
		// clock has already reached its time.
		if (this.currentPass == NetDemonDustDevil.SkillPass.Activated && this.fSkillPassDuration >= this.timeSkillPass2)
		{
			this.SkillPass2();
		}
		if (this.currentPass == NetDemonDustDevil.SkillPass.SkillPass2 && this.fSkillPassDuration >= this.timeFinal)
		{
			this.Final();
		}
		if (this.fCastingDuration >= this.timeStartTrail && !this.bStartedTrails)
		{
			this.StartTrail();
		}
		if (this.fCastingDuration >= this.timeFinishTrail && !this.bFinishedTrails)
		{
			this.FinishTrail();
		}
		if (this.fCastingDuration >= this.timeToFinish && !this.bFinished)
		{
			this.ToFinish();
		}
		if (this.fCastingDuration >= this.timeToFinishAnimation && !this.didFinishAnimation)
		{
			this.FinishAnimation();
		}
		this.fSkillPassDuration += Time.deltaTime;
		this.fCastingDuration += Time.deltaTime;
	}

	/// <summary>
	/// Runs at 2.5 s. It hides the hand effects, stops the hero from turning toward the opponent
	/// and sets exitSkillState, while the cast runs on until 4 s.
	/// </summary>
	private void FinishAnimation()
	{
		this.didFinishAnimation = true;
		this.skill.exitSkillState = true;

		this.handFX1.GetComponent<Renderer>().enabled = false;
		this.handFX2.GetComponent<Renderer>().enabled = false;
		this.maraca1.GetComponent<Renderer>().enabled = false;
		this.maraca2.GetComponent<Renderer>().enabled = false;
	}

	/// <summary>
	/// Without a running cast, this only reports failure to NetSkill. didFinishAnimation and
	/// currentPass are left for ActivateSkill to set again.
	/// </summary>
	private void ResetScript()
	{
		if (this.isUsed)
		{
			this.handFX1.GetComponent<Renderer>().enabled = false;
			this.handFX2.GetComponent<Renderer>().enabled = false;
			this.maraca1.GetComponent<Renderer>().enabled = false;
			this.maraca2.GetComponent<Renderer>().enabled = false;

			this.fSkillPassDuration = 0f;
			this.fCastingDuration = 0f;
			this.bStartedTrails = false;
			this.bFinished = false;
			this.bFinishedTrails = false;
			this.enemyEffectPivot.transform.parent = base.transform;
			this.enemyEffectPivot.transform.localPosition = Vector3.zero;
			base.transform.position = new Vector3(5000f, 0f, 0f);
			this.isUsed = false;

			//dust devil effect
			if (this.skill.sounds[1] != null && 
				this.targetAttributes != null &&
				this.targetAttributes.soundEffect != null && 
				this.targetAttributes.soundEffect.clip != null && 
				this.targetAttributes.soundEffect.clip == this.skill.sounds[1])
			{
				// Fades only if the target's source still holds the dust devil clip, so a
				// different clip started on that source since then keeps playing.
				AudioManager.instance.FadeOutSource(this.targetAttributes.soundEffect);
			}

			// For example, indexLevel 2 reads cooldown[2].
			this.heroAttributesController.SetCooldown(this.skill.indexSkill, this.cooldown[this.skill.indexLevel]);
			this.skill.ResetScriptz();
		}
		else
		{
			this.skill.FailSKill();
		}
	}
}
