/*
 * Stuns the current opponent and pulls it to a point on the hero, stepping through stages on two
 * timers in Update. ActivateSkill locks the skill, copies the opponent from skillPosition, shows
 * the hand and maraca renderers, crossfades to "skill3" and schedules the cast sound.
 * fSkillPassDuration drives SkillPass2 and then Final, each of which resets it. fCastingDuration
 * counts from activation and drives the trail start and finish, FinishAnimation and ToFinish. The
 * effect is applied at SkillPass2 and again at FinishTrail. ResetScript clears the timers, fades
 * the loop sound on the target and sets the cooldown. Update also swaps the skill range when the
 * hero's demonRain flag changes.
 */
using UnityEngine;

public class DemonDustDevil : MonoBehaviour
{
    private GameObject hero;
    private float timeToSkill;
    private bool isUsed;
    private Skill skill;
    private SkillPosition skillPosition;
    private SkillTargets skillTargets;
    public float[] cooldown;
    private Vector3 targetPosition;
    private AttributesController heroAttributesController;
    private Animation heroAnimation;
    /// <summary>
    /// Copied from skillPosition at activation and used by SkillPass2, UpdatePosition and Update
    /// for the rest of the cast, even if skillPosition picks another opponent.
    /// </summary>
    private GameObject myOpponent;
    private Transform skillTarget; // POSICAO ONDE O OPONENTE DEVE FICAR APÓS SER LEVANTANDO PELO REDEMOINHO
    private Transform target;

    // Local
    private int skillIndex = -1;

    private bool bStarted;

    public GameObject enemyEffectPivot;

    /// <summary>
    /// Seconds since the current pass began; SkillPass2 and Final each set it back to 0.
    /// </summary>
    private float fSkillPassDuration;
    private SkillPass currentPass;
    private AttributesController targetAttributes;

    /// <summary>
    /// Seconds since activation; only ResetScript clears it.
    /// </summary>
    private float fCastingDuration;

    private bool bStartedTrails;
    private bool bFinishedTrails;
    private bool bFinished;
    private bool didFinishAnimation;
    private bool activateSoundPlayed;

    /// <summary>
    /// With these defaults one cast runs as follows: SkillPass2 at 0.75 s, trails start at 1.10 s,
    /// Final at 0.75 + 1 = 1.75 s, trails finish at 1.8 s, FinishAnimation at 2.5 s and ToFinish at
    /// 4 s.
    /// </summary>
    private float timeSkillPass2 = 0.75f;
    private float timeToFinishAnimation = 2.5f;
    private float timeFinal = 1f;
    private float timeStartTrail = 1.10f;
    private float timeFinishTrail = 1.8f;
    private float timeToFinish = 4f;

    // novas maos

    private Transform handFX1;
    private Transform handFX2;
    private Transform maraca1;
    private Transform maraca2;


    /// <summary>
    /// Skill range outside demonRain; rangRain replaces it while that flag is set.
    /// </summary>
    public float range;
    public float rangRain;

    void StartMe()
    {
        if (!bStarted)
        {
            skillTargets = GetComponentInChildren<SkillTargets>();
			skillPosition = GetComponentInChildren<SkillPosition>();
			skillPosition.GetComponent<AudioSource>().dopplerLevel = 1.0f;
			skillPosition.GetComponent<AudioSource>().minDistance = 3;
			skillPosition.GetComponent<AudioSource>().maxDistance = 22;
			skill = GetComponent<Skill>();
            hero = skill.hero;
            heroAttributesController = hero.GetComponent<AttributesController>();
            heroAnimation = hero.transform.Find("Graphics").GetComponent<Animation>();
            // Child of the hero named "skillTarget"; SkillPass2 tweens the opponent to its
            // position.
            skillTarget = hero.transform.Find("skillTarget");
            handFX1 = heroAnimation.transform.Find("Eletric DemonPelvis/Eletric DemonSpine1/Eletric DemonSpine2/Eletric DemonSpine3/Eletric DemonRibcage/Eletric DemonLCollarbone/Eletric DemonLUpperarm/Eletric DemonLForearm/Eletric DemonLPalm/skill3_start");
            handFX2 = heroAnimation.transform.Find("Eletric DemonPelvis/Eletric DemonSpine1/Eletric DemonSpine2/Eletric DemonSpine3/Eletric DemonRibcage/Eletric DemonRCollarbone/Eletric DemonRUpperarm/Eletric DemonRForearm/Eletric DemonRPalm/skill3_start");
            maraca1 = heroAnimation.transform.Find("Eletric DemonPelvis/Eletric DemonSpine1/Eletric DemonSpine2/Eletric DemonSpine3/Eletric DemonRibcage/Eletric DemonLCollarbone/Eletric DemonLUpperarm/Eletric DemonLForearm/Eletric DemonLPalm/skill2_item001");
            maraca2 = heroAnimation.transform.Find("Eletric DemonPelvis/Eletric DemonSpine1/Eletric DemonSpine2/Eletric DemonSpine3/Eletric DemonRibcage/Eletric DemonRCollarbone/Eletric DemonRUpperarm/Eletric DemonRForearm/Eletric DemonRPalm/skill2_item");

            bStarted = true;
        }
    }

