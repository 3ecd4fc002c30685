/*
 * Runs a timed area buff. StartMe gathers the NetSkill components, records the area size from the
 * NetSkillPosition scale, reads which teams the child NetSkillEffects target, and works out ally
 * and enemy layers from the hero's layer. ActivateSkill attaches FX1 to the hero, grows areaFX
 * from zero to the area size, and schedules SkillPass1 and SkillPass2. While the buff is active,
 * SetTarget and UnsetTarget move a pool of FXTargets effects onto valid units and back off them.
 * SkillPass2 resets NetSkill and then this script, which brings every effect back under this
 * object.
 */
using UnityEngine; 
using System.Collections.Generic;

/// <summary>
/// Script para gerenciar item de área de buff por tempo limitado
/// </summary>
public class NetItemAreaBuff : MonoBehaviour
{  
    /// <summary>
    /// Units that currently carry a target effect. A unit added twice is listed twice, and
    /// List.Remove drops only one entry.
    /// </summary>
    List<Transform> lstTargets = new List<Transform>();
    #region Private variables
    private NetSkill skill;
    private NetSkillPosition skillPosition;
    private NetSkillTargets skillTargets;
    /// <summary>
    /// Round-robin position in FXTargets for the next target.
    /// </summary>
    int fxIndex;
    Vector3 disposePosition;
    private int team;
    private Vector3 skillArea;
    private Transform myTransform;
    private bool affectEnemies;
    private bool affectAllies;
    /// <summary>
    /// Stays 0 if the hero is on neither BlueSide nor RedSide.
    /// </summary>
    private int enemyLayer;
    private int allyLayer;
    #endregion
    #region Public variables
    public Color FXColor;
    public Transform FX1;
    public Transform areaFX;
    public List<Transform> FXTargets = new List<Transform>();
    public float areaFXScalingTime = 0.3f;
    public float timeToFinish;
    #endregion
    #region Private constants
    private const string PLAY = "Play";
    private const string ACTIVATE = "Activate";
    private const string DEACTIVATE = "Deactivate";
    private const string SKILL_PASS_1 = "SkillPass1";
    private const string SKILL_PASS_2 = "SkillPass2";
    private const string ON_UPDATE = "onupdate";
    private const string ON_COMPLETE = "oncomplete";
    private const string UPDATE_VALUE = "UpdateValue";
    private const string COMPLETE_TWEEN = "CompleteTween";
    private const string TIME = "time";
    private const string DELAY = "delay";
    private const string EASE_TYPE = "easeType";
    private const string FROM = "from";
    private const string TO = "to";
    #endregion
    #region MonoBehaviour Functions
    private void StartMe()
    {
        skillTargets = GetComponentInChildren<NetSkillTargets>();
        skillPosition = GetComponentInChildren<NetSkillPosition>();
        // The area size is read before areaFX scaling starts; it becomes the end value of the grow
        // tween.
        skillArea = skillPosition.transform.localScale;
        skill = GetComponent<NetSkill>();
        myTransform = transform;

        // Effects with any other target type set neither flag, so SetTarget then accepts no unit
        // on that side.
        foreach (NetSkillEffect se in GetComponentsInChildren<NetSkillEffect>())
        {
            if (se.targetType == NetSkillEffect.typeTarget.AllyTeam)
            {
                affectAllies = true;
            }
            else if (se.targetType == NetSkillEffect.typeTarget.EnemyTeam)
            {
                affectEnemies = true;
            }
        }
        disposePosition = new Vector3(0, -5000, 0);

        if (FX1 != null)
        {
            FX1.GetComponentInChildren<Renderer>().material.SetColor("_TintColor", FXColor);
        }
        foreach (Transform t in FXTargets)
        {
            t.GetComponentInChildren<Renderer>().material.SetColor("_TintColor", FXColor);
        }
        if (areaFX != null)
        {
            areaFX.GetComponentInChildren<Renderer>().material.SetColor("_TintColor", FXColor);
        }

        // Each side's enemy layer is the opposite side's layer.
        allyLayer = skill.hero.layer;
        if (allyLayer == LayerMask.NameToLayer("BlueSide"))
        {
            enemyLayer = LayerMask.NameToLayer("RedSide");
        }
        else if (allyLayer == LayerMask.NameToLayer("RedSide"))
        {
            enemyLayer = LayerMask.NameToLayer("BlueSide");
        }
    }
    #endregion
    #region Private variables
    int skillIndex = -1;
    bool isUsed;
    /// <summary>
    /// Scratch field used only inside UnsetTarget's loop.
    /// </summary>
    Transform otherParent;
    #endregion


