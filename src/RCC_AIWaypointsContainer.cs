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
    /// Route order; forward, index 0 comes after the last waypoint; backward, the last comes after index 0.
    /// </summary>
    public List<Transform> waypoints = new List<Transform>();

}
