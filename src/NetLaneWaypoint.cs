/*
 * Steers lane units by trigger contact. Each waypoint takes its lane arrays from the parent
 * NetLaneWaypointController, whose Awake also assigns indexRed and indexBlue. While a unit with
 * attributes stays inside the trigger, a player only records its lane number and waypoint index. A
 * minion on the same lane instead has its FSM target moved to the next waypoint in its side's
 * order, or to the enemy nexus after the last one. Invisible units and units without an FSM are
 * ignored.
 */
using UnityEngine;

/// <summary> NetLaneWaypoint represents and imaginary path by which hereos and minions
/// navigate along, Sets the next waypoint a minion needs to go to.</summary>
public class NetLaneWaypoint : MonoBehaviour
{

    private int blueLayer;
    private int redLayer;

    private GameObject nexusBlue;
    private GameObject nexusRed;

    /// <summary>
    /// Position of this waypoint in the red order, set by the controller; indexBlue counts the same
    /// waypoints from the other end.
    /// </summary>
    public int indexRed;
    public int indexBlue;

    /// <summary> Arrays containing all way points for minions or hereos located on the path of each team.</summary>
    private GameObject[] blueWaypoints;
    private GameObject[] redWaypoints;

    public int laneNumber;

    public bool isTower;

    private PlayMakerFSM behavior;
    private NetAttributesController attributesController;
    private int otherLayer;
    private GameObject altarRed;
    private GameObject altarBlue;

    void Start()
    {
        nexusRed = GameObject.Find("NetNexusRed");
        nexusBlue = GameObject.Find("NetNexusBlue");
        redLayer = LayerMask.NameToLayer("RedSide");
        blueLayer = LayerMask.NameToLayer("BlueSide");
        altarBlue = GameObject.Find("AltarRegenerationBlue");
        altarRed = GameObject.Find("AltarRegenerationRed");
        // Read in Start so that the controller's Awake has already filled both arrays.
        blueWaypoints = transform.parent.GetComponent<NetLaneWaypointController>().blueWaypoints;
        redWaypoints = transform.parent.GetComponent<NetLaneWaypointController>().redWaypoints;        
    }

    const string ATTACK = "Attack";
    const string DEAD = "Dead";
    const string CHASE = "Chase";
    const string TARGET = "target";
    const string FIND_MINIONS = "Find Minions";
    const string FLEE = "Flee";

    const string TAG_MINION = "Minion";
    const string TAG_HERO = "Hero";

    void OnTriggerStay(Collider other)
    {
        if (!enabled)
            return;

        attributesController = other.GetComponent<NetAttributesController>();
        if (attributesController == null)
            return;
        if (attributesController.isInvisible)
            return;

        behavior = attributesController.behavior;
        otherLayer = other.gameObject.layer;

        if (behavior == null)
            return;

        // Players are matched by their myLayer value and get the index for their side. A layer
        // that matches neither side still gets the lane number.
        if (attributesController == null || attributesController.isPlayer)
        {
            if (attributesController.myLayer == redLayer)
            {
                attributesController.laneWayPoint = indexRed;
            }
            else if (attributesController.myLayer == blueLayer)
            {
                attributesController.laneWayPoint = indexBlue;
            }

            attributesController.LaneNumber = laneNumber;            

            return;
        }

        // Non-player units on another lane pass through unchanged.
        if (attributesController.LaneNumber != laneNumber)
            return;

        if (other.tag == TAG_MINION)
        {
            GameObject opponent = behavior.FsmVariables.GetFsmGameObject("Opponent").Value;
            // A minion whose opponent is a tower keeps its current target.
            if (opponent != null && opponent.tag == "Tower")
                return;
            if (otherLayer == blueLayer)
            {
                // Example with five waypoints: at indexBlue 3 the target moves to
                // blueWaypoints[4], and at indexBlue 4, the last one, it moves to the red nexus.
                // The target GameObject itself is moved, not replaced.
                attributesController.laneWayPoint = indexBlue;
                if (indexBlue < blueWaypoints.Length - 1)
                {
                    behavior.FsmVariables.GetFsmGameObject(TARGET).Value.transform.position = blueWaypoints[indexBlue + 1].transform.position;
                }
                else
                {
                    behavior.FsmVariables.GetFsmGameObject(TARGET).Value.transform.position = nexusRed.transform.position;
                }
            }

            else if (otherLayer == redLayer)
            {
                attributesController.laneWayPoint = indexRed;
                if (indexRed < redWaypoints.Length - 1)
                {
                    behavior.FsmVariables.GetFsmGameObject(TARGET).Value.transform.position = redWaypoints[indexRed + 1].transform.position;
                }
                else
                {
                    behavior.FsmVariables.GetFsmGameObject(TARGET).Value.transform.position = nexusBlue.transform.position;
                }
            }

                
        }

        if ( behavior.ActiveStateName == CHASE ||
            behavior.ActiveStateName == ATTACK || 
            behavior.ActiveStateName == DEAD)
        {
            return;
        }
            
    }

}
