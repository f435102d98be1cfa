using System.Collections.Generic;
using UnityEngine;

// The job destinations: the cells and the company names, by index. A zero cell has no route.
public class DestinationManager : MonoBehaviour
{
	public static DestinationManager Instance;
	public static string[] Names = { "Passau: Epic Logistics", "Linz: Danube Freight", "Graz: Alpine Cargo", "Wels: City Parcels" };

	public List<Vector2> Cells = new List<Vector2> { Vector2.zero, new Vector2(2, 0), new Vector2(0, 2), new Vector2(2, 2) };
	public IWCargoCenter CargoCenter;

	void Awake()
	{
		Instance = this;
	}
}
