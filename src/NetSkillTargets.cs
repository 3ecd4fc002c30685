/*
 * Collects, per team layer, the objects inside this trigger and hands them to the NetSkill on the
 * parent. OnTriggerStay adds each BlueSide or RedSide collider once, and OnTriggerExit removes it;
 * for Stay skills it also informs the skill through OutOfRadius and UnsetTarget. NetSkillPosition
 * calls SetCanUseSkill on release, which gives the skill these same list objects rather than
 * copies, so every later Clear here empties the skill's lists too. A disabled component ignores
 * trigger events.
 */
using UnityEngine;
using System.Collections.Generic;

public class NetSkillTargets : MonoBehaviour {
	private List<GameObject> redTeam = new List<GameObject>();
	private List<GameObject> blueTeam = new List<GameObject>();
	
	GameObject hero;
	
	float timeToStop;
	bool doTimer, canUseSkill;
	
	NetSkill.typeSkill skillType;
	NetSkill skill;
	
	int blueSideLayer, redSideLayer;
	
	private const string IS_VALID = "isValid";
	private const string SET_TARGET_IN_AREA = "SetTarget";
	private const string UNSET_TARGET_IN_AREA = "UnsetTarget";
	
	GameObject otherGameObject;
	
	public void ResetScript() {
		redTeam.Clear();
		blueTeam.Clear();
		
		timeToStop = 0;
		doTimer = false;
	}
	
	void Start(){
		blueSideLayer = LayerMask.NameToLayer("BlueSide");
		redSideLayer = LayerMask.NameToLayer("RedSide");
		
		skill = transform.parent.GetComponent<NetSkill>();
	}
	
	public void SetSkillType(NetSkill.typeSkill _skillType) {
		skillType = _skillType;
	}
	
	public void SetTargets (GameObject _target, GameObject _hero) {
		hero = _hero;
	}
	
	void OnTriggerEnter(Collider col) {
		if(!this.enabled) {
			return;
		}
		
		// Stay skills hear of each entry at once; every skill type then gets SetTarget by message,
		// with no receiver required.
		if(skill.skillType == NetSkill.typeSkill.Stay) {
			skill.InsideRadius(col.gameObject);
		}
	
		skill.SendMessage(SET_TARGET_IN_AREA, col.transform, SendMessageOptions.DontRequireReceiver);
	}
	
	void OnTriggerExit(Collider col) {
		if(!this.enabled) {
			return;
		}
		
		if(skill.skillType == NetSkill.typeSkill.Stay) {
			otherGameObject = col.gameObject;
			skill.OutOfRadius(otherGameObject);
			
			// For Stay skills, membership in the skill's lists decides which local list is removed
			// from.
			if(skill.redTeam.Contains(otherGameObject)) {
				redTeam.Remove(otherGameObject);
			} else if(skill.blueTeam.Contains(otherGameObject)) {
				blueTeam.Remove(otherGameObject);
			}
			
			skill.SendMessage(UNSET_TARGET_IN_AREA, col.transform, SendMessageOptions.DontRequireReceiver);
		} else {
			redTeam.Remove(col.gameObject);
			blueTeam.Remove(col.gameObject);
		}
	}
	
	void OnTriggerStay(Collider col) {
		if(!this.enabled) {
			return;
		}
		
		if(col.gameObject.layer == blueSideLayer) {
			if(!blueTeam.Contains(col.gameObject)) {
				blueTeam.Add(col.gameObject);
			}
		} else if(col.gameObject.layer == redSideLayer) {
			if(!redTeam.Contains(col.gameObject)) {
				redTeam.Add(col.gameObject);
			}
		}
	}
	
	/// <summary>
	/// Any layer but BlueSide gets blueTeam, so a requester on a neutral layer gets the same list
	/// from both getters.
	/// </summary>
	public List<GameObject> GetEnemyTargets(int requesterLayer) {
		if(requesterLayer == blueSideLayer) {
			return redTeam;
		} else {
			return blueTeam; 
		}
	}
	
	public List<GameObject> GetAllyTargets(int requesterLayer) {
		if(requesterLayer == redSideLayer) {
			return redTeam;
		} else {
			return blueTeam;
		}
	}
	
	public void SetCanUseSkill(bool canUse) {
		canUseSkill = canUse;
		
		skill.redTeam = redTeam;
		skill.blueTeam = blueTeam;
		
		// For Stay skills the handed-over lists are emptied immediately.
		if(skillType == NetSkill.typeSkill.Stay) {
			redTeam.Clear();
			blueTeam.Clear();
		}
	}
	
	void Update(){
		// For Stay skills a pending canUseSkill clears the lists once and starts a 0.5 s timer
		// that only counts and resets.
		if(skillType == NetSkill.typeSkill.Stay) {
			if(canUseSkill) {
				canUseSkill = !canUseSkill;
				
				redTeam.Clear();
				blueTeam.Clear();
				
				timeToStop = 0;
				
				doTimer = true;
			}
			
			if(doTimer) {
				timeToStop += Time.deltaTime;
				
				if(timeToStop > 0.5f) {
					doTimer = false;
					timeToStop = 0;
				}
			}
		}
	}
}
