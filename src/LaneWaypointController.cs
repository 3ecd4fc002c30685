/// <summary>
/// Builds both lane orderings from the child waypoints in Awake, so LaneWaypoint.Start can read
/// them. Children must be named waypoint0 up to waypointN-1.
/// </summary>
public class LaneWaypointController : UnityEngine.MonoBehaviour
{
    public UnityEngine.GameObject[] blueWaypoints;
    public UnityEngine.GameObject[] redWaypoints;

    void Awake()
    {
        LaneWaypoint[] waypoints = this.GetComponentsInChildren<LaneWaypoint>();

        blueWaypoints = new UnityEngine.GameObject[waypoints.Length];
        redWaypoints = new UnityEngine.GameObject[waypoints.Length];

        for (int i = 0; i < waypoints.Length; i++)
        {
            var waypointname = "waypoint" + i.ToString();

            redWaypoints[i] = this.transform.Find(waypointname).gameObject;
            // Red keeps the child order and blue reverses it. For example, with N = 5, waypoint1
            // gets red index 1 and blue index 3.
            blueWaypoints[waypoints.Length - 1 - i] = this.transform.Find(waypointname).gameObject;
            LaneWaypoint wayp = this.transform.Find(waypointname).gameObject.GetComponent<LaneWaypoint>();

            wayp.indexRed = i;
            wayp.indexBlue = waypoints.Length - 1 - i;
        }

    }

}
