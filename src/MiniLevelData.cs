/*
 * Inspector-assigned start, end and obstacle objects for one mini level; it has no behaviour.
 */
using UnityEngine;
using System.Collections.Generic;
public class MiniLevelData : MonoBehaviour 
{
    public GameObject start;
    public GameObject end;
    
    public List<GameObject> list_obstacles;
    void Start () 
    {
	}
	void Update ()
    {
	}
}
