/*
 * Runs a timed transformation skill: the hero's graphics grow and switch to an effect material
 * while a buff applies, then after a set duration they shrink back and the skill resets with its
 * cooldown. ActivateSkill calls SkillPass1 directly. Update counts time while isUsed and then
 * calls SkillPass2. SkillPass2's shrink tween calls Finished when done, and Finished restores the
 * material, calls ResetScript and removes the buff. Every scale change goes through UpdateScale,
 * where the reseted flag overrides any tween still running after a reset. StartMe must run first
 * to cache the hero references and the baseline scale and material.
 */
using UnityEngine;

public class OrcPossession : MonoBehaviour
{
    GameObject hero;

    float timeToSkill;

    Skill skill;
    SkillPosition skillPosition;
    SkillTargets skillTargets;

    public GameObject FX;
    public float[] timeToFinish;
    public float timeToEffect;
    public float[] cooldown;

    /// <summary>
    /// Both scale tweens last effectScallingTime, and the grown scale is standardScale times
    /// effectScallingProportion.
    /// </summary>
    public float effectScallingTime;
    public float effectScallingProportion;
    Vector3 standardScale;

    public Material[] effectTexture;
    /// <summary>
    /// Read once in StartMe from the skin active at that moment, and used for every later restore.
    /// </summary>
    Material standardTexture;

    bool did;

    AttributesController heroAttributes;
    Transform heroGraphics;

    private Animation animator;

    /// <summary>
    /// ResetScript sets it and activation clears it; while it is set, UpdateScale holds the
    /// graphics at standardScale.
    /// </summary>
    bool reseted;
    bool bStarted;

    const string RAGE = "rage";
    const string MAIN_TEX = "_MainTex";

    const string ACTIVATE = "Activate";

    const string FROM = "from";
    const string TO = "to";
    const string TIME = "time";
    const string ON_UPDATE = "onupdate";
    const string UPDATE_SCALE = "UpdateScale";
    const string EASY_TYPE = "easytype";
    const string ON_COMPLETE = "oncomplete";
    const string FINISHED = "Finished";

    /// <summary>
    /// Spawns FX 1 unit above this object, hides the position marker's renderer, and caches the
    /// hero references together with the baseline scale and material. bStarted makes it run only
    /// once.
    /// </summary>
    void StartMe()
    {
        if (bStarted) return;

        if (FX != null) {
            Vector3 skillPosition = new Vector3(transform.position.x, transform.position.y + 1, transform.position.z);
            FX = (GameObject) Instantiate(FX, skillPosition, transform.rotation);
        }

        skill = GetComponent<Skill>();
        skillTargets = GetComponentInChildren<SkillTargets>();
        skillPosition = GetComponentInChildren<SkillPosition>();
        skillPosition.GetComponent<Renderer>().enabled = false;

        hero = skill.hero;
        heroAttributes = hero.GetComponent<AttributesController>();
        heroGraphics = hero.transform.Find("Graphics");
        animator = heroGraphics.GetComponent<Animation>();

        standardTexture = heroAttributes.skins[heroAttributes.skinIndex].skinMaterial;

        standardScale = heroGraphics.localScale;

        bStarted = true;
    }

    bool isUsed = false;

    public void ActivateSkill (int indexSkill) {

        if (indexSkill != skill.indexSkill) return;

        if(isUsed) return;

        reseted = false;

        hero.GetComponent<Rigidbody>().isKinematic = true;
        hero.GetComponent<SkillController>().skillState[indexSkill] = SkillController.state.Using;
        isUsed = true;
        //SOUND
        if(skill.sounds[0] != null) AudioManager.instance.Play(heroAttributes.soundEffect, skill.sounds[0], false);
                
        // FX is attached to the position marker only when the skill is actually used.
        if(FX != null) FX.transform.parent = skillPosition.transform;

        animator.CrossFade(RAGE);
        SkillPass1();
    }

	/// <summary>
	/// Receives each interpolated scale from the ValueTo onupdate key.
	/// </summary>
	void UpdateScale (Vector3 newScale) {
        heroGraphics.localScale = reseted ? standardScale : newScale;
	}

