using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Waypoints Container")]
public class RCC_AIWaypointsContainer : MonoBehaviour
{

    /// <summary>
    /// Destination used in ChasePlayer mode.
    /// </summary>
    public Transform target;
    /// <summary>
    /// Route order; after the last waypoint, index 0 comes next.
    /// </summary>
    public List<Transform> waypoints = new List<Transform>();

}
