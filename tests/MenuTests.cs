/*
 * Drives the menu scene through the Scene helpers: level selection and locking, the level-page
 * scroll, the controls page, scene changes, the wheel shop, exiting, and saving the player. Each
 * test loads the menu, runs scripted clicks and frame counts, and then checks labels, active
 * objects, PlayerPrefs and LocalPlayer.Instance(). The last fact saves from one scene and reads
 * the values back with a new LocalPlayer.
 */
using UnityEngine;
using Xunit;
using static Scene;

public class MenuTests
{
	[Fact]
	public void LevelSelectLocksLevelsPastTheCompletedOneAndStartsPlay()
	{
		Fresh();
		// With level 4 complete, Item6 is locked: its collider is off and its Lock child is shown,
		// so clicking it leaves the menu open. Item5 is the last level that can be opened, and it
		// selects level 4.
		PlayerPrefs.SetInt("cur_complete_lv", 4);
		Scenes.Load("menu", 0);
		Engine.Frames(20);
		Run("click Play");
		Assert.False(Find("Item6").GetComponent<BoxCollider>().enabled);
		Assert.True(Find("Item6").transform.Find("Lock").gameObject.activeSelf);
		Run("click Item6");
		Assert.True(Active("LevelMenu"));
		Run("click Item5", "frames 20");
		Assert.Equal(4, LevelControl.GetSelectedLv());
		Assert.False(Active("LevelMenu"));
		Assert.True(LocalPlayer.Instance().RealGameplay);
		Assert.True(Active("Controls"));
	}

	[Fact]
	public void LevelPagesMoveByOnePageWithinTheBounds()
	{
		Load("menu", 0, 20);
		Run("click Play", "click Right", "click Right");
		// Two pages to the right give -2713 and a third click is ignored; three clicks left travel
		// 2260, two pages of 1130 each, back to -453, where the third is ignored.
		Assert.Equal(-2713f, Find("LevelScroll").transform.localPosition.x);
		Run("click Right");
		Assert.Equal(-2713f, Find("LevelScroll").transform.localPosition.x);
		Run("click Left", "click Left", "click Left");
		Assert.Equal(-453f, Find("LevelScroll").transform.localPosition.x);
	}

	[Fact]
	public void ControlsShowTheSavedChoicesAndSaveOnlyChanges()
	{
		Load("menu", 0, 20);
		Run("click Play", "click Item1", "frames 20");
		Assert.Equal("Automatic", Text("GearboxLbl"));
		Assert.Equal("Wheel right", Text("SteeringLbl"));
		Run("click Next");
		// Leaving the defaults untouched writes no Gearbox key, yet still starts the engine sound
		// and the loading screen.
		Assert.False(PlayerPrefs.HasKey("Gearbox"));
		Assert.Equal("IW_World2", CTSGlobals.NextLevelName);
		Assert.Contains("Sound: StartEngine", Debug.History);
		Assert.True(Active("Loading"));

		Load("menu", 0, 20);
		Run("click Play", "click Item1", "frames 20", "click Gearbox2", "click Steering1");
		Assert.Equal("Manual", Text("GearboxLbl"));
		Assert.Equal("Wheel left", Text("SteeringLbl"));
		// The chosen option's label turns green while the others stay white.
		Assert.Equal(Color.green, Find("Gearbox2").transform.GetChild(0).GetComponent<UILabel>().color);
		Assert.Equal(Color.white, Find("Gearbox0").transform.GetChild(0).GetComponent<UILabel>().color);
		Run("click Next");
		Assert.Equal((int)GearboxType.eManual, PlayerPrefs.GetInt("Gearbox"));
		Assert.Equal((int)InputMode.eSteeringWheelLeft, PlayerPrefs.GetInt("InputMode"));
	}

	[Fact]
	public void NextLoadsTheChosenSceneThroughLevelLoaderAndQuitReturnsToTheMenu()
	{
		Load("menu", 0, 20);
		Run("click Play", "click Item1", "frames 20", "click Next", "frames 120");
		Assert.True(Active("Level1"));
		Assert.True(Active("Truck"));

		Load("world");
		Run("click ExitButton", "click QuitYes", "frames 120");
		Assert.True(Active("Welcome"));
		// Two interstitials are counted, and this time Item1 leads into the world scene, whose
		// Cell0_0 is active.
		Assert.Equal(2, Debug.History.FindAll(l => l == "Ad: interstitial").Count);
		Run("click Play", "click Item1", "frames 20", "click Next", "frames 120");
		Assert.True(Active("Cell0_0"));
	}

	/// <summary>
	/// Opens the garage and then the wheel shop, waiting 20 frames after each click.
	/// </summary>
	static void OpenWheels()
	{
		Load("menu", 0, 20);
		Run("click GarageBtn", "frames 20", "click WheelsBtn", "frames 20");
	}

