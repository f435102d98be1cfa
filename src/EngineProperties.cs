/*
 * Holds one engine's shop data and driving tuning; ownership is read from and written to the local
 * player's item list by ID, fetching that player lazily.
 */
using UnityEngine;

public class EngineProperties : MonoBehaviour
{
	public string Name;
	public string IAPId;
	public int Price;
	public int UnlockValue;

	public int ID = -1;
	
	private LocalPlayer _local;
	
	public bool Owned 
	{
		get  { 
			if (_local == null)
				_local = LocalPlayer.Instance();
			// ID 0 counts as owned without a lookup.
			return (ID == 0) || _local.IsItem(ID);
		}
		set 
		{ 
			if (_local == null)
				_local = LocalPlayer.Instance();
			// Writes are ignored for ID 0 and for negative IDs such as the default -1.
			if (ID > 0)
			{
				if (value)
					_local.AddItem(ID);
				else
					_local.RemoveItem(ID);
			}
		}
	}
	
	public TorqueCurveData[] TorqueCurve;
	
	// Gearbox
	public float[] Gears;
	public float FinalDrive;
	public float ShiftTime = .5f;

	public float FuelConsumption;	
	public float Tank;
}
