/*
 * Runs an item skill that heals in repeated ticks. ActivateSkill, guarded by isUsed, shows the
 * effects, tweens the area effect up to the SkillPosition scale and registers a cooldown. It
 * schedules the first SkillPass1 at 0.2 s and SkillPass2 at timeToFinish + 0.25 s. Each SkillPass1
 * calls ApplyHealthOverTime and schedules itself again 1 s later. SkillPass2 ends that chain: it
 * parks the object, resets Skill and then calls ResetScript, which cancels all pending invokes.
 */
using UnityEngine;

public class ItemHealthOverTime : MonoBehaviour {

	private bool isUsed;

	private Skill skill;
	private SkillPosition skillPosition;
	private SkillTargets skillTargets;
	
	public Color FXColor;
	public Renderer FX1;
	public Renderer FX2;
	public Transform areaFX;

	public float timeToFinish;
	private int team;
	private int skillIndex = -1;
	public float areaFXScalingTime = 0.3f;
	/// <summary>
	/// Target scale for the area tween, taken in Start from the SkillPosition child.
	/// </summary>
	private Vector3 skillArea;

	
	private Transform myTransform;
	
	private const string PLAY = "Play";
	private const string ACTIVATE = "Activate";
	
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
	
	void Start ()
	{
		skillTargets = GetComponentInChildren<SkillTargets>();
		skillPosition = GetComponentInChildren<SkillPosition>();
		skillArea = skillPosition.transform.localScale;
		skill = GetComponent<Skill>();
		
		myTransform = transform;
		
		if (FX1 != null) {
			FX1.material.SetColor("_TintColor", FXColor);
		}
		
		if (FX2 != null) {
			FX2.material.SetColor("_TintColor", FXColor);
		}
		
		if (areaFX != null) {
			areaFX.GetComponentInChildren<Renderer>().material.SetColor("_TintColor", FXColor);
		}
	}
	
	public void SetUserTeam(int userTeam)
	{
		team = userTeam;
	}
	
	public void SetUserHero(GameObject userHero)
	{
	}
	
	public void ActivateSkill(int indexSkill)
	{
		if (isUsed)
			return;
		skillIndex = indexSkill;
		isUsed = true;
		skillTargets.SetCanUseSkill(true);
		skillPosition.SetPositions();
		
		Invoke(SKILL_PASS_1, 0.2f);
		// With timeToFinish 3, ticks fall at 0.2, 1.2, 2.2 and 3.2 s, and the reset at 3.25 s
		// stops the chain after four ticks.
		Invoke(SKILL_PASS_2, timeToFinish + 0.25f);
		skill.exitSkillState = true;
		
		FX1.enabled = true;
		FX1.SendMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);
		
		FX2.enabled = true;
		FX2.SendMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);
		
		ItemManager.instance.ConfirmItemActivation(team, skillIndex);
		// The cooldown outlasts the reset by 0.1 s, for example 3 + 0.35 = 3.35.
		ItemManager.instance.SetCooldown(team, indexSkill, timeToFinish + 0.35f);
		
		if (areaFX != null)
		{
			// UpdateValue receives each step of this linear scale-up from zero to skillArea.
			iTween.ValueTo(gameObject, iTween.Hash(FROM, Vector3.zero, TO, skillArea, TIME, areaFXScalingTime, EASE_TYPE, iTween.EaseType.linear, ON_UPDATE, UPDATE_VALUE));
		}
	}
	
	void UpdateValue(Vector3 newValue)
	{
		areaFX.localScale = newValue;
	}
	
	public void SkillPass1()
	{
		if (isUsed)
		{
			skillPosition.SetPositions();
			
			FX2.enabled = true;
			FX2.SendMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);
			
			// Each tick heals once, so the total healing depends on how many ticks fit before
			// SkillPass2.
			skill.ApplyHealthOverTime();
			
			// The tick schedules itself again, and only the CancelInvoke in ResetScript ends this
			// loop.
			Invoke(SKILL_PASS_1, 1);
		}
	}
	
	void SkillPass2()
	{
		myTransform.position = new Vector3(5000, 0, 0);
		skill.exitSkillState = true;
		skill.ResetScriptz();
		
		ResetScript();
	}
	
	private void ResetScript()
	{
		skillPosition.updatePosition = false;
		
		transform.position = new Vector3(5000, 0, 0);
		// The renderers are switched off directly, so they stay hidden until the next activation
		// turns them back on.
		FX1.enabled = false;
		FX2.enabled = false;
		CancelInvoke();
		// The flag is cleared last, after the tick chain has been cancelled.
		isUsed = false;
	}
} 
