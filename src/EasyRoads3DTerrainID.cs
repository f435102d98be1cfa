/*
 * Component whose only content is a public terrainid string field.
 */
using UnityEngine;

public class EasyRoads3DTerrainID : MonoBehaviour 
{
	public string terrainid;
}
