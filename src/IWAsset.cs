/*
 * Component that gives a map object an IWAssetData record; IWManager collects these records for
 * each cell.
 */
using UnityEngine;

public class IWAsset : MonoBehaviour
{
	public IWAssetData Data;
}
