// Builds the game's scenes from its real classes, as the engine loads a scene file: every object and
// field first, then the objects wake. Art is blank: plain objects, boxes for colliders.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// _slot counts every button made and is not reset in this class, so button positions keep
	/// moving right across scene loads; _vehicle is what scene loads requested by the game reuse.
	/// </summary>
	static int _slot, _vehicle;
	static GameObject _ui;

	// The scene files by the names the game loads them under: the engine loads them at the end of a frame.
	static Scenes()
	{
		// Each name gets its own delegate (foreach gives each one its own copy of name), and each
		// reads _vehicle when it runs, not when it is registered.
		foreach (string name in new[] { "LevelLoader", "menu", "IW_World2", "IW_World" })
			Engine.scenes[name] = delegate
			{
				Console.WriteLine("The game asks the engine to load " + name + " (next: " + CTSGlobals.NextLevelName + ")");
				Load(name, _vehicle);
			};
	}

	public static void Load(string scene, int vehicle)
	{
		// The old scene is unloaded first, so an unknown name throws ArgumentException after the
		// previous scene is already gone.
		Engine.Unload();
		_vehicle = vehicle;
		// "level" and "world" are short names for IW_World2 and IW_World; only the world scene
		// passes map = true to Game.
		if (scene == "menu") Engine.Load(Menu);
		else if (scene == "level" || scene == "IW_World2") Engine.Load(delegate { Game(vehicle, false); Levels(); });
		else if (scene == "world" || scene == "IW_World") Engine.Load(delegate { Game(vehicle, true); World(); });
		else if (scene == "LevelLoader") Engine.Load(delegate { Obj("LevelLoader", null, 0, 0, 0).AddComponent<LevelLoader>(); });
		else throw new ArgumentException("No scene " + scene);
	}

	public static GameObject Obj(string name, GameObject parent, float x, float y, float z)
	{
		GameObject g = new GameObject(name);
		// The parent is set before localPosition, so x, y, z are taken relative to the parent.
		if (parent != null) g.transform.SetParent(parent.transform);
		g.transform.localPosition = new Vector3(x, y, z);
		return g;
	}

	static BoxCollider Box(GameObject g, float x, float y, float z, bool trigger)
	{
		BoxCollider b = g.AddComponent<BoxCollider>();
		b.size = new Vector3(x, y, z);
		b.isTrigger = trigger;
		return b;
	}

	static UILabel Label(string name, GameObject parent, string text)
	{
		UILabel l = Obj(name, parent, 0, 0, 0).AddComponent<UILabel>();
		l.text = text;
		return l;
	}

	// A UI button at a place of its own, so the UI camera's ray finds only it.
	static UIButton Button(string name, GameObject parent, EventDelegate.Callback click)
	{
		// Each button gets the next slot and is then moved in world space to x = slot × 40, y =
		// 10000, e.g. slot 3 sits at x = 120; 30-wide boxes 40 apart never overlap.
		_slot++;
		GameObject g = Obj(name, parent, 0, 0, 0);
		g.transform.position = new Vector3(_slot * 40, 10000, 0);
		Box(g, 30, 30, 1, false);
		UIButton b = g.AddComponent<UIButton>();
		// The label is the button's first child; Toggles relies on that by reading child 0.
		Label("Label", g, name);
		if (click != null) b.onClick.Add(new EventDelegate(click));
		return b;
	}

	static GameObject Hidden(string name, GameObject parent)
	{
		GameObject g = Obj(name, parent, 0, 0, 0);
		// Objects made here start inactive; something else must activate them.
		g.SetActive(false);
		return g;
	}

	static Material Mat(string name, Color c)
	{
		Material m = new Material(new Shader());
		m.name = name;
		m.color = c;
		return m;
	}

	static AudioClip Clip(string name)
	{
		AudioClip c = new AudioClip();
		c.name = name;
		return c;
	}

	static GameObject UI()
	{
		// The UI root sits at y = 10000, the same height Button moves every button to.
		_ui = Obj("UI", null, 0, 10000, 0);
		Camera cam = Obj("UICamera", _ui, 0, 0, -100).AddComponent<Camera>();
		cam.gameObject.AddComponent<UICamera>();
		return _ui;
	}

	// GameData with a heavy truck and a light truck, each with four wheel sets.
	static void Vehicles()
	{
		GameData data = Obj("GameData", null, 0, 0, 0).AddComponent<GameData>();
		// Vehicle IDs 0 and 1 are the heavy and light trucks; GameData.GetVehicle searches by ID,
		// and the scene's vehicle number is matched against these.
		data.Vehicles = new VehicleProperties[] { Vehicle(data, 0, "HeavyTruck", false), Vehicle(data, 1, "LightTruck", true) };
	}

	static VehicleProperties Vehicle(GameData data, int id, string name, bool light)
	{
		VehicleProperties vp = Obj(name + "Data", data.gameObject, 0, 0, 0).AddComponent<VehicleProperties>();
		vp.ID = id;
		vp.LightTruck = light;
		vp.Prefab = Truck(name, light);
		string[] names = { "Standard", "Offroad", "Gold", "Chrome" };
		// Wheel set i takes names[i], prices[i] and unlocks[i]: Standard is free, Offroad costs
		// 300, Gold costs 800 with unlock value 3, Chrome costs 2500.
		int[] prices = { 0, 300, 800, 2500 }, unlocks = { 0, 0, 3, 0 };
		vp.Wheels = new WheelProperties[4];
		for (int i = 0; i < 4; i++)
		{
			WheelProperties w = Obj(name + names[i], vp.gameObject, 0, 0, 0).AddComponent<WheelProperties>();
			w.ID = i;
			w.Name = names[i];
			w.Price = prices[i];
			w.UnlockValue = unlocks[i];
			// Only Chrome gets an IAP id; the other sets get an empty string.
			w.IAPId = i == 3 ? "wheels_chrome" : "";
			vp.Wheels[i] = w;
		}
		return vp;
	}

	// The heavy truck is a wrapper whose chase camera is extracted at spawn; the light truck is plain.
	static GameObject Truck(string name, bool light)
	{
		// The light truck object carries the given name; for the heavy truck the inner object is
		// "Truck" and the wrapper made below takes the name.
		GameObject truck = new GameObject(light ? name : "Truck");
		Box(truck, 2.5f, 3, 8, false);
		truck.AddComponent<Rigidbody>();
		Drivetrain dt = truck.AddComponent<Drivetrain>();
		dt.fuelTanks = new FuelTank[] { truck.AddComponent<FuelTank>() };
		truck.AddComponent<Axles>();
		truck.AddComponent<GameOverCol>();
		// The light truck gets LightTruck and the heavy one CTSVehicle; both are set up through
		// the shared VehicleInputManager fields below.
		VehicleInputManager vim = light ? (VehicleInputManager)truck.AddComponent<LightTruck>() : truck.AddComponent<CTSVehicle>();
		Camera cab = Obj("CabCamera", truck, 0, 2, 1).AddComponent<Camera>();
		vim.Headlamps = new Light[] { Obj("Headlamps", truck, 0, 1, 4).AddComponent<Light>() };
		vim.Wheels = new GameObject[4];
		for (int i = 0; i < 4; i++) vim.Wheels[i] = Obj("WheelSet" + i, truck, 0, 0, 0);
		vim.CargoPoint = Obj("CargoPoint", truck, 0, 2, -2).transform;
		if (light)
		{
			vim.Cameras = new Camera[] { cab, Obj("ChaseCamera", truck, 0, 4, -10).AddComponent<Camera>() };
			// The light truck becomes a prefab as it is, with both cameras among its children.
			return Engine.MakePrefab(truck);
		}
		((CTSVehicle)vim).TrailerTowPoint = Obj("TowPoint", truck, 0, 1, -3).transform;
		GameObject wrapper = new GameObject(name);
		truck.transform.SetParent(wrapper.transform);
		// The chase camera hangs off the wrapper, not the truck, so it is a sibling of the truck
		// inside the wrapper.
		GameObject chase = Obj("ChaseCamera", wrapper, 0, 5, -14);
		vim.Cameras = new Camera[] { cab, chase.AddComponent<Camera>() };
		ExtractChildObjects ec = wrapper.AddComponent<ExtractChildObjects>();
		ec.MainObject = truck;
		// The truck and the chase camera are the objects listed for extraction, with the truck as
		// the main one.
		ec.Objects = new GameObject[] { truck, chase };
		return Engine.MakePrefab(wrapper);
	}

	static GameObject Cargo(bool trailer)
	{
		GameObject g = new GameObject(trailer ? "Trailer" : "Crate");
		// Cargo colliders are triggers; a trailer box is 12 long and a crate 2, both 3 × 4 across.
		Box(g, 3, 4, trailer ? 12 : 2, true);
		g.AddComponent<Rigidbody>();
		CargoBase c = trailer ? g.AddComponent<Trailer>() : g.AddComponent<CargoBase>();
		c.Anchor = Obj("Anchor", g, 0, 1, 6).transform;
		return Engine.MakePrefab(g);
	}

	static void Menu()
	{
		GameObject ui = UI();
		// The camera made by UI, later handed to the garage and wheel sheets as uiCame.
		Camera cam = ui.GetComponentInChildren<Camera>();
		ui.AddComponent<AudioListener>();
		AudioSource music = ui.AddComponent<AudioSource>();
		TweenVolume volume = ui.AddComponent<TweenVolume>();
		volume.audioSource = music;
		Vehicles();
		GameObject root = Obj("Menu", ui, 0, 0, 0);
		MenuManager menu = root.AddComponent<MenuManager>();
		menu.Notification = Obj("Notifications", root, 0, 0, 0).AddComponent<SSNotification>();
		menu.Notification.Label = Label("Notification", menu.Notification.gameObject, "");

		// All sheets start hidden; StartSheet below names the welcome sheet.
		WelcomeSheet welcome = Hidden("Welcome", root).AddComponent<WelcomeSheet>();
		ControlsSheet controls = Hidden("Controls", root).AddComponent<ControlsSheet>();
		GarageSheet garage = Hidden("Garage", root).AddComponent<GarageSheet>();
		WheelsSheet wheels = Hidden("Wheels", root).AddComponent<WheelsSheet>();
		ExitGameSheet exit = Hidden("Exit", root).AddComponent<ExitGameSheet>();
		MenuSheet loading = Hidden("Loading", root).AddComponent<LoadingSheet>();
		Label("LoadingLabel", loading.gameObject, "Loading...");
		menu.StartSheet = welcome;

		LevelControl levels = Obj("LevelControl", ui, 0, 0, 0).AddComponent<LevelControl>();
		levels.welcomesheet_ = welcome;
		levels.levelMenu = Obj("LevelMenu", ui, 0, 0, 0);
		LevelMove move = levels.levelMenu.AddComponent<LevelMove>();
		move.scrollView = Obj("LevelScroll", levels.levelMenu, -453, 0, 0);
		move.LeftBtn = Button("Left", levels.levelMenu, move.OnLeftButtonClick);
		move.RightBtn = Button("Right", levels.levelMenu, move.OnRightButtonClick);
		// Thirty level buttons inside the scroll view; Level[i] is the button labelled i + 1, each
		// with a LockItem and a hidden Lock child.
		levels.Level = new GameObject[30];
		for (int i = 0; i < 30; i++)
		{
			// No click callback is given here, so these buttons do nothing through onClick.
			GameObject item = Button("Level" + (i + 1), move.scrollView, null).gameObject;
			item.AddComponent<LockItem>();
			Label("LevelNum", item, (i + 1).ToString());
			Hidden("Lock", item);
			levels.Level[i] = item;
		}

		welcome.Next = controls;
		Button("Play", welcome.gameObject, levels.OpenLevelMenu);
		// Garage and exit are opened through the menu manager; the delegates capture the local
		// sheets.
		Button("GarageBtn", welcome.gameObject, delegate { menu.ActivateSheet(garage, false, 0f); });
		Button("ExitBtn", welcome.gameObject, delegate { menu.ActivateSheet(exit, false, 0f); });

		controls.Loadlevel = loading;
		controls.StartEngine = Clip("StartEngine");
		controls.SelectedColor = Color.green;
		controls.DeSelectedColor = Color.white;
		controls.SteeringLbl = Label("SteeringLbl", controls.gameObject, "");
		controls.GearboxLbl = Label("GearboxLbl", controls.gameObject, "");
		// Group 1 holds the steering toggles and group 2 the gearbox toggles, keeping the two
		// choices independent.
		controls.PlayerInput = Toggles(controls, 1, "OnPlayerInputChanged", "Steering", "Wheel right", "Wheel left");
		controls.Gearbox = Toggles(controls, 2, "OnGearboxChanged", "Gearbox", "Automatic", "Semi-automatic", "Manual");
		Button("Next", controls.gameObject, controls.OnNextButton);

		GameObject funds = Label("Funds", root, "").gameObject;
		// One Funds label is shared by the garage and wheel sheets, so whichever sheet is active
		// writes the same text.
		garage.Funds = wheels.Funds = funds.GetComponent<UILabel>();
		garage.uiCame = wheels.uiCame = cam;
		garage.ShowPoint = Obj("Showroom", null, 0, 0, 0).transform;
		garage.Wheels = wheels;
		Button("WheelsBtn", garage.gameObject, garage.OnNextButton);
		Button("GarageBack", garage.gameObject, delegate { menu.ActivateSheet(welcome, false, 0f); });

		// Template for wheel list entries: a clickable box with a Tag and an empty label.
		GameObject item0 = new GameObject("WheelItem");
		Box(item0, 30, 30, 1, false);
		item0.AddComponent<UIButton>();
		item0.AddComponent<Tag>();
		Label("Label", item0, "");
		wheels.MenuItemPrefab = Engine.MakePrefab(item0);
		GameObject panel = Obj("WheelList", wheels.gameObject, 0, -200, 0);
		panel.AddComponent<UIPanel>();
		wheels.Grid = panel.AddComponent<UIGrid>();
		wheels.CoC = panel.AddComponent<UICenterOnChild>();
		wheels.CenteredColor = Color.green;
		wheels.DefaultColor = Color.white;
		wheels.BuySellBtn = Button("BuySell", wheels.gameObject, wheels.OnBuySellButton);
		wheels.ItemPrice = Label("ItemPrice", wheels.gameObject, "");
		wheels.Locked = Obj("Locked", wheels.gameObject, 0, 0, 0);
		wheels.Locked.AddComponent<WidgetHelper>().Widgets = new UIWidget[] { Label("LockReason", wheels.Locked, "") };
		// The IAP button is kept as its object, not as a UIButton.
		wheels.BuyIAP = Button("BuyIAP", wheels.gameObject, wheels.OnBuyIAP).gameObject;
		Button("WheelsBack", wheels.gameObject, delegate { menu.ActivateSheet(garage, false, 0f); });

		exit.MenuVolume = volume;
		exit.FadeTime = 1f;
	}

	static UIToggle[] Toggles(ControlsSheet sheet, int group, string handler, string name, params string[] labels)
	{
		UIToggle[] toggles = new UIToggle[labels.Length];
		for (int i = 0; i < labels.Length; i++)
		{
			// Buttons are named name + index, e.g. "Gearbox0" for "Automatic".
			UIButton b = Button(name + i, sheet.gameObject, null);
			UIToggle t = b.gameObject.AddComponent<UIToggle>();
			t.group = group;
			// The handler is given by method name on the sheet.
			t.onChange.Add(new EventDelegate(sheet, handler));
			Tag tag = b.gameObject.AddComponent<Tag>();
			// The Tag holds the toggle's index and display text.
			tag.IntValue = i;
			tag.StringValue = labels[i];
			// Child 0 is the "Label" that Button made, since nothing else is added to the button
			// before this line.
			b.gameObject.AddComponent<WidgetHelper>().Widgets = new UIWidget[] { b.transform.GetChild(0).GetComponent<UILabel>() };
			toggles[i] = t;
		}
		return toggles;
	}

	// What the level and map scenes share: the game manager, HUD, dialogs, inputs and vehicles.
	static void Game(int vehicle, bool map)
	{
		// The map flag sets both the welcome sheet's map cell switch and the game manager's night
		// mode.
		WelcomeSheet.HAVE_MAP_CELL = map;
		GameObject ui = UI();
		Vehicles();
		GameObject go = Obj("GameManager", null, 0, 0, 0);
		go.AddComponent<APIManager>();
		CTSGameManager gm = go.AddComponent<CTSGameManager>();
		// The game manager's test vehicle is the vehicle number passed to Load.
		gm.LocalTestVehicle = vehicle;
		gm.Night = map;
		gm.TestGearbox = GearboxType.eAutomatic;
		gm.TrafficLevel = "Traffic";
		gm.LightCargoPrefab = Cargo(false);
		gm.MainCamera = Obj("MainCamera", null, 0, 10, -20).AddComponent<Camera>();
		gm.MainCamera.gameObject.AddComponent<AudioListener>();
		gm.DirectionalLight = Obj("Sun", null, 0, 50, 0).AddComponent<Light>();
		MaterialMap paint = new MaterialMap();
		// One material map: Target is the truck paint, Source the night paint and Default the day
		// paint.
		paint.Target = Mat("TruckPaint", Color.white);
		paint.Source = Mat("NightPaint", Color.blue);
		paint.Default = Mat("DayPaint", Color.white);
		gm.MatMaps = new MaterialMap[] { paint };
		gm.Notification = Obj("Notifications", ui, 0, 0, 0).AddComponent<SSNotification>();
		gm.Notification.Label = Label("Notification", gm.Notification.gameObject, "");
		// Levels finds this object by its tag, so Game must run before Levels.
		Obj("StartPosition", null, 0, 1, 0).tag = "StartPosition";
		Obj("Destinations", null, 0, 0, 0).AddComponent<DestinationManager>();
		TrafficSystem traffic = Obj("TrafficSystem", null, 0, 0, 0).AddComponent<TrafficSystem>();
		Obj("Car1", traffic.gameObject, 10, 0, 10);
		Obj("Car2", traffic.gameObject, -10, 0, 30);
		IWManager iw = Obj("World", null, 0, 0, 0).AddComponent<IWManager>();
		iw.SpawnPoint = Obj("SpawnPoint", null, 0, 0, 0).transform;

		// Two wheel inputs, both built hidden by WheelInput.
		gm.PlayerInput = new PlayerInput[] { WheelInput("SteeringWheel", ui), WheelInput("SteeringWheelLeft", ui) };
		Hud(ui, gm);

		PerfStats stats = Obj("PerfStats", ui, 0, 0, 0).AddComponent<PerfStats>();
		stats.Label = Label("FPS", stats.gameObject, "");
		OverlayManager overlay = Obj("Overlay", ui, 0, 0, 0).AddComponent<OverlayManager>();
		overlay.Black = Obj("Black", overlay.gameObject, 0, 0, 0).AddComponent<UIWidget>();
		MessageManager messages = Obj("Messages", ui, 0, 0, 0).AddComponent<MessageManager>();
		messages.Box = Hidden("MessageBox", messages.gameObject);
		messages.Title = Label("MessageTitle", messages.Box, "");
		messages.Text = Label("MessageText", messages.Box, "");
		messages.Button = Button("MessageOk", messages.Box, null);

		// Three one-triangle meshes under a CombineChildren object; the first two use brick and
		// the third glass.
		GameObject buildings = Obj("Buildings", null, 50, 0, 0);
		buildings.AddComponent<CombineChildren>();
		Material brick = Mat("Brick", Color.gray), glass = Mat("Glass", Color.blue);
		for (int i = 0; i < 3; i++)
		{
			GameObject b = Obj("Building" + i, buildings, i * 10, 0, 0);
			Mesh mesh = new Mesh();
			mesh.vertices = new Vector3[] { Vector3.zero, Vector3.right, Vector3.up };
			mesh.SetTriangles(new int[] { 0, 1, 2 }, 0);
			b.AddComponent<MeshFilter>().sharedMesh = mesh;
			b.AddComponent<MeshRenderer>().material = i < 2 ? brick : glass;
		}
		Obj("Root", ui, 0, 0, 0).AddComponent<UIPanel>().gameObject.AddComponent<UpdateRoot>();
	}

	static PlayerInput WheelInput(string name, GameObject ui)
	{
		// The input object starts hidden, and its wheel, accelerator and brake are buttons inside
		// it.
		WheelPlayerInput input = Hidden(name, ui).AddComponent<WheelPlayerInput>();
		input.WheelObject = Button("Wheel", input.gameObject, null).gameObject;
		input.WheelObject.AddComponent<UIWidget>();
		input.AccelObject = Button("Accel", input.gameObject, null).gameObject;
		input.BrakeObject = Button("Brake", input.gameObject, null).gameObject;
		return input;
	}

	static void Hud(GameObject ui, CTSGameManager gm)
	{
		GameObject hud = Obj("HUD", ui, 0, 0, 0);
		GameMenuHelper h = hud.AddComponent<GameMenuHelper>();
		h.DriverCamera = Button("CameraBtn", hud, null);
		h.CameraName = Label("CameraName", h.DriverCamera.gameObject, "");
		h.Headlights = Button("Headlights", hud, null);
		h.CruiseControl = Button("CruiseControl", hud, null);
		h.Trailer = Button("TrailerBtn", hud, null);
		// The trailer button keeps its two icons on a WidgetHelper, then starts hidden like the
		// fuel button.
		h.Trailer.gameObject.AddComponent<WidgetHelper>().Objects = new GameObject[] { Obj("PickupIcon", h.Trailer.gameObject, 0, 0, 0), Obj("DetachIcon", h.Trailer.gameObject, 0, 0, 0) };
		h.Trailer.gameObject.SetActive(false);
		h.FuelBtn = Button("FuelBtn", hud, null);
		h.FuelBtn.gameObject.SetActive(false);
		h.GPS = Button("GPS", hud, null);
		h.ExitButton = Button("ExitButton", hud, null);
		h.DevCompleteMission = Button("DevCompleteMission", hud, null);
		h.Funds = Label("Funds", hud, "");
		h.Funds.gameObject.AddComponent<TweenScale>().to = new Vector3(1.2f, 1.2f, 1.2f);
		h.RouteDistance = Label("RouteDistance", hud, "");
		h.Debug = Label("Debug", hud, "");
		// The quit dialog and the lose screen start hidden, holding their own buttons.
		h.QuitConfirm = Hidden("QuitConfirm", hud);
		h.QuitYes = Button("QuitYes", h.QuitConfirm, null);
		h.QuitNo = Button("QuitNo", h.QuitConfirm, null);
		h.QuitApp = Button("QuitApp", h.QuitConfirm, null);
		h.HelpButton = Button("HelpBtn", h.QuitConfirm, null);
		h.LoseUI = Hidden("LoseUI", hud);
		h.LoseUIQuit = Button("LoseQuit", h.LoseUI, null);

		h.Help = Hidden("HelpDialog", hud).AddComponent<Help>();
		h.Help.Pay = Button("HelpPay", h.Help.gameObject, null);
		h.Help.Ad = Button("HelpAd", h.Help.gameObject, null);
		h.Help.Cancel = Button("HelpCancel", h.Help.gameObject, null);
		h.Reward = Hidden("RewardDialog", hud).AddComponent<Reward>();
		h.Reward.Money = Label("RewardMoney", h.Reward.gameObject, "");
		h.Reward.Distance = Label("RewardDistance", h.Reward.gameObject, "");
		h.Reward.Fuel = Label("RewardFuel", h.Reward.gameObject, "");
		h.Reward.Ok = Button("RewardOk", h.Reward.gameObject, null);
		h.Reward.Bonus = Button("RewardBonus", h.Reward.gameObject, null);
		h.BuyFuel = Hidden("FuelDialog", hud).AddComponent<BuyFuel>();
		h.BuyFuel.Info = Label("FuelInfo", h.BuyFuel.gameObject, "");
		h.BuyFuel.Ok = Button("FuelOk", h.BuyFuel.gameObject, null);
		h.BuyFuel.Ad = Button("FuelAd", h.BuyFuel.gameObject, null);
		h.BuyFuel.Cancel = Button("FuelCancel", h.BuyFuel.gameObject, null);
		h.JobDest = Hidden("JobDestDialog", hud).AddComponent<JobDest>();
		h.JobDest.Grid = Obj("DestGrid", h.JobDest.gameObject, 0, -300, 0).AddComponent<UIGrid>();
		// Template for destination entries in the job dialog's grid.
		GameObject item = new GameObject("DestItem");
		Box(item, 30, 30, 1, false);
		Label("Label", item, "");
		h.JobDest.ItemPrefab = Engine.MakePrefab(item);
		h.SimpleGPS = Hidden("GPSDialog", hud).AddComponent<SimpleGPS>();
		h.SimpleGPS.Routes = new UIButton[2];
		// Two route buttons, each with a Logo sprite child.
		for (int i = 0; i < 2; i++)
		{
			h.SimpleGPS.Routes[i] = Button("Route" + i, h.SimpleGPS.gameObject, null);
			Obj("Logo", h.SimpleGPS.Routes[i].gameObject, 0, 0, 0).AddComponent<UISprite>();
		}
		h.SimpleGPS.Fuel = Button("GPSFuel", h.SimpleGPS.gameObject, null);
		h.SimpleGPS.JobButton = Button("GPSJob", h.SimpleGPS.gameObject, null);
		h.SimpleGPS.Close = Button("GPSClose", h.SimpleGPS.gameObject, null);
	}

	static GameObject Ground(GameObject parent, float x, float z)
	{
		// A 1-high box centred at y = -0.5 puts the ground's top surface at the parent's height.
		GameObject g = Obj("Ground", parent, 0, -0.5f, 0);
		g.layer = 12;
		Box(g, x, 1, z, false);
		return g;
	}

	static IWCargoCenter CargoCenter(string name, GameObject parent, float z, GameObject prefab, string address, bool light, int spawns)
	{
		GameObject g = Obj(name, parent, 0, 0, z);
		// The cargo centre's trigger box starts disabled.
		Box(g, 20, 5, 20, true).enabled = false;
		IWCargoCenter cc = g.AddComponent<IWCargoCenter>();
		cc.CargoPrefab = prefab;
		cc.Spawns = new Transform[spawns];
		// Spawns are spaced 8 apart starting at x = -8, e.g. 3 spawns sit at -8, 0 and 8.
		for (int i = 0; i < spawns; i++) cc.Spawns[i] = Obj("Spawn" + i, g, i * 8 - 8, 1, 0).transform;
		cc.Data = new IWAssetData();
		// The custom data holds, under "CargoCenter", the name, the address, 1 for a light-truck
		// centre or 0 otherwise, and "depot".
		cc.Data.custom = new Hashtable { { "CargoCenter", new ArrayList { name, address, light ? 1 : 0, "depot" } } };
		return cc;
	}

	// Level mode: thirty levels, each with a cargo centre, a checkpoint, a fuel station and a delivery zone.
	static void Levels()
	{
		GameSceneMgr mgr = Obj("Levels", null, 0, 0, 0).AddComponent<GameSceneMgr>();
		MiniLevelmgr mini = mgr.gameObject.AddComponent<MiniLevelmgr>();
		// Each level's data is added to this list in level order.
		mini.list_allLevels = new List<MiniLevelData>();
		mgr.SkyBoxes = new Material[] { Mat("DefaultSky", Color.white), Mat("DesertSky", Color.gray), Mat("SnowSky", Color.white) };
		mgr.levels = new GameObject[30];
		mgr.ZhangAiWu = new GameObject[30];
		GameObject trailer = Cargo(true);
		for (int i = 0; i < 30; i++)
		{
			// Levels are built hidden; Level(i + 1) is stored at index i of both arrays.
			GameObject level = Hidden("Level" + (i + 1), mgr.gameObject);
			Ground(level, 100, 600);
			CargoCenter("CargoCenter", level, 30, trailer, "Depot", false, 2);
			// The checkpoint has HelpResetLogic and a trigger box collider on the same object.
			Obj("Checkpoint", level, 0, 1, 120).AddComponent<HelpResetLogic>().gameObject.AddComponent<BoxCollider>().isTrigger = true;
			GameObject fuel = Obj("FuelStation", level, 20, 0, 60);
			Box(fuel, 10, 5, 10, true);
			fuel.AddComponent<IWFuelStation>();
			GameObject end = Obj("Delivery", level, 0, 0, 250);
			Box(end, 20, 5, 20, true);
			end.AddComponent<CargoBase>();
			MiniLevelData data = level.AddComponent<MiniLevelData>();
			// Every level uses the same StartPosition object made by Game.
			data.start = GameObject.FindGameObjectWithTag("StartPosition");
			data.end = end;
			mgr.ZhangAiWu[i] = Hidden("Obstacles" + (i + 1), mgr.gameObject);
			// Each level's obstacle object holds one barrier, placed 1 unit further along z per
			// level (180 + i).
			Box(Obj("Barrier", mgr.ZhangAiWu[i], 5, 1, 180 + i), 4, 2, 1, false);
			data.list_obstacles = new List<GameObject> { mgr.ZhangAiWu[i] };
			mgr.levels[i] = level;
			mini.list_allLevels.Add(data);
		}
	}

	// Map mode: a 3x3 grid of cells joined by roads, with three cargo centres (one for light trucks),
	// a fuel station and a bus terminal.
	static void World()
	{
		// The manager and the crate prefab come from objects Game made, so Game must run before
		// World.
		IWManager iw = UnityEngine.Object.FindObjectOfType<IWManager>();
		GameObject trailer = Cargo(true), crate = UnityEngine.Object.FindObjectOfType<CTSGameManager>().LightCargoPrefab;
		for (int x = 0; x < 3; x++)
			for (int y = 0; y < 3; y++)
			{
				string key = x + "_" + y;
				// key is "x_y"; cells sit 100 apart on x and z.
				GameObject g = Obj("Cell" + key, iw.gameObject, x * 100, 0, y * 100);
				IWCell cell;
				// Cells 2_0, 0_2 and 2_2 are cargo cells, 1_0 the fuel station and 0_1 the bus
				// terminal; the rest are plain.
				if (key == "2_0" || key == "0_2" || key == "2_2") cell = g.AddComponent<IWCargoCell>();
				else if (key == "1_0") cell = g.AddComponent<IWFuelStationCell>();
				else if (key == "0_1") cell = g.AddComponent<IWBusTerminal>();
				else cell = g.AddComponent<IWCell>();
				cell.X = x;
				cell.Y = y;
				// Only the centre cell 1_1 has a sublevel.
				cell.Sublevel = key == "1_1" ? "Downtown" : null;
				Ground(g, 100, 100);
				Roads(cell, x, y);
				cell.Arrow = Hidden("Arrow" + key, g);
				cell.NPCs = Obj("NPCs" + key, g, 5, 0, 5);
				Obj("Pedestrian", cell.NPCs, 0, 0, 0);
				// Cargo, fuel and bus cells have the same four turn arrows, set by name as a scene file sets them.
				if (cell is IWTurnCell || cell is IWBusTerminal)
					foreach (string arrow in new[] { "EnterTurnRight", "EnterTurnLeft", "ExitTurnRight", "ExitTurnLeft" })
						cell.GetType().GetField(arrow).SetValue(cell, Hidden(arrow + key, g));
				IWAsset asset = null;
				if (cell is IWCargoCell)
				{
					// 2_0 gives 1, 0_2 gives 2 and 2_2 gives 3; only centre 3 uses the crate and
					// is marked light, and each centre's address is DestinationManager.Names[i].
					int i = key == "2_0" ? 1 : key == "0_2" ? 2 : 3;
					asset = CargoCenter("CargoCenter" + key, g, 25, i == 3 ? crate : trailer, DestinationManager.Names[i], i == 3, 3);
				}
				else if (cell is IWFuelStationCell)
				{
					GameObject fuel = Obj("FuelStation" + key, g, 0, 0, 25);
					Box(fuel, 20, 5, 20, true);
					asset = fuel.AddComponent<IWFuelStation>();
					// The fuel station gets empty asset data.
					asset.Data = new IWAssetData();
				}
				if (asset != null)
				{
					IWDestination dest = asset.gameObject.AddComponent<IWDestination>();
					dest.Asset = asset;
					// Cargo centres and fuel stations get different destination types.
					dest.Type = asset is IWCargoCenter ? IWDestinationType.IWDestination3 : IWDestinationType.IWDestination4;
				}
			}
	}

	// For each side with a neighbour: an entry waypoint facing into the cell and an exit facing out.
	static void Roads(IWCell cell, int x, int y)
	{
		foreach (IWDirection dir in IWCell.Directions)
		{
			// dx and dy are the step to the neighbour: east is +x, west -x, north +y, south -y.
			int dx = dir == IWDirection.IWEast ? 1 : dir == IWDirection.IWWest ? -1 : 0;
			int dy = dir == IWDirection.IWNorth ? 1 : dir == IWDirection.IWSouth ? -1 : 0;
			// Sides off the 3 × 3 grid are skipped, e.g. cell 0_0 gets only north and east
			// waypoints.
			if (x + dx < 0 || x + dx > 2 || y + dy < 0 || y + dy > 2) continue;
			// The facing angle is the direction's index in IWCell.Directions times 90 degrees.
			float angle = Array.IndexOf(IWCell.Directions, dir) * 90f;
			// Both waypoints sit 45 toward the side and 3 to either side of it, e.g. east gives
			// entry (45, 1, -3) and exit (45, 1, 3).
			TrafficWaypoint entry = Obj(dir + "Entry", cell.gameObject, dx * 45 + dy * 3, 1, dy * 45 - dx * 3).AddComponent<TrafficWaypoint>();
			// The entry faces opposite the side's angle, into the cell; the exit faces the angle,
			// out of it.
			entry.transform.rotation = Quaternion.Euler(0, angle + 180, 0);
			TrafficWaypoint exit = Obj(dir + "Exit", cell.gameObject, dx * 45 - dy * 3, 1, dy * 45 + dx * 3).AddComponent<TrafficWaypoint>();
			exit.transform.rotation = Quaternion.Euler(0, angle, 0);
			TrafficWaypoint[] entries = { entry }, exits = { exit };
			if (dir == IWDirection.IWNorth) { cell.TrafficNorthEntries = entries; cell.TrafficNorthExits = exits; }
			if (dir == IWDirection.IWEast) { cell.TrafficEastEntries = entries; cell.TrafficEastExits = exits; }
			if (dir == IWDirection.IWSouth) { cell.TrafficSouthEntries = entries; cell.TrafficSouthExits = exits; }
			if (dir == IWDirection.IWWest) { cell.TrafficWestEntries = entries; cell.TrafficWestExits = exits; }
		}
	}
}
