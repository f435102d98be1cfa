/*
 * Quits the application once this menu sheet has finished fading in.
 */
using UnityEngine;

public class ExitGameSheet : MenuSheet
{	
	public TweenVolume MenuVolume;
	
	public override void OnFadeInCompleted ()
	{
		base.OnFadeInCompleted ();
		Application.Quit ();
	}
	
	public override void OnFadeInStarted ()
	{
		base.OnFadeInStarted ();
		// Reverse playback begins at 'to', so the fade starts from the current volume.
		MenuVolume.to = MenuVolume.audioSource.volume;
		MenuVolume.duration = 1;
		MenuVolume.PlayReverse ();
	}
}
