/*
 * Builds a lookup of grid cells when the scene wakes, then searches the grid breadth first to plan
 * routes from cell to cell, and tracks one active route as the player moves. Reach fills the
 * previous-cell and entry-side maps, Route walks them back into an ordered path, and the public
 * finders pick a target. PlayerCellChanged advances or replans the active route, moves the
 * direction arrows and raises the callbacks. SetWorldOrigin shifts every cell so the grid can be
 * recentred.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

// The map: a grid of cells keyed "x_y", and routes over it from cell to cell through matching exits.
public class IWManager : MonoBehaviour
{
	public class IWRouteStep
	{
		public IWCell cell;
		public IWDirection entry;
		public IWDirection exit;
	}

	public class IWRouteData
	{
		/// <summary>
		/// Key of the target cell, used to replan when the player leaves the path.
		/// </summary>
		public string key;
		public BetterList<IWRouteStep> path = new BetterList<IWRouteStep>();
		/// <summary>
		/// Index into path of the step that holds the player; SetRoute resets it to 0.
		/// </summary>
		public int pathidx;
		public IWDestination destination;
	}

	public static IWManager Instance;

	public float CellSize = 100f;
	public Transform SpawnPoint;
	public Dictionary<string, IWCellData> Cells = new Dictionary<string, IWCellData>();
	public SSTools.CallbackArg OnCellChanged;
	public SSTools.CallbackArg OnPathUpdated;
	public SSTools.CallbackArg OnNextTarget;
	public SSTools.CallbackArg OnTargetReached;

	bool _ready;
	int _originX;
	int _originY;
	IWRouteData _route;

	void Awake()
	{
		Instance = this;
		foreach (IWCell cell in GetComponentsInChildren<IWCell>())
		{
			IWCellData data = new IWCellData();
			data.cell = cell;
			// A sublevel is made only for a non-empty name; otherwise sublevel stays null.
			if (!string.IsNullOrEmpty(cell.Sublevel))
			{
				data.sublevel = new IWSublevel { Name = cell.Sublevel };
			}
			foreach (IWAsset asset in cell.GetComponentsInChildren<IWAsset>())
			{
				data.assets.Add(asset.Data);
			}
			// A later cell with the same X and Y replaces an earlier one.
			Cells[cell.GetKey()] = data;
		}
		_ready = true;
	}

	public bool IsReady()
	{
		return _ready;
	}

	public IWCell FindCell(Vector3 position)
	{
		foreach (IWCellData data in Cells.Values)
		{
			Vector3 d = position - data.cell.transform.position;
			// The test is inclusive on both axes, so a point on a shared edge goes to whichever
			// cell the dictionary lists first. Height is ignored.
			if (Mathf.Abs(d.x) <= CellSize / 2f && Mathf.Abs(d.z) <= CellSize / 2f)
			{
				return data.cell;
			}
		}
		return null;
	}

	// Places the spawn point on the cell's entry road from that side, or at the cell's centre.
	public void InitializeSpawn(string key, IWDirection dir)
	{
		IWCellData data;
		// An unknown key falls back to the cell that contains the world origin.
		IWCell cell = Cells.TryGetValue(key, out data) ? data.cell : FindCell(Vector3.zero);
		TrafficWaypoint[] entries = cell.Entries(dir);
		// Uses the first entry waypoint's position and facing; a closed side puts the spawn at the
		// cell centre instead.
		Transform at = entries.Length > 0 ? entries[0].Transf : cell.transform;
		SpawnPoint.position = at.position;
		SpawnPoint.rotation = at.rotation;
	}

	// Moves the cells so that cell (x, y) is at the origin, and returns how far they moved.
	public Vector3 SetWorldOrigin(int x, int y)
	{
		// Example with CellSize 100: moving the origin from (0, 0) to (2, 1) gives a shift of
		// (-200, 0, -100).
		Vector3 shift = new Vector3((_originX - x) * CellSize, 0f, (_originY - y) * CellSize);
		_originX = x;
		_originY = y;
		if (shift != Vector3.zero)
		{
			foreach (IWCellData data in Cells.Values)
			{
				data.cell.transform.position += shift;
			}
		}
		return shift;
	}

	// Breadth first from a cell: each reached cell with the cell it came from and the side it entered by.
	List<IWCell> Reach(IWCell from, Dictionary<IWCell, IWCell> previous, Dictionary<IWCell, IWDirection> entry)
	{
		List<IWCell> order = new List<IWCell> { from };
		// previous also serves as the visited set, so each cell is queued only once.
		previous[from] = null;
		entry[from] = IWDirection.IWNone;
		// order grows while it is read and so acts as the queue; cells come out in order of step
		// count.
		for (int i = 0; i < order.Count; i++)
		{
			IWCell cell = order[i];
			foreach (IWDirection dir in IWCell.Directions)
			{
				int x = cell.X + (dir == IWDirection.IWEast ? 1 : dir == IWDirection.IWWest ? -1 : 0);
				int y = cell.Y + (dir == IWDirection.IWNorth ? 1 : dir == IWDirection.IWSouth ? -1 : 0);
				IWCellData next;
				// A neighbour joins only when its key is in Cells and both this side and the
				// neighbour's facing side have entry waypoints.
				if (cell.IsExit(dir) && Cells.TryGetValue(x + "_" + y, out next) && !previous.ContainsKey(next.cell) && next.cell.IsExit(IWCell.Opposite(dir)))
				{
					previous[next.cell] = cell;
					entry[next.cell] = IWCell.Opposite(dir);
					order.Add(next.cell);
				}
			}
		}
		return order;
	}

	IWRouteData Route(IWCell target, Dictionary<IWCell, IWCell> previous, Dictionary<IWCell, IWDirection> entry)
	{
		List<IWRouteStep> steps = new List<IWRouteStep>();
		// Walks back to the start, whose previous is null; the target must be in previous.
		for (IWCell cell = target; cell != null; cell = previous[cell])
		{
			// Each step leaves by the side opposite the next step's entry. Example: with A at (0,
			// 0) and B to its east, B is entered by West, so A exits East. The last step exits
			// IWNone and the first enters IWNone.
			steps.Insert(0, new IWRouteStep { cell = cell, entry = entry[cell], exit = steps.Count > 0 ? IWCell.Opposite(steps[0].entry) : IWDirection.IWNone });
		}
		IWRouteData rd = new IWRouteData();
		rd.key = target.GetKey();
		foreach (IWRouteStep step in steps)
		{
			rd.path.Add(step);
		}
		return rd;
	}

	static IWDestination FindDestination(IWCell cell, IWDestinationType type)
	{
		// First destination of the type under the cell, or null.
		return Array.Find(cell.GetComponentsInChildren<IWDestination>(), d => d.Type == type);
	}

	// The count nearest cells holding a destination of that type whose asset data passes the filter; none without a cell.
	public IWRouteData[] FindDestinationRoute(IWCell cell, TrafficWaypoint waypoint, IWDestinationType type, int count, Predicate<object> filter = null)
	{
		List<IWRouteData> routes = new List<IWRouteData>();
		if (cell == null)
		{
			return routes.ToArray();
		}
		Dictionary<IWCell, IWCell> previous = new Dictionary<IWCell, IWCell>();
		Dictionary<IWCell, IWDirection> entry = new Dictionary<IWCell, IWDirection>();
		// Reach order is nearest first, so the first count matches are the nearest ones; the start
		// cell itself can match with a one-step path.
		foreach (IWCell c in Reach(cell, previous, entry))
		{
			IWDestination dest = FindDestination(c, type);
			// The filter gets each asset record of the cell, and one passing record is enough.
			if (routes.Count < count && dest != null && (filter == null || Cells[c.GetKey()].assets.Exists(a => filter(a))))
			{
				IWRouteData rd = Route(c, previous, entry);
				rd.destination = dest;
				routes.Add(rd);
			}
		}
		return routes.ToArray();
	}

	// Sets and returns the route to cell (x, y) entered by one of the entries sides; null when there is none.
	public IWRouteData SetRouteTarget(int x, int y, IWDirection entries, IWDestinationType type, IWCell fromCell)
	{
		IWCellData target;
		if (fromCell == null || !Cells.TryGetValue(x + "_" + y, out target))
		{
			return null;
		}
		Dictionary<IWCell, IWCell> previous = new Dictionary<IWCell, IWCell>();
		Dictionary<IWCell, IWDirection> entry = new Dictionary<IWCell, IWDirection>();
		Reach(fromCell, previous, entry);
		// The entry side must be in the entries mask. For example, North|East is 3 and West is 8,
		// so 3 & 8 is 0 and there is no route. The start cell skips this check.
		if (!previous.ContainsKey(target.cell) || (target.cell != fromCell && (entry[target.cell] & entries) == 0))
		{
			return null;
		}
		IWRouteData rd = Route(target.cell, previous, entry);
		// May be null when the cell has no destination of this type.
		rd.destination = FindDestination(target.cell, type);
		// Replaces any active route.
		SetRoute(rd);
		return rd;
	}

	public void SetRoute(IWRouteData rd)
	{
		rd.pathidx = 0;
		_route = rd;
	}

	public void HideDirectionArrows()
	{
		foreach (IWCellData data in Cells.Values)
		{
			data.cell.HideDirectionArrow();
		}
	}

	// Called by IWPlayer. On the route the next steps are counted; off it the route is found again.
	public void PlayerCellChanged(IWCell cell, TrafficWaypoint waypoint)
	{
		if (OnCellChanged != null)
		{
			// Raised on every change, even when no route is active.
			OnCellChanged(new object[] { cell, waypoint });
		}
		IWRouteData rd = _route;
		if (rd == null)
		{
			return;
		}
		int idx = -1;
		// Counting down and overwriting keeps the lowest matching index at or after pathidx.
		// Earlier steps are not searched, so going back counts as leaving the route.
		for (int i = rd.path.size - 1; i >= rd.pathidx; i--)
		{
			if (rd.path[i].cell == cell)
			{
				idx = i;
			}
		}
		if (idx < 0)
		{
			Dictionary<IWCell, IWCell> previous = new Dictionary<IWCell, IWCell>();
			Dictionary<IWCell, IWDirection> entry = new Dictionary<IWCell, IWDirection>();
			Reach(cell, previous, entry);
			IWCell target = Cells[rd.key].cell;
			// When the target can't be reached from here, the old route and its index stay as they
			// were.
			if (!previous.ContainsKey(target))
			{
				return;
			}
			IWDestination dest = rd.destination;
			rd = Route(target, previous, entry);
			rd.destination = dest;
			SetRoute(rd);
			// The new path starts at the player's cell.
			idx = 0;
		}
		rd.pathidx = idx;
		IWRouteStep step = rd.path[idx];
		cell.HideDirectionArrow();
		// On the last step the route is dropped and no arrow is shown.
		if (idx == rd.path.size - 1)
		{
			_route = null;
			if (OnTargetReached != null && rd.destination != null)
			{
				OnTargetReached(new object[] { rd.destination, rd, idx, rd.path.size });
			}
			return;
		}
		cell.ShowDirectionArrow(step.entry, step.exit);
		if (OnPathUpdated != null)
		{
			OnPathUpdated(rd);
		}
		// One step before the end; for example, idx 2 of a 4-step path.
		if (idx == rd.path.size - 2 && OnNextTarget != null && rd.destination != null)
		{
			OnNextTarget(new object[] { rd.destination, rd });
		}
	}
}
