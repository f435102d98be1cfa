/*
 * While the static ShowStats is set, counts frames and writes the rate to a shared label about
 * once a second of real time.
 */
using UnityEngine;

public class PerfStats : MonoBehaviour
{
	public static bool ShowStats;
	public static UILabel StatsLabel;

	public UILabel Label;

	int _frames;
	float _since;

	void Awake()
	{
		StatsLabel = Label;
	}

	void Update()
	{
		if (!ShowStats)
		{
			return;
		}
		_frames++;
		float elapsed = Time.realtimeSinceStartup - _since;
		if (elapsed >= 1f)
		{
			// Example: 58 frames over 1.02 s gives 57 FPS.
			StatsLabel.text = Mathf.RoundToInt(_frames / elapsed) + " FPS";
			_frames = 0;
			_since = Time.realtimeSinceStartup;
		}
	}
}
