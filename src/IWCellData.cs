/*
 * What IWManager keeps for each grid cell: the cell, its optional sublevel and its asset records.
 */
using System.Collections.Generic;

public class IWCellData
{
	public IWCell cell;
	public IWSublevel sublevel;
	public List<IWAssetData> assets = new List<IWAssetData>();
}
