using UnityEngine;

public class SpawnMinion : MonoBehaviour {
	private const string LANE_A				= "Lanes/LaneA";
	private const string LANE_B				= "Lanes/LaneB";
	private const string SPAWN_POINTS_LANE_BLUE_A	= "SpawnPoints/LaneBlueA";
	private const string SPAWN_POINTS_LANE_BLUE_B	= "SpawnPoints/LaneBlueB";
	private const string SPAWN_POINTS_LANE_RED_A	= "SpawnPoints/LaneRedA";
	private const string SPAWN_POINTS_LANE_RED_B	= "SpawnPoints/LaneRedB";
	private const string TAG_MINION				= "Minion";

	/// <summary>
	/// Array de Spawn points da lane A vermelha
	/// </summary>
	public Transform[] laneA_Red;
	/// <summary>
	/// Array de Spawn points da lane A azul
	/// </summary>
	public Transform[] laneA_Blue; 
	/// <summary>
	/// Array de Spawn points da lane B vermelha
	/// </summary>
	public Transform[] laneB_Red; 
	/// <summary>
	/// Array de Spawn points da lane B azul
	/// </summary>
	public Transform[] laneB_Blue;  
	/// <summary>
	/// Lane A
	/// </summary>
	private GameObject laneA;  
	/// <summary>
	/// Lane B
	/// </summary>
	private GameObject laneB;
	/// <summary>
	/// Tempo entre cada spawn de minions
	/// </summary>
	[SerializeField] private float m_spawnDelay = 30f;

	private int totalRedReady;
	private int totalBlueReady;
	/// <summary>
	/// Array para guardar todas as minions da cena
	/// </summary>
	public AttributesController[] totalMinions;

	/// <summary>
	/// Contador para spawn alternado
	/// </summary>
	private int cont;
	/// <summary>
	/// Trava de spawn
	/// </summary>
	public bool canSpawn;
	public bool canTimerSpawn;
	/// <summary>
	/// Tempo para poder spawnar novas minions
	/// </summary>
	public float timerToSpawn;
	/// <summary>
	/// minion fsm
	/// </summary>
	private PlayMakerFSM fsm;
	/// <summary>
	/// Todas as estatiscas do jogo
	/// </summary>
	private AIStats aiStats;
	/// <summary>
	/// Layer do red side
	/// </summary>
	private int redSideLayer;
	/// <summary>
	/// Layer do blue side
	/// </summary>
	private int blueSideLayer;

	private bool enableSpawn = true;

	private int totalSpawns;

	private Vector3 spawnPointRedLaneA;
	private Vector3 spawnPointRedLaneB;
	private Vector3 spawnPointBlueLaneA;
	private Vector3 spawnPointBlueLaneB;

	/// <summary>
	/// Pegando layers
	/// </summary>
	private void Awake(){
		blueSideLayer = LayerMask.NameToLayer ("BlueSide");
		redSideLayer = LayerMask.NameToLayer ("RedSide");
	}

	/// <summary>
	/// pegando aiStats e setando spawn points
	/// </summary>
	private void Start () {
		aiStats = GameObject.Find ("AIStats").GetComponent<AIStats>();	

		laneA = transform.Find (LANE_A).gameObject;
			laneB = transform.Find (LANE_B).gameObject;
			spawnPointBlueLaneA = laneA.GetComponent <LaneWaypointController>().blueWaypoints[0].transform.position;
			spawnPointBlueLaneB = laneB.GetComponent <LaneWaypointController>().blueWaypoints[0].transform.position;
			spawnPointRedLaneA = laneA.GetComponent <LaneWaypointController>().redWaypoints[0].transform.position;
			spawnPointRedLaneB = laneB.GetComponent <LaneWaypointController>().redWaypoints[0].transform.position;
		PopulaTotalMinions ();
		// Starts 5 seconds short of the delay, so the first wave comes after about 5 seconds.
		timerToSpawn = m_spawnDelay - 5f;
	}

	private void PopulaTotalMinions()	{
		GameObject[] qtdMinions = GameObject.FindGameObjectsWithTag (TAG_MINION);
		totalMinions = new AttributesController[qtdMinions.Length];
		for(int i = 0; i < qtdMinions.Length; i++){
			totalMinions [i] = qtdMinions [i].GetComponent<AttributesController> ();
		}	
	}

