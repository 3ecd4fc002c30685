/*
 * Builds the two lane orders from children named waypoint0 upward: red runs in name order and blue
 * in reverse, and each waypoint is told its place in both orders.
 */
using UnityEngine;

/// <summary> Sets way points the minions and hereos should go through.</summary>
public class NetLaneWaypointController : MonoBehaviour
{
    public GameObject[] blueWaypoints;
    public GameObject[] redWaypoints;

    void Awake()
    {
        NetLaneWaypoint[] tempBlueWaypoints = GetComponentsInChildren<NetLaneWaypoint>();
        blueWaypoints = new GameObject[tempBlueWaypoints.Length];
        redWaypoints = new GameObject[tempBlueWaypoints.Length];

        for (int i = 0; i < tempBlueWaypoints.Length; i++)
        {
            string wayPointName = "waypoint" + i.ToString();

            redWaypoints[i] = transform.Find(wayPointName).gameObject;
            // With four waypoints, waypoint0 is red index 0 and blue index 3, and waypoint3 is red
            // 3 and blue 0. Every name from waypoint0 to one less than the NetLaneWaypoint count
            // must exist as a direct child.
            blueWaypoints[tempBlueWaypoints.Length - 1 - i] = transform.Find(wayPointName).gameObject;

            NetLaneWaypoint temp = transform.Find(wayPointName).gameObject.GetComponent<NetLaneWaypoint>();
            temp.indexRed = i;
            temp.indexBlue = tempBlueWaypoints.Length - 1 - i;
        }
    }    
}
