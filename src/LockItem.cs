/*
 * Marks a level button locked or open by showing or hiding its Lock child and disabling or
 * enabling its BoxCollider to match.
 */
using UnityEngine;

public class LockItem : MonoBehaviour 
{
	public bool isLocked;
	
	// Use this for initialization
	void Start () 
	{
	}
	public void SetLockItemInfo(bool isLock)
	{
		if(isLock)
		{
			GetComponent<BoxCollider>().enabled=false;
			transform.Find("Lock").gameObject.SetActive(true);
		}
		else
		{
			transform.Find("Lock").gameObject.SetActive(false);
			GetComponent<BoxCollider>().enabled=true;
		}
	}
	void Update () 
	{
	}
}