	/// <summary>
	/// Metodo para spawn
	/// </summary>
	private void Update () {
		if (!enableSpawn)
			return;
		if (canSpawn) { 
			// Half of maxMinions, rounded down by integer division before the cast; 7 gives 3
			// waves per side.
			PopulaMinion(Mathf.FloorToInt((float) (maxMinions/2)));	
			canSpawn = false;
		}

		// In the last minute the timer runs at 1.5x, so a 30 second delay passes in 20 real
		// seconds.
		timerToSpawn += Time.deltaTime * (aiStats.oneMinuteRemaining ? 1.5f : 1); // acelera o respawn em 50% no ultimo minuto
		if (timerToSpawn >= m_spawnDelay) {	   
			canSpawn = true;
			// Subtracting instead of zeroing keeps the overshoot, so waves do not drift later over
			// time.
			timerToSpawn -= m_spawnDelay;
		}
	}
	/// <summary>
	/// Spawns the minion.
	/// </summary>
	/// <param name="minion">Minion.</param>
	/// <param name="blueSide">Se for true ela eh azul se nao eh vermelha .</param>
	/// <param name="lane">1=Lane A 2=Lane B.</param>
	/// <param name="totalReady">Quantas minions estao prontas.</param>
	public void Spawn (AttributesController minion, bool blueSide, int lane, int totalReady) {
		// Overwrites the shared fsm field each call; only the minion being spawned uses it.
		fsm = minion.GetComponent<AttributesController> ().behavior;
		minion.GetComponent<Rigidbody>().isKinematic = false;
		minion.LaneNumber = lane;
		minion.hpCurrent = minion.hpMax;
		minion.RefreshHpMax();
		minion.DebuffAll();
		minion.laneWayPoint = 0;
		minion.healthManager.ShowHealthBar();
		if (blueSide) { // se for azul
			minion.gameObject.layer = blueSideLayer;
			if (lane == 1) { // se a lane for a A
				// The ready counter wraps over the lane's spawn points, so extra minions reuse
				// earlier points.
				minion.transform.position = laneA_Blue [totalReady % laneA_Blue.Length].position;
				aiStats.blueMinionsInLaneA.Add (minion);
				minion.target.transform.position = spawnPointBlueLaneA;
			} else { // se a lane for a B
				minion.transform.position = laneB_Blue [totalReady % laneB_Blue.Length].position;
				minion.target.transform.position = spawnPointBlueLaneB;
				aiStats.blueMinionsInLaneB.Add (minion);
			}
		} else { // se for vermelho
			minion.gameObject.layer = redSideLayer;
			if (lane == 1) { // lane A
				minion.transform.position = laneA_Red [totalReady % laneA_Red.Length].position;
				minion.target.transform.position = spawnPointRedLaneA;
				aiStats.redMinionsInLaneA.Add (minion);
			} else {
				minion.transform.position = laneB_Red [totalReady % laneB_Red.Length].position;
				minion.target.transform.position = spawnPointRedLaneB;
				aiStats.redMinionsInLaneB.Add (minion);
			}
		}
		// The FSM event fires only after layer, position, target and lane lists are set.
		fsm.Fsm.Event ("Spawn");
		// Clearing the flag keeps PopulaMinion from picking this minion again before it returns to
		// the pool.
		minion.readyToSpawn = false;
		// ativando shadows
		if(minion.shadow != null) minion.shadow.enabled = true;
	}

