// Stand-in for vp_Timer, the timer utility: In(delay, callback) calls back once after delay seconds of
// game time. Written from the game's calls.
using UnityEngine;

public class vp_Timer : MonoBehaviour
{
	public delegate void Callback();
	float _due;
	Callback _callback;

	public static vp_Timer In(float delay, Callback callback)
	{
		GameObject go = new GameObject("vp_Timer");
		go.hideFlags = HideFlags.HideAndDontSave;
		vp_Timer timer = go.AddComponent<vp_Timer>();
		timer._due = Time.time + delay;
		timer._callback = callback;
		return timer;
	}

	void Update()
	{
		if (Time.time < _due) return;
		Destroy(gameObject);
		_callback();
	}
}
