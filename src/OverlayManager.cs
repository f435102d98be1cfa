/*
 * Moves a full-screen black widget's alpha towards 0 or 1, one fade at a time, and calls back when
 * the target is reached. DoCycle chains a fade out, the middle callback and a fade in.
 */
using UnityEngine;

// Fades a black widget over the screen, in real time so a paused game still fades.
public class OverlayManager : MonoBehaviour
{
	public static OverlayManager Instance;

	public UIWidget Black;
	public float FadeTime = 0.5f;

	float _alpha;
	float _target;
	bool _playing;
	SSTools.Callback _done;

	void Awake()
	{
		Instance = this;
	}

	public void SetBlack()
	{
		SetAlpha(1f);
	}

	public void DoFadeIn(SSTools.Callback callback)
	{
		Fade(0f, callback);
	}

	public void DoFadeOut(SSTools.Callback callback)
	{
		Fade(1f, callback);
	}

	// To black, then middle, then back, then end.
	public void DoCycle(SSTools.Callback middle, SSTools.Callback end)
	{
		DoFadeOut(delegate()
		{
			if (middle != null)
			{
				middle();
			}
			DoFadeIn(end);
		});
	}

	public bool IsPlaying()
	{
		return _playing;
	}

	void Fade(float target, SSTools.Callback callback)
	{
		_target = target;
		_done = callback;
		// A new fade replaces the target and any pending callback of the previous one.
		_playing = true;
	}

	void Update()
	{
		if (!_playing)
		{
			return;
		}
		// Moves 1/FadeTime per second, so with 0.5 a full fade takes half a second.
		SetAlpha(Mathf.MoveTowards(_alpha, _target, Time.unscaledDeltaTime / FadeTime));
		if (_alpha == _target)
		{
			_playing = false;
			SSTools.Callback done = _done;
			// Cleared before the call so the callback can start another fade, as DoCycle does.
			_done = null;
			if (done != null)
			{
				done();
			}
		}
	}

	void SetAlpha(float alpha)
	{
		_alpha = alpha;
		Color c = Black.color;
		c.a = alpha;
		Black.color = c;
		// Hidden at zero alpha so it draws nothing.
		Black.gameObject.SetActive(alpha > 0f);
	}
}
