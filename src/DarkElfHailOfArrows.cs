/*
 * Runs a timed volley skill. Activation launches five arrows from the hero. Update then moves a
 * state machine forward by elapsed time: target markers appear at 0.5 s, an effect is applied at
 * 1.1 s, a damaging pentagram appears at 2.05 s and cleanup runs at 5 s. StartMe must run once
 * before ActivateSkill, since it fills the skill, position, target and animation references and
 * spawns every pooled effect at a far-off dispose point. Each pass is entered only from the state
 * before it, so each runs once per use, and ResetScript parks the effects and hands control back
 * to the Skill component.
 */
using UnityEngine;

public class DarkElfHailOfArrows : MonoBehaviour
{
    /// <summary>
    /// Pass thresholds in seconds since activation, compared against timeOnSkill in Update; each
    /// must exceed the previous one, otherwise a pass fires in the same frame as the one before it.
    /// </summary>
    private float timeToPass1 = 0.5f;
    private float timeToPass1b = 1.1f;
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
    /// <summary>
    /// Far-off point where pooled objects wait while the skill is idle; set in StartMe.
    /// </summary>
    private Vector3 disposePosition;

    public Transform arrowLaunch;
    public Transform pentagramAssets;
    public Transform enemyEffectPrefab;


    private int launchedArrows;
    private int totalArrows = 5;
    /// <summary>
    /// Delay from the start of SkillPass1 until each arrow's impact, indexed by arrow number minus
    /// one.
    /// </summary>
    private float[] fallingTimes;

    /// <summary>
    /// Six pooled hit effects, handed out round-robin by SkillPass2.
    /// </summary>
    private Transform[] enemyEffects; 

    private Animation[] arrowsFalling;
    private Renderer[] arrowTargets;
    private Renderer pentagram;
    private Renderer circle;
    private Animation arrowLaunchAnim;
    private TrailRenderer arrowLaunchTrail;

    private float targetsAlphaTiming = 0.3f;
    private float pentagramAlphaTiming = 0.3f;

    private Color tmpTargetColor;
    private Color tmpPentagramColor;

    /// <summary>
    /// One-based arrow number, used both to build the falling clip name and to pick that arrow's
    /// delay from fallingTimes.
    /// </summary>
    private int currentArrow = 1;

    /// <summary>
    /// Count of impacts shown so far; it picks which falling arrow ShowArrowImpact activates next.
    /// </summary>
    private int currentImpact;

    /// <summary>
    /// Set once SkillPass2 has told the Skill to leave its skill state, so ResetScript does not set
    /// it a second time.
    /// </summary>
    private bool outOfSkill;

    private enum SkillState
    {
        Activation = 0,
        SkillPass1 = 1, //Arrow applying target animation - wait for arrows to fall
        SkillPass1b = 2,//Arrows are falling - wait for the collision
        SkillPass2,     //Arrows collide, pentagram animation starts, pentagram applies damage
        SkillPass3,     //Wait for pentagram to ended - Ares pose

        Finished,
    }

    SkillState state;

    void StartMe()
    {
        // Guards the one-time setup; later calls return at once.
        if (bStarted)
            return;

        disposePosition = new Vector3(-5000, -5000, -5000);
        skillTargets = GetComponentInChildren<SkillTargets>();
        skillPosition = GetComponentInChildren<SkillPosition>();
        skill = GetComponent<Skill>();
        heroAnimation = skill.hero.transform.Find("Graphics").GetComponent<Animation>();
        myTransform = transform;

        // The prefab field is overwritten with its instance, so later code works on the spawned
        // copy, which is then pinned to the skill position.
        pentagramAssets = GameObject.Instantiate(pentagramAssets, disposePosition, Quaternion.identity) as Transform;
        pentagramAssets.parent = skillPosition.transform;
        pentagramAssets.localPosition = Vector3.zero;

        //links
        Transform effects = pentagramAssets.Find("Effects");
        pentagram = effects.Find("pentagrama_darkelf").GetComponent<Renderer>();
        circle = effects.Find("circle").GetComponent<Renderer>();
        arrowTargets = effects.Find("targets").GetComponentsInChildren<Renderer>();
        // Five slots, filled in the hierarchy order of the children under Effects whose names
        // match.
        arrowsFalling = new Animation[5];
        int i = 0;

        foreach (Transform t in effects)
        {
            if (t.name.Contains("arrow_skill2"))
            {
                arrowsFalling[i] = t.GetComponent<Animation>();
                // Each falling arrow starts deactivated and is switched on at its impact time.
                t.BroadcastMessage("Deactivate", SendMessageOptions.DontRequireReceiver);
                i++;
            }
                
        }

        enemyEffects = new Transform[] { 
            GameObject.Instantiate(enemyEffectPrefab, disposePosition, Quaternion.identity) as Transform, 
            GameObject.Instantiate(enemyEffectPrefab, disposePosition, Quaternion.identity) as Transform,
            GameObject.Instantiate(enemyEffectPrefab, disposePosition, Quaternion.identity) as Transform, 
            GameObject.Instantiate(enemyEffectPrefab, disposePosition, Quaternion.identity) as Transform,
            GameObject.Instantiate(enemyEffectPrefab, disposePosition, Quaternion.identity) as Transform,
            GameObject.Instantiate(enemyEffectPrefab, disposePosition, Quaternion.identity) as Transform,
        };

        //Based on animation clip
        fallingTimes = new float[] { 0.25f, 0.57f, 0.89f, 1.53f, 1.21f };

        arrowLaunch = GameObject.Instantiate(arrowLaunch, disposePosition, Quaternion.identity) as Transform;
        arrowLaunchAnim = arrowLaunch.GetComponentInChildren<Animation>();
        arrowLaunchTrail = arrowLaunch.GetComponentInChildren<TrailRenderer>();

        bStarted = true;
    }

