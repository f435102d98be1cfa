/*
 * Dialog that lists a job's destinations as clickable grid items. A click stores the chosen cell
 * key and company on the job and hands the job to CTSGameManager.
 */
using UnityEngine;

public class JobDest : GameDialog
{
	public UIGrid Grid;
	public GameObject ItemPrefab;

	public void Initialize(Job job, IWCargoCenter cargoCenter, CargoBase cargo)
	{
		gameObject.SetActive(true);
		foreach (Transform child in Grid.GetChildList())
		{
			// Removed now rather than at the end of the frame, so Reposition lays out only the new
			// items.
			DestroyImmediate(child.gameObject);
		}
		BetterList<JobDestination> list = job.GetDestination();
		for (int i = 0; i < list.size; i++)
		{
			JobDestination jd = list[i];
			GameObject item = Instantiate(ItemPrefab) as GameObject;
			item.name = "Dest" + i;
			item.transform.SetParent(Grid.transform);
			// Simpledistance counts 6 km per unit, so 5 shows as 30 km.
			item.GetComponentInChildren<UILabel>().text = jd.Name + " - " + (jd.Simpledistance * 6) + " km";
			UIEventListener.Get(item).onClick = delegate(GameObject go)
			{
				gameObject.SetActive(false);
				Vector2 cell = DestinationManager.Instance.Cells[jd.Idx];
				// Index into the DestinationManager cells; for example, cell (4, 7) becomes "4_7".
				job.Destination = (int)cell.x + "_" + (int)cell.y;
				job.DestinationCompany = jd.Name;
				CTSGameManager.instance.OnTakeJobDestination(job, jd, cargoCenter, cargo);
			};
		}
		Grid.Reposition();
	}

	// "Linz: Danube Freight" has the logo "logo_danube_freight".
	public string FindSpriteName(string address)
	{
		// Without a colon, IndexOf gives -1, so the whole string is used.
		string company = address.Substring(address.IndexOf(':') + 1).Trim();
		return "logo_" + company.ToLowerInvariant().Replace(' ', '_');
	}
}
