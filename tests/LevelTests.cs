/*
 * Plays the level scene through the static Scene helpers and checks what the player would see.
 * Each fact starts from Fresh or Load, feeds Run scripted steps such as clicks, key presses,
 * trigger enters, moves and frame counts, and then reads back active objects, label text,
 * PlayerPrefs, funds and the Debug.History log. State passes between steps only through
 * PlayerPrefs and shared singletons such as LocalPlayer.Instance(), GameMenuHelper.Instance, Game
 * and Vehicle, so the order of steps inside a test matters. Several checks depend on exact frame
 * counts, which makes them sensitive to the timing of fades and coroutines.
 */
using UnityEngine;
using Xunit;
using static Scene;

public class LevelTests
{
	[Fact]
	public void SceneShowsTheSelectedLevelWithItsSkyboxAndObstacles()
	{
		// Each pass selects one level and expects its sky, its LevelN and ObstaclesN roots active
		// and the following level switched off; for i = 1 that is DesertSky, Level2 and Obstacles2
		// on, Level3 off.
		int[] levels = { 0, 1, 2 };
		string[] skies = { "DefaultSky", "DesertSky", "SnowSky" };
		for (int i = 0; i < 3; i++)
		{
			Fresh();
			PlayerPrefs.SetInt("cur_sel_lv", levels[i]);
			Scenes.Load("level", 0);
			Assert.Equal(skies[i], RenderSettings.skybox.name);
			Assert.True(Active("Level" + (i + 1)));
			Assert.True(Active("Obstacles" + (i + 1)));
			Assert.False(Find("Level" + (i + 2)).activeSelf);
		}
	}

	[Fact]
	public void GameStartWiresTheHudAndFadesIn()
	{
		Load("level", 0, 1);
		GameMenuHelper h = GameMenuHelper.Instance;
		// Every HUD button must already have at least one onClick handler once the scene has
		// started.
		foreach (UIButton b in new[] { h.ExitButton, h.QuitYes, h.LoseUIQuit, h.QuitNo, h.DriverCamera, h.Trailer, h.FuelBtn, h.GPS, h.CruiseControl, h.QuitApp, h.HelpButton })
			Assert.NotEmpty(b.onClick);
		Assert.False(h.Headlights.gameObject.activeSelf);
		Assert.Equal("1000", Text("Funds"));
		Assert.Equal(260f, Game.MainCamera.farClipPlane);
		Assert.False(Find("FPS").activeSelf);
		Assert.False(Find("Debug").activeSelf);
		Assert.True(Active("SteeringWheel"));
		Assert.False(Active("SteeringWheelLeft"));
		// The first material map turns blue while the level runs, and Engine.Unload must put it
		// back to white, so the scene has to undo its material change on unload.
		Assert.Equal(Color.blue, Game.MatMaps[0].Target.color);
		Assert.True(Active("Black"));
		// The Black overlay is still up after 45 frames and gone after 80, so the fade-in ends
		// somewhere between those two counts.
		Run("frames 45");
		Assert.True(Active("Black"));
		Run("frames 35");
		Assert.False(Active("Black"));
		Engine.Unload();
		Assert.Equal(Color.white, Game.MatMaps[0].Target.color);
	}

	[Fact]
	public void LowQualityShortensTheFarClip()
	{
		Fresh();
		PlayerPrefs.SetInt("GameQuality", (int)CTSQuality.eLow);
		Scenes.Load("level", 0);
		// Two frames run before reading; at low quality the far clip is 125 instead of the 260
		// seen at the default quality.
		Engine.Frames(2);
		Assert.Equal(125f, Game.MainCamera.farClipPlane);
	}

	[Fact]
	public void VehicleSpawnsOnceAtTheStartPosition()
	{
		Load("level");
		GameObject truck = Find("Truck");
		Assert.Equal(new Vector3(0, 1, 0), truck.transform.position);
		// No HeavyTruck(Clone) and a single IWPlayer show the vehicle is placed once and not
		// instantiated a second time.
		Assert.Null(Find("HeavyTruck(Clone)"));
		Assert.Null(Find("ChaseCamera").transform.parent);
		Assert.NotNull(truck.GetComponent<IWPlayer>());
		Assert.Same(Vehicle, truck.GetComponent<CTSVehicle>());
		Assert.True(truck.GetComponent<Drivetrain>().automatic);
		Assert.False(truck.GetComponentInChildren<Light>().enabled);
		Assert.Single(Object.FindObjectsOfType<IWPlayer>());
	}

