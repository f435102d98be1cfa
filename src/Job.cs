/// <summary>
/// A cargo job with ids, names and an "x_y" destination key, plus a growing list of JobDestinations
/// that JobDest offers the player to choose from.
/// </summary>
public class Job
{
	public int ID;
	public int CargoID;
	public string Name;
	public string Pickup;
	public string Destination;
	public string DestinationCompany;
	public int LightTruck;
	public int CargoType;

	BetterList<JobDestination> _destinations = new BetterList<JobDestination>();

	public Job(int id, int cargoId, string name, int reward, int lightTruck, int cargoType, int rewardId)
	{
		ID = id;
		CargoID = cargoId;
		Name = name;
		LightTruck = lightTruck;
		CargoType = cargoType;
	}

	public void AddDestination(JobDestination destination)
	{
		_destinations.Add(destination);
	}

	public void ClearDestinations()
	{
		// Makes a new list, so a list returned earlier by GetDestination keeps its old entries.
		_destinations = new BetterList<JobDestination>();
	}

	public BetterList<JobDestination> GetDestination()
	{
		return _destinations;
	}
}
