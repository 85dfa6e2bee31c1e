using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The rank waypoints of a level, in race order; each one's forward axis points along the track.
/// </summary>
public class RankWaypointsContainer : MonoBehaviour
{
    public List<Transform> waypoints = new List<Transform>();
}
