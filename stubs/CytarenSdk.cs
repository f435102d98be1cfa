// Stand-in for the Cytaren ad SDK: no ads are served. An interstitial is only logged, and a video is
// logged and counted as watched.
using UnityEngine;

public class CytarenSdk
{
	public static readonly CytarenSdk Instance = new CytarenSdk();

	public void ShowInterstitial()
	{
		Debug.Log("Ad: interstitial");
	}

	public static void PlayVideo(System.Action watched)
	{
		Debug.Log("Ad: video");
		watched();
	}
}
