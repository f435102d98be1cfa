using UnityEngine;

// The LevelLoader scene's script: loads the scene CTSGlobals.NextLevelName names, after one
// interstitial when the player has quit to the menu.
public class LevelLoader : MonoBehaviour
{
	void Start()
	{
		LocalPlayer local = LocalPlayer.Instance();
		if (local.LoadAdOnLevelLoad)
		{
			local.LoadAdOnLevelLoad = false;
			CytarenSdk.Instance.ShowInterstitial();
		}
		Application.LoadLevel(CTSGlobals.NextLevelName);
	}
}
