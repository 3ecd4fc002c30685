/*
 * Runs a heal-over-time skill entirely from Update, with no tweens. Activation plays "rage",
 * places the marker and starts the cooldown at once. While isUsed, Update applies health over time
 * and releases the skill state once at 0.5 s, pulses FX every effectFrequency seconds, and calls
 * SkillPass3 once timeToFinish[indexLevel] is passed. SkillPass3 then resets through ResetScript.
 * StartMe must have run first.
 */
using UnityEngine;

public class OrcRegeneration : MonoBehaviour
{
    GameObject hero;

    float timeToSkill;
    bool isUsed;

    Skill skill;
    SkillPosition skillPosition;
    SkillTargets skillTargets;

    bool isFinished;

    public GameObject FX;
    public float[] timeToFinish;
    public float timeToEffect;
    public float effectFrequency;
    /// <summary>
    /// Seconds since the last FX pulse; it goes back to zero each time a pulse fires.
    /// </summary>
    float effectFrequencyTimer;
    public float[] cooldown;

    const string RAGE = "rage";

    const string ACTIVATE = "Activate";

    AttributesController heroAttributes;

    private Animation animator;

    bool bStarted;

    void StartMe()
    {
        if (bStarted) return;

        if (FX != null) {
            // Places the spawned FX 0.6 above this object before it is parented to the position
            // marker.
            Vector3 SkillPosition = new Vector3(transform.position.x, transform.position.y + 0.6f, transform.position.z);
            FX = (GameObject) Instantiate(FX, SkillPosition, transform.rotation);
        }

        skillTargets = GetComponentInChildren<SkillTargets>();
        skillPosition = GetComponentInChildren<SkillPosition>();
        FX.transform.parent = skillPosition.transform;

        skill = GetComponent<Skill>();
        hero = skill.hero;
        heroAttributes = hero.GetComponent<AttributesController>();
        animator = hero.transform.Find("Graphics").GetComponent<Animation>();

        bStarted = true;
    }

    public void ActivateSkill(int indexSkill) {

        if(indexSkill != skill.indexSkill) return;

        if(isUsed) return;

        hero.GetComponent<Rigidbody>().isKinematic = true;
        hero.GetComponent<SkillController>().skillState[indexSkill] = SkillController.state.Using;

        isUsed = true;
        //SOUND
        if(skill.sounds[0] != null) AudioManager.instance.Play(heroAttributes.soundEffect, skill.sounds[0], false);
        
        animator.CrossFade(RAGE);

        skillPosition.SetPositions();

        // Here the cooldown starts at activation, not in ResetScript.
        heroAttributes.SetCooldown(skill.indexSkill, cooldown[skill.indexLevel]);
    }

    public void SkillPass1()
    {
        //SOUND
        if(skill.sounds[1] != null ) AudioManager.instance.Play(skillTargets.GetComponent<AudioSource>(), skill.sounds[1], false);

        skillPosition.SetPositions();

        // The heal itself is applied once, by the Skill, as a health-over-time effect.
        skill.ApplyHealthOverTime();

        skill.exitSkillState = true;
    }

    public void SkillPass2()
    {
        //SOUND
        if(skill.sounds[2] != null) AudioManager.instance.Play(skillTargets.GetComponent<AudioSource>(), skill.sounds[2], false);
        
        FX.GetComponent<Renderer>().enabled = true;
        FX.SendMessage(ACTIVATE);
    }

    void SkillPass3()
    {
        //SOUND
        if(skill.sounds[3] != null) AudioManager.instance.Play(skillTargets.GetComponent<AudioSource>(), skill.sounds[3], false);

        timeToSkill = 0;
        transform.position = new Vector3 (5000, 0, 0);
        ResetScript();
    }

    void Update()
    {
        if (isUsed)
        {
            timeToSkill += Time.deltaTime;
            effectFrequencyTimer += Time.deltaTime;

            // isFinished limits SkillPass1 to one call per use; ResetScript clears it again.
            if (timeToSkill >= 0.5f)
            {
                if (!isFinished)
                {
                    SkillPass1();
                    isFinished = true;
                }
            }

            // Example with effectFrequency 1 and timeToFinish[indexLevel] 4: FX pulses at about 1,
            // 2, 3 and 4 s, and the reset comes once the time passes 4 s.
            if (effectFrequencyTimer >= effectFrequency)
            {
                effectFrequencyTimer = 0;
                SkillPass2();

            }

            if (timeToSkill > timeToFinish[skill.indexLevel])
            {
                SkillPass3();
            }
        }
    }

    void ResetScript()
    {
        if (isUsed)
        {
            // Stops the marker from following and parks this object before handing the reset to
            // the Skill.
            skillPosition.updatePosition = false;
            
            transform.position = new Vector3(5000, 0, 0);
            timeToSkill = 0;
            isFinished = false;

            skill.ResetScriptz();
            isUsed = false;
        }
        else
        {
            skillPosition.updatePosition = false;
            transform.position = new Vector3(5000, 0, 0);
            skill.FailSKill();
        }
    }
}
