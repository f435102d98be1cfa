using UnityEngine;

// A cell with an asset beside its road: its arrows tell whether to turn right or left into the asset
// and out of it.
public class IWTurnCell : IWCell
{
	public GameObject EnterTurnRight;
	public GameObject EnterTurnLeft;
	public GameObject ExitTurnRight;
	public GameObject ExitTurnLeft;
	public IWDirection AssetSide = IWDirection.IWNorth;

	static IWDirection RightOf(IWDirection heading)
	{
		return heading == IWDirection.IWWest ? IWDirection.IWNorth : (IWDirection)((int)heading << 1);
	}

	public void ResetDirectionArrows()
	{
		EnterTurnLeft.SetActive(false);
		EnterTurnRight.SetActive(false);
		ExitTurnLeft.SetActive(false);
		ExitTurnRight.SetActive(false);
	}

	public override void HideDirectionArrow()
	{
		base.HideDirectionArrow();
		ResetDirectionArrows();
	}

	// Entered from 'dir', the truck heads the other way; the turn is right when the asset is on its right.
	protected void ShowEntry(IWDirection dir)
	{
		(RightOf(Opposite(dir)) == AssetSide ? EnterTurnRight : EnterTurnLeft).SetActive(true);
	}

	// Leaving the asset the truck faces away from it, then turns toward 'dir'.
	protected void ShowExit(IWDirection dir)
	{
		(RightOf(Opposite(AssetSide)) == dir ? ExitTurnRight : ExitTurnLeft).SetActive(true);
	}
}
