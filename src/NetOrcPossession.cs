/*
 * Puts the hero into a timed rage by swapping its skin material and growing its Graphics, then
 * shrinks it back and restores it. ActivateSkill plays the "rage" clip, calls SkillPass1 and
 * starts the cooldown. SkillPass1 swaps to the effect material for the current skin and tweens the
 * scale up over effectScallingTime. Update releases the skill state once that growth time has
 * passed and calls SkillPass2 after the per-level duration. SkillPass2 tweens the scale back down,
 * and its completion callback Finished restores the material and calls ResetScript.
 */
using UnityEngine;

public class NetOrcPossession : MonoBehaviour
{
    #region vars
    GameObject hero;
    float timeToSkill;

    NetSkill skill;
    NetSkillPosition skillPosition;
	NetSkillTargets skillTargets;

	public GameObject FX;
    /// <summary>
    /// Per-level hold time in seconds, counted after the growth. Both this array and cooldown are
    /// indexed by skill.indexLevel.
    /// </summary>
    public float[] timeToFinish;
    public float timeToEffect;
    public float[] cooldown;

    Vector3 standardScale;
    public float effectScallingTime;
    public float effectScallingProportion;

    Material standardTexture;
    /// <summary>
    /// Indexed by heroAttributes.skinIndex, so it needs one material per skin.
    /// </summary>
    public Material[] effectTexture;
    bool did = false;

    NetAttributesController heroAttributes;
    Transform heroGraphics;
    Animation animator;

    const string RAGE = "rage", MAIN_TEX = "_MainTex", ACTIVATE = "Activate";
    const string FROM = "from", TO = "to", TIME = "time";
    const string ON_UPDATE = "onupdate", UPDATE_SCALE = "UpdateScale";
    const string EASY_TYPE = "easytype";
    const string ON_COMPLETE = "oncomplete", FINISHED = "Finished";

    /// <summary>
    /// Set by ResetScript and cleared by ActivateSkill. While it is set, UpdateScale ignores tween
    /// values, so a tween step after a reset cannot change the hero's size.
    /// </summary>
    bool reseted;
    bool bStarted = false;
	bool isUsed = false;
    #endregion

    #region start
    /// <summary>
    /// Runs once, guarded by bStarted. It records the material of the current skin and the Graphics
    /// scale as the values to restore when the use ends.
    /// </summary>
    void StartMe()
    {
        if (bStarted)
            return;
        if (FX != null)
        {
            Vector3 pos = new Vector3(transform.position.x, transform.position.y + 1, transform.position.z);
            FX = Instantiate(FX, pos, transform.rotation) as GameObject;
        }
        skill = GetComponent<NetSkill>();
        skillTargets = GetComponentInChildren<NetSkillTargets>();
        skillPosition = GetComponentInChildren<NetSkillPosition>();

        skillPosition.GetComponent<Renderer>().enabled = false;
        hero = skill.hero;
        heroAttributes = hero.GetComponent<NetAttributesController>();
        heroGraphics = hero.transform.Find("Graphics");

        animator = heroGraphics.GetComponent<Animation>();
        standardTexture = heroAttributes.skins[heroAttributes.skinIndex].skinMaterial;
        standardScale = heroGraphics.localScale;
        bStarted = true;
    }

    /// <summary>
    /// Ignored when the index belongs to another skill or when a use is already running. reseted is
    /// cleared here so the new tweens can scale the hero again.
    /// </summary>
    public void ActivateSkill(int indexSkill)
    {
        if (indexSkill != skill.indexSkill)
            return;

        if (isUsed)
            return;
        reseted = false;
        if (heroAttributes.isPlayer)
            hero.GetComponent<NetSkillController>().skillState[indexSkill] = NetSkillController.state.Using;

		isUsed = true;

        if (skill.sounds[0] != null)
            AudioManager.instance.Play(heroAttributes.soundEffect, skill.sounds[0]);
        if (FX != null)
        {
            FX.transform.parent = skillPosition.transform;
        }
        animator.CrossFade(RAGE);
        SkillPass1();
        heroAttributes.SetCooldown(skill.indexSkill, cooldown[skill.indexLevel]);
    }
    #endregion
    #region skill pass

