using System.Collections.Generic;
using UnityEngine;

// The job destinations: the cells and the company names, by index. A zero cell has no route.
public class Sheet_913_manager : MonoBehaviour
{
	public static Sheet_913_manager _instance;
	public static string[] gameDes3 = { "Passau: Epic Logistics", "Linz: Danube Freight", "Graz: Alpine Cargo", "Wels: City Parcels" };

	public List<Vector2> gameDes = new List<Vector2> { Vector2.zero, new Vector2(2, 0), new Vector2(0, 2), new Vector2(2, 2) };
	public IWCargoCenter cen;

	void Awake()
	{
		_instance = this;
	}
}