    public void ActivateSkill(int indexSkill)
    {
        if (isUsed)
            return;

        // Marks this slot as in use on the hero's SkillController before any effect starts.
        skill.hero.GetComponent<SkillController>().skillState[indexSkill] = SkillController.state.Using;
        isUsed = true;
        state = SkillState.Activation;

        // Parents the launcher to the hero's graphics so launched arrows follow the hero's
        // position and facing.
        arrowLaunch.position = heroAnimation.transform.position;
        arrowLaunch.parent = heroAnimation.transform;
        arrowLaunch.rotation = heroAnimation.transform.rotation;

        timeOnSkill = 0;
        // Hides the markers and the pentagram so each fade-in starts from nothing.
        UpdateTargetsAlpha(0);
        UpdatePentagramAlpha(0);

        skillPosition.SetPositions();

        skillTargets.SetCanUseSkill(true);

        skill.hero.GetComponent<Rigidbody>().isKinematic = true;
        heroAnimation.CrossFade("skill2");
        // The first launch comes 0.45 s in, and ArrowUp then repeats every 0.2 s, so the five
        // launches happen at 0.45, 0.65, 0.85, 1.05 and 1.25 s after activation.
        Invoke("ArrowUp", 0.45f);
    }

    /// <summary>
    /// Replays the launch animation and sound, then schedules itself again until totalArrows
    /// launches are done, and resets the counter so the next activation starts from zero.
    /// </summary>
    void ArrowUp()
    {
        arrowLaunchTrail.enabled = false;
        arrowLaunchTrail.enabled = true;
        arrowLaunchAnim.Play("big_arrow");
        launchedArrows++;

        if (skill.sounds[0] != null)
        {
            AudioManager.instance.Play(skill.heroAttributes.soundEffect, skill.sounds[0]);
        }

        if (launchedArrows < totalArrows)
        {
            Invoke("ArrowUp", 0.2f);
        }
        else
        {
            launchedArrows = 0;
        }
    }

    /// <summary>
    /// Alpha only toggles visibility: any value above zero shows every marker and zero hides them.
    /// iTween calls this with interpolated values.
    /// </summary>
    void UpdateTargetsAlpha(float alpha)
    {
        foreach (Renderer r in arrowTargets)
        {
            r.enabled = alpha > 0;
        }
    }

    void UpdatePentagramAlpha(float alpha)
    {
        pentagram.enabled = alpha > 0;
    }

