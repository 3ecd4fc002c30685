/*
 * Runs a one-shot item skill on its Unity object. Start caches the Skill, SkillPosition and
 * SkillTargets components and tints the effect materials. ActivateSkill shows the effects, reports
 * the use to ItemManager and schedules SkillPass1 0.2 s later. SkillPass1 applies the effect and
 * schedules SkillPass2 after timeToFinish. SkillPass2 parks the object and resets both Skill and
 * this script. Start must run before ActivateSkill, because activation uses the cached components.
 */
using UnityEngine;

public class ItemHealth : MonoBehaviour {
	
	private Skill skill;
	private SkillPosition skillPosition;
	private SkillTargets skillTargets;
	
	public Color FXColor;
	public Renderer[] FX;
	public Transform areaFX;
	
	public float timeToFinish;
	private int team;
	private int skillIndex = -1;
	public float areaFXScalingTime = 0.3f;
	/// <summary>
	/// Target scale for the area tween, read once in Start from the SkillPosition child's local
	/// scale.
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
	private bool isUsed;
	
	void Start () {
		skillTargets = GetComponentInChildren<SkillTargets>();
		skillPosition = GetComponentInChildren<SkillPosition>();
		// Start needs a SkillPosition child; without one this line throws and nothing after it
		// runs.
		skillArea = skillPosition.transform.localScale;
		skill = GetComponent<Skill>();
		
		myTransform = transform;
		
		foreach (Renderer r in FX)
		{
			// Reading .material gives each renderer its own material copy, so the tint does not
			// change shared materials.
			r.material.SetColor("_TintColor", FXColor);
		}
		
		if (areaFX != null)
		{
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
		// Repeat activations are ignored until ResetScript clears the flag.
		if (isUsed)
			return;
		isUsed = true;
		skillIndex = indexSkill;
		skillPosition.SetPositions();
		skillTargets.SetCanUseSkill(true);
		
		foreach (Renderer r in FX)
		{
			r.enabled = true;
			r.SendMessage(PLAY, "skill_feedback_itens", SendMessageOptions.DontRequireReceiver);
			r.SendMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);
		}
		
		// Invoke finds the method by name, so this constant must match SkillPass1 exactly.
		Invoke(SKILL_PASS_1, 0.2f);
		
		ItemManager.instance.ConfirmItemActivation(team, skillIndex);
		ItemManager.instance.SetCooldown(team, indexSkill, 1);
		
		if (areaFX != null)
		{
			// iTween moves a Vector3 from zero to skillArea linearly over areaFXScalingTime and
			// passes each step to UpdateValue on this object.
			iTween.ValueTo(gameObject, iTween.Hash(FROM, Vector3.zero, TO, skillArea, TIME, areaFXScalingTime, EASE_TYPE, iTween.EaseType.linear, ON_UPDATE, UPDATE_VALUE));
		}
	}
	
	/// <summary>
	/// This is only reached through the tween, which starts only when areaFX is set.
	/// </summary>
	void UpdateValue(Vector3 newValue)
	{
		areaFX.localScale = newValue;
	}
	
	public void SkillPass1()
	{
		skill.ApplyEffectCurrent();
		skillPosition.SetPositions();
		// SkillPass2 is scheduled only here, so with timeToFinish 2 the reset comes 2.2 s after
		// activation.
		Invoke(SKILL_PASS_2, timeToFinish);
		skill.exitSkillState = true;
	}
	
	void SkillPass2()
	{
		myTransform.position = new Vector3(5000,0,0);
		skill.exitSkillState = true;
		skill.ResetScriptz();
		
		ResetScript();
	}
	
	private void ResetScript()
	{
		isUsed = false;
		skillPosition.updatePosition = false;
		
		transform.position = new Vector3(5000, 0, 0);
		foreach (Renderer r in FX)
		{
			r.enabled = false;
		}
		// CancelInvoke drops every pending Invoke on this behaviour, so no stale SkillPass call
		// can fire after the reset.
		CancelInvoke();
	}
}
