/*
 * Teleports the hero to a chosen point after a wind-up, keeping it hidden and invincible in
 * transit, then holds a buff for a fixed time before resetting. ActivateSkill locks the skill and
 * uses Invoke to call SkillPass1 after timeToActivate. SkillPass1 picks the destination, starts an
 * iTween that moves the hero through UpdatePosition, and schedules CompleteTeleport for when the
 * tween ends. CompleteTeleport lands the hero, applies the buff and sets completedTeleport, after
 * which Update counts buffDuration and calls ResetScript. StartMe fills the cached references the
 * other methods use, so it has to run before the first cast.
 */
using UnityEngine;

public class DarkElfVoidStep : MonoBehaviour
{
    /// <summary>
    /// Seconds the buff lasts after landing: Update adds Time.deltaTime to timeWithBuff and resets
    /// once it reaches this value, so 5.0 at 60 frames per second ends after about 300 frames.
    /// </summary>
    public float buffDuration = 5.0f;

    private Transform heroTransform;
	private Skill skill;
    private SkillPosition skillPosition;
    public float[] cooldowns;
    public Transform FX1;
    public Transform FX2;
    private int skillIndex;
    private int team;

    // Local
    private Transform myTransform;
    private Vector3 disposePosition;
    private bool isUsed;
    /// <summary>
    /// Set by CompleteTeleport. If ResetScript runs before landing, this is still false and
    /// ResetScript sets exitSkillState itself.
    /// </summary>
    private bool outOfSKill;
    private bool completedTeleport;
    private Vector3 teleportTarget;
    private float timeWithBuff;

    // Consts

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

    public float timeToActivate = 1.0f;
    public float movementTime = 0.25f;

    public bool isTowngate;

    /// <summary>
    /// Records whether the hero was invincible before the cast, so CompleteTeleport only clears
    /// invincibility that this skill granted.
    /// </summary>
    private bool alreadyInvi;
    
    void StartMe()
    {
        skillPosition = GetComponentInChildren<SkillPosition>();
        skill = GetComponent<Skill>();
        myTransform = transform;
        heroTransform = skill.hero.transform;
        disposePosition = new Vector3(0, -6000, 0);
    }

    public void ActivateSkill(int indexSkill)
    {
        if (isUsed)
        {
            return;
        }
        isUsed = true;
        skill.hero.GetComponent<SkillController>().skillState[indexSkill] = SkillController.state.Using;
        skillIndex = indexSkill;

        skillPosition.SetPositions();
        // SkillPass1 runs timeToActivate seconds later. CancelInvoke in ResetScript drops it if
        // the skill resets first.
        Invoke(SKILL_PASS_1, timeToActivate);
        skill.hero.GetComponent<Rigidbody>().isKinematic = true;

        skill.heroAttributes = skill.hero.GetComponent<AttributesController>();

        alreadyInvi = false;
        if (skill.heroAttributes.isInvincible)
        {
            alreadyInvi = true;
        }

        if (!alreadyInvi) skill.heroAttributes.isInvincible = true;

        completedTeleport = false;
        timeWithBuff = 0;
    }

    private void UpdatePosition(Vector3 newPosition)
    {
        heroTransform.position = newPosition;
    }

    private void CompleteTeleport()
    {
        if (!alreadyInvi) skill.heroAttributes.isInvincible = false;
        alreadyInvi = false;
        FX2.BroadcastMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);

