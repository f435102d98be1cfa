/// <summary>
/// Record of one selectable drop-off: its index, short distance and display name.
/// </summary>
public class JobDestination
{
	public int Idx;
	public int Simpledistance;
	public string Name;

	public JobDestination(int idx, int simpleDistance, int distance, string name)
	{
		Idx = idx;
		Simpledistance = simpleDistance;
		Name = name;
	}
}
