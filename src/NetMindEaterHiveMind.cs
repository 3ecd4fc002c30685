/*
 * Runs a timed skill that marks allies with eyes while a brain animation plays on the hero.
 * ActivateSkill clears the per-use flags, turns the hero toward skillPosition.tmpLocation, applies
 * the brain and rays materials, starts the "cerebro_alpha" clip and starts the cooldown. Update
 * then advances timeToSkill and fires three one-shot stages by elapsed time: SkillPass1 releases
 * the hero's skill state, DeactivateBrain hides the brain, and SkillPass2 resets everything.
 * SetTarget and UnsetTarget attach eyes from the mindEyes pool to allied targets and detach them
 * again. StartMe must run before any of these, because they use the components it caches.
 */
using UnityEngine;
public class NetMindEaterHiveMind : MonoBehaviour
{
    #region vars
    public float effectDuration = 12f;
    /// <summary>
    /// Seconds after activation at which SkillPass1 runs. The 0.5 s offset for SkillPass2 in Update
    /// is a separate literal, so changing this value does not move the reset time.
    /// </summary>
    float timeToPass1 = 0.5f;
    /// <summary>
    /// Indexed by skill.indexLevel, so it needs one entry per skill level.
    /// </summary>
    public float[] cooldown;

    GameObject hero;

    NetSkill skill;
    NetSkillPosition skillPosition;
	NetSkillTargets skillTargets;
	int skillIndex = -1;

	Vector3 disposePosition;
    const string ACTIVATE = "Activate";
    const string DEACTIVATE = "Deactivate";

    Animation brain;
    Renderer rays;
    public Material brainMaterial;
    public Material raysMaterial;
    float animDuration;

    public Transform[] mindEyes;
    Vector3 mindEyesScale;
    /// <summary>
    /// Next pool slot that SetTargetClient will use. It is not cleared on reset, so eye assignment
    /// carries on from where the last use stopped.
    /// </summary>
    int eyeIndex = 0;
    Transform pivot;

    Vector3 offset;
    bool bStarted = false;
    NetAttributesController heroAttributes;
    bool didPass1 = false;
    bool didPass2 = false;
    bool didDeactivateBrain = false;
    float timeToSkill = 0f;
	bool isUsed = false;

    #endregion

    #region start
    /// <summary>
    /// Runs its body only once, guarded by bStarted. It caches the skill, hero and graphics
    /// references that every later method dereferences.
    /// </summary>
    void StartMe()
    {
        if (bStarted == false)
        {
            bStarted = true;
			disposePosition = new Vector3(0f, -5000f, 0f);
			skillTargets = GetComponentInChildren<NetSkillTargets>();
			skillPosition = GetComponentInChildren<NetSkillPosition>();
			AudioSource a = GetComponent<AudioSource>();
			a.dopplerLevel = 1f;
			a.minDistance = 3f;
			a.maxDistance = 22f;

			skill = GetComponent<NetSkill>();
			hero = skill.hero;
			heroAttributes = hero.GetComponent<NetAttributesController>();

			brain = hero.transform.Find("Graphics/root/brain").GetComponent<Animation>();
            rays = hero.transform.Find("Graphics/root/rays").GetComponent<Renderer>();
            // The brain stays visible for three plays of its clip. For example, a 1.2 s clip gives
            // animDuration 3.6 s before DeactivateBrain hides it.
            animDuration = brain.GetClip("cerebro_alpha").length * 3;
            // The scale of the first eye is stored and later written back to every eye when the
            // eyes are detached, so all eyes are expected to share one base scale.
            mindEyesScale = mindEyes[0].localScale;
        }
    }
    #endregion

    #region skill
	/// <summary>
	/// Ignored while a use is already running or when the index belongs to another skill. Otherwise
	/// it clears the three stage flags and the timer, so Update can start counting from zero.
	/// </summary>
	void ActivateSkill(int indexSkill)
	{
		if (isUsed)
			return;
		if (indexSkill != skill.indexSkill)
			return;

		if (skill.heroAttributes.isPlayer)
			skill.hero.GetComponent<NetSkillController>().skillState[indexSkill] = NetSkillController.state.Using;

		timeToSkill = 0f;
		didPass1 = false;
		didPass2 = false;
		didDeactivateBrain = false;

		isUsed = true;
		skillIndex = indexSkill;
		skillTargets.SetCanUseSkill(true);
		skillPosition.SetPositions();

		hero.transform.LookAt(skillPosition.tmpLocation);

		rays.material = raysMaterial;
		rays.SendMessage("SetMaterial", raysMaterial, SendMessageOptions.DontRequireReceiver);
		rays.SendMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);

