/*
 * Gives buffs to up to three of the player's heroes and applies the skill's current effect to each
 * active one once per second.
 */
using UnityEngine;

public class ItemHealthOverTimeHeroBuffPassive : MonoBehaviour {

	Skill skill;
	SkillPosition skillPosition;
	
	private bool bStarted;

	bool[] isPassiveActive = new bool[3];
	
	void StartMe() {
		// Runs only once; it also starts the one-second loop.
		if(bStarted)
			return;
		
		bStarted = true;
		
		skill = GetComponent<Skill>();

		skill.hero = InputController.instance.myHeroes[0].gameObject;
		skillPosition = GetComponentInChildren<SkillPosition>();
		 
		
		Invoke("ApplyEffectCurrent", 1f);
	}
	
	public void ActivatePassive(int index) {
		// Each hero slot (0 to 2) is buffed once until DeactivatePassive clears it.
		if(isPassiveActive[index]) {
			return;
		}
		isPassiveActive[index] = true;
		skill.ApplyEffectBuffAgent(InputController.instance.myHeroes[index].gameObject);
	}
	
	private void ApplyEffectCurrent() {
		
		for(int a = 0;a <isPassiveActive.Length;a++) {
			
			if(isPassiveActive[a]) {
				skill.ApplyEffectCurrentAgent(InputController.instance.myHeroes[a].gameObject);
				
			}
			
		}
		
		// Reschedules itself, so the loop runs for as long as this component lives.
		Invoke("ApplyEffectCurrent", 1f);
	}
	
	private void DeactivatePassive(int index) {
		
		skill.RemoveBuff(InputController.instance.myHeroes[index].gameObject);
		isPassiveActive[index] = false;
	}
}
