/*
 * Holds the in-game HUD labels, buttons and dialogs, all assigned in the inspector. Awake puts the
 * instance in the static field so other scripts can reach these references without searching the
 * scene.
 */
using UnityEngine;

public class GameMenuHelper : MonoBehaviour
{
	public static GameMenuHelper Instance;

	public UILabel CameraName;
	public UILabel Funds;
	public UILabel RouteDistance;
	public UILabel Debug;
	public UIButton Headlights;
	public UIButton CruiseControl;
	public UIButton Trailer;
	public UIButton FuelBtn;
	public UIButton LoseUIQuit;
	public UIButton DevCompleteMission;
	public UIButton ExitButton;
	public UIButton QuitYes;
	public UIButton QuitNo;
	public UIButton DriverCamera;
	public UIButton GPS;
	public UIButton QuitApp;
	public UIButton HelpButton;
	public GameObject QuitConfirm;
	public GameObject LoseUI;
	public Help Help;
	public Reward Reward;
	public BuyFuel BuyFuel;
	public JobDest JobDest;
	public SimpleGPS SimpleGPS;

	void Awake()
	{
		Instance = this;
	}
}