		brain.GetComponent<Renderer>().material = brainMaterial;
		brain.GetComponent<Renderer>().enabled = true;
		brain.Stop();
		brain.Play("cerebro_alpha");

		if (skill.sounds[0] != null)
			AudioManager.instance.Play(heroAttributes.soundEffect, skill.sounds[0]);

		// The cooldown starts at activation, not when the effect ends.
		heroAttributes.SetCooldown(skillIndex, cooldown[skill.indexLevel]);
	}

    /// <summary>
    /// Each stage is guarded by its own flag, so each one fires at most once per use. ResetScript
    /// clears isUsed, which stops further timing.
    /// </summary>
    void Update()
    {
		if (!isUsed)
			return;
        #region Control timming
        timeToSkill += Time.deltaTime;
        if (timeToSkill > timeToPass1 && !didPass1)
            SkillPass1();
        if (timeToSkill > animDuration && !didDeactivateBrain)
            DeactivateBrain();
        // With effectDuration 12, the reset happens on the first frame where timeToSkill exceeds
        // 12.5 s.
        if (timeToSkill > 0.5f + effectDuration && !didPass2)
            SkillPass2();
        #endregion
	}

    void SkillPass1()
    {
        didPass1 = true;
		if (skill.sounds[1] != null)
			AudioManager.instance.Play(skill.heroAttributes.soundEffect, skill.sounds[1], true);
		pivot = null;
		// Lets the hero leave the skill state after 0.5 s while the ally eyes stay active until
		// SkillPass2.
		skill.exitSkillState = true;
    }

    void SetTarget(Transform target)
    {
        // Only allies (the hero's own layer) get an eye.
        if (target.gameObject.layer == skill.hero.layer)
            SetTargetClient(target);
    }

    void UnsetTarget(Transform target)
    {
        if (target.gameObject.layer == skill.hero.layer)
            UnsetTargetClient(target);
    }


    public void SetTargetClient(Transform target)
    {

        // The pool wraps around. With three eyes, a fourth target takes eye 0 and pulls it off
        // whatever target held it before.
        if (eyeIndex >= mindEyes.Length)
            eyeIndex = 0;

        // An empty slot ends the call without advancing eyeIndex.
        if (mindEyes[eyeIndex] == null) return;

        pivot = target.GetComponent<NetAttributesController>().PivotTop;

        // Parenting the eye to the target's PivotTop and zeroing its local position makes the eye
        // follow that target.
        mindEyes[eyeIndex].parent = pivot;
        mindEyes[eyeIndex].localPosition = Vector3.zero;
        mindEyes[eyeIndex].SendMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);
        eyeIndex++;
    }

    /// <summary>
    /// Eyes are matched by parent, so every eye sitting on this target's PivotTop is returned to
    /// this object, deactivated and rescaled.
    /// </summary>
    public void UnsetTargetClient(Transform target)
    {
          pivot = target.GetComponent<NetAttributesController>().PivotTop;

        foreach (Transform t in mindEyes)
        {
            if (t.parent == pivot)
            {
                t.parent = transform;
                t.SendMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);
                t.localScale = mindEyesScale;
            }

        }
    }


    void SkillPass2()
    {
        didPass2 = true;
        ResetScript();
    }

    void DeactivateBrain()
    {
        // The flag is set before the material check, so Update calls this only once per use, even
        // if the check fails.
        didDeactivateBrain = true;
        // The brain is hidden only when its current material name contains "hivemind".
        if (brain.GetComponent<Renderer>().material.name.Contains("hivemind"))
        {
            brain.Stop();
            brain.GetComponent<Renderer>().enabled = false;
            rays.SendMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);
        }
    }
    #endregion

    #region reset
    /// <summary>
    /// Ends an active use by parking this object, returning every eye, hiding the brain and calling
    /// skill.ResetScriptz. Without an active use, it reports failure through skill.FailSKill
    /// instead.
    /// </summary>
    void ResetScript()
    {
		if (isUsed)
		{
			skillPosition.updatePosition = false;

			transform.position = new Vector3(5000f, 0f, 0f);

			isUsed = false;
            foreach (Transform t in mindEyes)
            {
                t.parent = transform;
                t.SendMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);
                t.localScale = mindEyesScale;
            }
            DeactivateBrain();
			transform.position = disposePosition;
			skill.ResetScriptz();
		}
		else
			skill.FailSKill();
	}
    #endregion
}
