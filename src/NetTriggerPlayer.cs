/*
 * Each physics step, the parent hero's PlayMaker graph is kept in step with what lies inside this
 * sphere trigger. StartLayer caches the parent's NetAttributesController, its behavior graph and
 * the enemy layer ids, and must run before the callbacks do anything. FixedUpdate returns at once
 * while behavior is null. FixedUpdate runs for any hero: it turns an out-of-reach Attack into
 * Chase and clears an opponent that became invalid or moved to the Morto layer. OnTriggerStay acts
 * only when attributes.isPlayer is set, and picks or resumes targets. Both read and write the
 * graph's shared Opponent variable.
 */
using UnityEngine;
using HutongGames.PlayMaker;

/// <summary>
/// Range trigger on a hero's child object: it picks the nearest valid enemy unit or structure,
/// keeps the attack going while that target stays in reach, and drops a target that turned invalid
/// or dead. It sits on the owner's hero (isPlayer); each event it raises on the hero's graph also
/// goes to the server's graph through the wrapper, as the hits are computed there.
/// </summary>
public class NetTriggerPlayer : MonoBehaviour {
	
	/// <summary>
	/// The parent's PlayMaker graph, copied from NetAttributesController.behavior. While it is
	/// null, FixedUpdate and OnTriggerStay stop early.
	/// </summary>
	private PlayMakerFSM behavior;	
	private int unitLayer;
	private int structureLayer;
	public enum tipo{Attack};
	public tipo range;
	/// <summary>
	/// tmpTimeToQuitChase is set back to 0 whenever the chased opponent is inside this trigger.
	/// </summary>
	public float timeToQuitChase;
	public float tmpTimeToQuitChase;
	/// <summary>
	/// Sentinel for the nearest-target search, reset to 100000 before each scan so that any real
	/// distance beats it.
	/// </summary>
	private float distance = 100000;
	private SphereCollider _collider;
    /// <summary>
    /// Layer ids resolved by name in StartLayer; a name that is not defined gives -1.
    /// </summary>
    private int redSideLayer, blueSideLayer;         
    private int redStructuresLayer, blueStructuresLayer;

    private Transform opponentFeedback;
    private GameObject otherGameObject;
    private int otherLayer;
    private GameObject nextTarget;
    /// <summary>
    /// Result of the last OverlapSphere scan. It is set to null whenever OnTriggerStay runs while
    /// the graph is neither Idle nor Chase.
    /// </summary>
    private Collider[] objectsAroundMe;
    private GameObject colGO;
    private float tmpDist;
    private NetAttributesController attributes;
    private Transform myParent;


    const string OPPONENT = "Opponent";
    const string ATTACK = "Attack";
    const string IDLE = "Idle";
    const string CHASE = "Chase";
    const string IS_VALID = "isValid";
    const string ON_PLAYER_ATTACK_RANGE = "OnPlayerAttackRange";
    const string OUT_OF_RANGE = "OutOfAttackRange";
     
    
	
	/// <summary>
	/// Sets up the cached references and the enemy layers, so it has to be called before
	/// FixedUpdate or OnTriggerStay can work.
	/// </summary>
	void StartLayer()
	{
        redSideLayer = LayerMask.NameToLayer( "RedSide" );
        redStructuresLayer = LayerMask.NameToLayer("RedStructures");
        blueSideLayer = LayerMask.NameToLayer( "BlueSide" );
        blueStructuresLayer = LayerMask.NameToLayer( "BlueStructures" );
        this.myParent = this.transform.parent;
        this.attributes = this.transform.parent.GetComponent<NetAttributesController>();
		this._collider = GetComponent<SphereCollider>();
        // A TriggerRed trigger targets the blue layers, and a TriggerBlue trigger targets the red
        // ones. On any other layer, unitLayer and structureLayer stay 0, the Default layer.
        if (this.gameObject.layer == LayerMask.NameToLayer("TriggerRed")){            
			this.unitLayer = blueSideLayer;
			this.structureLayer = blueStructuresLayer;			
		}
        else if (this.gameObject.layer == LayerMask.NameToLayer("TriggerBlue"))
        {			
			this.unitLayer = redSideLayer;
			this.structureLayer = redStructuresLayer;			
		}        
        this.behavior = this.transform.parent.GetComponent<NetAttributesController>().behavior;
	}
	