        if (isTowngate == false)
        {
            if (skill.sounds[0] != null)
            {
                AudioManager.instance.Play(GetComponent<AudioSource>(), skill.sounds[0]);
            }
        }
        else
        {
            if (skill.heroAttributes.respawAudio != null)
                AudioManager.instance.Play(skill.heroAttributes.soundEffect, skill.heroAttributes.respawAudio);
        }
        if (skill.hero.layer != LayerMask.NameToLayer("Morto"))
            skill.hero.GetComponent<Rigidbody>().isKinematic = false;
        // The renderer hidden in SkillPass1 comes back 0.15 s after landing.
        Invoke("ShowHero", 0.15f);
        heroTransform.position = teleportTarget;
        skill.hero.GetComponent<Interaction_Chase>().SetChaseTarget(skill.hero.GetComponent<AttributesController>().target);
        skill.hero.GetComponent<AttributesController>().target.transform.position = heroTransform.position;
        outOfSKill = true;
        // Lets the hero leave the skill state now, while this script keeps counting the buff in
        // Update until ResetScript.
        skill.dontResetOnNextExit = true;
        skill.exitSkillState = true;
        completedTeleport = true;
        skill.ApplyEffectBuffAgent(skill.hero);
    }

    private void ShowHero()
    {
        skill.heroAttributes.ActiveHeroRenderer(true);
    }
    public void SkillPass1()
    {
        // Detached so FX1 stays at the departure pivot while this object is moved; ResetScript
        // parents it back.
        FX1.parent = null;
        FX1.position = skill.heroAttributes.PivotRip.position;

        FX1.BroadcastMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);
        if (skill.hero.layer != LayerMask.NameToLayer("Morto"))
            skill.hero.GetComponent<Rigidbody>().isKinematic = false;
        skill.heroAttributes.ActiveHeroRenderer(false);
        
        if (isTowngate == false)
            teleportTarget = new Vector3(transform.position.x, 0.5f, transform.position.z);
        else
            teleportTarget = skill.heroAttributes.behavior.Fsm.GetFsmGameObject("SpawnPoint").Value.transform.position;

        FX2.position = teleportTarget;

        // FX2 keeps the 0.5 height, or the spawn point's height, but the hero travels at y = 0. An
        // object at (10, 3, -4) puts FX2 at (10, 0.5, -4) and sends the hero to (10, 0, -4).
        teleportTarget.y = 0;

        iTween.ValueTo(gameObject, iTween.Hash(FROM, heroTransform.position, TO, teleportTarget, TIME,
            movementTime, EASE_TYPE, iTween.EaseType.linear, ON_UPDATE, UPDATE_POSITION));

        // Uses the same movementTime as the tween so landing coincides with the tween's end, 0.25
        // s by default.
        Invoke(COMPLETE_TELEPORT, movementTime);

        skill.hero.GetComponent<Interaction_Chase>().SetChaseTarget(skill.hero.GetComponent<AttributesController>().target);
        skill.hero.GetComponent<AttributesController>().target.transform.position = heroTransform.position;

        if (skill.sounds[0] != null)
        {
            AudioManager.instance.Play(skill.heroAttributes.soundEffect, skill.sounds[0]);
        }
    }

    void Update()
    {
        if (!isUsed)
        {
            return;
        }

        // The buff timer starts only after CompleteTeleport, so the wind-up and the flight don't
        // count toward buffDuration.
        if (completedTeleport)
        {
            timeWithBuff += Time.deltaTime;
            if (timeWithBuff >= buffDuration)
            {
                ResetScript();
            }
        }
    }

    /// <summary>
    /// With no active cast it only reports FailSKill to the Skill. Otherwise it clears state, sets
    /// the cooldown and parks both effects at disposePosition under this object.
    /// </summary>
    private void ResetScript()
    {
        if (isUsed)
        {
            isUsed = false;
            completedTeleport = false;
            skill.heroAttributes.SetCooldown(skill.indexSkill, cooldowns[skill.indexLevel]);
            myTransform.position = new Vector3(5000, 0, 0);
            if (!outOfSKill)
            {
                skill.exitSkillState = true;
            }

            FX1.BroadcastMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);
            FX1.parent = myTransform;
            FX1.localPosition = disposePosition;
            FX2.BroadcastMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);
            FX2.parent = myTransform;
            FX2.localPosition = disposePosition;

            outOfSKill = false;
            // Drops any pending SkillPass1, CompleteTeleport or ShowHero call when the reset comes
            // early.
            CancelInvoke();
			skill.ResetScriptz();
			skill.RemoveBuff(skill.hero);
		}
		else skill.FailSKill();
    }
}