    public void StartTrail()
    {
        bStartedTrails = true;
    }

    public void FinishTrail()
    {
        bFinishedTrails = true;
        // Applies the effect a second time, after the one in SkillPass2, on the frame
        // fCastingDuration reaches timeFinishTrail.
        skill.ApplyEffectCurrent();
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

        hero.GetComponent<SkillController>().skillState[indexSkill] = SkillController.state.Using;
        isUsed = true;

        // target is kept from an earlier cast when there is no opponent now, and it may still be
        // null if no opponent was ever found.
        if (skillPosition.myOpponent != null)
        {
            target = skillPosition.myOpponent.transform;
        }

        skillPosition.SetPositions();
        skillTargets.SetCanUseSkill(true);

        handFX1.GetComponent<Renderer>().enabled = true;
        handFX2.GetComponent<Renderer>().enabled = true;
        maraca1.GetComponent<Renderer>().enabled = true;
        maraca2.GetComponent<Renderer>().enabled = true;

        heroAnimation.gameObject.GetComponent<Animation>()["skill3"].speed = 1.1f;
        heroAnimation.CrossFade("skill3");

        // Null when no target is known; PlaySound and ResetScript both check it before touching
        // the target's sound.
        targetAttributes = target != null ? target.GetComponent<AttributesController>() : null;
        activateSoundPlayed = false;
        // activateSoundPlayed was just cleared, so this call plays the cast sound when sounds[0]
        // is set.
        Invoke("PlaySound", 0f);

        didFinishAnimation = false;

        targetPosition = skillPosition.tmpLocation;
        targetPosition = new Vector3(targetPosition.x, 0, targetPosition.z);

        hero.GetComponent<Rigidbody>().isKinematic = true;
        myOpponent = skillPosition.myOpponent;

        enemyEffectPivot.transform.localPosition = Vector3.zero;
        fSkillPassDuration = 0;
        // Starts the pass timer at Activated, so Update calls SkillPass2 once fSkillPassDuration
        // reaches timeSkillPass2.
        currentPass = SkillPass.Activated;
    }

    public void SkillPass2()
    {
        fSkillPassDuration = 0;
        currentPass = SkillPass.SkillPass2;
        // activateSoundPlayed is normally true by now, so this call plays skill.sounds[1] on the
        // target when targetAttributes is set.
        Invoke("PlaySound", 0f);
        if (myOpponent != null)
        {
            StunEffect(myOpponent.GetComponent<AttributesController>());
            // Start and end points are captured now, so over 1 s the opponent moves toward where
            // skillTarget was at this moment, through UpdatePosition at each tween step.
            iTween.ValueTo(gameObject, iTween.Hash("from", myOpponent.transform.position, "to", skillTarget.position, "time", 1.00f, 
                "onupdate", "UpdatePosition", "easetype", iTween.EaseType.linear));
        }

        skill.ApplyEffectCurrent();
    }

    private void Final()
    {
        AudioManager.instance.Play(heroAttributesController.attackSound1);
        currentPass = SkillPass.Final;
        fSkillPassDuration = 0;
    }

    private void PlaySound()
    {
        if (!isUsed)
        {
            return;
        }

        // activateSoundPlayed is cleared at each cast, so the cast sound plays once per cast and
        // later calls play the loop sound.
        if (!activateSoundPlayed && skill.sounds[0] != null)
        {
            AudioManager.instance.Play(skill.heroAttributes.soundEffect, skill.sounds[0]);
            activateSoundPlayed = true;
        }
        else if (skill.sounds[1] != null && targetAttributes != null)
        {
            AudioManager.instance.Play(targetAttributes.soundEffect, skill.sounds[1], true);
        }
    }

    private void UpdatePosition(Vector3 newPosition)
    {
        if (isUsed)
        {
            // Skips a step whenever the opponent is invincible, so the pull can stall partway and
            // resume later along the same path.
            if (!myOpponent.GetComponent<AttributesController>().isInvincible)
            {
                myOpponent.transform.position = newPosition;
            }
        }
    }

    private void StunEffect(AttributesController agent)
    {
        // An agent in any of these behavior states is neither stunned nor interrupted.
        if (agent.behavior.ActiveStateName == "Waiting Respawn" || agent.behavior.ActiveStateName == "Dead" || agent.behavior.ActiveStateName == "Zero HP" || agent.behavior.ActiveStateName == "Spawn" || agent.behavior.ActiveStateName == "Check Idle" || agent.behavior.ActiveStateName == "start")
        {
            return;
        }

        if (agent.isInvisible)
        {
            return;
        }

        // Agents on the "Morto" layer and invincible agents are also left alone.
        if (agent.gameObject.layer != LayerMask.NameToLayer("Morto") && !agent.isInvincible)
        {
            if (agent.behavior.ActiveStateName == "Skill")
            {
                // se o agente esta usando alguma habilidade, voltar skillState desta skill para not using
                agent.GetComponent<SkillController>().skill[agent.behavior.Fsm.GetFsmInt("indexSkill").Value].SendMessage("ResetScript");
            }
            // The stun length is written into the FSM's stunTime before the ToStun event is sent.
            agent.behavior.Fsm.GetFsmFloat("stunTime").Value = (2.6f);
            agent.behavior.Fsm.Event("ToStun");
        }
    }

