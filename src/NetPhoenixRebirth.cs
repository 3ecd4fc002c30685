/*
 * Runs a skill that turns the hero into an egg and back. ActivateSkill makes the hero invincible
 * and starts a clock, and Update fires SkillPass1, SkillPass3 and SkillPass4 just past 0.4, 1.1
 * and 2.5 seconds. SkillPass4 hides the hero, shows the egg and sets isEgg, and once timerCounter
 * reaches buffDuration, SkillPass5 hatches it. Hatching plays the explosions and shakes the
 * camera, shows the hero and ends invincibility. Two seconds later SkillPass6 calls Finished,
 * which restores the skin and runs ResetScript to clear isUsed. StartMe caches the effect objects
 * by child path and must run first.
 */
using UnityEngine;

using UnityEngine.UI;

public class NetPhoenixRebirth : MonoBehaviour {
    GameObject hero;
    Transform heroTransform;
    Animation heroAnimation;
    NetAttributesController heroAttributesController;
    Material standardMaterial;
    NetSkillPosition skillPosition;
    NetSkillTargets skillTargets;
    /// <summary>
    /// Set by ActivateSkill and cleared by ResetScript; egg time is only counted while it is set.
    /// </summary>
    bool didIt = false;
    NetSkill skill;
    Transform myTransform;
    Transform yellowPhoenix;

    const string ACTIVATE = "Activate";
    const string DEACTIVATE = "Deactivate";
    const string DEBUFF = "Debuff";
    /// <summary>
    /// True from SkillPass4 until the hatch, the only span in which timerCounter advances.
    /// </summary>
    bool isEgg = false;
    public float[] cooldown;

    Transform effect;
    public Material[] effectMaterial; // Egg The Fire Of Rebirth

    Animation fireUp;
    Animation explosion1, explosion2, explosion3;
    Transform rebirthFireBall;
    Animation rebirthEggHit;
    GameObject rebirthEgg;
    float timerCounter = 0;

    SkillEffectManager effectManager;
    Vector3 disposePosition;
    float effectFrequency;
    float effectFrequencyTimer;
    /// <summary>
    /// Seconds spent as an egg before SkillPass5 hatches it.
    /// </summary>
    public float buffDuration = 5f;

    bool bStarted = false;
    Vector3 originalScale;
    Vector3 originalPosition;

    bool didPass1 = false;
    bool didPass3 = false;
    bool didPass4 = false;

    bool isUsed = false;
    int skillIndex = -1;
    float timeToSkill = 0f;
    /// <summary>
    /// Seconds after ActivateSkill at which SkillPass1, SkillPass3 and SkillPass4 fire.
    /// </summary>
    float timeToPass1 = .4f;
    float timeToPass3 = 1.1f;
    float timeToPass4 = 2.5f;

