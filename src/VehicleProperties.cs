/*
 * Loads a vehicle's active wheel, fuel, mileage and job count from PlayerPrefs in Awake, keeping
 * each field's current value when nothing is stored, and Save writes them back under the same
 * per-ID keys. GetWheel finds a wheel by ID, the active one by default, or null.
 */
using UnityEngine;

public class VehicleProperties : MonoBehaviour
{
	public int ID;
	public GameObject Prefab;
	public bool LightTruck;
	public WheelProperties[] Wheels;
	public int ActiveWheel;
	public float Fuel = 100f;
	public int Mileage;
	public int Jobs;

	// The vehicle's saved state, written by LocalPlayer.Save.
	void Awake()
	{
		ActiveWheel = PlayerPrefs.GetInt(Key("ActiveWheel"), ActiveWheel);
		Fuel = PlayerPrefs.GetFloat(Key("Fuel"), Fuel);
		Mileage = PlayerPrefs.GetInt(Key("Mileage"), Mileage);
		Jobs = PlayerPrefs.GetInt(Key("Jobs"), Jobs);
	}

	public void Save()
	{
		PlayerPrefs.SetInt(Key("ActiveWheel"), ActiveWheel);
		PlayerPrefs.SetFloat(Key("Fuel"), Fuel);
		PlayerPrefs.SetInt(Key("Mileage"), Mileage);
		PlayerPrefs.SetInt(Key("Jobs"), Jobs);
	}

	string Key(string name)
	{
		// ID 3 with "Fuel" gives "Vehicle3Fuel".
		return "Vehicle" + ID + name;
	}

	public WheelProperties GetWheel()
	{
		return GetWheel(ActiveWheel);
	}

	public WheelProperties GetWheel(int id)
	{
		foreach (WheelProperties w in Wheels)
		{
			if (w.ID == id)
			{
				return w;
			}
		}
		return null;
	}
}
