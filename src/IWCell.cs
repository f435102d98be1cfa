/*
 * Holds a grid cell's coordinates and its traffic waypoints for each side, tells which sides lead
 * out, finds the nearest entry, and switches its route arrow and NPC group on and off. IWManager
 * links neighbouring cells through IsExit and Opposite, and uses the arrow methods while a route
 * is followed.
 */
using System;
using UnityEngine;

// A square of the map. A side with entry waypoints has a road that leads out of it.
public class IWCell : MonoBehaviour
{
	public int X;
	public int Y;
	public string Sublevel;
	/// <summary>
	/// Empty by default, so a side with no waypoints set is a closed side rather than null.
	/// </summary>
	public TrafficWaypoint[] TrafficNorthEntries = new TrafficWaypoint[0];
	public TrafficWaypoint[] TrafficSouthEntries = new TrafficWaypoint[0];
	public TrafficWaypoint[] TrafficEastEntries = new TrafficWaypoint[0];
	public TrafficWaypoint[] TrafficWestEntries = new TrafficWaypoint[0];
	public TrafficWaypoint[] TrafficNorthExits = new TrafficWaypoint[0];
	public TrafficWaypoint[] TrafficSouthExits = new TrafficWaypoint[0];
	public TrafficWaypoint[] TrafficEastExits = new TrafficWaypoint[0];
	public TrafficWaypoint[] TrafficWestExits = new TrafficWaypoint[0];
	public GameObject Arrow;
	public GameObject NPCs;

	/// <summary>
	/// Clockwise from north; ShowDirectionArrow turns an index in this array into a yaw of index
	/// times 90 degrees.
	/// </summary>
	public static readonly IWDirection[] Directions = { IWDirection.IWNorth, IWDirection.IWEast, IWDirection.IWSouth, IWDirection.IWWest };

	public static IWDirection Opposite(IWDirection dir)
	{
		// Shifts the single bit two places: North 1 becomes South 4 and East 2 becomes West 8,
		// while South and West shift back down. IWNone stays 0.
		return (int)dir <= (int)IWDirection.IWEast ? (IWDirection)((int)dir << 2) : (IWDirection)((int)dir >> 2);
	}

	public string GetKey()
	{
		// Same "x_y" form IWManager uses as its Cells key; for example, X 3 and Y -2 give "3_-2".
		return X + "_" + Y;
	}

	public TrafficWaypoint[] Entries(IWDirection dir)
	{
		switch (dir)
		{
		case IWDirection.IWNorth: return TrafficNorthEntries;
		case IWDirection.IWSouth: return TrafficSouthEntries;
		case IWDirection.IWEast: return TrafficEastEntries;
		case IWDirection.IWWest: return TrafficWestEntries;
		}
		// IWNone or a combined mask matches no case and gets an empty array.
		return new TrafficWaypoint[0];
	}

	/// <summary>
	/// Only called here with the four single sides in Directions.
	/// </summary>
	TrafficWaypoint[] Exits(IWDirection dir)
	{
		switch (dir)
		{
		case IWDirection.IWNorth: return TrafficNorthExits;
		case IWDirection.IWSouth: return TrafficSouthExits;
		case IWDirection.IWEast: return TrafficEastExits;
		}
		return TrafficWestExits;
	}

	public bool IsExit(IWDirection dir)
	{
		return Entries(dir).Length > 0;
	}

	public bool IsNorthEntry(TrafficWaypoint waypoint) { return Array.IndexOf(TrafficNorthEntries, waypoint) >= 0; }
	public bool IsSouthEntry(TrafficWaypoint waypoint) { return Array.IndexOf(TrafficSouthEntries, waypoint) >= 0; }
	public bool IsEastEntry(TrafficWaypoint waypoint) { return Array.IndexOf(TrafficEastEntries, waypoint) >= 0; }
	public bool IsWestEntry(TrafficWaypoint waypoint) { return Array.IndexOf(TrafficWestEntries, waypoint) >= 0; }

	public void GetAllTrafficEntries(BetterList<IWRoadData> entries, BetterList<IWRoadData> exits)
	{
		foreach (IWDirection dir in Directions)
		{
			foreach (TrafficWaypoint w in Entries(dir))
			{
				entries.Add(new IWRoadData { direction = dir, waypoint = w });
			}
			foreach (TrafficWaypoint w in Exits(dir))
			{
				exits.Add(new IWRoadData { direction = dir, waypoint = w });
			}
		}
	}

	public TrafficWaypoint NearestEntry(Vector3 position)
	{
		TrafficWaypoint nearest = null;
		foreach (IWDirection dir in Directions)
		{
			foreach (TrafficWaypoint w in Entries(dir))
			{
				// Compares straight-line distances, and on a tie the earlier waypoint stays. With
				// no entries on any side the result is null.
				if (nearest == null || Vector3.Distance(w.Transf.position, position) < Vector3.Distance(nearest.Transf.position, position))
				{
					nearest = w;
				}
			}
		}
		return nearest;
	}

	public virtual void HideDirectionArrow()
	{
		Arrow.SetActive(false);
	}

	// The arrow points to the side the route leaves by.
	public void ShowDirectionArrow(IWDirection entry, IWDirection exit)
	{
		Arrow.SetActive(true);
		// For example, West is index 3, which gives 270 degrees about the vertical axis.
		Arrow.transform.rotation = Quaternion.Euler(0f, Array.IndexOf(Directions, exit) * 90f, 0f);
	}

	public void SuspendNPCs()
	{
		NPCs.SetActive(false);
	}

	public void ResumeNPCs()
	{
		NPCs.SetActive(true);
	}
}
