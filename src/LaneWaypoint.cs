/// <summary>
/// Trigger volume at one point of a lane. While a character stays inside, it records the
/// character's progress index and, for AI characters on this lane, moves the FSM's "target" object.
/// LaneWaypointController numbers the waypoints from opposite ends for each side. For both sides
/// index + 1 leads toward the enemy nexus and index - 1 back toward the side's own altar. Minions
/// always advance. Heroes in Flee or Find Minions compare their index with the waypoint AIStats
/// reports and then advance, retreat or change state through Brain.
/// </summary>
public class LaneWaypoint : UnityEngine.MonoBehaviour
{
    // Actions
    const string ATTACK = "Attack";
    const string DEAD = "Dead";
    const string CHASE = "Chase";
    const string TARGET = "target";
    const string FIND_MINIONS = "Find Minions";
    const string FLEE = "Flee";
    const string TAG_MINION = "Minion";
    const string TAG_HERO = "Hero";

    int _blueLayer;
    int _redLayer;
    UnityEngine.GameObject _nexusBlue;
    UnityEngine.GameObject _nexusRed;
    public int indexRed;        // Index of this waypoint relative to the red side lane
    public int indexBlue;       // Index of this waypoint relative to the blue side lane
    /// <summary>
    /// The controller's arrays, ordered from each side's own start. Index i here matches indexBlue
    /// or indexRed.
    /// </summary>
    UnityEngine.GameObject[] _blueWaypoints;
    UnityEngine.GameObject[] _redWaypoints;
    public int laneNumber;
    public bool isTower;

    /// <summary>
    /// Scratch references overwritten on every trigger call. They carry no meaning between calls.
    /// </summary>
    PlayMakerFSM _behavior;
    AttributesController _attributesController;
    Brain _brain;
    int _otherLayer;
    AIStats _aiStats;
    UnityEngine.GameObject _altarRed;
    UnityEngine.GameObject _altarBlue;

    void Start()
    {
        // Finds the scene objects by name once. Names that do not exist leave nulls that the
        // retreat and advance paths later dereference.
        _aiStats = UnityEngine.GameObject.Find("AIStats").GetComponent<AIStats>();

        _nexusRed = UnityEngine.GameObject.Find("NexusRed");
        _nexusBlue = UnityEngine.GameObject.Find("NexusBlue");

        _redLayer = UnityEngine.LayerMask.NameToLayer("RedSide");
        _blueLayer = UnityEngine.LayerMask.NameToLayer("BlueSide");

        _altarBlue = UnityEngine.GameObject.Find("AltarRegenerationBlue");
        _altarRed = UnityEngine.GameObject.Find("AltarRegenerationRed");

        // The parent must carry a LaneWaypointController. Its Awake fills these arrays before this
        // Start reads them.
        _blueWaypoints = this.transform.parent.GetComponent<LaneWaypointController>().blueWaypoints;
        _redWaypoints = this.transform.parent.GetComponent<LaneWaypointController>().redWaypoints;
    }

