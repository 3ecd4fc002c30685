/*
 * Pulls the hero's current opponent into a void. At 0.5 s the target receives the skill's effects,
 * is flagged invisible and invincible, is sunk 3 units and is hidden. From 1 s a self-rescheduling
 * hit counter runs totalHits steps, hitInterval apart, and then shows the target again and raises
 * it back. Update drives the timed passes, while SkillPass2 times its own repeats through Invoke.
 * StartMe must run once before use; it derives the final time from the other timings and spawns
 * the hand effect. ResetScript restores the target's graphics, renderers and flags even if the
 * sequence was cut short.
 */
using UnityEngine;
using System.Collections.Generic;

public class DarkElfVoidPortal : MonoBehaviour
{

    private float timeToPass1 = 0.5f;
    private float timeToPass2 = 1f;
    /// <summary>
    /// Overwritten in StartMe from the other timings.
    /// </summary>
    private float timeToPass3 = 5f;

    private float timeOnSkill;
    private Skill skill;
    private SkillPosition skillPosition;
    private SkillTargets skillTargets;
    public float[] cooldown;

    public Transform voidHand;

    private int currentHit;
    public int totalHits = 5;
    public float hitInterval = 1;

    private GameObject target;
    private Transform targetGraphics;
    private Transform stunGraphics;
    private int damageIndex = 1;
    private Transform myTransform;
    private Animation heroAnimation;
    private Animation handAnimation;
    private Animation voidAnimation;

    private bool isUsed;
    private bool bStarted;
    private bool outOfSkill;
    private Vector3 disposePosition;

    private Vector3 moveAmount;
    private Vector3 originalPosition;
    /// <summary>
    /// Renderers that were enabled when the target was caught; only these are hidden and later
    /// re-enabled.
    /// </summary>
    private List<SkinnedMeshRenderer> targetRenderer = new List<SkinnedMeshRenderer>();

    private enum SkillState
    {
        Activation = 0,
        SkillPass1 = 1, //Void open animation
        SkillPass2,     //Stun
        SkillPass3,     //Stun end

        Finished,
    }

    SkillState state;

    
    int stunIndex;

    void StartMe()
    {
        if (bStarted)
            return;

        // With the defaults, 0.5 + 1 + 1 × 5 + 1 = 7.5 s, which leaves room for the 0.7 s rise
        // after the last hit at 5 s.
        timeToPass3 = timeToPass1 + timeToPass2 + (hitInterval * totalHits) + 1f; //+ delay

        // How far the target's graphics sink, relative to their original local position.
        moveAmount = new Vector3(0, -3f, 0);

        disposePosition = new Vector3(-5000, -5000, -5000);
        skillTargets = GetComponentInChildren<SkillTargets>();
        skillPosition = GetComponentInChildren<SkillPosition>();
        skill = GetComponent<Skill>();
        heroAnimation = skill.hero.transform.Find("Graphics").GetComponent<Animation>();
        myTransform = transform;


        voidHand = GameObject.Instantiate(voidHand, disposePosition, Quaternion.identity) as Transform;
        handAnimation = voidHand.Find("evil_hand").GetComponent<Animation>();
        voidAnimation = voidHand.Find("FX/fx_evilhand").GetComponent<Animation>();

        voidHand.parent = skillPosition.transform;
        voidHand.localPosition = Vector3.zero;

        bStarted = true;
    }

    public void ActivateSkill(int indexSkill)
    {
        if (isUsed)
            return;

        skill.hero.GetComponent<SkillController>().skillState[indexSkill] = SkillController.state.Using;

        isUsed = true;
        state = SkillState.Activation;

        timeOnSkill = 0;
        // Cleared on each use so ResetScript can tell whether the Skill was already released.
        outOfSkill = false;

        skillPosition.SetPositions();

        skillTargets.SetCanUseSkill(true);

        heroAnimation.Play("ultimate");

        skill.hero.GetComponent<Rigidbody>().isKinematic = true;
        currentHit = 0;


    }

    void SkillPass1()
    {
        state = SkillState.SkillPass1;
        //Check stunned target
        target = skillPosition.myOpponent;
        targetGraphics = target.transform.Find("Graphics");
        stunGraphics = targetGraphics.Find("stun");

        foreach (SkinnedMeshRenderer r in targetGraphics.GetComponentsInChildren<SkinnedMeshRenderer>())
        {
            if (r.enabled)
                targetRenderer.Add(r);
        }

        voidHand.BroadcastMessage("Activate", SendMessageOptions.DontRequireReceiver);
        // Saved before any movement so both the return tween and ResetScript can restore it.
        originalPosition = targetGraphics.localPosition;

        voidAnimation.Play("smoke_anims");        
        handAnimation.Play("Take 001");

        if (skill.sounds[0] != null)
        {
            AudioManager.instance.Play(skillPosition.GetComponent<AudioSource>(), skill.sounds[0]);
        }

        skill.ApplyEffectCurrentAgent(target);
        skill.ApplyHealthOverTimeAgent(target);

        target.GetComponent<AttributesController>().isInvisible = true;
        target.GetComponent<AttributesController>().isInvincible = true;


        // After 0.45 s the graphics sink over 0.7 s, and only when that ends are the renderers
        // hidden, so the sinking can be seen.
        iTween.ValueTo(gameObject, iTween.Hash("from", targetGraphics.localPosition, "to", originalPosition + moveAmount, "delay", 0.45f, "time", 0.7f, "onupdate", "UpdatePosition","oncomplete", "DisableRenderer", "easetype", iTween.EaseType.linear));

    }

