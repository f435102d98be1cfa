/*
 * Single modal message box. AddMessage fills the title, text and button label and keeps one
 * callback, which runs after the button closes the box. A second message before closing replaces
 * the first and its callback.
 */
using UnityEngine;

public class MessageManager : MonoBehaviour
{
	public static MessageManager Instance;

	public GameObject Box;
	public UILabel Title;
	public UILabel Text;
	public UIButton Button;

	SSTools.Callback _callback;

	void Awake()
	{
		Instance = this;
		Button.onClick.Add(new EventDelegate(OnButton));
	}

	public void AddMessage(string text, string title, SSTools.Callback callback)
	{
		AddMessage(text, title, callback, "OK");
	}

	public void AddMessage(string text, string title, SSTools.Callback callback, string button)
	{
		Box.SetActive(true);
		Text.text = text;
		Title.text = title;
		Button.GetComponentInChildren<UILabel>().text = button;
		_callback = callback;
	}

	void OnButton()
	{
		// Hidden before the callback runs, so the callback can open another message.
		Box.SetActive(false);
		if (_callback != null)
		{
			_callback();
		}
	}
}
