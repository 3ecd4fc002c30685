/*
 * Spawns networked minion waves for two sides across two lanes, and each wave fills a fixed number
 * of spawn slots per lane. OnStartMatch schedules CreateMinionsMP, which instantiates the per-team
 * pool and sets the flag that lets Update run. Update acts only on every second frame. It
 * accumulates a timer and lets TimerToSpawn scan totalMinions, one entry per frame, until both
 * sides have maxMinions ready. Then it sets canSpawn, so PopulaMinion places one minion per frame
 * through Spawn and SpawnMP. The counters totalRedReady, totalBlueReady, redMinionsReady and
 * blueMinionsReady are shared by these methods and are cleared together when a scan ends.
 */
using UnityEngine;

public class NetSpawnMinion : MonoBehaviour
{
    /// <summary>
    /// Spawn slot transforms per lane and side. Awake sizes each array, PopulaSpawnPoints fills it,
    /// and Spawn and DelaySpawn index into it by slot number.
    /// </summary>
    public Transform[] laneA_Red;
    public Transform[] laneA_Blue;
    public Transform[] laneB_Red;
    public Transform[] laneB_Blue;

    /// <summary>
    /// Wave size per side. Half of it, rounded up, is the slot count of each lane, so 10 gives 5
    /// slots in lane A and 5 in lane B.
    /// </summary>
    public int maxMinions = 10;
    private GameObject laneA;
    private GameObject laneB;

    /// <summary>
    /// Per-side count of minions PopulaMinion has handled in the current wave. The count picks the
    /// lane and slot, and TimerToSpawn resets it to zero.
    /// </summary>
    private int totalRedReady;
    private int totalBlueReady;
    /// <summary>
    /// Snapshot of every object tagged Minion, rebuilt by PopulaTotalMinions. Update and
    /// TimerToSpawn walk it by index.
    /// </summary>
    public NetAttributesController[] totalMinions;
    /// <summary>
    /// Index of the next totalMinions entry that Update hands to PopulaMinion during a spawn pass.
    /// </summary>
    private int cont;

    /// <summary>
    /// TimerToSpawn sets this once both sides are ready. Update clears it after the spawn pass runs
    /// past the end of totalMinions.
    /// </summary>
    public bool canSpawn;
    public bool canTimerSpawn;
    /// <summary>
    /// Seconds accumulated on Update's active frames. Once it passes 7.5, canTimerSpawn is turned
    /// on.
    /// </summary>
    public float timerToSpawn;
    /// <summary>
    /// TimerToSpawn's position in totalMinions, advanced by one on each call.
    /// </summary>
    public int contMinions;
    public int redMinionsReady;
    public int blueMinionsReady;

    private PlayMakerFSM fsm;

    /// <summary>
    /// Flipped on each Update, so the spawn and timer logic run only on every second frame.
    /// </summary>
    private bool doTriggerStay;

    private int redSideLayer;
    private int blueSideLayer;
    private bool enableRespawn = true;

    private const string LANE_A = "Lanes/LaneA";
    private const string LANE_B = "Lanes/LaneB";

    private const string SPAWN_POINTS_LANE_BLUE_A = "SpawnPoints/LaneBlueA";
    private const string SPAWN_POINTS_LANE_BLUE_B = "SpawnPoints/LaneBlueB";
    private const string SPAWN_POINTS_LANE_RED_A = "SpawnPoints/LaneRedA";
    private const string SPAWN_POINTS_LANE_RED_B = "SpawnPoints/LaneRedB";

    private const string TAG_MINION = "Minion";
    public int secondsBeforeInitialMinionInstantiate = 10;
    private int totalSpawns;
    private Vector3 spawnPointRedLaneA;
    private Vector3 spawnPointRedLaneB;
    private Vector3 spawnPointBlueLaneA;
    private Vector3 spawnPointBlueLaneB;

    public GameObject blueMinionCreator;
    public GameObject redMinionCreator;

    public GameObject blueMinionProxy;
    public GameObject redMinionProxy;

