/*
 * Keeps one menu sheet active at a time. Activating a sheet deactivates the current one first,
 * then shows the new one at once or after a delay in seconds. StartSheet, if set, is shown on
 * Start.
 */
using System.Collections;
using UnityEngine;

public class MenuManager : MonoBehaviour
{
	public MenuSheet StartSheet;
	public SSNotification Notification;

	MenuSheet _current;

	void Start()
	{
		if (StartSheet != null)
		{
			ActivateSheet(StartSheet, false, 0f);
		}
	}

	public void ActivateSheet(MenuSheet sheet, bool remember, float delay)
	{
		if (_current != null)
		{
			_current.DeactivateSheet();
		}
		// Set at once, even when the sheet appears later.
		_current = sheet;
		if (delay > 0f)
		{
			StartCoroutine(ActivateLater(sheet, delay));
		}
		else
		{
			sheet.ActivateSheet();
		}
	}

	IEnumerator ActivateLater(MenuSheet sheet, float delay)
	{
		yield return new WaitForSeconds(delay);
		sheet.ActivateSheet();
	}
}
