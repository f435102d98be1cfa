/// <summary>
/// Turn cell whose cargo-named methods pass the side straight to ShowEntry and ShowExit.
/// </summary>
public class IWCargoCell : IWTurnCell
{
	public void ShowCargoEntryDirection(IWDirection dir)
	{
		ShowEntry(dir);
	}

	public void ShowCargoExitDirection(IWDirection dir)
	{
		ShowExit(dir);
	}
}