    /// <summary>
    /// Hides the collected renderers and the target's stun graphic, if it has one.
    /// </summary>
    void DisableRenderer()
    {
        foreach (SkinnedMeshRenderer r in targetRenderer)
        {
            r.enabled = false;
        }       

        if (stunGraphics != null)
            stunGraphics.GetComponent<Renderer>().enabled = false;
    }

    void SkillPass2()
    {
        state = SkillState.SkillPass2;

        // Without a target no further repeats are scheduled; SkillPass3 still ends the skill at
        // timeToPass3.
        if (target == null)
            return;


        currentHit++;

        // Example with the defaults: calls come at 1, 2, 3, 4 and 5 s, and the fifth makes
        // currentHit equal totalHits, which releases the target.
        if (currentHit < totalHits)
        {
            Invoke("SkillPass2", hitInterval);
        }
        else
        {
            // Snaps the graphics to the sunk position first, so the rise always starts from the
            // same depth.
            UpdatePosition(originalPosition + moveAmount);            
            voidAnimation.Play("smoke_anims");

            //Fire Smoke sound
            if (skill.sounds[1] != null)
            {
                AudioManager.instance.Play(skillPosition.GetComponent<AudioSource>(), skill.sounds[1]);
            }

            skillPosition.updatePosition = false;
            foreach (SkinnedMeshRenderer r in targetRenderer)
            {
                r.enabled = true;
            }
            target.GetComponent<AttributesController>().isInvisible = false;
            target.GetComponent<AttributesController>().isInvincible = false;


            // Raises the graphics back to their saved position over 0.7 s.
            iTween.ValueTo(gameObject, iTween.Hash("from", originalPosition + moveAmount, "to", originalPosition, "time", 0.7f, "onupdate", "UpdatePosition", "easetype", iTween.EaseType.linear));
        }

    }

    void SkillPass3()
    {
        state = SkillState.SkillPass3;
        ResetScript();
    }

    /// <summary>
    /// iTween update callback; it ignores values once ResetScript has cleared targetGraphics.
    /// </summary>
    void UpdatePosition(Vector3 newValue)
    {
        if (targetGraphics != null)
            targetGraphics.localPosition = newValue;
    }

    void Update()
    {
        if (isUsed)
        {
            timeOnSkill += Time.deltaTime;

            if (timeOnSkill >= timeToPass1 && state == SkillState.Activation)
            {
                //Start animation
                SkillPass1();
            }

            // At 1 s the Skill is released from its skill state before the hits begin; outOfSkill
            // stops ResetScript doing it again.
            if (timeOnSkill >= timeToPass2 && state == SkillState.SkillPass1)
            {
                skill.exitSkillState = true;
                skill.dontResetOnNextExit = true;
                outOfSkill = true;
                SkillPass2();
            }

            if (timeOnSkill >= timeToPass3 && state == SkillState.SkillPass2)
            {
                SkillPass3();
            }
        }
    }

    void ResetScript()
    {
        if (isUsed)
        {
            skill.heroAttributes.SetCooldown(skill.indexSkill, cooldown[skill.indexLevel]);

            handAnimation.Stop();
            voidAnimation.Stop();
            myTransform.position = disposePosition;

            // Position, renderers and flags are restored here too, in case the skill ends before
            // SkillPass2 released the target.
            if (targetGraphics != null)
                targetGraphics.localPosition = originalPosition;

            if (targetRenderer.Count > 0)
            {
                foreach (SkinnedMeshRenderer r in targetRenderer)
                {
                    r.enabled = true;
                }
                // Emptied so the next use collects the renderers of its own target.
                targetRenderer.Clear();
            }
               

            if (target != null)
            {
                target.GetComponent<AttributesController>().isInvisible = false;
                target.GetComponent<AttributesController>().isInvincible = false;
                target = null;
            }

            targetGraphics = null;
            voidHand.BroadcastMessage("Deactivate", SendMessageOptions.DontRequireReceiver);
            skillPosition.updatePosition = false;

            isUsed = false;

            if (!outOfSkill)
                skill.exitSkillState = true;

            skill.ResetScriptz();
        }
        else
            skill.FailSKill();
    }
}
