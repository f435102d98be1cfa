/// <summary>
/// Numbers LocalPlayer saves in the Stats string: vehicle id, distance, fuel and play time.
/// </summary>
public class Stats
{
	public int VehicleId;
	public int Distance;
	public float Fuel;
	public int PlayTime;
}
