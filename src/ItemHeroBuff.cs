/*
 * Runs a timed buff on one hero. ActivateSkill marks the item as used, reports activation and a
 * cooldown to ItemManager, turns on and plays every renderer in FX, and schedules SkillPass1.
 * SkillPass1 applies the buff through Skill and schedules SkillPass2, which removes the buff and
 * resets both Skill and this script. The isUsed flag blocks a second activation until ResetScript
 * clears it. Start must run before ActivateSkill, because it fetches the Skill, SkillPosition and
 * SkillTargets components the later steps use.
 */
using UnityEngine; 

/// <summary>
/// Script para gerenciar item de área de buff por tempo limitado
/// </summary>
public class ItemHeroBuff : MonoBehaviour
{   
    #region Private variables
    private GameObject hero;
    private Skill skill;
	private SkillPosition skillPosition;
    private SkillTargets skillTargets;
	private int team;
	private Transform myTransform;
    #endregion
    #region Public variables
    public Color FXColor;
	public Renderer[] FX;
    public float timeToFinish;
    #endregion
    #region Private constants
    private const string PLAY = "Play";
    private const string ACTIVATE = "Activate";
    private const string SKILL_PASS_1 = "SkillPass1";
    private const string SKILL_PASS_2 = "SkillPass2";
    #endregion
    #region MonoBehaviour Functions
    void Start(){  
        skillTargets = GetComponentInChildren<SkillTargets>();
        skillPosition = GetComponentInChildren<SkillPosition>();
        skill = GetComponent<Skill>();

        // Any hero passed to SetUserHero before Start runs is overwritten here by the Skill's
        // hero.
        hero = skill.hero;
        myTransform = transform;

        for(int i = 0, j = FX.Length; i < j; i++){
            FX[i].material.SetColor("_TintColor", FXColor);
        }
    }
    #endregion
    #region Private variables
    int skillIndex = -1;
    bool isUsed;
    #endregion
    public void SetUserTeam(int userTeam){
        team = userTeam;
    }

    public void SetUserHero(GameObject userHero){
        hero = userHero;
    }

	public void ActivateSkill(int indexSkill){
		// A repeat activation while isUsed is true does nothing: no second cooldown and no second
		// timer chain.
		if (isUsed) return;
		isUsed = true;
        skillIndex = indexSkill;
        skillPosition.SetPositions();
        skillPosition.SetCanUseSkill(true);
        skillTargets.SetCanUseSkill(true);

        for(int i = 0, j = FX.Length; i < j; i++){
            FX[i].enabled = true;
            FX[i].SendMessage(PLAY, "skill_feedback_itens", SendMessageOptions.DontRequireReceiver);
            FX[i].SendMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);

        }
		//Confirma ativação
		ItemManager.instance.ConfirmItemActivation(team, skillIndex);
		//Set Cooldown
		ItemManager.instance.SetCooldown(team, indexSkill, timeToFinish + 0.35f);
        // The buff is applied 0.2 s after activation and removed timeToFinish later, so it ends at
        // timeToFinish + 0.2 s. For timeToFinish 5 it ends at 5.2 s, before the 5.35 s cooldown
        // set above runs out.
        Invoke(SKILL_PASS_1, 0.2f);
	}

    public void SkillPass1()
    {
        skill.ApplyEffectBuffAgent(hero);
        skillPosition.SetPositions();
        // SkillPass2 is private but still reachable, because Invoke finds it by name.
        Invoke(SKILL_PASS_2, timeToFinish);

        skill.exitSkillState = true;
    }
	private void SkillPass2(){
        // The buff is removed from the current hero field, so a SetUserHero call during the buff
        // changes which hero loses it.
        skill.RemoveBuff(hero);

        myTransform.position = new Vector3(5000, 0, 0);
        skill.exitSkillState = true;

        skill.ResetScriptz();
        ResetScript();
    }
    private void ResetScript()
    {
        isUsed = false;
        skillPosition.updatePosition = false;
        transform.position = new Vector3(5000,0,0);
        for(int i = 0, j = FX.Length; i < j; i++){
            FX[i].enabled = false;
        }
        // CancelInvoke drops any timers still pending on this behaviour, so a stale SkillPass call
        // cannot fire after the reset.
        CancelInvoke();
    }
}