	[Fact]
	public void WheelAndPedalsDriveTheVehicle()
	{
		Load("level");
		// Fifty frames of Accel must move the truck past z = 1 and burn fuel; a hundred frames of
		// Brake must bring Velocity to exactly zero.
		Run("press Accel", "frames 50", "release Accel");
		Assert.True(Find("Truck").transform.position.z > 1f);
		Assert.True(Vehicle.GetFuelLevel() < 100f);
		Run("press Brake", "frames 100", "release Brake");
		Assert.Equal(0f, Vehicle.Velocity);

		Vector3 wheel = Find("Wheel").transform.position;
		// Dragging 5 units right of the wheel's centre turns it to 270 degrees about z, and 20
		// frames after release it is back to 0; the last argument compares to one decimal place.
		Run("press Wheel", "drag Wheel " + (wheel.x + 5) + " " + wheel.y);
		Assert.Equal(270f, Find("Wheel").transform.eulerAngles.z, 1);
		Run("release Wheel", "frames 20");
		Assert.Equal(0f, Find("Wheel").transform.eulerAngles.z, 1);
	}

	[Fact]
	public void GamepadHidesTheOnScreenInputsAndDrives()
	{
		Load("level", 0, 0);
		// After a joystick is reported and the level reloads, the on-screen wheel is hidden and
		// the Vertical axis alone drives the truck.
		Run("joystick Pad", "load level", "frames 60", "axis Vertical 1", "frames 50");
		Assert.False(Active("SteeringWheel"));
		Assert.True(Find("Truck").transform.position.z > 1f);
	}

	[Fact]
	public void CargoIsAttachedAtTheZoneAndDeliveredForAReward()
	{
		Load("level");
		Run("enter Trailer(Clone)");
		Assert.True(Active("TrailerBtn"));
		Run("click TrailerBtn", "frames 60");
		Assert.IsType<Trailer>(Vehicle.Cargo);
		Assert.False(Active("TrailerBtn"));
		// Entering and leaving Delivery with the trailer attached must not bring the button back;
		// it shows again only on the second entry.
		Run("move Truck 0 1 250", "frames 1", "enter Delivery", "leave Delivery");
		Assert.False(Active("TrailerBtn"));
		Run("enter Delivery", "click TrailerBtn", "frames 60");
		Assert.Null(Vehicle.Cargo);
		// The $500 reward lands on the 1000 starting funds once RewardOk is clicked, giving 1500,
		// one job for vehicle 0 and completed level 1.
		Assert.Equal("$500", Text("RewardMoney"));
		Assert.Contains("Ad: interstitial", Debug.History);
		Run("click RewardOk");
		Assert.Equal(1500, LocalPlayer.Instance().Funds);
		Assert.Equal(1, Game.GameData.GetVehicle(0).Jobs);
		Assert.Equal(1, PlayerPrefs.GetInt("cur_complete_lv"));
	}

	[Fact]
	public void ReplayingALowerLevelNeverRelocks()
	{
		Fresh();
		PlayerPrefs.SetInt("cur_sel_lv", 4);
		// Selecting level 4 records 5 as complete; selecting level 1 afterwards would give 2, but
		// the stored value must stay 5.
		LevelControl.SetCompleteLv();
		PlayerPrefs.SetInt("cur_sel_lv", 1);
		LevelControl.SetCompleteLv();
		Assert.Equal(5, PlayerPrefs.GetInt("cur_complete_lv"));
	}

	[Fact]
	public void LightTruckTakesNoTrailer()
	{
		Load("level", 1);
		Run("enter Trailer(Clone)", "click TrailerBtn");
		// The refusal message is shown and Cargo stays null, so the attach click does nothing else
		// for this vehicle.
		Assert.Equal("You need heavy truck to attach trailers!", Text("Notification"));
		Assert.Null(Vehicle.Cargo);
	}

	[Fact]
	public void FuelIsSoldOnlyToAStoppedVehicle()
	{
		Load("level");
		Run("enter FuelStation");
		Assert.True(Active("FuelBtn"));
		// Any speed above zero refuses fuel; once stopped, 60 missing litres cost $120, that is $2
		// a litre, and the tank returns to 100.
		Find("Truck").GetComponent<Drivetrain>().velo = 5f;
		Run("click FuelBtn");
		Assert.Equal("You have to Stop!", Text("Notification"));
		Find("Truck").GetComponent<Drivetrain>().velo = 0f;
		Vehicle.AddFuel(-60f);
		Run("click FuelBtn", "frames 30");
		Assert.Equal("60 l for $120", Text("FuelInfo"));
		Run("click FuelOk");
		Assert.Equal(100f, Vehicle.GetFuelLevel());
		Assert.Equal("Fuel added!", Text("Notification"));
		Run("leave FuelStation");
		Assert.False(Active("FuelBtn"));
	}

