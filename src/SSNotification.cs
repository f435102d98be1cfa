/*
 * Shows one line of text on a label and hides it Duration seconds of real time later; each Add
 * replaces the text and restarts the timer.
 */
using UnityEngine;

public class SSNotification : MonoBehaviour
{
	public UILabel Label;
	public float Duration = 2f;

	float _hideAt;

	public void Add(string text, bool important)
	{
		Label.text = text;
		Label.gameObject.SetActive(true);
		_hideAt = Time.realtimeSinceStartup + Duration;
	}

	void Update()
	{
		if (Label.gameObject.activeSelf && Time.realtimeSinceStartup >= _hideAt)
		{
			Label.gameObject.SetActive(false);
		}
	}
}