    public void ActivateSkill(int indexSkill){
        if (isUsed) return;
        isUsed = true;
        skillIndex = indexSkill;
        skillTargets.SetCanUseSkill(true);
        // SkillPass1 repeats SetPositions 0.2 s later.
        skillPosition.SetPositions();
        Invoke(SKILL_PASS_1, 0.2f);
        // For timeToFinish 4, SkillPass2 runs at 4.25 s and the player's cooldown lasts 4.35 s.
        Invoke(SKILL_PASS_2, timeToFinish + 0.25f);
        skill.exitSkillState = true;
        // FX1 becomes a child of the hero at its origin, so it follows the hero until ResetScript
        // takes it back.
        FX1.parent = skill.hero.transform;
        FX1.localPosition = Vector3.zero;
        //Confirma ativação
        if(skill.heroAttributes.isPlayer){
            skill.heroAttributes.skillController.ConfirmItemActivation(skill.indexSkill);
            //Set Cooldown
            skill.heroAttributes.SetCooldownItem(skill.indexSkill, timeToFinish + 0.35f);
        }
        FX1.BroadcastMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);

        if (areaFX != null)
        {
            // The tween has no oncomplete callback; ResetScript sets the scale back to zero at the
            // end.
            iTween.ValueTo(gameObject, iTween.Hash(FROM, Vector3.zero,
                                                   TO, skillArea,
                                                   TIME, areaFXScalingTime,
                                                   EASE_TYPE, iTween.EaseType.linear,
                                                   ON_UPDATE, UPDATE_VALUE
            ));
        }
    }

    private void UpdateValue(Vector3 newValue)
    {
        areaFX.localScale = newValue;
    }

	public void SkillPass1(){
		skillPosition.SetPositions();
	}
	private void SkillPass2(){
        // NetSkill is reset first, then this script, which also cancels any pending invokes.
        skill.ResetScriptz();
        ResetScript();
    }
    public void SetTarget(Transform targ)
    {
        // A unit qualifies if it is on the ally layer while allies are affected, or on the enemy
        // layer while enemies are affected.
        if ((targ.gameObject.layer == allyLayer && affectAllies == true) || (targ.gameObject.layer == enemyLayer && affectEnemies == true))
        {
            // With an empty pool, the target gets no effect and is not added to lstTargets.
            if (FXTargets.Count > 0)
            {
                // Effects are reused in turn. With three effects, a fourth target takes effect 0
                // away from the first target, which stays in lstTargets.
                FXTargets[fxIndex].parent = targ;
                FXTargets[fxIndex].localPosition = Vector3.zero;
                FXTargets[fxIndex].BroadcastMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);
                lstTargets.Add(targ);

                fxIndex++;
                if (fxIndex >= FXTargets.Count)
                {
                    fxIndex = 0;
                }
            }
        }
    }
    public void UnsetTarget(Transform targ)
    {

        lstTargets.Remove(targ);
        foreach (Transform t in FXTargets)
        {
            otherParent = t.parent;
            // An effect is recalled only if it is away from this object and its parent is no
            // longer in lstTargets; effects on remaining targets stay put.
            if (otherParent != myTransform && !lstTargets.Contains(otherParent))
            {
                t.parent = myTransform;
                t.BroadcastMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);
                // This sets the world position, whereas ResetScript sets a zero local position.
                t.position = disposePosition;
            }         
        }
    }

    private void ResetScript()
    {
        isUsed = false;
        CancelInvoke();
        skillPosition.updatePosition = false;
        //Destinar as particulas
        transform.position = new Vector3(5000, 0, 0);
        skill.exitSkillState = true;
        // This assignment comes after the one above and replaces it, so the object ends at
        // disposePosition.
        myTransform.position = disposePosition;
        FX1.SendMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);
        FX1.parent = myTransform;
        if (areaFX != null)
        {
            // Resets the area effect to zero so the next activation grows it from nothing again.
            areaFX.localScale = Vector3.zero;
        }
        foreach (Transform t in FXTargets)
        {
            t.BroadcastMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);
            t.parent = myTransform;
            // Every pooled effect returns under this object, whether or not UnsetTarget already
            // recalled it.
            t.localPosition = Vector3.zero;
        }
    }
}