	public void SkillPass1 () {

        //SOUND
        if(skill.sounds[1] != null) AudioManager.instance.Play(skillTargets.GetComponent<AudioSource>(), skill.sounds[1], false);
        
        skillPosition.SetPositions();

        // effectTexture is indexed by skin index, so it needs one material per skin.
        heroAttributes.skins[heroAttributes.skinIndex].SwitchMaterial(effectTexture[heroAttributes.skinIndex]);
        
        // Example: with standardScale (1,1,1), proportion 1.5 and time 0.5, the graphics reach
        // (1.5,1.5,1.5) after 0.5 s. This tween has no oncomplete step.
        iTween.ValueTo (gameObject, iTween.Hash(
            FROM, standardScale,
			TO, standardScale * effectScallingProportion,
            TIME, effectScallingTime,
            ON_UPDATE, UPDATE_SCALE,
            EASY_TYPE, iTween.EaseType.linear
        ));

		skill.ApplyEffectBuff ();

        if (FX != null) {
            FX.GetComponent<Renderer>().enabled = true;
            FX.SendMessage(ACTIVATE);
        }

    }

    public void SkillPass2 () {
        //SOUND
        if(skill.sounds[2] != null) AudioManager.instance.Play(skillTargets.GetComponent<AudioSource>(), skill.sounds[2], false);
        
        iTween.ValueTo (gameObject, iTween.Hash(
            FROM, standardScale * effectScallingProportion,
            TO, standardScale,
            TIME, effectScallingTime,
            ON_UPDATE, UPDATE_SCALE,
            ON_COMPLETE, FINISHED,
            EASY_TYPE, iTween.EaseType.linear
        ));

        // Restarting the count means Update reaches SkillPass2's threshold again only after
        // another timeToFinish plus effectScallingTime. When timeToFinish[indexLevel] is positive,
        // Finished, which runs once the shrink completes, comes first.
        timeToSkill = 0;
        
        skillPosition.SetPositions();

        if (FX != null) {
            FX.GetComponent<Renderer>().enabled = true;
            FX.SendMessage(ACTIVATE);
        }
    }

    void Finished () {
        
        //SOUND
        if(skill.sounds[3] != null) AudioManager.instance.Play(skillTargets.GetComponent<AudioSource>(), skill.sounds[3], false);

        // Moves the position marker away before the reset.
        skillPosition.transform.position = new Vector3 (5000, 0, 0);

        heroAttributes.skins[heroAttributes.skinIndex].SwitchMaterial(standardTexture);

        ResetScript();
        // The buff is removed after ResetScript has restored scale, material and cooldown.
        skill.RemoveBuff(hero);
    }

    void Update () {

        if (isUsed) {
            timeToSkill += Time.deltaTime;

            if (timeToSkill >= effectScallingTime) {
                if (!did) {
                    did = true;
                    skill.exitSkillState = true;
                }
            }

            // Example with effectScallingTime 0.5 and timeToFinish[indexLevel] 5: the graphics
            // grow until 0.5 s, the hero leaves the skill state at that point, the shrink starts
            // just past 5.5 s, and Finished follows about 0.5 s later.
            if (timeToSkill > timeToFinish[skill.indexLevel] + effectScallingTime) {
                SkillPass2();
            }

        }
    }
        
    void ResetScript()
    {
        if (isUsed)
        {
            skillPosition.updatePosition = false;
            transform.position = new Vector3(5000, 0, 0);
            // Raised before the scale is set directly, so a shrink tween still running cannot move
            // the scale afterwards.
            reseted = true;

            heroAttributes.SetCooldown(skill.indexSkill, cooldown[skill.indexLevel]);

            did = false;
            timeToSkill = 0;

            heroGraphics.localScale = standardScale;

            heroAttributes.skins[heroAttributes.skinIndex].SwitchMaterial(standardTexture);

            skill.ResetScriptz();
            isUsed = false;
        }
        else
        {
            // Even without an active use, the marker and this object are parked before the failure
            // is reported.
            skillPosition.updatePosition = false;
            transform.position = new Vector3(5000, 0, 0);
            skill.FailSKill();
        }
    }
}