    private double uinitialMinionSpawnTime;
    private bool initialInstantiationsDone;
    private bool isStarted;

    /// <summary>
    /// Runs before Start, so the slot arrays already have their final length when PopulaSpawnPoints
    /// writes into them by index.
    /// </summary>
    void Awake()
    {
        blueSideLayer = LayerMask.NameToLayer("BlueSide");
        redSideLayer = LayerMask.NameToLayer("RedSide");
        // This local hides the totalSpawns field, which stays at zero until PopulaMinion sets it.
        int totalSpawns = Mathf.CeilToInt(maxMinions / 2f);
        laneA_Red = new Transform[totalSpawns]; //5
        laneA_Blue = new Transform[totalSpawns]; //5
        laneB_Blue = new Transform[totalSpawns]; //5
        laneB_Red = new Transform[totalSpawns]; //5
    }

    /// <summary>
    /// Each lane's first blue and first red waypoint becomes the target a freshly spawned minion of
    /// that side walks to. Both lane objects need a NetLaneWaypointController with at least one
    /// waypoint per side.
    /// </summary>
    void Start()
    {
        laneA = transform.Find(LANE_A).gameObject;
        laneB = transform.Find(LANE_B).gameObject;

        spawnPointBlueLaneA = laneA.GetComponent<NetLaneWaypointController>().blueWaypoints[0].transform.position;
        spawnPointBlueLaneB = laneB.GetComponent<NetLaneWaypointController>().blueWaypoints[0].transform.position;
        spawnPointRedLaneA = laneA.GetComponent<NetLaneWaypointController>().redWaypoints[0].transform.position;
        spawnPointRedLaneB = laneB.GetComponent<NetLaneWaypointController>().redWaypoints[0].transform.position;

        PopulaTotalMinions();
        PopulaSpawnPoints();
    }
    /// <summary>
    /// Moves the minion to its slot, registers it in the NetAIStats list for its side and lane, and
    /// raises the networked Spawn event. Lane 1 means lane A and any other value means lane B; any
    /// side other than blue is filed as red.
    /// </summary>
    void SpawnMP(GameObject minionMP, Vector3 pos, LayerMask side, int lane)
    {
        NetAttributesController minion = minionMP.GetComponent<NetAttributesController>();
        NetAIStats aiStats = FindObjectOfType<NetAIStats>();
        minionMP.transform.position = pos;
        minion.NetHealthManager.ShowHealthBar();
        // The LayerMask converts to its integer value here, so callers must pass the layer index
        // wrapped in a LayerMask, as Spawn does, not a bit mask.
        if (side == blueSideLayer)
        {
            (lane == 1 ? aiStats.blueMinionsInLaneA : aiStats.blueMinionsInLaneB).Add(minion);
        }
        else
        {
            (lane == 1 ? aiStats.redMinionsInLaneA : aiStats.redMinionsInLaneB).Add(minion);
        }
        minion.Wrapper.NetEvent("Spawn");
    }

    /// <summary>
    /// Runs once, via the Invoke in OnStartMatch.
    /// </summary>
    private void CreateMinionsMP()
    {
        // Each side's pool of minions, waiting at the spawn controller until a wave spawns them.
        for (int i = 0; i < NetSceneInitializer.instance.TotalMinionsPerTeam; i++)
        {
            uLink.Network.Instantiate(blueMinionProxy, blueMinionCreator, transform.position, Quaternion.identity, 0);
            uLink.Network.Instantiate(redMinionProxy, redMinionCreator, transform.position, Quaternion.identity, 0);
        }
        // Rebuilds totalMinions from the objects tagged Minion at this point.
        // initialInstantiationsDone then opens Update's spawn and timer logic.
        PopulaTotalMinions();
        initialInstantiationsDone = true;
    }