	public void EnableSpawn(bool bEnable) {
		timerToSpawn = m_spawnDelay;
		enableSpawn = bEnable;
		canTimerSpawn = bEnable;
	}
	/// <summary>
	/// Metodo para popular o total de minions nos spawn points
	/// </summary>
	public void PopulaMinion (int eachSideSpawnCount) { /// eachSideSpawnCount = numero de minions por lado que sera ativada: total de 3 sera 1 per line: total de 6 sera 2 per line...
		AttributesController red = null;
		AttributesController blue = null;
		// Waves alternate lanes: even j goes to lane A, odd j to lane B.
		for (byte j = 0; j < eachSideSpawnCount; j++)  {
			// Both counters are bytes, so a pool of more than 255 minions wraps the count.
			for (byte i = 0, count = (byte)totalMinions.Length; i < count; i++)
			{
				AttributesController sp = totalMinions[i];
				if (sp.readyToSpawn == true)
				{
					// Side 1 is red; any other side value is taken as blue.
					if (sp.minionSide == 1)
					{
						if (red == null) red = sp;
					}
					else if (blue == null) blue = sp;

					// Stops at the first ready minion of each side; if one side has none, only the
					// other spawns.
					if (red != null && blue != null) break;
				}
				if (red != null && blue != null) break;
			}

            if(Melmera.DebugU.enabled)
				Debug.Log ("spawn:" + eachSideSpawnCount + " lane:" + (j%2+1) + " minions:" + (blue != null && red != null));

			// The post-increment passes the old count, so successive minions take successive spawn
			// points.
			if (blue != null) Spawn (blue, true, (j % 2) + 1, totalBlueReady++);
			if (red != null) Spawn (red, false, (j % 2) + 1, totalRedReady++);

			blue = null;
			red = null;
		}

	}

	public int maxMinions{
		get{return m_maxMinions;}
		set{ 
			m_maxMinions = value;
			// Setting maxMinions rebuilds every spawn point array, so it must be set before the
			// first wave.
			totalSpawns = Mathf.FloorToInt ((float) (m_maxMinions/2)); 
			PopulaSpawnPoints();
		}
	}
	private int m_maxMinions;

	public void PopulaSpawnPoints(){
		laneA_Red = new Transform[totalSpawns];
		laneA_Blue = new Transform[totalSpawns];
		laneB_Blue = new Transform[totalSpawns];
		laneB_Red = new Transform[totalSpawns];

		// GetComponentsInChildren includes the parent itself at index 0, which is why indexing
		// starts at 1.
		Transform[] spawnPointsPosition = transform.Find (SPAWN_POINTS_LANE_BLUE_A).GetComponentsInChildren<Transform> ();
		for (int i = 1; i <= laneA_Blue.Length; i++) {	
			// With 2 child points and 4 slots, indices 1,2,3,4 modulo 3 give points 1,2,0,1, so
			// the parent can appear once the slots outnumber the children.
			laneA_Blue [i - 1] = spawnPointsPosition [i % spawnPointsPosition.Length];
		}
		spawnPointsPosition = transform.Find (SPAWN_POINTS_LANE_BLUE_B).GetComponentsInChildren<Transform> ();
		for (int i = 1; i <= laneB_Blue.Length; i++) {	
			laneB_Blue [i - 1] = spawnPointsPosition [i % spawnPointsPosition.Length];
		}
		spawnPointsPosition = transform.Find (SPAWN_POINTS_LANE_RED_A).GetComponentsInChildren<Transform> ();
		for (int i = 1; i <= laneA_Red.Length; i++) {	
			laneA_Red [i - 1] = spawnPointsPosition [i % spawnPointsPosition.Length];
		}
		spawnPointsPosition = transform.Find (SPAWN_POINTS_LANE_RED_B).GetComponentsInChildren<Transform> ();
		for (int i = 1; i <= laneB_Red.Length; i++) {	
			laneB_Red [i - 1] = spawnPointsPosition [i % spawnPointsPosition.Length];
		}
	}

	/// <summary>
	/// Timer to spawn
	/// </summary>
	private void TimerToSpawn(){
		byte minionsRedLeft = 0;
		byte minionsBlueLeft = 0;
		for (byte i = 0, count = (byte)totalMinions.Length; i < count; i++) {
			byte minionSide = (byte)totalMinions[i].minionSide;			
			// Each side's count is capped at maxMinions.
			if ( minionSide == 1 && minionsRedLeft < maxMinions) {
				minionsRedLeft++;
			} else if (minionSide == 2 && minionsBlueLeft < maxMinions) {
				minionsBlueLeft++;
			}
		}
        if (Melmera.DebugU.enabled)
            Debug.Log("TimerToSpawn: rr:" + minionsRedLeft + " br:" + minionsBlueLeft + " ts:" + totalSpawns);
		// A full set of minions on either side resets the ready counters and queues a new wave.
		if (minionsRedLeft >= totalSpawns || minionsBlueLeft >= totalSpawns) {
			canTimerSpawn = false;
			timerToSpawn = 0;
			totalRedReady = 0;
			totalBlueReady = 0;
			canSpawn = true;
		}
	}
}