	[Fact]
	public void GpsOpensWithNoRoutesWithoutAMap()
	{
		Load("level");
		// Without a map the GPS dialog still opens, lists no routes, and a fuel route reports that
		// no path exists.
		Run("click GPS");
		Assert.True(Active("GPSDialog"));
		Assert.False(Active("Route0"));
		Run("click GPSFuel");
		Assert.Equal("Unable to find path to fuel station!", Text("Notification"));
	}

	[Fact]
	public void AnEmptyTankCallsForHelp()
	{
		Load("level");
		// With the tank emptied, 40 frames are enough for the out-of-fuel message; paying for help
		// adds 20 litres and takes 70 from the 1000 funds.
		Vehicle.AddFuel(-100f);
		Run("frames 40");
		Assert.Equal("You have no fuel, call for help!", Text("MessageText"));
		Run("click MessageOk");
		Assert.True(Active("HelpDialog"));
		Run("click HelpPay", "frames 60");
		Assert.Equal(20f, Vehicle.GetFuelLevel());
		Assert.Equal(930, LocalPlayer.Instance().Funds);
	}

	[Fact]
	public void HelpResetsToTheLastCheckpointAndChargesOnlyWhatIsThere()
	{
		Load("level");
		Run("enter Checkpoint");
		Assert.Same(Find("Checkpoint"), HelpResetLogic.Instance.CurColliObj);
		// With only 50 in funds the help is paid without taking any of it, and the fuel goes from
		// 50 to 70; the truck returns to the checkpoint position (0, 1, 120).
		LocalPlayer.Instance().Funds = 50;
		Vehicle.AddFuel(-50f);
		Run("move Truck 30 1 200", "rotate Truck 0 0 30", "key Escape", "click HelpBtn", "click HelpPay", "frames 60");
		Assert.Equal(50, LocalPlayer.Instance().Funds);
		Assert.Equal(new Vector3(0, 1, 120), Find("Truck").transform.position);
		Assert.Equal(70f, Vehicle.GetFuelLevel());
		Assert.Equal(1f, Time.timeScale);
		// Rotation is frozen after the reset; within 110 frames the scene must release it again.
		Vehicle.rigidbody.freezeRotation = true;
		Run("frames 110");
		Assert.False(Vehicle.rigidbody.freezeRotation);

		// Cancelling help must undo the pause in full: time runs at 1 again and audio resumes.
		Run("key Escape", "click HelpBtn", "click HelpCancel");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(AudioListener.pause);
		Assert.False(Active("HelpDialog"));
	}

	[Fact]
	public void HelpByAdRaisesNoFundsAndCountsTheAd()
	{
		Load("level");
		// Help paid by watching an ad marks AdConf as -1, leaves funds at 1000 and logs a video
		// ad.
		Run("key Escape", "click HelpBtn", "click HelpAd", "frames 60");
		Assert.Equal(-1, LocalPlayer.Instance().AdConf);
		Assert.Equal(1000, LocalPlayer.Instance().Funds);
		Assert.Contains("Ad: video", Debug.History);
	}

	[Fact]
	public void EscapePausesAndResumesAndQuittingSavesAndGoesToTheMenu()
	{
		Load("level");
		// Escape toggles the quit dialog together with the pause: time scale 0 and paused audio,
		// then both restored, with funds saved on the way.
		Run("key Escape");
		Assert.True(Active("QuitConfirm"));
		Assert.Equal(0f, Time.timeScale);
		Assert.True(AudioListener.pause);
		Run("key Escape");
		Assert.False(Active("QuitConfirm"));
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(1000, PlayerPrefs.GetInt("Funds"));

		// The exit button shows an interstitial ad before confirming; QuitYes leads to the menu's
		// Welcome screen within 30 frames and saves Stats beginning "0,".
		Run("click ExitButton");
		Assert.True(Active("QuitConfirm"));
		Assert.Contains("Ad: interstitial", Debug.History);
		Run("click QuitYes");
		Engine.Frames(30);
		Assert.True(Active("Welcome"));
		Assert.Equal("menu", CTSGlobals.NextLevelName);
		Assert.StartsWith("0,", PlayerPrefs.GetString("Stats", ""));
	}