    /// <summary>
    /// Sends every minion whose FSM is in Waiting Respawn back into play at once. Its target is set
    /// to its lane's first waypoint, it is moved to slot 0 of its side and lane, and its FSM
    /// receives Spawn. All minions of one side and lane share slot 0, and minions on neither side
    /// layer are left untouched.
    /// </summary>
    private void DelaySpawn()
    {
        int redLaneA = -1;
        int redLaneB = -1;
        int blueLaneA = -1;
        int blueLaneB = -1;

        var allMinions = GameObject.FindGameObjectsWithTag(TAG_MINION);
        foreach (var minion in allMinions)
        {
            if (minion.GetComponent<PlayMakerFSM>().ActiveStateName == "Waiting Respawn")
            {
                if (minion.layer == redSideLayer)
                {
                    if (minion.GetComponent<NetAttributesController>().LaneNumber == 1)
                    {
                        minion.GetComponent<NetAttributesController>().target.transform.position = spawnPointRedLaneA;
                        redLaneA = 0;
                        minion.transform.position = laneA_Red[redLaneA].position;
                    }
                    else
                    {
                        minion.GetComponent<NetAttributesController>().target.transform.position = spawnPointRedLaneB;
                        redLaneB = 0;
                        minion.transform.position = laneB_Red[redLaneB].position;
                    }
                    minion.GetComponent<PlayMakerFSM>().Fsm.Event("Spawn");
                }
                else if (minion.layer == blueSideLayer)
                {
                    if (minion.GetComponent<NetAttributesController>().LaneNumber == 1)
                    {
                        minion.GetComponent<NetAttributesController>().target.transform.position = spawnPointBlueLaneA;
                        blueLaneA = 0;
                        minion.transform.position = laneA_Blue[blueLaneA].position;
                    }
                    else
                    {
                        minion.GetComponent<NetAttributesController>().target.transform.position = spawnPointBlueLaneB;
                        blueLaneB = 0;
                        minion.transform.position = laneB_Blue[blueLaneB].position;
                    }
                    minion.GetComponent<PlayMakerFSM>().Fsm.Event("Spawn");
                }
            }
        }
    }

    /// <summary>
    /// Replaces the array rather than updating it, so after a call the indexes held in cont and
    /// contMinions point into the new order.
    /// </summary>
    private void PopulaTotalMinions()
    {
        var allMinions = GameObject.FindGameObjectsWithTag(TAG_MINION);
        totalMinions = new NetAttributesController[allMinions.Length];
        for (int i = 0; i < allMinions.Length; i++)
        {
            totalMinions[i] = allMinions[i].GetComponent<NetAttributesController>();
        }
    }

    /// <summary>
    /// Resets a pooled minion for a new life: physics on, lane set, full health, debuffs cleared
    /// and waypoint progress back to 0. It then sets the side layer, the slot position and the
    /// first-waypoint target. totalReady is the slot index and must be below the lane array's
    /// length.
    /// </summary>
    public void Spawn(NetAttributesController minion, bool blueSide, int lane, int totalReady)
    {
        fsm = minion.GetComponent<NetAttributesController>().behavior;
        minion.GetComponent<Rigidbody>().isKinematic = false;
        minion.LaneNumber = lane;
        minion.hpCurrent = minion.hpMax;
        minion.RefreshHpMax();
        minion.DebuffAll();
        minion.laneWayPoint = 0;
        if (blueSide)
        {
            minion.gameObject.layer = blueSideLayer;
            if (lane == 1)
            {
                SpawnMP(minion.gameObject, laneA_Blue[totalReady].position, LayerMask.NameToLayer("BlueSide"), 1);
                minion.target.transform.position = spawnPointBlueLaneA;
            }
            else
            {
                SpawnMP(minion.gameObject, laneB_Blue[totalReady].position, LayerMask.NameToLayer("BlueSide"), 2);
                minion.target.transform.position = spawnPointBlueLaneB;
            }
        }
        else
        {
            minion.gameObject.layer = redSideLayer;
            if (lane == 1)
            {
                SpawnMP(minion.gameObject, laneA_Red[totalReady].position, (LayerMask)redSideLayer, 1);
                minion.target.transform.position = spawnPointRedLaneA;
            }
            else
            {
                SpawnMP(minion.gameObject, laneB_Red[totalReady].position, (LayerMask)redSideLayer, 2);
                minion.target.transform.position = spawnPointRedLaneB;
            }
        }
        // With readyToSpawn cleared, PopulaMinion and TimerToSpawn skip this minion until the flag
        // is set again.
        minion.readyToSpawn = false;
        if (minion.shadow != null)
        {
            minion.shadow.enabled = true;
        }
    }

