/*
 * Runs a timed skill that buffs other heroes on the caster's layer. ActivateSkill starts a clock
 * that Update advances. Just past 0.25 s SkillPass1 plays the sound and the caster's effect. Just
 * past 0.5 s SkillPass2 swaps the caster's skin and applies the skill effect. Once the clock
 * passes 0.5 s plus buffDuration, Debuff caps every marked target's hp back to hpMax and restores
 * the skin, and half a second later DeactiveBirds calls ResetScript. While a cast runs, SetTarget
 * and UnsetTarget add or drop targets, and each new target gets the next FX pair from a reused
 * pool. StartMe caches the components the rest of the methods read.
 */
using UnityEngine;
using System.Collections.Generic;

public class NetPhoenixFlameOfHope : MonoBehaviour {
    GameObject hero;
    Transform heroTransform;
    Animation heroAnimation;
    NetAttributesController heroAttributesController;
    Material standardTexture;
    NetSkillPosition skillPosition;
    NetSkillTargets skillTargets;
    NetSkill skill;
    /// <summary>
    /// Slot of the next FXTargets/FX2Targets pair to hand to a newly marked target; it wraps to 0
    /// after the last entry.
    /// </summary>
    int fxIndex = 0;
    Vector3 disposePosition;
    Transform myTransform;

    const string ACTIVATE = "Activate";
    const string DEACTIVATE = "Deactivate";
    const string MAIN_TEX = "_MainTex";
    const string DEBUFF = "Debuff";
    public Animation explosion;
    public float[] cooldown;
    public float[] buffDuration;

    Transform effect;
    public Material[] effectTexture;

    /// <summary>
    /// Targets marked in the current cast, each held at most once; Debuff and ResetScript both
    /// empty it.
    /// </summary>
    List<Transform> lstHeroes = new List<Transform>();
    public List<Transform> FXTargets = new List<Transform>();
    public List<Transform> FX2Targets = new List<Transform>();

    public bool bStarted = false;
    bool didPass1 = false;
    bool didPass2 = false;
    bool didDebuff = false;

    bool isUsed = false;
    float timeToSkill = 0f;
    /// <summary>
    /// Seconds after ActivateSkill at which SkillPass1 and SkillPass2 fire.
    /// </summary>
    float timeToPass1 = .25f;
    float timeToPass2 = .5f;

    int skillIndex = -1;

    NetAttributesController affectedAtt;

    private void Update()
    {
        if (isUsed)
        {
            // The clock only advances while a cast runs, and ActivateSkill resets it to zero. The
            // did flags make each pass run once per cast even though its condition stays true on
            // later frames.
            timeToSkill += Time.deltaTime;
            if(timeToSkill>timeToPass1)
            {
                if(!didPass1)
                    SkillPass1();
            }
            if(timeToSkill>timeToPass2)
            {
                if(!didPass2)
                    SkillPass2();
            }
            //Debuff
            if(timeToSkill > (timeToPass2+buffDuration[skill.indexLevel]))
            {
                // With buffDuration[indexLevel] equal to 4, Debuff runs on the first frame past
                // 4.5 seconds; buffDuration needs one entry per skill level.
                if(!didDebuff)
                    Debuff();
            }
        }
    }