	void FixedUpdate()
	{
		if(this.behavior == null){
			return;
		}
		if (this.attributes.returningToAltar){
			return;
		}
		// The Attack-range check only runs for a live opponent, meaning one that is set and not on
		// the Morto layer.
		if(this.behavior.FsmVariables.GetFsmGameObject("Opponent").Value != null && this.behavior.FsmVariables.GetFsmGameObject("Opponent").Value.layer != LayerMask.NameToLayer("Morto")){
            if (this.behavior.ActiveStateName == ATTACK)
            {
                // A structure's centre sits deeper inside its collider than a unit's, so its
                // half-depth along z is taken off the measured distance.
                if (this.behavior.FsmVariables.GetFsmGameObject(OPPONENT).Value.layer == this.redStructuresLayer || this.behavior.FsmVariables.GetFsmGameObject(OPPONENT).Value.layer == this.blueStructuresLayer)
                {
                    this.structureCompensation = this.behavior.FsmVariables.GetFsmGameObject(OPPONENT).Value.GetComponent<Collider>().bounds.extents.z;
                }
                else
                {
                    this.structureCompensation = 0;
                }
                // Example: radius 5, opponent 6.5 away. A structure with extents.z 2 gives 4.5, so
                // the attack goes on; a unit gives 6.5 > 5, so SetChase is raised locally and on
                // the server. An invalid opponent is left for the check below.
                if (Vector3.Distance(this.behavior.FsmVariables.GetFsmGameObject(OPPONENT).Value.transform.position, this.transform.parent.position) - this.structureCompensation > this.GetComponent<SphereCollider>().radius &&
                    this.behavior.Fsm.GetFsmGameObject(OPPONENT).Value.GetComponent<NetAttributesController>().behavior.FsmVariables.GetFsmBool(IS_VALID).Value)
                {
                    this.behavior.Fsm.Event("SetChase");
                    this.attributes.Wrapper.NetEvent("SetChase");
                }
            }
		}
        
		// The opponent is dropped: its ring is hidden, and InvalidOpponent goes to both graphs.
		// The shared target marker is moved onto the hero itself, and the chase is aimed at that
		// marker.
		if(this.behavior.FsmVariables.GetFsmGameObject(OPPONENT).Value != null && !this.behavior.Fsm.GetFsmGameObject(OPPONENT).Value.GetComponent<NetAttributesController>().behavior.FsmVariables.GetFsmBool(IS_VALID).Value){			
			this.attributes.DisableOpponentFeedback();
			this.behavior.Fsm.Event("InvalidOpponent");
			this.attributes.Wrapper.NetEvent("InvalidOpponent");
			this.attributes.target.transform.position = this.attributes.transform.position;
			this.attributes.GetComponent<NetInteraction_Chase>().SetChaseTarget(this.attributes.target);
		}
		
		// An opponent on the Morto layer is cleared in the same way as an invalid one.
		if(behavior.FsmVariables.GetFsmGameObject(OPPONENT).Value != null && this.behavior.Fsm.GetFsmGameObject(OPPONENT).Value.layer == LayerMask.NameToLayer("Morto")){
			this.attributes.DisableOpponentFeedback();
			this.behavior.Fsm.Event("InvalidOpponent");
			this.attributes.Wrapper.NetEvent("InvalidOpponent");
			this.attributes.target.transform.position = this.attributes.transform.position;
			this.attributes.GetComponent<NetInteraction_Chase>().SetChaseTarget(this.attributes.target);
		}				
	}

    /// <summary>The ring under the opponent the hero (opp, this trigger's parent) has just taken.</summary>
    public void SetNetFeedback(GameObject opp)
    {
        NetAttributesController hero = opp.GetComponent<NetAttributesController>();
        hero.SetOpponentFeedback(hero.behavior.FsmVariables.GetFsmGameObject(OPPONENT).Value.transform);
    }
	
