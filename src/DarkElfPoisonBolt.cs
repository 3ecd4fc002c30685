/*
 * Fires a single poison projectile. After activation the hero plays an attack, the skill object is
 * positioned at 0.38 s and its wave is launched at 0.5 s. The first enemy-layer object passed to
 * SetTarget takes the hit, the poison effects and the attached visuals. StartMe must run once
 * before use: it gathers references, spawns the bolt and effects at a dispose point and picks the
 * enemy layer from the hero's side. The skill ends through ResetScript, either 2.5 s into the wave
 * if nothing was hit or effectDuration plus one second after a hit.
 */
using UnityEngine;

public class DarkElfPoisonBolt : MonoBehaviour
{
    private float timeToPass1 = 0.5f;
    private float timeToPass2 = 2.05f;
    private float timeToPass3 = 5f;

    private float timeOnSkill;
    private Skill skill;
    private SkillPosition skillPosition;
    private SkillTargets skillTargets;
    public float[] cooldown;

    private Transform myTransform;
    private Animation heroAnimation;

    private bool isUsed;
    private bool bStarted;
    private Vector3 disposePosition;

    public Transform poisonBolt;
    public Transform hitEffect;
    public Transform enemyEffect;
    TrailRenderer boltTrail;


    /// <summary>
    /// How long the poison lasts; ResetScript is scheduled one second after it, 6 s with the
    /// default.
    /// </summary>
    public float effectDuration = 5f;

    private int poisonToApply = 5;
    /// <summary>
    /// Seconds the wave may fly without a hit before the skill resets.
    /// </summary>
    private float waveDuration = 2.5f;
    private Transform target;  
    
    private bool outOfSkill;

    /// <summary>
    /// Layer of the opposing side, chosen in StartMe; only objects on it can become the target.
    /// </summary>
    private int enemylayer;

    private int poisonApplied;

    private bool waveStarted;
    private float waveTime;
    private bool positioned;
    Transform pivot;

    private enum SkillState
    {
        Activation = 0,
        SkillPass1 = 1, //Wave
        SkillPass2,     //Rip
        SkillPass3,     //Apply poison

        Finished,
    }

    SkillState state;

    void StartMe()
    {
        if (bStarted)
            return;

        disposePosition = new Vector3(-5000, -5000, -5000);
        skillTargets = GetComponentInChildren<SkillTargets>();
        skillPosition = GetComponentInChildren<SkillPosition>();
        skill = GetComponent<Skill>();
        heroAnimation = skill.hero.transform.Find("Graphics").GetComponent<Animation>();
        myTransform = transform;

        poisonBolt = GameObject.Instantiate(poisonBolt, disposePosition, Quaternion.identity) as Transform;
        hitEffect = GameObject.Instantiate(hitEffect, disposePosition, Quaternion.identity) as Transform;
        enemyEffect = GameObject.Instantiate(enemyEffect, disposePosition, Quaternion.identity) as Transform;

        poisonBolt.parent = skillPosition.transform;
        poisonBolt.localPosition = Vector3.zero;
        boltTrail = poisonBolt.GetComponentInChildren<TrailRenderer>();
        boltTrail.enabled = false;

        // A hero on neither side's layer leaves enemylayer unchanged.
        if (skill.hero.layer == LayerMask.NameToLayer("BlueSide"))
        {
            enemylayer = LayerMask.NameToLayer("RedSide");
        }
        else if(skill.hero.layer == LayerMask.NameToLayer("RedSide"))
        {
            enemylayer = LayerMask.NameToLayer("BlueSide");
        }

        bStarted = true;
    }

    public void ActivateSkill(int indexSkill)
    {
        if (isUsed)
            return;

        // Calls meant for another skill slot are ignored.
        if (indexSkill != skill.indexSkill)
            return;

        skill.hero.GetComponent<SkillController>().skillState[indexSkill] = SkillController.state.Using;
        isUsed = true;
        positioned = false;
        state = SkillState.Activation;

        timeOnSkill = 0;
        target = null;
        waveStarted = false;
        waveTime = 0;

        skill.hero.GetComponent<Rigidbody>().isKinematic = true;
        heroAnimation.Play("attack1");
    }

