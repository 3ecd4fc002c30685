/*
 * Runs an item skill that applies an instant effect and a buff after a short delay. ActivateSkill,
 * guarded by isUsed, schedules SkillPass1 after delayToActivate and SkillPass2 after timeToFinish
 * plus that delay. It then shows both effect renderers and registers a cooldown with ItemManager.
 * SkillPass1 re-places the skill and applies the current effect and then the buff. SkillPass2
 * parks the object and resets Skill and this script. In this script areaFX is only tinted and
 * never scaled.
 */
using UnityEngine;

public class ItemHealthAndBuff : MonoBehaviour {
	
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
	
	
	private Transform myTransform;
	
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
	
	/// <summary>
	/// The delay before the effect lands. It is also added to the end time and to the cooldown, so
	/// the effect window is measured from when the effect lands.
	/// </summary>
	public float delayToActivate = 0.25f;
	
	void Start ()
	{
		skillTargets = GetComponentInChildren<SkillTargets>();
		skillPosition = GetComponentInChildren<SkillPosition>();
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
		
		Invoke(SKILL_PASS_1, delayToActivate);
		// With timeToFinish 3 and the default delay, the effect lands at 0.25 s and the reset
		// comes at 3.25 s.
		Invoke(SKILL_PASS_2, timeToFinish + delayToActivate);
		skill.exitSkillState = true;
		
		// Activation needs FX1 and FX2 to be assigned, although Start accepts them being null.
		FX1.enabled = true;
		FX1.SendMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);

		FX2.enabled = true;
		FX2.SendMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);
		
		ItemManager.instance.ConfirmItemActivation(team, skillIndex);
		// The cooldown runs 0.1 past the reset. With the numbers above it is 3 + 0.25 + 0.1 =
		// 3.35.
		ItemManager.instance.SetCooldown(team, indexSkill, timeToFinish + delayToActivate + 0.1f);
	}
	
	void UpdateValue(Vector3 newValue)
	{
		areaFX.localScale = newValue;
	}
	
	public void SkillPass1()
	{
		// A public call that arrives while the item is not in use does nothing.
		if (isUsed)
		{
			skillPosition.SetPositions();
			
			FX2.enabled = true;
			FX2.SendMessage(ACTIVATE, SendMessageOptions.DontRequireReceiver);
			
			skill.ApplyEffectCurrent();
			// The current effect is applied first and the buff second.
			skill.ApplyEffectBuff();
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
		// BroadcastMessage reaches each renderer's object and its children. The renderers stay
		// enabled and only receive Deactivate.
		FX1.BroadcastMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);
		FX2.BroadcastMessage(DEACTIVATE, SendMessageOptions.DontRequireReceiver);
		CancelInvoke();
		// The flag is cleared after CancelInvoke, so a new activation starts with no old SkillPass
		// calls pending.
		isUsed = false;
	}
}