	[Fact]
	public void QuitAppSavesAndQuits()
	{
		Load("level");
		// The camera change made before quitting is saved as DriveCam 1 along with the funds, and
		// quitting is requested within 60 frames.
		Run("click CameraBtn", "key Escape", "click QuitApp");
		Engine.Frames(60);
		Assert.True(Application.quitRequested);
		Assert.Equal(1, PlayerPrefs.GetInt("DriveCam"));
		Assert.Equal(1000, PlayerPrefs.GetInt("Funds"));
	}

	[Fact]
	public void CameraAndCruiseControlButtons()
	{
		Load("level");
		Run("click CameraBtn");
		Assert.Equal("2", Text("CameraName"));
		Assert.False(Vehicle.Cameras[0].enabled);
		// Cruise control holds the speed read at the moment it is switched on: dropping velo by 1
		// below it must be made up within 20 frames.
		Run("press Accel", "frames 30", "release Accel", "frames 20", "click CruiseControl");
		float speed = Vehicle.Velocity;
		Assert.Equal(Color.blue, GameMenuHelper.Instance.CruiseControl.defaultColor);
		Find("Truck").GetComponent<Drivetrain>().velo = speed - 1f;
		Run("frames 20");
		Assert.True(Vehicle.Velocity >= speed);
	}

	[Fact]
	public void RolloverShowsTheLoseScreenOnce()
	{
		Load("level");
		// Turning the truck 90 degrees about z counts as a rollover; only one interstitial may be
		// logged, and both truck and trailer freeze their rotation.
		Run("enter Trailer(Clone)", "click TrailerBtn", "frames 60", "rotate Truck 0 0 90", "frames 3");
		Assert.True(Active("LoseUI"));
		Assert.Single(Debug.History.FindAll(l => l == "Ad: interstitial"));
		Assert.True(Vehicle.rigidbody.freezeRotation);
		Assert.True(((CTSVehicle)Vehicle).Trailer.rigidbody.freezeRotation);
		Run("click LoseQuit");
		Engine.Frames(30);
		Assert.True(Active("Welcome"));
	}

	[Fact]
	public void CargoPoolReusesReleasedObjects()
	{
		Load("level", 0, 1);
		// A released object is deactivated and handed back by the next create with the same key;
		// with the pool empty a third create gives a new object.
		GameObject a = Game.CreateCacheObject("k", Game.LightCargoPrefab, Vector3.one, Quaternion.identity);
		Game.ReleaseCacheObject("k", a);
		Assert.False(a.activeSelf);
		GameObject b = Game.CreateCacheObject("k", Game.LightCargoPrefab, Vector3.zero, Quaternion.identity);
		Assert.Same(a, b);
		Assert.True(b.activeSelf);
		Assert.NotSame(b, Game.CreateCacheObject("k", Game.LightCargoPrefab, Vector3.zero, Quaternion.identity));
	}

	[Fact]
	public void CombineChildrenMergesMeshesThatShareAMaterial()
	{
		Load("level", 0, 1);
		int combined = 0;
		foreach (Transform t in Find("Buildings").transform)
		{
			// The increment runs for every combined mesh and its result is always above zero, so
			// the material check alone picks the Brick mesh; the merged mesh keeps 6 vertices in
			// order, with vertex 4 at (11, 0, 0).
			if (t.name != "Combined mesh") Assert.False(t.GetComponent<MeshRenderer>().enabled);
			else if (++combined > 0 && t.renderer.material.name == "Brick")
			{
				Mesh m = t.GetComponent<MeshFilter>().mesh;
				Assert.Equal(6, m.vertices.Length);
				Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, m.GetTriangles(0));
				Assert.Equal(new Vector3(11, 0, 0), m.vertices[4]);
			}
		}
		Assert.Equal(2, combined);
	}

	[Fact]
	public void UpdateRootFlipsItsPanelEveryHundredthFrame()
	{
		Load("level", 0, 99);
		UIPanel panel = Find("Root").GetComponent<UIPanel>();
		// Alpha starts at 1, drops to 0.99 on the next frame and is back to 1 after a hundred
		// more.
		Assert.Equal(1f, panel.alpha);
		Run("frames 1");
		Assert.Equal(0.99f, panel.alpha);
		Run("frames 100");
		Assert.Equal(1f, panel.alpha);
	}
}
