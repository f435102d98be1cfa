using UnityEngine;

// Base of the in-game dialogs: a wired button closes the dialog, then runs its callback.
public class GameDialog : MonoBehaviour
{
	protected void Wire(UIButton button, EventDelegate.Callback callback)
	{
		button.onClick.Add(new EventDelegate(delegate()
		{
			gameObject.SetActive(false);
			callback();
		}));
	}
}
