/*
 * Each frame, unless WelcomeSheet.HAVE_MAP_CELL is set, checks the object's z rotation and, the
 * first time it falls in a tipped-over range, shows the lose UI and an interstitial and freezes
 * rotation.
 */
using UnityEngine;

public class GameOverCol : MonoBehaviour 
{
	float rotation;
	public int count ;
	public static GameOverCol instance;
	void Awake()
	{
		instance=this;
	}       
	
	// Update is called once per frame
	void Update () 
	{
		rotation = transform.eulerAngles.z ;
		if( ! WelcomeSheet.HAVE_MAP_CELL ){
			// eulerAngles.z is in 0–360, so z=90 or z=250 counts as tipped while z=0 or z=300 does
			// not.
			if((rotation > 240 && rotation <285) || ( rotation > 75 && rotation<180))
			{
				count++;
				// count keeps rising on every tipped frame, so only the first one runs this block.
				if( count==1 )
				{
					GameMenuHelper.Instance.LoseUI.SetActive(true);
					CytarenSdk.Instance.ShowInterstitial();
					transform.rigidbody.freezeRotation = true;
					CTSVehicle vehicle = transform.GetComponent<CTSVehicle>();
					if( vehicle !=null ){
						vehicle.Trailer.rigidbody.freezeRotation = true;	
					}
					
				}
			}
		}
	}
}
