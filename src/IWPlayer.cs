using UnityEngine;

// On the player's vehicle: finds the cell it is in and tells IWManager when that changes.
public class IWPlayer : MonoBehaviour
{
	public static IWPlayer Instance;

	public IWCell Cell;
	public TrafficWaypoint Waypoint;

	void Awake()
	{
		Instance = this;
	}

	void Update()
	{
		IWManager iw = IWManager.Instance;
		IWCell cell = iw != null ? iw.FindCell(transform.position) : null;
		if (cell != null && cell != Cell)
		{
			Cell = cell;
			Waypoint = cell.NearestEntry(transform.position);
			iw.PlayerCellChanged(cell, Waypoint);
		}
	}
}
