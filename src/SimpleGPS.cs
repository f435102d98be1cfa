/*
 * Navigation dialog that lists up to Routes.Length found routes as buttons, plus fuel and job
 * shortcuts that call CTSGameManager. Show fills each slot from the parallel routes, addresses and
 * logos arrays and hides the slots past the end.
 */
using UnityEngine;

public class SimpleGPS : GameDialog
{
	public UIButton[] Routes;
	public UIButton Fuel;
	public UIButton JobButton;
	public UIButton Close;

	void Awake()
	{
		// CTSGameManager.instance must exist when this Awake runs.
		Wire(Fuel, CTSGameManager.instance.OnNavigateToFuel);
		Wire(JobButton, CTSGameManager.instance.OnNavigateToJob);
		Wire(Close, delegate() { });
	}

	public void Show(Job job, IWManager.IWRouteData[] routes, string[] addresses, string[] logos)
	{
		gameObject.SetActive(true);
		for (int i = 0; i < Routes.Length; i++)
		{
			bool shown = routes != null && i < routes.Length;
			Routes[i].gameObject.SetActive(shown);
			if (shown)
			{
				IWManager.IWRouteData rd = routes[i];
				// Counts the cells after the first at 6 km each, so a 4-step path reads 18 km.
				Routes[i].GetComponentInChildren<UILabel>().text = addresses[i] + " - " + ((rd.path.size - 1) * 6) + " km";
				Routes[i].GetComponentInChildren<UISprite>().spriteName = logos[i];
				// Cleared first so that a repeated Show does not stack handlers.
				Routes[i].onClick.Clear();
				// rd is declared inside the loop, so each button keeps its own route.
				Wire(Routes[i], delegate() { CTSGameManager.instance.OnNavigateToPU(rd); });
			}
		}
		JobButton.gameObject.SetActive(job != null);
	}
}