    /// <summary>
    /// Spawns the given minion if it is ready, waiting to respawn and its side still has room, then
    /// returns both sides' counts combined. The side's count picks lane and slot. With maxMinions
    /// 10, counts 0 to 4 go to lane A slots 0 to 4, and counts 5 to 9 go to lane B, where count 5
    /// minus totalSpawns 5 gives slot 0. A minionSide other than 1 or 2 is ignored.
    /// </summary>
    public int PopulaMinion(NetAttributesController minion)
    {
        totalSpawns = Mathf.CeilToInt(maxMinions / 2f);

        // minionSide 1 is red and 2 blue, as AwakeCharacter sets the minion's own layer.
        if (minion.minionSide == 1)
        {
            if (totalRedReady < maxMinions)
            {
                if (minion.readyToSpawn)
                {
                    if (minion.GetComponent<PlayMakerFSM>().ActiveStateName == "Waiting Respawn")
                    {
                        if (totalRedReady < maxMinions / 2)
                        {
                            Spawn(minion, false, 1, totalRedReady);
                        }
                        else
                        {
                            if (totalRedReady >= totalSpawns)
                            {
                                if (totalRedReady < maxMinions)
                                {
                                    Spawn(minion, false, 2, totalRedReady - totalSpawns);
                                }
                            }
                        }
                        // The count rises for every minion that passed the state check, whichever
                        // lane branch ran.
                        totalRedReady++;
                    }
                }
            }
        }
        else if (minion.minionSide == 2)
        {
            if (totalBlueReady < maxMinions)
            {
                if (minion.readyToSpawn)
                {
                    if (minion.GetComponent<PlayMakerFSM>().ActiveStateName == "Waiting Respawn")
                    {
                        if (totalBlueReady < maxMinions / 2)
                        {
                            Spawn(minion, true, 1, totalBlueReady);
                        }
                        else
                        {
                            if (totalBlueReady >= totalSpawns)
                            {
                                if (totalBlueReady < maxMinions)
                                {
                                    Spawn(minion, true, 2, totalBlueReady - totalSpawns);
                                }
                            }
                        }
                        totalBlueReady++;
                    }
                }
            }
        }
        // Update compares this sum with 2 * maxMinions to tell when both sides are full.
        return totalBlueReady + totalRedReady;
    }

    /// <summary>
    /// GetComponentsInChildren puts the group's own Transform at index 0, so slots are copied from
    /// index 1 on. Each spawn point group needs at least as many descendants as its array has
    /// entries, and they are taken in hierarchy order.
    /// </summary>
    public void PopulaSpawnPoints()
    {
        var temp = transform.Find(SPAWN_POINTS_LANE_BLUE_A).GetComponentsInChildren<Transform>();
        for (int i = 1; i <= laneA_Blue.Length; i++)
        {
            laneA_Blue[i - 1] = (temp[i]);
        }
        temp = transform.Find(SPAWN_POINTS_LANE_BLUE_B).GetComponentsInChildren<Transform>();
        for (int i = 1; i <= laneB_Blue.Length; i++)
        {
            laneB_Blue[i - 1] = (temp[i]);
        }
        temp = transform.Find(SPAWN_POINTS_LANE_RED_A).GetComponentsInChildren<Transform>();
        for (int i = 1; i <= laneA_Red.Length; i++)
        {
            laneA_Red[i - 1] = (temp[i]);
        }
        temp = transform.Find(SPAWN_POINTS_LANE_RED_B).GetComponentsInChildren<Transform>();
        for (int i = 1; i <= laneB_Red.Length; i++)
        {
            laneB_Red[i - 1] = (temp[i]);
        }
    }