	[Fact]
	public void WheelsShopListsSortedWheelsAndBuysWithFunds()
	{
		OpenWheels();
		Transform grid = Find("WheelList").transform;
		string[] order = new string[grid.childCount];
		for (int i = 0; i < order.Length; i++) order[i] = grid.GetChild(i).GetComponentInChildren<UILabel>().text;
		// Wheels are listed in the order Standard, Offroad, Chrome, Gold, and the first one is
		// already owned.
		Assert.Equal(new[] { "Standard", "Offroad", "Chrome", "Gold" }, order);
		Assert.Equal("Owned", Find("BuySell").GetComponentInChildren<UILabel>().text);

		Run("click WheelItem(Clone)#2");
		Assert.Equal("$300", Text("ItemPrice"));
		// Buying Offroad for $300 takes 1000 down to 700, saves it at once and mounts WheelSet1 in
		// place of WheelSet0.
		Run("click BuySell");
		Assert.Equal(700, LocalPlayer.Instance().Funds);
		Assert.Equal(700, PlayerPrefs.GetInt("Funds"));
		Assert.Equal("You bought 'Offroad'", Text("Notification"));
		Assert.Equal("Owned", Find("BuySell").GetComponentInChildren<UILabel>().text);
		Assert.True(Find("WheelSet1").activeSelf);
		Assert.False(Find("WheelSet0").activeSelf);
	}

	[Fact]
	public void WheelsShopTellsWhyAWheelIsLockedAndTheStoreRefusesIAP()
	{
		OpenWheels();
		Transform grid = Find("WheelList").transform;
		Program.Click(grid.GetChild(3).gameObject);
		// A locked wheel states what it is missing; the buy button is disabled, so clicking it
		// spends nothing, and the store refuses the in-app purchase.
		Assert.Equal("3 jobs, $800", Text("LockReason"));
		Program.Click(grid.GetChild(2).gameObject);
		Assert.Equal("$1500 needed", Text("LockReason"));
		Assert.False(Find("BuySell").GetComponent<UIButton>().isEnabled);
		Run("click BuySell");
		Assert.Equal(1000, LocalPlayer.Instance().Funds);
		Run("click BuyIAP");
		Assert.StartsWith("The store did not complete", Text("Notification"));
		Assert.False(LocalPlayer.Instance().IsItem(3));
	}

	[Fact]
	public void ExitFadesTheMusicForASecondThenQuits()
	{
		Load("menu", 0, 60);
		AudioSource music = Find("UI").GetComponent<AudioSource>();
		Assert.Equal(1f, music.volume);
		// After 26 frames the music is at about half volume and no quit has been requested yet; 30
		// frames later it is silent and quit has been requested.
		Run("click ExitBtn", "frames 26");
		Assert.InRange(music.volume, 0.4f, 0.6f);
		Assert.False(Application.quitRequested);
		Engine.Frames(30);
		Assert.Equal(0f, music.volume);
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void EngineOwnershipReadsAndWritesThePlayersItems()
	{
		Load("menu", 0, 1);
		EngineProperties first = new GameObject("E0").AddComponent<EngineProperties>();
		EngineProperties other = new GameObject("E5").AddComponent<EngineProperties>();
		first.ID = 0;
		other.ID = 5;
		// Engine 0 stays owned even after being set to false, while other IDs follow the player's
		// item list in both directions.
		first.Owned = false;
		Assert.True(first.Owned);
		Assert.False(other.Owned);
		other.Owned = true;
		Assert.True(LocalPlayer.Instance().IsItem(5));
		other.Owned = false;
		Assert.False(other.Owned);
	}

	[Fact]
	public void WhatOneSceneSavesAFreshPlayerReadsBack()
	{
		Load("menu", 0, 1);
		LocalPlayer p = LocalPlayer.Instance();
		p.Funds = 77;
		p.Gearbox = GearboxType.eSemiAuto;
		p.Spawn = "1_2 IWWest";
		p.Fuel_Use = 2.5f;
		p.AddItem(9);
		p.UsedDestinations.Add(2);
		p.ActiveProfile.AddStats().Distance = 1234;
		VehicleProperties v = Object.FindObjectOfType<GameData>().GetVehicle(1);
		v.ActiveWheel = 2;
		v.Jobs = 3;
		v.Fuel = 42f;
		p.Save(Object.FindObjectOfType<GameData>());
		Run("load menu");

		// A new LocalPlayer reads back every saved field; RealGameplay is not among them and comes
		// back false.
		LocalPlayer q = new LocalPlayer();
		Assert.Equal(77, q.Funds);
		Assert.Equal(GearboxType.eSemiAuto, q.Gearbox);
		Assert.Equal("1_2 IWWest", q.Spawn);
		Assert.Equal(2.5f, q.Fuel_Use);
		Assert.True(q.IsItem(9));
		Assert.Equal(new[] { 2 }, q.UsedDestinations);
		Assert.Equal(1234, q.ActiveProfile.Stats[0].Distance);
		Assert.False(q.RealGameplay);
		v = Object.FindObjectOfType<GameData>().GetVehicle(1);
		Assert.Equal(new[] { 2, 3 }, new[] { v.ActiveWheel, v.Jobs });
		Assert.Equal(42f, v.Fuel);
	}
}
