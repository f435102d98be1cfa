using UnityEngine;

// On the player's vehicle: finds the cell it is in and tells IWManager when that changes.
public class IWPlayer : MonoBehaviour
{
	public static IWPlayer Instance;

	public IWCell Cell;
	public TrafficWaypoint Waypoint;

	Vector3 _last;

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
			// The road it came in by is the entry nearest to where it was in the cell before.
			Waypoint = cell.NearestEntry(Cell != null ? _last : transform.position);
			Cell = cell;
			iw.PlayerCellChanged(cell, Waypoint);
		}
		_last = transform.position;
	}
}
