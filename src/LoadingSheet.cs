using UnityEngine;

// The menu's loading sheet: once it has faded in, the LevelLoader scene loads CTSGlobals.NextLevelName.
public class LoadingSheet : MenuSheet
{
	public override void OnFadeInCompleted()
	{
		base.OnFadeInCompleted();
		Application.LoadLevel("LevelLoader");
	}
}
