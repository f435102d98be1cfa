/*
 * Marks a traffic waypoint; Transf returns its own transform for the route and spawn code.
 */
using UnityEngine;

public class TrafficWaypoint : MonoBehaviour
{
	public Transform Transf { get { return transform; } }
}