	/// <summary>
	/// Called once per physics step for each collider staying inside the trigger, so each branch
	/// below can repeat every step until the graph's state changes.
	/// </summary>
	void OnTriggerStay(Collider other)
    {        
        if (!this.enabled)
        {            
            return;
        }

        if (this.attributes.isPlayer)
        {
            // Invisible units are skipped as if they were not in range.
            if (other.GetComponent<NetAttributesController>() != null && other.GetComponent<NetAttributesController>().isInvisible)
            {
                return;
            }

            if (this.behavior == null)
            {
                return;
            }
            if (this.attributes.returningToAltar)
            {                
                // Dropping the kept opponent here means it is not restored once the hero comes
                // back from the altar.
                this.attributes.mantainOpponent = false;
                return;
            }           
            
            // Restores the kept opponent and raises the event on the local graph, then clears the
            // flag so this happens only once.
            if (this.attributes.mantainOpponent && this.attributes.myLastOpponent != null && !this.attributes.returningToAltar)
            {
                this.behavior.FsmVariables.GetFsmGameObject(OPPONENT).Value = this.attributes.myLastOpponent;
                this.behavior.Fsm.Event(ON_PLAYER_ATTACK_RANGE);
                this.SetNetFeedback(this.transform.parent.gameObject);
                this.attributes.mantainOpponent = false;
                return;
            }

            if (this.behavior.ActiveStateName == IDLE || this.behavior.ActiveStateName == CHASE) //Caso o heroico esteja parado ou na chase
            {
                this.otherGameObject = other.gameObject;
                this.otherLayer = this.otherGameObject.layer;
                if (this.otherLayer == this.unitLayer || this.otherLayer == this.structureLayer)
                {                    
                    NetAttributesController netAtt = other.GetComponent<NetAttributesController>();
                    FsmBool otherIsValid = netAtt.behavior.FsmVariables.GetFsmBool(IS_VALID);
                    FsmGameObject opponent = this.behavior.FsmVariables.GetFsmGameObject(OPPONENT);

                    if (otherIsValid.Value)
                    {
                        // A new target is picked only from Idle with no opponent. Instead of
                        // taking whichever collider fired, the whole radius around the parent is
                        // scanned, so the nearest valid one wins: at 3 and 4.5, the one at 3 is
                        // picked.
                        if (opponent.Value == null && this.behavior.ActiveStateName == IDLE)
                        {
                            this.distance = 100000;
                            this.nextTarget = null;
                            this.objectsAroundMe = Physics.OverlapSphere(this.myParent.position, this._collider.radius);

                            foreach (Collider objCol in this.objectsAroundMe)
                            {
                                this.colGO = objCol.gameObject;
                                if (this.colGO.layer == this.unitLayer || this.colGO.layer == this.structureLayer)
                                {
                                    if (this.colGO.GetComponent<NetAttributesController>().behavior.FsmVariables.GetFsmBool(IS_VALID).Value)
                                    {
                                        this.tmpDist = Vector3.Distance(objCol.transform.position, this.myParent.position);
                                        if (this.tmpDist < distance)
                                        {
                                            this.distance = this.tmpDist;
                                            this.nextTarget = this.colGO;
                                        }
                                    }
                                }
                            }

                            // Validity, the Morto layer and the altar flag are checked again just
                            // before committing, on the target the scan chose.
                            if (this.nextTarget != null && this.behavior.ActiveStateName == IDLE && this.nextTarget.GetComponent<NetAttributesController>().behavior.FsmVariables.GetFsmBool(IS_VALID).Value && this.nextTarget.layer != LayerMask.NameToLayer("Morto") && !this.attributes.returningToAltar)
                            {
                                // Opponent is written before the event, and the server wrapper
                                // gets SetNetOpponent before NetEvent in the same order. This way
                                // both graphs already hold the target when the event arrives.
                                opponent.Value = this.nextTarget;
                                this.behavior.Fsm.Event(ON_PLAYER_ATTACK_RANGE);
                                this.attributes.Wrapper.SetNetOpponent(this.nextTarget);
                                this.attributes.Wrapper.NetEvent(ON_PLAYER_ATTACK_RANGE);
                                this.SetNetFeedback(this.transform.parent.gameObject);
                            }
                        }
                        else if (this.behavior.ActiveStateName == CHASE)
                        {                            
                            // While chasing, only the current opponent entering reach turns the
                            // chase back into an attack.
                            if (opponent.Value == other.gameObject && this.behavior.ActiveStateName == CHASE && !this.attributes.returningToAltar)
                            {
                                this.tmpTimeToQuitChase = 0;
                                this.behavior.Fsm.Event(ON_PLAYER_ATTACK_RANGE);
                                this.attributes.Wrapper.NetEvent(ON_PLAYER_ATTACK_RANGE);
                            }
                        }
                    }
                    else
                    {                                                
                        // An invalid unit in range is acted on only if it is the current opponent;
                        // other invalid units are ignored.
                        if (opponent.Value == this.otherGameObject)
                        {
                            this.attributes.DisableOpponentFeedback();
                            this.behavior.Fsm.Event("InvalidOpponent");
                            this.attributes.Wrapper.NetEvent("InvalidOpponent");
                            this.attributes.target.transform.position = this.attributes.transform.position;
                            this.attributes.GetComponent<NetInteraction_Chase>().SetChaseTarget(this.attributes.target);                            
                        }
                    }
                }
            }
            else
            {
                this.objectsAroundMe = null;
            }
        }
    }             
    /// <summary>
    /// Half-depth of the opponent structure's collider, or 0 for units. It is refreshed in
    /// FixedUpdate while the graph is in Attack.
    /// </summary>
    private float structureCompensation;
}