    void PositionSkill()
    {
        positioned = true;

        skillPosition.SetPositions();
    }

    void SkillPass1()
    {
        state = SkillState.SkillPass1;
        skillPosition.StartWave();
        boltTrail.enabled = true;
        waveStarted = true;

        // The Skill is released from its skill state as soon as the wave starts, while the
        // projectile keeps flying.
        skill.exitSkillState = true;
        skill.dontResetOnNextExit = true;
        outOfSkill = true;

        if (skill.sounds[0] != null)
        {
            AudioManager.instance.Play(skill.heroAttributes.soundEffect, skill.sounds[0]);
        }
    }

    /// <summary>
    /// Takes only the first enemy-layer hit per use, because target stays set until ResetScript
    /// clears it.
    /// </summary>
    void SetTarget(Transform collision)
    {
        if (collision.gameObject.layer == enemylayer && target == null)
        {
            target = collision.transform;

            // Both effects are parented to the target's PivotRip so they move with it.
            pivot = target.GetComponent<AttributesController>().PivotRip;
            enemyEffect.parent = pivot;
            enemyEffect.localPosition = Vector3.zero;

            hitEffect.parent = pivot;
            hitEffect.localPosition = Vector3.zero;

            hitEffect.BroadcastMessage("Activate", SendMessageOptions.DontRequireReceiver);
            enemyEffect.BroadcastMessage("Activate", SendMessageOptions.DontRequireReceiver);

            skill.ApplyEffectCurrentAgent(target.gameObject);
            skill.ApplyHealthOverTimeAgent(target.gameObject);

            Invoke("ResetScript", effectDuration + 1f);

            boltTrail.enabled = false;

            skillPosition.StopWave();

            if (skill.sounds[1] != null)
            {
                AudioManager.instance.Play(skillPosition.GetComponent<AudioSource>(), skill.sounds[1]);
            }

            // The skill object is parked right away; the actual reset waits for the scheduled
            // ResetScript call.
            myTransform.position = disposePosition;
        }
    }

    void Update()
    {
        if (isUsed)
        {
            timeOnSkill += Time.deltaTime;
            // Positioning happens 0.12 s before the wave, at 0.38 s by default; the else makes
            // SkillPass1 wait at least one frame after positioning.
            if (timeOnSkill >= timeToPass1 - 0.12f && !positioned)
            {
                PositionSkill();
            }
            else if (timeOnSkill >= timeToPass1 && state == SkillState.Activation && positioned)
            {
                SkillPass1();
            }

            // After a hit the timeout is skipped because target is set, and the scheduled
            // ResetScript ends the skill instead.
            if (waveStarted)
            {
                waveTime += Time.deltaTime;
                if (waveTime >= waveDuration && target == null)
                    ResetScript();
            }
        }
    }
    void ResetScript()
    {
        if (isUsed)
        {
            skill.heroAttributes.SetCooldown(skill.indexSkill, cooldown[skill.indexLevel]);

            myTransform.position = disposePosition;
            target = null;
            waveStarted = false;
            waveTime = 0;
            poisonApplied = 0;

            // Effects are unparented before being parked so they stop following the former target.
            enemyEffect.parent = null;
            enemyEffect.position = disposePosition;
            enemyEffect.BroadcastMessage("Deactivate", SendMessageOptions.DontRequireReceiver);

            hitEffect.parent = null;
            hitEffect.position = disposePosition;
            hitEffect.BroadcastMessage("Deactivate", SendMessageOptions.DontRequireReceiver);

            isUsed = false;

            if (!outOfSkill)
                skill.exitSkillState = true;

            skill.ResetScriptz();
        }
        else
            skill.FailSKill();
    }
}