    /// <summary>
    /// Guarded by bStarted, so the lookups run once; ActivateSkill, the passes and ResetScript all
    /// read the fields set here.
    /// </summary>
    void StartMe()
    {
        if (bStarted)
            return;
        bStarted = true;
        foreach (Transform targ in FX2Targets)
        {
            targ.BroadcastMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);
        }
        skillTargets = GetComponentInChildren<NetSkillTargets>();
        skillPosition = GetComponentInChildren<NetSkillPosition>();
        skill = GetComponent<NetSkill>();
        hero = skill.hero;
        heroTransform = hero.transform;
        heroAttributesController = hero.GetComponent<NetAttributesController>();
        heroAnimation = hero.transform.Find("Graphics").GetComponent<Animation>();
        // Kept so Debuff and ResetScript can put the skin back after SkillPass2 replaces it.
        standardTexture = heroAttributesController.skins[heroAttributesController.skinIndex].skinMaterial;
        myTransform = transform;
        disposePosition = new Vector3(0f, -5000f, 0f);
        effect = heroTransform.Find("Graphics/Rebirth/selfExplosion");
        effect.SendMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Starts a cast only if none is running and the index matches this skill's slot; for the
    /// player hero it also marks that slot as Using.
    /// </summary>
    public void ActivateSkill(int indexSkill)
    {
        if (isUsed)
            return;
        if (indexSkill != skill.indexSkill)
            return;
        else
        {
            if (skill.heroAttributes.isPlayer)
                skill.hero.GetComponent<NetSkillController>().skillState[indexSkill] = NetSkillController.state.Using;
            isUsed=true;
            didPass1 = false;
            didPass2=false;
            didDebuff=false;
            timeToSkill = 0f;
            skillIndex = indexSkill;

            heroAnimation.CrossFade("flameOfHope");
            skillIndex = indexSkill;
                skillTargets.SetCanUseSkill(true);
                skillPosition.SetPositions();
            explosion.Play();
            skill.heroAttributes.SetCooldown(skillIndex, cooldown[skill.indexLevel]);
        }
    }