    /// <summary>
    /// Checks one totalMinions entry per call and counts ready minions per side, with each count
    /// capped at maxMinions. The two blocks below are exclusive: one needs a side short and the
    /// other needs both full.
    /// </summary>
    private void TimerToSpawn()
    {
        if (redMinionsReady < maxMinions || blueMinionsReady < maxMinions)
        {
            if (totalMinions[contMinions].readyToSpawn == true)
            {
                if (totalMinions[contMinions].minionSide == 1)
                {
                    if (redMinionsReady < maxMinions)
                    {
                        redMinionsReady++;
                    }
                }
                else if (totalMinions[contMinions].minionSide == 2)
                {
                    if (blueMinionsReady < maxMinions)
                    {
                        blueMinionsReady++;
                    }
                }
            }
        }
        contMinions++;
        // The scan passed the end of the list with a side still short. The wave does not start,
        // and the timer must reach 7.5 again before the next scan.
        if (contMinions >= totalMinions.Length && (redMinionsReady < maxMinions || blueMinionsReady < maxMinions))
        {
            canTimerSpawn = false;
            contMinions = 0;
            timerToSpawn = 0;
            totalRedReady = 0;
            totalBlueReady = 0;
            redMinionsReady = 0;
            blueMinionsReady = 0;
        }
        // Both sides are full, which can happen before the scan reaches the end; with maxMinions
        // 10, both counts must be 10. canSpawn then starts Update's spawn pass.
        if (redMinionsReady > maxMinions - 1 && blueMinionsReady > maxMinions - 1)
        {
            canTimerSpawn = false;
            contMinions = 0;
            timerToSpawn = 0;
            totalRedReady = 0;
            totalBlueReady = 0;
            redMinionsReady = 0;
            blueMinionsReady = 0;
            canSpawn = true;
        }
    }

    /// <summary>
    /// The first pool instantiation waits secondsBeforeInitialMinionInstantiate seconds, 10 by
    /// default. Update does nothing until CreateMinionsMP has run.
    /// </summary>
    public void OnStartMatch()
    {
        Invoke("CreateMinionsMP", secondsBeforeInitialMinionInstantiate);
        NetSceneInitializer.instance.StartXPOrbPerSecond();
        isStarted = true;
    }

    void Update()
    {
        if (enableRespawn && initialInstantiationsDone)
        {
            doTriggerStay = !doTriggerStay;
            if (doTriggerStay)
            {
                if (canSpawn)
                {
                    // One minion is handed to PopulaMinion per active frame.
                    if (cont < totalMinions.Length)
                    {
                        if (PopulaMinion(totalMinions[cont]) < 2 * maxMinions)
                        {
                            cont++;
                        }
                        else
                        {
                            // Both sides are full. Setting 100 pushes cont past the end, so the
                            // next active frame ends the pass, provided totalMinions holds at most
                            // 100 entries.
                            cont = 100;
                        }
                    }
                    else
                    {
                        canSpawn = false;
                        cont = 0;
                    }
                }
                // Only active frames add time. At a steady frame rate, about 15 seconds pass
                // before the 7.5 threshold is crossed.
                timerToSpawn += Time.deltaTime;
                if (timerToSpawn > 7.5f)
                {
                    canTimerSpawn = true;
                }
                if (canTimerSpawn)
                {
                    TimerToSpawn();
                }
            }
        }
    }

    /// <summary>
    /// Turning this off halts both passes. Turning it on also sets canTimerSpawn, so once the pool
    /// exists a readiness scan starts on the next active frame without waiting for the timer.
    /// </summary>
    public void EnableSpawn(bool bEnable)
    {
        enableRespawn = bEnable;
        canTimerSpawn = bEnable;
    }
}