    void SkillPass1()
    {
        // Entered at 0.5 s; shows the markers with their symbol animations, then starts every
        // falling-arrow clip at once, each with its own scheduled impact.
        state = SkillState.SkillPass1;
        //Wave effect
        iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 0.5f, "time", targetsAlphaTiming, "onupdate", "UpdateTargetsAlpha", "easetype", iTween.EaseType.linear));
        foreach (Renderer r in arrowTargets)
        {
            r.enabled = true;
            r.SendMessage("Activate", SendMessageOptions.DontRequireReceiver);
            r.SendMessage("Play", "out_symbol", SendMessageOptions.DontRequireReceiver);
            r.SendMessage("Play", "in_symbol", SendMessageOptions.DontRequireReceiver);
        }

        currentArrow = 1;
        currentImpact = 0;
        foreach (Animation a in arrowsFalling)
        {
            // Clip names run from "1 - arrow_skill2" to "5 - arrow_skill2"; PrepareArrowImpact
            // reads currentArrow before it is incremented.
            a.Play(currentArrow + " - arrow_skill2");
            PrepareArrowImpact();
            currentArrow++;
        }
    }

    void SkillPass1b()
    {
        // At 1.1 s the Skill applies its current effect while the arrows are still falling.
        state = SkillState.SkillPass1b;
        skill.ApplyEffectCurrent();
    }

    void PrepareArrowImpact()
    {
        // Example: arrow 1 waits fallingTimes[0] = 0.25 s, so with SkillPass1 at 0.5 s its impact
        // comes at 0.75 s; the longest delay, 1.53 s, lands at 2.03 s, just before SkillPass2 at
        // 2.05 s.
        Invoke("ShowArrowImpact", fallingTimes[currentArrow - 1]);
    }
    
    void ShowArrowImpact()
    {
        if (skill.sounds[1] != null)
        {
            AudioManager.instance.Play(skill.heroAttributes.soundEffect, skill.sounds[1]);
        }

        // Arrows are activated in the order the scheduled calls fire, not by which arrow scheduled
        // them: the call at 1.21 s is the fourth to fire, so it activates index 3.
        arrowsFalling[currentImpact].BroadcastMessage("Activate", SendMessageOptions.DontRequireReceiver);
        currentImpact++;
    }

    void SkillPass2()
    {
        // At 2.05 s the pentagram appears, the current effect is applied a second time, and every
        // enemy target gets a hit effect.
        state = SkillState.SkillPass2;

        pentagram.SendMessage("Activate", SendMessageOptions.DontRequireReceiver);

        if (skill.sounds[2] != null)
        {
            AudioManager.instance.Play(skillPosition.GetComponent<AudioSource>(), skill.sounds[2]);
        }

       

        //Pentagram effect
        iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 0.5f, "time", pentagramAlphaTiming, "onupdate", "UpdatePentagramAlpha", "easetype", iTween.EaseType.linear));

        skill.ApplyEffectCurrent();

        //DAMAGE
        int i = 0;
        // With six pooled effects, a seventh target reuses enemyEffects[0], which is moved off the
        // first target.
        foreach (GameObject go in skillTargets.GetEnemyTargets())
        {
            enemyEffects[i].parent = go.transform;
            enemyEffects[i].localPosition = Vector3.zero;
            enemyEffects[i].BroadcastMessage("Activate", SendMessageOptions.DontRequireReceiver);
            i++;
            if (i >= enemyEffects.Length)
                i = 0;
        }

        // Tells the Skill to leave its skill state now, while the visuals keep running until
        // SkillPass3; outOfSkill records that this was done.
        skill.exitSkillState = true;
        outOfSkill = true;
        skill.dontResetOnNextExit = true;

        //Wave effect
        iTween.ValueTo(gameObject, iTween.Hash("from", 0.5f, "to", 0, "delay", 1.5f, "time", pentagramAlphaTiming, "onupdate", "UpdatePentagramAlpha", "easetype", iTween.EaseType.linear));
        // Both fades wait 1.5 s and then run for 0.3 s, ending around 3.85 s. The marker fade ends
        // with an explicit call with 0, so the markers finish hidden.
        iTween.ValueTo(gameObject, iTween.Hash("from", 0.5f, "to", 0, "delay", 1.5f, "time", targetsAlphaTiming, "onupdate", "UpdateTargetsAlpha", "oncomplete", "UpdateTargetsAlpha", "oncompleteparams", 0, "easetype", iTween.EaseType.linear));
    }

    void SkillPass3()
    {
        // At 5 s the fades are over and the skill is torn down.
        state = SkillState.SkillPass3;
        ResetScript();
    }

    void Update()
    {
        // The passes are checked one after another in the same frame, so a long frame can enter
        // more than one pass at once.
        if (isUsed)
        {
            timeOnSkill += Time.deltaTime;

            if (timeOnSkill >= timeToPass1 && state == SkillState.Activation)
            {
                SkillPass1();
            }

            if (timeOnSkill >= timeToPass1b && state == SkillState.SkillPass1)
            {
                SkillPass1b();
            }

            if (timeOnSkill >= timeToPass2 && state == SkillState.SkillPass1b)
            {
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
        // A call made while the skill is not in use goes to skill.FailSKill instead of resetting.
        if (isUsed)
        {
            // The cooldown length is chosen by the skill's current level.
            skill.heroAttributes.SetCooldown(skill.indexSkill, cooldown[skill.indexLevel]);

            myTransform.position = disposePosition;

            pentagram.SendMessage("Deactivate", SendMessageOptions.DontRequireReceiver);

            arrowLaunch.transform.parent = null;
            arrowLaunch.transform.position = disposePosition;

            foreach(Transform t in enemyEffects)
            {
                t.parent = null;
                t.position = disposePosition;
            }

            foreach (Renderer r in arrowTargets)
            {
                r.enabled = false;
                r.SendMessage("Stop", SendMessageOptions.DontRequireReceiver);
            }

            isUsed = false;

            // Only needed when the skill ends before SkillPass2 has set exitSkillState itself.
            if (!outOfSkill)
                skill.exitSkillState = true;

            skill.ResetScriptz();
        }
        else
            skill.FailSKill();

    }
}