    public void SkillPass1()
    {
        didPass1=true;
        if(skill.sounds[0]!=null)
        AudioManager.instance.Play(skillTargets.GetComponent<AudioSource>(), skill.sounds[0], false);
        effect.BroadcastMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);
    }
    private void SkillPass2()
    {
        didPass2 = true;
        // effectTexture is indexed by skinIndex, so it needs one material per hero skin.
        heroAttributesController.skins[heroAttributesController.skinIndex].SwitchMaterial(effectTexture[heroAttributesController.skinIndex]);
        skill.ApplyEffectCurrent();
        skill.exitSkillState = true;
    }

    /// <summary>Only other heroes on the hero's layer are marked.</summary>
    public void SetTarget(Transform targ)
    {
        if (targ != heroTransform && skill.hero.layer == targ.gameObject.layer)
            SetTargetClient(targ);
    }

    public void UnsetTarget(Transform targ)
    {
        UnsetTargetClient(targ);
    }

    /// <summary>
    /// Does nothing outside a cast or for a transform already listed. FX2Targets is read with the
    /// same index as FXTargets, so it must hold at least as many entries.
    /// </summary>
    public void SetTargetClient(Transform targ){
        if (!isUsed)
            return;
        if (!lstHeroes.Contains(targ))
        {
            lstHeroes.Add(targ);
            if (FXTargets.Count > 0)
            {
                // The pair is parented to the target's PivotTop; UnsetTargetClient matches on that
                // parent to find it again.
                Transform t = targ.GetComponent<NetAttributesController>().PivotTop;
                FXTargets[fxIndex].parent = t;
                FXTargets[fxIndex].localPosition = Vector3.zero;
                FXTargets[fxIndex].LookAt(Camera.main.transform);
                FXTargets[fxIndex].GetComponent<Animation>().Play();

                FX2Targets[fxIndex].parent = t;
                FX2Targets[fxIndex].localPosition = Vector3.zero;
                FX2Targets[fxIndex].BroadcastMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);
                FX2Targets[fxIndex].GetComponent<Animation>().Play();
                // With three pairs, targets one to three get slots 0, 1 and 2, and a fourth target
                // takes slot 0 again, pulling that pair off the first target.
                fxIndex++;
                if (fxIndex >= FXTargets.Count)
                    fxIndex = 0;
            }
        }
    }
    /// <summary>
    /// Parks any effect on this target's PivotTop back under this object, caps its hp and removes
    /// it from the list; unlike SetTargetClient it runs whether or not a cast is active.
    /// </summary>
    public void UnsetTargetClient(Transform targ){
        Transform t = targ.GetComponent<NetAttributesController>().PivotTop;
        foreach (Transform fx in FX2Targets)
        {
            if (fx.parent == t)
            {
                fx.parent = myTransform;
                fx.localPosition = Vector3.zero;
                fx.BroadcastMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);
            }
        }
        foreach (Transform fx in FXTargets)
        {
            if (fx.parent == t)
            {
                fx.parent = myTransform;
                fx.localPosition = Vector3.zero;
                fx.BroadcastMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);
            }
        }

        affectedAtt = targ.GetComponent<NetAttributesController>();
        // Overheal is cut back, e.g. 130 of hpMax 100 becomes 100. The health manager is then
        // restarted with hpMax + hpMaxBuff as its maximum before the value is set.
        if(affectedAtt.hpCurrent>affectedAtt.hpMax)
        {
            affectedAtt.hpCurrent = affectedAtt.hpMax;
            affectedAtt.NetHealthManager.StartHealth((affectedAtt.hpMax+affectedAtt.hpMaxBuff));
            affectedAtt.NetHealthManager.SetHp((affectedAtt.hpMax + affectedAtt.hpMaxBuff), affectedAtt.hpCurrent);
        }
        lstHeroes.Remove(targ);
    }

    public void Debuff()
    {
        if (!isUsed)
        {
            return;
        }
        else
        {
            didDebuff=true;
            foreach (Transform fx in FX2Targets)
            {
                // Only pairs still attached to a target play the closing animation.
                if (fx.parent != myTransform)
                {
                    fx.GetComponent<Animation>().Play("flame_of_hope_deactive1");
                }
            }
            foreach (Transform t in lstHeroes)
            {
                affectedAtt = t.GetComponent<NetAttributesController>();
                if (affectedAtt.hpCurrent > affectedAtt.hpMax)
                {
                    affectedAtt.hpCurrent = affectedAtt.hpMax;
                    affectedAtt.NetHealthManager.StartHealth((affectedAtt.hpMax+affectedAtt.hpMaxBuff));
                    affectedAtt.NetHealthManager.SetHp((affectedAtt.hpMax+affectedAtt.hpMaxBuff), affectedAtt.hpCurrent);
                }
            }
            lstHeroes.Clear();
            // Invoke calls DeactiveBirds by name after half a second, which lets the closing
            // animation play before ResetScript parks the effects.
            Invoke("DeactiveBirds", .5f);
            // The caster is capped the same way, but only its label is refreshed and its health
            // manager is not restarted.
            if (heroAttributesController.hpCurrent > heroAttributesController.hpMax)
            {
                heroAttributesController.hpCurrent = heroAttributesController.hpMax;
            }
            heroAttributesController.RefreshHPLabel();
            heroAttributesController.skins[heroAttributesController.skinIndex].SwitchMaterial(standardTexture);
        }
    }

    public void DeactiveBirds()
    {
        if (!isUsed)
            return;
        ResetScript();
    }

    /// <summary>
    /// During a cast, this parks every attached effect, clears the targets and restores the skin.
    /// It then hides the object at disposePosition and tells NetSkill to reset before clearing
    /// isUsed. With no cast running, it only hides the object and reports failure through
    /// FailSKill.
    /// </summary>
    void ResetScript()
    {
        if (isUsed)
        {
            foreach (Transform fx in FX2Targets)
            {
                if (fx.parent != myTransform)
                {
                    fx.parent = myTransform;
                    fx.localPosition = Vector3.zero;
                    fx.BroadcastMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);
                }
            }
            foreach (Transform fx in FXTargets)
            {
                if (fx.parent != myTransform)
                {
                    fx.parent = myTransform;
                    fx.localPosition = Vector3.zero;
                    fx.BroadcastMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);
                }
            }
            transform.localPosition = disposePosition;
            heroAttributesController.RefreshHPLabel();
            lstHeroes.Clear();
            skillPosition.updatePosition = false;
            myTransform.position = disposePosition;
            heroAttributesController.skins[heroAttributesController.skinIndex].SwitchMaterial(standardTexture);
            effect.BroadcastMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);
            skill.ResetScriptz();
            isUsed=false;
        }
        else
        {
            skillPosition.updatePosition = false;
            myTransform.position = disposePosition;
            skill.FailSKill();
        }
    }
}