    /// <summary>
    /// Guarded by bStarted, so each Find and GetComponent runs once. Every later method uses the
    /// transforms and animations found here by fixed child paths.
    /// </summary>
    void StartMe()
    {
        if (bStarted)
            return;
        myTransform = transform;
        bStarted = true;
        disposePosition = new Vector3(0f, -5000f, 0f);
        skillTargets = GetComponentInChildren<NetSkillTargets>();
        skillPosition = GetComponentInChildren<NetSkillPosition>();
        effectManager = GetComponentInChildren<SkillEffectManager>();
        skill = GetComponent<NetSkill>();
        hero = skill.hero;
        heroTransform = hero.transform;
        effect = heroTransform.Find("Graphics/Rebirth/selfExplosion");
        effect.SendMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);
        fireUp = myTransform.Find("rebirth_egg/fireeffect").GetComponent<Animation>();
        explosion1 = myTransform.Find("TargetsPosition/Explosions/rebirth_explosion1").GetComponent<Animation>();
        explosion2 = myTransform.Find("TargetsPosition/Explosions/rebirth_explosion2").GetComponent<Animation>();
        explosion3 = myTransform.Find("TargetsPosition/Explosions/rebirth_explosion3").GetComponent<Animation>();
        rebirthFireBall = heroTransform.Find("Graphics/Rebirth/rebirth_fireball");
        rebirthEggHit = myTransform.Find("HitPivot").GetComponent<Animation>();
        rebirthEgg = myTransform.Find("rebirth_egg").gameObject;
        yellowPhoenix = heroTransform.Find("Graphics/Rebirth/rebirth_yellowphoenix/phoenix/sparckles");
        heroAttributesController = hero.GetComponent<NetAttributesController>();
        heroAnimation = heroTransform.Find("Graphics").GetComponent<Animation>();
        // The Graphics scale and position as found at start; SkillPass4, SkillPass5 and
        // ResetScript write them back.
        originalScale = heroAnimation.transform.localScale;
        originalPosition = heroAnimation.transform.localPosition;
        standardMaterial = heroAttributesController.skins[heroAttributesController.skinIndex].skinMaterial;
            rebirthFireBall.SendMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);
        rebirthEgg.BroadcastMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);
        effectFrequency = 1f;
        effectFrequencyTimer = effectFrequency;
        // The egg and its hit object stay inactive until SkillPass4 switches them on.
        rebirthEgg.SetActive(false);
        rebirthEggHit.gameObject.SetActive(false);
    }


    /// <summary>
    /// Starts a cast only if none is running and the index matches this skill's slot. The hero
    /// stays invincible from here until SkillPass5 or ResetScript clears it.
    /// </summary>
    public void ActivateSkill(int indexSkill)
    {
        if (isUsed)
            return;
        if (indexSkill != skill.indexSkill)
            return;
        else
        {
            if(hero.GetComponent<NetAttributesController>().isPlayer)
                hero.GetComponent<NetSkillController>().skillState[indexSkill] = NetSkillController.state.Using;
            isUsed=true;
            timeToSkill = 0f;
            didPass1= false;
didPass3 = false;
didPass4= false;
            effectFrequencyTimer = effectFrequency;
            skillIndex = indexSkill;
            skillIndex = indexSkill;
            didIt = true;
                skillTargets.SetCanUseSkill(true);

            heroAnimation.CrossFade("rebirth");
            skillPosition.SetPositions();
            isEgg = false;
            heroAttributesController.isInvincible = true;
            skill.heroAttributes.SetCooldown(skillIndex, cooldown[skill.indexLevel]);
        }
    }

    private void Update()
    {
        if (isUsed)
        {
            timeToSkill += Time.deltaTime;
            if (timeToSkill > timeToPass1)
            {
                if (!didPass1)
                    SkillPass1();
            }
            if (timeToSkill > timeToPass3)
            {
                if (!didPass3)
                    SkillPass3();
            }
            if (timeToSkill > timeToPass4)
            {
                if (!didPass4)
                    SkillPass4();
            }
            // With buffDuration 5, the egg appears on the first frame past 2.5 s, and hatching
            // follows once 5 s more has been counted, at about 7.5 s. Finished then comes about 2
            // s later.
            if (didIt)
            {
                if (isEgg)
                {
                    timerCounter += Time.deltaTime;
                    if (timerCounter >= buffDuration)
                    {
                        timerCounter = 0;
                        SkillPass5();
                        isEgg = false;
                    }
                }
            }
        }
    }

    public void SkillPass1()
    {
        didPass1 = true;
        if(skill.sounds[0]!=null)
            AudioManager.instance.Play(skillTargets.GetComponent<AudioSource>(), skill.sounds[0], false);
        effect.SendMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);
    }

    public void SkillPass3()
    {
        didPass3 = true;
        if(skill.sounds[2]!=null)
            AudioManager.instance.Play(skillTargets.GetComponent<AudioSource>(), skill.sounds[2], false);
        yellowPhoenix.SendMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);
        // effectMaterial is indexed by skinIndex, so it needs one material per hero skin.
        heroAttributesController.skins[heroAttributesController.skinIndex].SwitchMaterial(effectMaterial[heroAttributesController.skinIndex]);
        heroAnimation.CrossFade("idle");
        heroAnimation.Blend("rebirth_to_egg");
    }

    public void SkillPass4()
    {
        didPass4 = true;
        if(skill.sounds[3]!=null)
            AudioManager.instance.Play(skillTargets.GetComponent<AudioSource>(), skill.sounds[3], true);
        heroAttributesController.ActiveHeroRenderer(false);
        effect.SendMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);
        heroAnimation.transform.localScale = originalScale;
        heroAnimation.transform.localPosition = originalPosition;
        yellowPhoenix.SendMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);

        timerCounter = 0;
        rebirthEgg.SetActive(true);
        rebirthEggHit.gameObject.SetActive(true);
        rebirthEggHit.Play();
        rebirthEgg.BroadcastMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);

        fireUp.transform.localScale = Vector3.one;
        isEgg = true;
        // Positions are set a second time here, at the moment the egg appears.
        skillPosition.SetPositions();
    }

    public void SkillPass5()
    {
        AudioManager.instance.Stop(skillTargets.GetComponent<AudioSource>(), true);
        if(skill.sounds[4]!=null)
            AudioManager.instance.Play(skillTargets.GetComponent<AudioSource>(), skill.sounds[4], false);
        fireUp.Play();
        explosion1.Play();
        explosion2.Play();
        explosion3.Play();
        
        // The fireball is placed 0.6 above its parent's origin before it is switched on.
        rebirthFireBall.localPosition = new Vector3(0f, .6f, 0f);
        rebirthFireBall.SendMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);
        heroAnimation.Play("idle");
        heroAnimation.transform.localScale = originalScale;
        heroAnimation.transform.localPosition = originalPosition;
        // The skin keeps the effect material until Finished swaps back to standardMaterial.
        heroAttributesController.skins[heroAttributesController.skinIndex].SwitchMaterial(effectMaterial[heroAttributesController.skinIndex]);
        heroAttributesController.ActiveHeroRenderer(true);
        heroAttributesController.isInvincible = false;
        rebirthEgg.SetActive(false);
        iTween.ShakePosition(Camera.main.gameObject, iTween.Hash("y", .5, "time", .3, "delay", .05f));
        // isUsed stays true during this two-second wait, so ActivateSkill ignores any new cast
        // until ResetScript runs.
        Invoke("SkillPass6", 2f);
    }

    public void SkillPass6()
    {
        if(skill.sounds[5]!=null)
            AudioManager.instance.Play(skillTargets.GetComponent<AudioSource>(), skill.sounds[5], false);
        Finished();
    }

    void Finished()
    {
        // Sets exitSkillState before ResetScript, which resets NetSkill and clears isUsed.
        heroAttributesController.skins[heroAttributesController.skinIndex].SwitchMaterial(standardMaterial);
        if(skill.sounds[6]!=null)
            AudioManager.instance.Play(skillTargets.GetComponent<AudioSource>(), skill.sounds[6], false);
        skill.exitSkillState = true;
        ResetScript();
    }

    private void DisableHit()
    {
        rebirthEggHit.gameObject.SetActive(false);
    }

    /// <summary>
    /// During a cast, this stops the egg sound, ends invincibility, restores the Graphics transform
    /// and skin, and switches the effects off. It then clears the egg state and tells NetSkill to
    /// reset before clearing isUsed. With no cast running, it only moves the object away and
    /// reports failure through FailSKill.
    /// </summary>
    void ResetScript()
    {
        if (isUsed)
        {
            AudioManager.instance.Stop(skillTargets.GetComponent<AudioSource>(), true);
            skillPosition.updatePosition = false;
            transform.position = new Vector3(5000f, 0f, 0f);
            heroAttributesController.isInvincible = false;
            heroAnimation.transform.localScale = originalScale;
            heroAnimation.transform.localPosition = originalPosition;
            heroAttributesController.skins[heroAttributesController.skinIndex].SwitchMaterial(standardMaterial);
            // Overrides the position set a few lines above, so a finished cast leaves the object
            // at disposePosition.
            myTransform.position = disposePosition;
            timerCounter = 0;
            didIt = false;
            isEgg = false;
            effect.SendMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);
            rebirthEgg.BroadcastMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);
            skill.ResetScriptz();
            isUsed=false;
        }
        else
        {
            skillPosition.updatePosition = false;
            transform.position = new Vector3(5000f, 0f, 0f);
            skill.FailSKill();
        }
    }

}
