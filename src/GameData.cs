/*
 * Holds the vehicle list; GetVehicle returns the first one with that ID, or null.
 */
using UnityEngine;

public class GameData : MonoBehaviour
{
	public VehicleProperties[] Vehicles;

	public VehicleProperties GetVehicle(int id)
	{
		foreach (VehicleProperties v in Vehicles)
		{
			if (v.ID == id)
			{
				return v;
			}
		}
		return null;
	}
}
