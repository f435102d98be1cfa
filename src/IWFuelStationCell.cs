/// <summary>
/// Turn cell whose fuel-named methods pass the side straight to ShowEntry and ShowExit.
/// </summary>
public class IWFuelStationCell : IWTurnCell
{
	public void ShowFuelEntryDirection(IWDirection dir)
	{
		ShowEntry(dir);
	}

	public void ShowFuelExitDirection(IWDirection dir)
	{
		ShowExit(dir);
	}
}
