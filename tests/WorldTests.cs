/*
 * Drives the world scene, which is built from grid cells named x_y. The tests cover taking and
 * delivering jobs, GPS routes, spawn saving, moving the world origin, help resets, lights, NPC
 * suspension, and the route search on IWManager. Moves are made cell by cell, each followed by two
 * frames, so that every cell entry is seen before the next step.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Scene;

public class WorldTests
{
	// From the spawn at 0_0 to the cargo centre at 0_2, then a job to Linz at 2_0 (Dest1) or Wels at 2_2 (Dest0).
	static void TakeJob(string dest = "Dest1")
	{
		Load("world");
		// The truck stops at z = 60 and then z = 160, two frames each, before it reaches the cargo
		// centre's trailer.
		Run("move Truck 0 1 60", "frames 2", "move Truck 0 1 160", "frames 2", "enter Trailer(Clone)", "click TrailerBtn", "click " + dest, "frames 60");
	}

	// After a job taken at 'x_y' the origin is that cell; drives to the destination 2_0 and parks.
	static void Deliver(int x, int y)
	{
		// The origin has moved to the job cell, so cell 2_0 lies at relative coordinates; from 0_2
		// the truck goes to (200, 1, -100) and then (200, 1, -200), and from 2_2 it goes to (0, 1,
		// -100) and then (0, 1, -200).
		Run("move Truck " + (200 - x * 100) + " 1 " + (100 - y * 100), "frames 2");
		Run("move Truck " + (200 - x * 100) + " 1 " + (-y * 100), "frames 2", "enter CargoCenter2_0");
	}

	[Fact]
	public void AHeavyTruckTakesAJobAndDeliversIt()
	{
		TakeJob();
		Assert.StartsWith("Job received!", Text("Notification"));
		Assert.IsType<Trailer>(Vehicle.Cargo);
		// The saved job records origin 0_2 and destination 2_0, and the destination's collider
		// stays off both before and after delivery.
		Assert.Contains("|0_2|2_0|", PlayerPrefs.GetString("Job", ""));
		Assert.Equal(1, PlayerPrefs.GetInt("FreeCount"));
		Assert.Equal("24km", Text("RouteDistance"));
		Assert.False(Find("CargoCenter2_0").GetComponent<Collider>().enabled);

		Deliver(0, 2);
		Assert.True(Active("DetachIcon"));
		Run("click TrailerBtn", "frames 60");
		Assert.Contains(1, LocalPlayer.Instance().UsedDestinations);
		Assert.False(Find("CargoCenter2_0").GetComponent<Collider>().enabled);
		int funds = LocalPlayer.Instance().Funds, money = int.Parse(Text("RewardMoney").Substring(1));
		Run("click RewardBonus", "click RewardOk");
		// The bonus button adds 100 on top of the reward shown, sets AdConf to 1, resets FreeCount
		// to 0 and logs a video ad.
		Assert.Equal(funds + money + 100, LocalPlayer.Instance().Funds);
		Assert.Equal(1, LocalPlayer.Instance().AdConf);
		Assert.Equal(0, PlayerPrefs.GetInt("FreeCount"));
		Assert.Contains("Ad: video", Debug.History);
	}

	[Fact]
	public void CargoMovesWithTheOriginSoASecondJobCanBeTaken()
	{
		TakeJob("Dest0");
		Run("move Truck 100 1 0", "frames 2", "move Truck 200 1 0", "frames 2", "enter CargoCenter2_2", "click TrailerBtn", "frames 60", "click RewardOk");
		Run("move Truck 0 1 -100", "frames 2", "move Truck 0 1 -200", "frames 2", "enter Trailer(Clone)", "click TrailerBtn");
		// After the first delivery only one destination is offered, Graz at 24 km.
		Assert.Equal("Graz: Alpine Cargo - 24 km", Find("Dest0").GetComponentInChildren<UILabel>().text);
		Assert.Null(Find("Dest1"));
		Run("click Dest0", "frames 60", "move Truck -100 1 0", "frames 2", "move Truck -200 1 0", "frames 2");
		Run("move Truck -200 1 100", "frames 2", "move Truck -200 1 200", "frames 2", "enter CargoCenter0_2", "click TrailerBtn", "frames 60");
		Assert.Null(Vehicle.Cargo);
		Assert.True(Active("RewardDialog"));
	}

	[Fact]
	public void DestinationsListOnlyReachableUnusedOnes()
	{
		Load("world");
		// Marking destination 3 as used leaves Linz as the only listed destination.
		LocalPlayer.Instance().UsedDestinations = new List<int> { 3 };
		Run("move Truck 0 1 60", "frames 2", "move Truck 0 1 160", "frames 2", "enter Trailer(Clone)", "click TrailerBtn");
		Assert.Equal("Linz: Danube Freight - 24 km", Find("Dest0").GetComponentInChildren<UILabel>().text);
		Assert.Null(Find("Dest1"));
	}

	[Fact]
	public void ALightTruckRoutesToLightCentresAndReopensThePickup()
	{
		Load("world", 1);
		Assert.Equal("24km", Text("RouteDistance"));
		Run("click GPS");
		Assert.False(Active("Route1"));
		// For this vehicle the GPS offers a single route, Wels; the crate then hangs under
		// CargoPoint.
		Assert.Equal("Wels: City Parcels - 24 km", Find("Route0").GetComponentInChildren<UILabel>().text);
		Run("move Truck 200 1 200", "frames 2", "enter Crate(Clone)", "click TrailerBtn", "click Dest0", "frames 60");
		Assert.Equal("CargoPoint", Vehicle.Cargo.transform.parent.name);
		IWCargoCenter cc = Find("CargoCenter2_0").GetComponent<IWCargoCenter>();
		// Even with the pickup at 2_0 switched off, delivering must re-enable the trailer's
		// collider.
		cc.ActivatePickup(false);
		Deliver(2, 2);
		Run("click TrailerBtn", "frames 60");
		Assert.True(Find("Trailer(Clone)").GetComponent<Collider>().enabled);
	}

	[Fact]
	public void GpsRoutesToCargoCentresAndFuelAndCountsDownTheDistance()
	{
		Load("world");
		Run("click GPS");
		Assert.Equal("Graz: Alpine Cargo - 12 km", Find("Route0").GetComponentInChildren<UILabel>().text);
		Assert.Equal("logo_danube_freight", Find("Route1").GetComponentInChildren<UISprite>().spriteName);
		Assert.False(Active("GPSJob"));
		Run("click Route1");
		// One cell of 100 units counts as 6 km: 12 km becomes 6 km after one move; on arrival the
		// distance hides and a turn arrow shows.
		Assert.Equal("12km", Text("RouteDistance"));
		Run("move Truck 100 1 0", "frames 2");
		Assert.Equal("6km", Text("RouteDistance"));
		Assert.True(Active("Arrow1_0"));
		Run("move Truck 200 1 0", "frames 2");
		Assert.False(Active("RouteDistance"));
		Assert.True(Active("EnterTurnLeft2_0") || Active("EnterTurnRight2_0"));
		Run("click GPS", "click GPSFuel");
		Assert.Equal("6km", Text("RouteDistance"));
	}

	[Fact]
	public void EnteringACellSavesTheSpawnAndRoutesOnce()
	{
		Load("world");
		Assert.Equal("12km", Text("RouteDistance"));
		Run("move Truck 100 1 0", "frames 2");
		// The spawn records the cell and the side it was entered from, and the Debug label adds
		// the cell's name when it has one.
		Assert.Equal("1_0 IWWest", LocalPlayer.Instance().Spawn);
		Assert.Equal("1_0", Text("Debug"));
		Run("move Truck 100 1 100", "frames 2");
		Assert.Equal("1_1 IWSouth", LocalPlayer.Instance().Spawn);
		Assert.Equal("1_1 - Downtown", Text("Debug"));
	}

	[Fact]
	public void SpawnIsAtTheSavedCellOnTheGround()
	{
		Fresh();
		PlayerPrefs.SetString("Spawn", "1_1 IWEast");
		Scenes.Load("world", 0);
		Engine.Frames(3);
		// The saved spawn 1_1 IWEast puts the truck at (145, 0.8, 97), ground height 0.8.
		Assert.Equal(new Vector3(145, 0.8f, 97), Find("Truck").transform.position);
		Assert.Equal("1_1 IWEast", LocalPlayer.Instance().Spawn);
	}

	[Fact]
	public void TheWorldOriginFollowsThePlayer()
	{
		Load("world");
		Run("move Truck 100 1 100", "frames 2");
		int distance = Vehicle.TravelDistance;
		Vector3 camera = Game.MainCamera.transform.position;
		// Moving the origin to cell 1_1 shifts everything by (-100, 0, -100); the travel distance
		// must stay the same, traffic is cleared, and a second SetWorldOrigin to the same cell
		// gives a zero offset.
		Game.UpdateWorldOrigin();
		Run("frames 2");
		Assert.Equal(Vector3.zero, Find("Cell1_1").transform.position);
		Assert.Equal(new Vector3(0, 1, 0), Find("Truck").transform.position);
		Assert.Equal(camera - new Vector3(100, 0, 100), Game.MainCamera.transform.position);
		Assert.Equal(distance, Vehicle.TravelDistance);
		Assert.Equal(0, Find("TrafficSystem").transform.childCount);
		Assert.Equal(Vector3.zero, IWManager.Instance.SetWorldOrigin(1, 1));
	}

	[Fact]
	public void HelpPutsTheTruckOnTheEntryRoadWithItsTrailer()
	{
		TakeJob();
		Run("key Escape", "click HelpBtn", "click HelpPay", "frames 60");
		// Help puts the truck at (-3, 0.8, -45) with the trailer's anchor on the tow point.
		Assert.Equal(new Vector3(-3, 0.8f, -45), Find("Truck").transform.position);
		CTSVehicle truck = (CTSVehicle)Vehicle;
		Assert.Equal(truck.TrailerTowPoint.position, truck.Trailer.Anchor.position);
	}

	[Fact]
	public void HeadlightsToggleAtNight()
	{
		Load("world");
		Light lamp = Find("Headlamps").GetComponent<Light>();
		Assert.True(lamp.enabled);
		Run("click Headlights");
		Assert.False(lamp.enabled);
		Assert.Equal(Color.white, GameMenuHelper.Instance.Headlights.defaultColor);
	}

	[Fact]
	public void BusTerminalHidesItsArrowsWhenEnabled()
	{
		Load("world", 0, 1);
		// The arrows are switched on by hand; disabling and re-enabling the cell must hide them
		// again.
		Find("EnterTurnRight0_1").SetActive(true);
		Find("ExitTurnLeft0_1").SetActive(true);
		Run("frames 1");
		Find("Cell0_1").SetActive(false);
		Find("Cell0_1").SetActive(true);
		Assert.False(Find("EnterTurnRight0_1").activeSelf);
		Assert.False(Find("ExitTurnLeft0_1").activeSelf);
	}

	[Fact]
	public void NpcsOfThePlayersCellSuspendAndResume()
	{
		Load("world");
		// Only the NPCs of the player's cell are suspended; NPCs1_0 stays active.
		Game.SuspendNPCs();
		Assert.False(Active("NPCs0_0"));
		Assert.True(Active("NPCs1_0"));
		Game.ResumeNPCs();
		Assert.True(Active("NPCs0_0"));
	}

	[Fact]
	public void RoutesNeedMatchingExitsAndFindTheNearestThatPassTheFilter()
	{
		Load("world", 0, 1);
		IWManager iw = IWManager.Instance;
		IWCell start = iw.Cells["0_0"].cell;
		// A limit of 2 returns the two nearest matches, 0_2 and 2_0; a limit of 5 yields only 3,
		// the filter keeps 2_0 alone, and the nearest Destination4 is 1_0.
		List<string> keys = new List<IWManager.IWRouteData>(iw.FindDestinationRoute(start, null, IWDestinationType.IWDestination3, 2)).ConvertAll(r => r.key);
		Assert.Equal(new[] { "0_2", "2_0" }, keys);
		Assert.Equal(3, iw.FindDestinationRoute(start, null, IWDestinationType.IWDestination3, 5).Length);
		IWManager.IWRouteData[] some = iw.FindDestinationRoute(start, null, IWDestinationType.IWDestination3, 5, a => a == iw.Cells["2_0"].assets[0]);
		Assert.Equal("2_0", Assert.Single(some).key);
		Assert.Equal("1_0", iw.FindDestinationRoute(start, null, IWDestinationType.IWDestination4, 1)[0].key);

		IWCell corner = iw.Cells["2_2"].cell;
		corner.TrafficSouthEntries = corner.TrafficWestEntries = new TrafficWaypoint[0];
		// Once cell 2_2 has no south or west entries it cannot be routed to; cell 2_1 entered from
		// the north gives null, while from west or south its path holds 4 points, 3 steps, and
		// cell 5_5 gives null.
		Assert.Null(iw.SetRouteTarget(2, 2, IWDirection.IWSouth | IWDirection.IWWest, IWDestinationType.IWDestination3, start));
		Assert.Null(iw.SetRouteTarget(2, 1, IWDirection.IWNorth, IWDestinationType.IWDestination3, start));
		Assert.Equal(3, iw.SetRouteTarget(2, 1, IWDirection.IWWest | IWDirection.IWSouth, IWDestinationType.IWDestination3, start).path.size - 1);
		Assert.Null(iw.SetRouteTarget(5, 5, IWDirection.IWWest, IWDestinationType.IWDestination3, start));
	}
}