    void OnTriggerStay(UnityEngine.Collider other)
    {
        // Unity still sends trigger messages to a disabled component, so this check is what turns
        // the waypoint off.
        if (this.enabled == false)
        {
            return;
        }		

        // Get the attributes Controller for this character
        _attributesController = other.GetComponent<AttributesController>();

        // Objects with no AttributesController, and invisible characters, are neither tracked nor
        // steered.
        if (!_attributesController || _attributesController.isInvisible)
        {
            return;
        }

        //this method will be used for the player too
        _behavior = _attributesController.behavior;

        if (_behavior == null)
        {
            return;
        }

        _brain = other.GetComponent<Brain>();

        _otherLayer = other.gameObject.layer;

        // Players are only tracked: their index follows myLayer rather than the collider's layer,
        // and they are never steered.
        if (_attributesController.isPlayer == true)
        {
            if (_attributesController.myLayer == _redLayer)
                _attributesController.laneWayPoint = this.indexRed;
            else if (_attributesController.myLayer == _blueLayer)
                _attributesController.laneWayPoint = this.indexBlue;

            _attributesController.LaneNumber = this.laneNumber;

            return;
        }

        // A waypoint steers only characters assigned to its own lane number.
        if (_attributesController.LaneNumber != laneNumber)
        {
            return;
        }
        
        //if this object is a minion
        if (other.CompareTag(TAG_MINION))
        {

            // A minion whose current opponent is a tower keeps its target.
            UnityEngine.GameObject oppoent = _behavior.FsmVariables.GetFsmGameObject("Opponent").Value;

            if (oppoent != null && oppoent.CompareTag("Tower"))
            {
                return;
            }

            if (_otherLayer == _blueLayer)
            {
                _attributesController.laneWayPoint = this.indexBlue;

                // Sends the minion to the next waypoint, or to the enemy nexus from the last one.
                // For example, with 5 waypoints a blue minion at indexBlue 4 targets NexusRed.
                if (this.indexBlue < _blueWaypoints.Length - 1)
                {
                    _behavior.FsmVariables.GetFsmGameObject(TARGET).Value.transform.position = _blueWaypoints[this.indexBlue + 1].transform.position;
                }
                else
                {
                    _behavior.FsmVariables.GetFsmGameObject(TARGET).Value.transform.position = _nexusRed.transform.position;
                }
            }
            else if (_otherLayer == _redLayer)
            {
                _attributesController.laneWayPoint = this.indexRed;

                // Red mirror: its last waypoint leads to NexusBlue.
                if (this.indexRed < _redWaypoints.Length - 1)
                {
                    _behavior.FsmVariables.GetFsmGameObject(TARGET).Value.transform.position = _redWaypoints[this.indexRed + 1].transform.position;
                }
                else
                {
                    _behavior.FsmVariables.GetFsmGameObject(TARGET).Value.transform.position = _nexusBlue.transform.position;
                }
            }
        }

        //does not change the behavior if the hero is chasing, attacking or dead
        if (_behavior.ActiveStateName == CHASE || _behavior.ActiveStateName == ATTACK || _behavior.ActiveStateName == DEAD)
        {
            return;
        }



        //if this object is a hero and it is not chasing, attacking or dead
        if (other.CompareTag(TAG_HERO))
        {

            //sets the hero lane
            _brain.SetLane(this.laneNumber);

            if (_otherLayer == _blueLayer)
            {
                _attributesController.laneWayPoint = this.indexBlue;

                // With no active FSM state, only the index update above happens.
                if(_behavior.Fsm.ActiveState == null)
                {
                    return;
                }

                if (_behavior.Fsm.ActiveState.Name == FLEE)
                {

                    // While fleeing, if the AIStats waypoint is not past this one, the hero keeps
                    // retreating one waypoint, or to its altar from index 0. Otherwise a hero
                    // above 60% HP that is not returning to the altar resumes finding minions; any
                    // other hero retreats and stays fleeing.
                    if (_aiStats.GetMaxMinonWaypoint(this.laneNumber, other.gameObject.layer) <= this.indexBlue)
                    {
                        if (this.indexBlue > 0)
                        {
                            _behavior.FsmVariables.GetFsmGameObject(TARGET).Value.transform.position = _blueWaypoints[this.indexBlue - 1].transform.position;
                        }
                        else
                        {
                            _behavior.FsmVariables.GetFsmGameObject(TARGET).Value.transform.position = _altarBlue.transform.position;
                        }
                    }
                    else if (_attributesController.GetPercentualHP() > 60f && !_brain.returningToAltar)
                    {
                        _brain.SetFindMinions();
                    }
                    else
                    {
                        if (this.indexBlue > 0 && !_brain.returningToAltar)
                        {
                            _behavior.FsmVariables.GetFsmGameObject(TARGET).Value.transform.position = _blueWaypoints[this.indexBlue - 1].transform.position;
                        }
                        else
                        {
                            _behavior.FsmVariables.GetFsmGameObject(TARGET).Value.transform.position = _altarBlue.transform.position;
                        }

                        _brain.SetFlee();
                    }
                }
                else if (_behavior.Fsm.ActiveState.Name == FIND_MINIONS)
                {
                    // While finding minions, the hero advances one waypoint while the AIStats
                    // value is ahead. For example, at indexBlue 2 with value 4 the target becomes
                    // blueWaypoints[3]. At index 0 and not returning, the hero goes idle.
                    if (_aiStats.GetMaxMinonWaypoint(this.laneNumber, other.gameObject.layer) > this.indexBlue)
                    {
                        _behavior.FsmVariables.GetFsmGameObject(TARGET).Value.transform.position = _blueWaypoints[this.indexBlue + 1].transform.position;
                    }
                    else if (this.indexBlue == 0 && !_brain.returningToAltar)
                    {
                        _brain.SetIdle();
                    }
                    else
                    {
                        // Reached only with indexBlue above 0 or while returning to the altar; at
                        // index 0 the hero heads for its altar.
                        if (this.indexBlue > 0)
                            _behavior.FsmVariables.GetFsmGameObject(TARGET).Value.transform.position = _blueWaypoints[this.indexBlue - 1].transform.position;
                        else
                            _behavior.FsmVariables.GetFsmGameObject(TARGET).Value.transform.position = _altarBlue.transform.position;
                        _brain.SetFlee();
                    }
                }
                
            }
            else if (_otherLayer == _redLayer)
            {
                _attributesController.laneWayPoint = this.indexRed;

                if(_behavior.Fsm.ActiveState == null)
                {
                    return;
                }

                if (_behavior.Fsm.ActiveState.Name == FLEE)
                {
                    // Red mirror of the blue flee rule, using red waypoints and
                    // AltarRegenerationRed.
                    if (_aiStats.GetMaxMinonWaypoint(this.laneNumber, other.gameObject.layer) <= this.indexRed)
                    {
                        if (this.indexRed > 0)
                        {
                            _behavior.FsmVariables.GetFsmGameObject(TARGET).Value.transform.position = _redWaypoints[this.indexRed - 1].transform.position;
                        }
                        else
                        {
                            _behavior.FsmVariables.GetFsmGameObject(TARGET).Value.transform.position = _altarRed.transform.position;
                        }
                    }
                    else if (_attributesController.GetPercentualHP() > 60f && !_brain.returningToAltar)
                    {
                        _brain.SetFindMinions();
                    }
                    else
                    {
                        if (this.indexRed > 0 && !_brain.returningToAltar)
                        {
                            _behavior.FsmVariables.GetFsmGameObject(TARGET).Value.transform.position = _redWaypoints[this.indexRed - 1].transform.position;
                        }
                        else
                        {
                            _behavior.FsmVariables.GetFsmGameObject(TARGET).Value.transform.position = _altarRed.transform.position;
                        }

                        _brain.SetFlee();
                    }
                }
                else if(_behavior.Fsm.ActiveState.Name == FIND_MINIONS)
                {
                    // Red mirror of the blue find-minions rule.
                    if (_aiStats.GetMaxMinonWaypoint(this.laneNumber, other.gameObject.layer) > this.indexRed)
                    {
                        _behavior.FsmVariables.GetFsmGameObject(TARGET).Value.transform.position = _redWaypoints[this.indexRed + 1].transform.position;
                    }
                    else if (this.indexRed == 0 && !_brain.returningToAltar)
                    {
                        _brain.SetIdle();
                    }
                    else
                    {
                        // Reached only with indexRed above 0 or while returning to the altar; at
                        // index 0 the hero heads for its altar.
                        if (this.indexRed > 0)
                            _behavior.FsmVariables.GetFsmGameObject(TARGET).Value.transform.position = _redWaypoints[this.indexRed - 1].transform.position;
                        else
                            _behavior.FsmVariables.GetFsmGameObject(TARGET).Value.transform.position = _altarRed.transform.position;
                        _brain.SetFlee();
                    }
                }
                
            }
        }

    }





}