    /// <summary>
    /// The iTween onupdate target for both scale tweens.
    /// </summary>
    void UpdateScale(Vector3 newScale)
    {
        heroGraphics.localScale = reseted ? standardScale : newScale;
    }

    public void SkillPass1()
    {
        if (skill.sounds[1] != null)
            AudioManager.instance.Play(skillTargets.GetComponent<AudioSource>(), skill.sounds[1]);
        skillPosition.SetPositions();
        heroAttributes.skins[heroAttributes.skinIndex].SwitchMaterial(effectTexture[heroAttributes.skinIndex]);
        // For example, with effectScallingTime 0.5 and effectScallingProportion 1.5, the Graphics
        // grow from standardScale to 1.5 times that size over 0.5 s.
        iTween.ValueTo(gameObject, iTween.Hash(FROM, standardScale, TO, standardScale * effectScallingProportion, TIME, effectScallingTime, ON_UPDATE, UPDATE_SCALE, EASY_TYPE, iTween.EaseType.linear));

        if (FX != null)
        {
            FX.GetComponent<Renderer>().enabled = true;
            FX.SendMessage(ACTIVATE);
        }
    }

    public void SkillPass2()
    {
        if (skill.sounds[2] != null)
            AudioManager.instance.Play(skillTargets.GetComponent<AudioSource>(), skill.sounds[2]);
        iTween.ValueTo(gameObject, iTween.Hash(FROM, standardScale * effectScallingProportion, TO, standardScale, TIME, effectScallingTime, ON_UPDATE, UPDATE_SCALE, ON_COMPLETE, FINISHED, EASY_TYPE, iTween.EaseType.linear));
        // Resetting the timer stops Update from calling this again on the next frame. Finished
        // runs when the shrink tween completes, which is well before the timer reaches the
        // threshold again, provided the hold time exceeds the shrink time.
        timeToSkill = 0f;
        skillPosition.SetPositions();
        if (FX != null)
        {
            FX.GetComponent<Renderer>().enabled = true;
            FX.SendMessage(ACTIVATE);
        }
    }

    /// <summary>
    /// The oncomplete callback of the shrink tween started in SkillPass2.
    /// </summary>
    void Finished()
    {
        if (skill.sounds[3] != null)
            AudioManager.instance.Play(skillTargets.GetComponent<AudioSource>(), skill.sounds[3]);
        skillPosition.transform.position = new Vector3(5000f, 0f, 0f);
        heroAttributes.skins[heroAttributes.skinIndex].SwitchMaterial(standardTexture);
        ResetScript();
    }

    #endregion

    #region update
    void Update()
    {
		if (isUsed)
		{
			#region Control Timming

			timeToSkill += Time.deltaTime;
			if (timeToSkill >= effectScallingTime && !did)
			{
				did = true;
				skill.exitSkillState = true;
			}
			// With timeToFinish 5 and effectScallingTime 0.5, growth ends at 0.5 s, SkillPass2
			// starts the shrink on the first frame after 5.5 s, and Finished runs about 0.5 s
			// later.
			if (timeToSkill > timeToFinish[skill.indexLevel] + effectScallingTime)
			{
				SkillPass2();
			}

			#endregion
		}
    }
    #endregion

    #region reset

    /// <summary>
    /// Both branches stop position updates and park this object. Only an active use restores the
    /// scale and material and calls skill.ResetScriptz, while an inactive one reports failure
    /// through skill.FailSKill.
    /// </summary>
    void ResetScript()
    {
        if (isUsed)
        {
            skillPosition.updatePosition = false;
            transform.position = new Vector3(5000f, 0f, 0f);
            reseted = true;
            did = false;
			timeToSkill = 0f;
			heroGraphics.localScale = standardScale;
            heroAttributes.skins[heroAttributes.skinIndex].SwitchMaterial(standardTexture);
            skill.ResetScriptz();
			isUsed = false;
		}
		else
		{
			skillPosition.updatePosition = false;
			transform.position = new Vector3(5000f, 0f, 0f);
			skill.FailSKill();
		}
	}
    #endregion
}
