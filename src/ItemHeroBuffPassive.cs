/*
 * Applies a skill's buff to one of the local player's heroes, chosen by index into
 * InputController.instance.myHeroes, at most once per slot until it is removed. StartMe caches the
 * components that ActivatePassive relies on.
 */
using UnityEngine;

public class ItemHeroBuffPassive : MonoBehaviour {
	
	Skill skill;
	SkillPosition skillPosition;
	SkillTargets skillTargets;
	int team;
	Transform myTransform;
	
	int skillIndex = -1;
	/// <summary>
	/// One flag per hero slot, so only indexes 0 to 2 are accepted.
	/// </summary>
	bool[] isUsed = new bool[3];
	
	const string PLAY = "Play";
	const string ACTIVATE = "Activate";
	const string SKILL_PASS_1 = "SkillPass1";
	const string SKILL_PASS_2 = "SkillPass2";

	/// <summary>
	/// Must run before ActivatePassive, whose calls use these cached references.
	/// </summary>
	void StartMe()
	{
		skill = GetComponent<Skill>();
		skill.hero = InputController.instance.myHeroes[0].gameObject;
		skillTargets = (SkillTargets) GetComponentInChildren(typeof(SkillTargets));
		skillPosition = (SkillPosition) GetComponentInChildren(typeof(SkillPosition));
		myTransform = transform;
	}	
	
	public void ActivatePassive(int index)
	{
		// Repeat calls for the same index do nothing until DeactivatePassive clears the flag.
		if (isUsed[index]){return;}			
		isUsed[index] = true;
		skillPosition.SetPositions();
		skillPosition.SetCanUseSkill(true);
		skillTargets.SetCanUseSkill(true);
		skill.ApplyEffectBuffAgent(InputController.instance.myHeroes[index].gameObject);
		skill.ApplyEffectCurrentAgent(InputController.instance.myHeroes[index].gameObject);
	}
	
	void DeactivatePassive(int index)
	{
		skill.RemoveBuff(InputController.instance.myHeroes[index].gameObject);
		// Clearing the flag lets the same slot be buffed again.
		isUsed[index] = false;
		skill.ResetScriptz();
	}
}
