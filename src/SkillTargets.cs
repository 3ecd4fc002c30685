/*
 * Gathers the units standing in this trigger volume. OnTriggerStay adds each valid unit on the
 * BlueSide or RedSide layer to that side's list, once. OnTriggerEnter and OnTriggerExit notify the
 * parent Skill, and exits also remove units from the lists. The getters pick the enemy or ally
 * list by layer. SetCanUseSkill passes the lists to the Skill; for Stay skills it then clears
 * them, and Update starts a short timer.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillTargets : MonoBehaviour {

    /// <summary>
    /// Units inside the volume, split by layer; only OnTriggerStay adds to them.
    /// </summary>
    List<GameObject> redTeam = new List<GameObject>();
    List<GameObject> blueTeam = new List<GameObject>();

    GameObject hero;

    

    float timeToStop;
    bool doTimer;

    bool canUseSkill;

    Skill.typeSkill skillType;
    Skill skill;


	/// <summary>
	/// Clears both lists and the Stay timer.
	/// </summary>
	public void ResetScript()
	{

        redTeam.Clear();
        blueTeam.Clear();
        
		timeToStop = 0.0f;
		doTimer = false;
	}

    int blueSideLayer;
    int redSideLayer;

	// Use this for initialization
	void Start () {
        blueSideLayer = LayerMask.NameToLayer("BlueSide");
        redSideLayer = LayerMask.NameToLayer("RedSide");

        // The Skill must be on this object's parent.
        skill = transform.parent.GetComponent<Skill>();
	}

    public void SetSkillType (Skill.typeSkill _skillType) {
        skillType = _skillType;
    }

    /// <summary>
    /// Only the hero is stored; the target argument is not kept.
    /// </summary>
    public void SetTargets (GameObject _target, GameObject _hero) {
        hero = _hero;
    }

    const string IS_VALID = "isValid";
    const string SET_TARGET_IN_AREA = "SetTarget";
    const string UNSET_TARGET_IN_AREA = "UnsetTarget";

    void OnTriggerEnter (Collider col) {
        if(!enabled) return;

        //alvos estaticos     BlinkStrick
        if (skill.skillType == Skill.typeSkill.Stay)
        {
            // Stay skills are told about every collider that enters, before the validity filtering
            // in OnTriggerStay.
            skill.InsideRadius(col.gameObject);
        }

        skill.SendMessage(SET_TARGET_IN_AREA, col.transform, SendMessageOptions.DontRequireReceiver);

    }

    GameObject otherGameObject;

    void OnTriggerExit (Collider col) {

        if (!enabled) return;

        //alvos estaticos BlinkStrick
        if (skill.skillType == Skill.typeSkill.Stay)
        {
            otherGameObject = col.gameObject;

            // Chooses which local list to remove from by checking the Skill's lists, not the local
            // ones.
            if (skill.redTeam.Contains(otherGameObject))
            {
                redTeam.Remove(otherGameObject);
            }
            else if (skill.blueTeam.Contains(otherGameObject))
            {
                blueTeam.Remove(otherGameObject);
            }

            skill.OutOfRadius(otherGameObject);


            // Only Stay skills get the exit message.
            skill.SendMessage(UNSET_TARGET_IN_AREA, col.transform, SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            // For other skill types, the unit is removed from both lists without any message.
            redTeam.Remove(col.gameObject);
            blueTeam.Remove(col.gameObject);
        }
    }

    void OnTriggerStay (Collider col) {  
        
        if (!enabled) return;
        GameObject _obj = col.gameObject;


        if (_obj.layer == blueSideLayer)
        {  //REGRA APENAS PARA PEGAR UNIDADES VALIDAS
            // Objects on these layers must carry an AttributesController whose FSM has an
            // "isValid" bool; a unit joins only while it is valid and not already listed.
            if (!blueTeam.Contains(_obj) && _obj.GetComponent<AttributesController>().behavior.FsmVariables.GetFsmBool(IS_VALID).Value)
            {
                blueTeam.Add(_obj);
            }
        }
        else if (_obj.layer == redSideLayer)
        {
            if (!redTeam.Contains(_obj) && _obj.GetComponent<AttributesController>().behavior.FsmVariables.GetFsmBool(IS_VALID).Value)
            {
                redTeam.Add(_obj);
            }

        }
        
    }

    public List<GameObject> GetEnemyTargets (int requesterLayer) {
        // Any requester layer other than BlueSide gets the blue list.
        if(requesterLayer == blueSideLayer) {
            return redTeam;
        }
        return blueTeam;
    }

    public List<GameObject> GetEnemyTargets () {

        // Chooses by the Skill's hero layer, not by the hero stored in SetTargets.
        if (skill.hero.layer == blueSideLayer)
        {
            return redTeam;
        }

        return blueTeam;
   }
   

    public List<GameObject> GetAllyTargets(int requesterLayer)
    {
        // Any requester layer other than RedSide gets the blue list.
        if (requesterLayer == redSideLayer)
        {
            return redTeam;
        }
        return blueTeam;
    }

    public List<GameObject> GetAllyTargets () {            // return allies of hero

        if (skill.hero.layer == redSideLayer) {
            return redTeam;
        }
        return blueTeam;
     
    }

    public void SetCanUseSkill (bool canUse) {
        canUseSkill = canUse;

        //ADDED TO FIX STUNNED INVULNERABILITY BUG
        if(this.redTeam == null || this.blueTeam == null || skill == null)
        {
            return;
        }


        
        // Passes the current lists to the Skill; this still happens when canUse is false.
        skill.redTeam = this.redTeam;
        skill.blueTeam = this.blueTeam;
       
        if (skillType == Skill.typeSkill.Stay )
        {
            redTeam.Clear();
            blueTeam.Clear();

        }


    }

    /// <summary>
    /// For Stay skills a request to use the skill clears both lists and starts a half-second
    /// timer.
    /// </summary>
    void Update () {
        if(skillType == Skill.typeSkill.Stay) {
            if (canUseSkill) {
                canUseSkill = false;
                redTeam.Clear();
                blueTeam.Clear();

                timeToStop = 0;
                doTimer = true;
            }

            if (doTimer) {
                timeToStop += Time.deltaTime;

                if (timeToStop > 0.5f ) {
                    doTimer = false;
                    timeToStop = 0;
                }
            }
        }
    }
}
