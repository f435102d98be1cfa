/*
 * Keeps the player's settings, funds, owned items, used destinations and stats for each vehicle,
 * as a singleton made on first use. The constructor reads each value from PlayerPrefs with a
 * default, and Save writes the same keys back, asks each vehicle in the given GameData to save,
 * then flushes. Lists are stored as comma-joined integers and stats as semicolon-joined records.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

// The player's saved state: read from PlayerPrefs when made, written back by Save.
public class LocalPlayer
{
	static LocalPlayer _instance;

	public int Funds;
	public int VehicleID;
	public InputMode InputMode;
	public GearboxType Gearbox;
	public CTSQuality GameQuality;
	public int DriveCam;
	public string Spawn;
	public string Token;
	public bool Traffic;
	public int AdValue;
	public int AdConf;
	public int FuelPrice;
	public bool CargoLight;
	public int Distance_Use;
	public float Fuel_Use;
	// Not saved: they hold for this run only.
	public bool RealGameplay;
	public bool LoadAdOnLevelLoad;
	/// <summary>
	/// Field initialisers run before the constructor body, so ActiveProfile exists when the
	/// constructor sets its ID.
	/// </summary>
	public PlayerProfile ActiveProfile = new PlayerProfile();

	List<int> _items;
	List<int> _used;

	/// <summary>
	/// Made on the first call, which reads PlayerPrefs; later calls return the same object.
	/// </summary>
	public static LocalPlayer Instance()
	{
		if (_instance == null)
		{
			_instance = new LocalPlayer();
		}
		return _instance;
	}

	public LocalPlayer()
	{
		// A missing key yields the default, so a first run starts with 1000 funds.
		Funds = PlayerPrefs.GetInt("Funds", 1000);
		VehicleID = PlayerPrefs.GetInt("VehicleID", 0);
		InputMode = (InputMode)PlayerPrefs.GetInt("InputMode", 0);
		Gearbox = (GearboxType)PlayerPrefs.GetInt("Gearbox", (int)GearboxType.eNone);
		GameQuality = (CTSQuality)PlayerPrefs.GetInt("GameQuality", 0);
		DriveCam = PlayerPrefs.GetInt("DriveCam", 0);
		Spawn = PlayerPrefs.GetString("Spawn", "");
		Token = PlayerPrefs.GetString("Token", "");
		Traffic = PlayerPrefs.GetInt("Traffic", 1) == 1;
		AdValue = PlayerPrefs.GetInt("AdValue", 100);
		AdConf = PlayerPrefs.GetInt("AdConf", 0);
		FuelPrice = PlayerPrefs.GetInt("FuelPrice", 2);
		CargoLight = PlayerPrefs.GetInt("CargoLight", 0) == 1;
		Distance_Use = PlayerPrefs.GetInt("Distance_Use", 0);
		Fuel_Use = PlayerPrefs.GetFloat("Fuel_Use", 0f);
		ActiveProfile.ID = PlayerPrefs.GetInt("ProfileID", 0);
		_items = ReadList("Items");
		_used = ReadList("UsedDestinations");
		// Stats are kept as "vehicle,distance,fuel,playtime" entries split by ';'.
		foreach (string entry in PlayerPrefs.GetString("Stats", "").Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
		{
			// Example: "2,1500,37.5,600" gives vehicle 2, distance 1500, fuel 37.5 and play time
			// 600. A malformed or short entry makes Parse or the index throw.
			string[] f = entry.Split(',');
			Stats s = ActiveProfile.AddStats();
			s.VehicleId = int.Parse(f[0]);
			s.Distance = int.Parse(f[1]);
			// The invariant culture keeps '.' as the decimal mark, which matches Save and does not
			// clash with the ',' separator.
			s.Fuel = float.Parse(f[2], CultureInfo.InvariantCulture);
			s.PlayTime = int.Parse(f[3]);
		}
	}

	public void Save(GameData data)
	{
		PlayerPrefs.SetInt("Funds", Funds);
		PlayerPrefs.SetInt("VehicleID", VehicleID);
		PlayerPrefs.SetInt("InputMode", (int)InputMode);
		PlayerPrefs.SetInt("Gearbox", (int)Gearbox);
		PlayerPrefs.SetInt("GameQuality", (int)GameQuality);
		PlayerPrefs.SetInt("DriveCam", DriveCam);
		PlayerPrefs.SetString("Spawn", Spawn);
		PlayerPrefs.SetString("Token", Token);
		PlayerPrefs.SetInt("Traffic", Traffic ? 1 : 0);
		PlayerPrefs.SetInt("AdValue", AdValue);
		PlayerPrefs.SetInt("AdConf", AdConf);
		PlayerPrefs.SetInt("FuelPrice", FuelPrice);
		PlayerPrefs.SetInt("CargoLight", CargoLight ? 1 : 0);
		PlayerPrefs.SetInt("Distance_Use", Distance_Use);
		PlayerPrefs.SetFloat("Fuel_Use", Fuel_Use);
		PlayerPrefs.SetInt("ProfileID", ActiveProfile.ID);
		// Written in the form ReadList reads back; for example, [3, 5] is stored as "3,5".
		PlayerPrefs.SetString("Items", string.Join(",", _items));
		PlayerPrefs.SetString("UsedDestinations", string.Join(",", _used));
		List<string> stats = new List<string>();
		foreach (Stats s in ActiveProfile.Stats)
		{
			stats.Add(string.Format(CultureInfo.InvariantCulture, "{0},{1},{2},{3}", s.VehicleId, s.Distance, s.Fuel, s.PlayTime));
		}
		PlayerPrefs.SetString("Stats", string.Join(";", stats));
		// With null data the vehicles are not saved.
		if (data != null)
		{
			foreach (VehicleProperties v in data.Vehicles)
			{
				v.Save();
			}
		}
		// Flushes all the keys set above to storage.
		PlayerPrefs.Save();
	}

	static List<int> ReadList(string key)
	{
		List<int> list = new List<int>();
		// Empty entries are dropped, so "" or a trailing comma yields no numbers; an entry that is
		// not a number throws.
		foreach (string s in PlayerPrefs.GetString(key, "").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
		{
			list.Add(int.Parse(s));
		}
		return list;
	}

	public bool IsItem(int id)
	{
		return _items.Contains(id);
	}

	public void AddItem(int id)
	{
		// Keeps ids unique, so RemoveItem's single removal clears an id fully.
		if (!_items.Contains(id))
		{
			_items.Add(id);
		}
	}

	public void RemoveItem(int id)
	{
		_items.Remove(id);
	}

	public List<int> UsedDestinations
	{
		get { return _used; }
		// Replaces the list that Save will write.
		set { _used = value; }
	}

	public void SaveJobs(int id, int cargoId, string pickup, string destination, int lightTruck, int cargoType)
	{
		// Example: 4, 7, "3_2", "5_1", 0, 2 is stored as "4|7|3_2|5_1|0|2".
		PlayerPrefs.SetString("Job", string.Join("|", id, cargoId, pickup, destination, lightTruck, cargoType));
	}
}
