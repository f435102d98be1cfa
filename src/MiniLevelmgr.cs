/*
 * Holds an inspector-assigned list of MiniLevelData components and has no behaviour.
 */
using UnityEngine;
using System.Collections.Generic;
public class MiniLevelmgr : MonoBehaviour
{
    public List<MiniLevelData> list_allLevels;
	void Start ()
    {
        
	}
	void Update ()
    {
	
	}
}
