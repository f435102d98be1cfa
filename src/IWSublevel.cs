/// <summary>
/// Names a cell's sublevel; IWManager makes one only when the name is not empty.
/// </summary>
public class IWSublevel
{
	public string Name;
}