    private void ToFinish()
    {
        // bFinished is set before ResetScript, which clears it again for the next cast.
        bFinished = true;
        ResetScript();
    }

    private void Update()
    {
        if (heroAttributesController != null)
        {
            if (skill != null)
            {
                if (heroAttributesController.demonRain)
                {
                    if (skill.skillRange != rangRain)
                    {
                        skill.skillRange = rangRain;
                        skill.ChangeRange();
                    }
                }
                else
                {
                    if (skill.skillRange != range)
                    {
                        skill.skillRange = range;
                        skill.ChangeRange();
                    }
                }
            }
        }

        if (!isUsed)
        {
            return;
        }

        if (myOpponent != null)
        {
            // The hero turns to face the opponent until FinishAnimation, and the enemy effect
            // follows the opponent for as long as the cast lasts.
            if (hero != null && !didFinishAnimation)
            {
                hero.transform.LookAt(myOpponent.transform);
            }
            enemyEffectPivot.transform.position = myOpponent.transform.position;
        }

        if (currentPass == SkillPass.Activated && fSkillPassDuration >= timeSkillPass2)
        {
            SkillPass2();
        }

        // SkillPass2 zeroes fSkillPassDuration, so Final can't run in the same frame; it needs
        // another timeFinal seconds.
        if (currentPass == SkillPass.SkillPass2 && fSkillPassDuration >= timeFinal)
        {
            Final();
        }

        if (fCastingDuration >= timeStartTrail && !bStartedTrails)
        {
            StartTrail();
        }

        if (fCastingDuration >= timeFinishTrail && !bFinishedTrails)
        {
            FinishTrail();
        }

        if (fCastingDuration >= timeToFinish && !bFinished)
        {
            ToFinish();
        }

        if (fCastingDuration >= timeToFinishAnimation && !didFinishAnimation)
        {
            FinishAnimation();
        }

        // Timers advance after the checks, so a stage fires on the first frame whose accumulated
        // time at frame start has reached its threshold.
        fSkillPassDuration += Time.deltaTime;
        fCastingDuration += Time.deltaTime;
    }

    /// <summary>
    /// Frees the hero from the skill state at 2.5 s, while the script keeps running until ToFinish
    /// at 4 s.
    /// </summary>
    private void FinishAnimation()
    {
        didFinishAnimation = true;
        skill.exitSkillState = true;
        handFX1.GetComponent<Renderer>().enabled = false;
        handFX2.GetComponent<Renderer>().enabled = false;
        maraca1.GetComponent<Renderer>().enabled = false;
        maraca2.GetComponent<Renderer>().enabled = false;
    }

    private void ResetScript()
    {
        if (isUsed)
        {
            handFX1.GetComponent<Renderer>().enabled = false;
            handFX2.GetComponent<Renderer>().enabled = false;
            maraca1.GetComponent<Renderer>().enabled = false;
            maraca2.GetComponent<Renderer>().enabled = false;

            fSkillPassDuration = 0;
            fCastingDuration = 0;
            bStartedTrails = false;
            bFinished = false;
            bFinishedTrails = false;
            // Parents the pivot back under this object and recentres it, so the next cast starts
            // from here.
            enemyEffectPivot.transform.parent = transform;
            enemyEffectPivot.transform.localPosition = Vector3.zero;
            transform.position = new Vector3(5000, 0, 0);
            isUsed = false;
            // Fades the target's source only when it is still playing this skill's loop clip, so
            // any other sound on that source keeps playing.
            if (skill.sounds[1] != null && targetAttributes != null && targetAttributes.soundEffect != null && targetAttributes.soundEffect.clip != null &&
                targetAttributes.soundEffect.clip == skill.sounds[1])
            {
                AudioManager.instance.FadeOutSource(targetAttributes.soundEffect);
            }
            // The cooldown slot comes from skill.indexSkill and its length from cooldown at
            // skill.indexLevel.
            heroAttributesController.SetCooldown(skill.indexSkill, cooldown[skill.indexLevel]);
            skill.ResetScriptz();
        }
        else skill.FailSKill();
    }

    /// <summary>
    /// Pass stages driven by fSkillPassDuration; only ActivateSkill, SkillPass2 and Final set
    /// currentPass.
    /// </summary>
    private enum SkillPass
    {
        Activated,
        SkillPass2,
        Final
    }
}
