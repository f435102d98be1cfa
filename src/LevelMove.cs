/*
 * Pages a level scroll view sideways in 1130-unit steps from left and right button handlers, each
 * gated by a check on the current x position.
 */
using UnityEngine;

public class LevelMove : MonoBehaviour 
{
	public UIButton LeftBtn;
	public UIButton RightBtn;
	public GameObject scrollView;
	
	Vector3 SVPos;
	private float last_time;
	// Use this for initialization
	void Start ()
	{
		SVPos = scrollView.transform.localPosition;
		last_time = Time.time;
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	
	// ui event arg
	public void OnLeftButtonClick()
	{
		Vector3 curPos = scrollView.transform.localPosition;
		// Left steps only while x is below -453.
		if(curPos.x<-453)
		{
		    scrollView.transform.localPosition = new Vector3 (curPos.x+1130,curPos.y,curPos.z);
		}
	}
	public void OnRightButtonClick()
	{
		Vector3 curPos = scrollView.transform.localPosition;
		
		// Right steps only while x is above -2713.
		if(curPos.x>-2713)
		{
		scrollView.transform.localPosition = new Vector3 (curPos.x-1130,curPos.y,curPos.z);
		}
	}
	
	
	
}
