/*
 * Runs one driving session on top of CarGameManager: it spawns and configures the player's truck,
 * wires the in-game menu buttons, and reacts to IWManager events (cell changes, path updates,
 * targets reached) to drive navigation arrows and the route-distance label. Jobs move through a
 * fixed cycle: a cargo center is loaded and filled with generated jobs, the player attaches cargo
 * (picking a destination first when WelcomeSheet.HAVE_MAP_CELL is set), drives to the destination
 * cell and detaches it, which finishes the job and shows the reward. Most teleports and UI swaps
 * run inside OverlayManager.DoCycle, and many of them first call UpdateWorldOrigin so the vehicle,
 * camera and trailer follow the shifted world. The shared state includes _vim, _job,
 * _activeCellEntry and _local.Spawn, which together record where the player entered the current
 * cell, plus the _checkFuel flag, which separates the out-of-fuel flow from the ordinary help
 * flow.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CTSGameManager : CarGameManager
{
	/// <summary>
	/// One input component per input mode, indexed by (int)_local.InputMode; Start shows only the
	/// selected one unless a gamepad is found.
	/// </summary>
	public PlayerInput[] PlayerInput;
	public GameObject	LightCargoPrefab;
	private GameObject	spawnPointObj;
	public bool			Night;
	public GearboxType	TestGearbox;

	public SSNotification Notification;
	public string		TrafficLevel;
	/// <summary>
	/// Each entry's Target material takes on its Source in Awake and returns to its Default in
	/// OnDestroy.
	/// </summary>
	public MaterialMap[] MatMaps;

	/// <summary>
	/// Set in Awake to the most recently awoken manager.
	/// </summary>
	public static CTSGameManager instance;

	/// <summary>
	/// Pools of inactive objects keyed by string, filled by ReleaseCacheObject and drained by
	/// CreateCacheObject; cargo uses keys of the form "t|" plus its base type.
	/// </summary>
	protected Dictionary<string, BetterList<GameObject>> _objectCache = new Dictionary<string, BetterList<GameObject>>();

	protected float			_gameStartTime;
	protected Transform		_spawnPoint;
	protected vp_Timer		_fadeInTimer;
	protected GameMenuHelper _gmh;
	public VehicleInputManager _vim;
	protected IWManager         _iw;
	/// <summary>
	/// Becomes true once IWManager reports ready; it gates vehicle spawning in Update and the
	/// minimap.
	/// </summary>
	protected bool				_managerready;
	protected APIManager        _api;
	public Job				_job;
	/// <summary>
	/// One-shot flag: only the first cell change after spawning computes an automatic route to a
	/// pickup.
	/// </summary>
	protected bool				_spawnNavigate = true;
	/// <summary>
	/// Side of the current cell the player entered through; it picks the reset entry, the spawn
	/// record and the arrows shown when a route ends in the current cell.
	/// </summary>
	protected IWDirection		_activeCellEntry;
	protected Stats				_stats;
	/// <summary>
	/// True in normal play; Update clears it when the truck is stranded without fuel, and
	/// OnPayCompleted and OnAdCompleted use it to choose between a full reset and a simple refuel
	/// before setting it again.
	/// </summary>
	protected bool				_checkFuel = true;
	/// <summary>
	/// Non-null only when Start found a connected joystick; SpawnLocalVehicle then uses it in place
	/// of the PlayerInput array.
	/// </summary>
	protected PlayerInput		_gamepadInput;

	protected override void Awake()
	{
		instance = this;

		// Copies shader and properties from each Source into its Target before any scene renderer
		// uses them; OnDestroy undoes this from Default, so the swap lasts no longer than this
		// manager.
		if (MatMaps != null && MatMaps.Length > 0)
		{
			foreach (MaterialMap p in MatMaps)
			{
				Material target = p.Target;
				Material source = p.Source;
				target.shader = source.shader;
				target.CopyPropertiesFromMaterial(source);
			}
		}
		
		// Looked up before base.Awake and kept for Update, which passes it to SpawnLocalVehicle.
		spawnPointObj = GameObject.FindGameObjectWithTag("StartPosition");
		base.Awake();

		// Outside real gameplay the session always drives the test vehicle chosen in the
		// inspector.
		if (!_local.RealGameplay)
		{
			_local.VehicleID = LocalTestVehicle;
		}
	}

	/// <summary>
	/// Builds num - 1 jobs for a cargo center with num spawn slots. One random index gets a fixed
	/// "Divtek" job; every other slot gets a random destination, cargo name and bonus. For num = 4,
	/// flag lies in 0..2 and three jobs result, one of them fixed.
	/// </summary>
	public List<Job> GetAllJobs(int num)
	{
		List<Job> jobs = new List<Job>(); 
		string[] cargoNames = new string[]{"Christmas Goods", "Divtek", "OLED TV's", };
		int[] adBonus = new int[] { 5000, 4500, 3500 };
		int[] caseBonus = new int[] { 1000, 1500, 2000};
		int[] destPartID = new int[]{4, 5, 20, 21, 22, 23, 24, 26, 31,
			25, 30, 41, 42, 41};

		// Random.Range with int arguments excludes the upper bound, so flag lies in 0..num-2,
		// which is exactly the index range of the loop.
		int flag = UnityEngine.Random.Range (0, num - 1);
		for (int i = 0; i < num - 1; i++)
		{	
			if (i != flag) {
				// Derived only from num, e.g. num = 4 gives 3314149.
				int id = 3314145 + num;
				int destId = destPartID [UnityEngine.Random.Range (0, destPartID.Length)];
				string name = cargoNames [UnityEngine.Random.Range (0, cargoNames.Length)];
				// Players without CargoLight draw from adBonus (5000/4500/3500); the others draw
				// from caseBonus (1000/1500/2000). Both arrays have three entries, so indexing
				// caseBonus with adBonus.Length stays in range.
				int awd = LocalPlayer.Instance ().CargoLight == false
            ? adBonus [UnityEngine.Random.Range (0, adBonus.Length)]
            : caseBonus [UnityEngine.Random.Range (0, adBonus.Length)];
            
				// Stored as 1 when the current vehicle is a light truck and 0 otherwise.
				int lttruck = GameData.GetVehicle(Local.VehicleID).LightTruck
            ? 1 : 0;
				int cargotype = 2;
				int rewardID = 64;
				Job job = new Job(id, destId, name, awd, lttruck, cargotype, rewardID);
				jobs.Add (job);
			} else {
				Job job = new Job(0, 5, "Divtek", 1500, 0, 2, 64);
				jobs.Add (job);
			}
	
		}
		return jobs;
	}

	/// <summary>
	/// Returns five hard-coded jobs. It does not depend on any instance state, which is why it can
	/// be static.
	/// </summary>
	public static List<Job> GetAllJobs()
	{
		List<Job> jobs = new List<Job>(); 

		Job j1 = new Job (331451, 23, "Christmas Goods", 5000, 1, 2, 64);
		jobs.Add (j1);

		Job j2 = new Job (331450, 24, "Christmas Goods", 5000, 1, 4, 64);
		jobs.Add (j2);

		Job j3 = new Job (331449, 25, "Divtek", 1500, 1, 8, 64);
		jobs.Add (j3);

		Job j4 = new Job (331448, 26, "Divtek", 1500, 0, 9, 64);
		jobs.Add (j4);

		Job j5 = new Job (331447, 27, "OLED TV's", 1800, 1, 16, 64);
		jobs.Add (j5);
		return jobs;
	}

	/// <summary>
	/// Goes straight to OnBuyFuelComplete, so funds are charged and fuel added in one step, with no
	/// server call.
	/// </summary>
	public void BuyFuel(float needMoney, int amount)
	{
		OnBuyFuelComplete(needMoney, amount);
	}

	public void ChangeCamera()
	{
		if (_vim != null)
		{
			// The camera index from _vim is zero-based; the label shows it plus one, so index 0
			// reads "1".
			int cam = _vim.ChangeCamera();
			GameMenuHelper.Instance.CameraName.text = String.Format("{0}", cam + 1);
		}
	}
	
	public void ChangeHeadlights()
	{
		if (_localVehicle != null)
		{
			if (_vim.ChangeHeadlights() == true)
				GameMenuHelper.Instance.Headlights.defaultColor = Color.green;
			else
				GameMenuHelper.Instance.Headlights.defaultColor = Color.white;
		}
	}

	/// <summary>
	/// Takes an object from the pool for key, or instantiates prefab when the pool is empty, then
	/// places and activates it. Objects come off the end of the list, so the most recently released
	/// one is reused first.
	/// </summary>
	public GameObject CreateCacheObject(string key, GameObject prefab, Vector3 pos, Quaternion rot)
	{
		if (!_objectCache.ContainsKey(key))
		{
			_objectCache.Add (key, new BetterList<GameObject>());
		}

		BetterList<GameObject> objs = _objectCache[key];
		if (objs.size == 0)
		{
			objs.Add (Instantiate(prefab, pos, rot) as GameObject);
		}

		GameObject obj = objs.Pop ();
		obj.transform.position = pos;
		obj.transform.rotation = rot;
		obj.SetActive(true);

		return obj;
	}

	void CruiseCallback(object arg)
	{
		bool on = (bool)arg;

		_gmh.CruiseControl.defaultColor = on ? Color.blue : Color.white;
	}
	
	/// <summary>
	/// Route filter for light trucks: it accepts an asset only when its custom data has a
	/// "CargoCenter" list with more than three entries whose element at index 2 converts to 1. Any
	/// other asset, including one without custom data, is rejected.
	/// </summary>
	bool FilterLightCargoCenters(object arg)
	{
		IWAssetData data = arg as IWAssetData;
		if (data != null)
		{
			IDictionary custom = data.custom as IDictionary;
			if (custom != null && custom.Contains("CargoCenter") == true)
			{
				IList list = custom["CargoCenter"] as IList;
				if (list.Count > 3)
				{
					return Convert.ToInt32(list[2]) == 1;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Game level specific override
	/// </summary>
	/// <returns></returns>
	protected virtual float GetLowQualityCameraFarClip()
	{
		// Far clip plane used by Start when _local.GameQuality is eLow; at other quality levels
		// Start uses 260.
		return 125.0f;
	}

	/// <summary>
	/// Gets the player's vehicle waypoint.
	/// </summary>
	/// <returns>The player vehicle waypoint.</returns>
	public override TrafficWaypoint GetPlayerVehicleWaypoint()
	{
		if (_vim != null)
		{
			return _vim.Waypoint;
		}

		return null;
	}
	
	/// <summary>
	/// Turns _local.Spawn, stored as "&lt;cellKey&gt; &lt;direction&gt;", into a spawn transform.
	/// An empty record spawns at cell "0_0" with the default direction.
	/// </summary>
	protected override Transform GetSpawnPoint()
	{
		if (!String.IsNullOrEmpty(_local.Spawn))
		{
			char[] delim = {' '};
			string[] part = _local.Spawn.Split(delim);
			IWDirection dir = default(IWDirection);
			// Matches substrings, so the "IWEast"-style names that OnIWCellChanged writes with
			// ToString() are recognised. If no direction word is found, dir keeps its default
			// value.
			if (part[1].IndexOf("East") >= 0)
				dir = IWDirection.IWEast;
			else if (part[1].IndexOf("West") >= 0)
				dir = IWDirection.IWWest;
			else if (part[1].IndexOf("North") >= 0)
				dir = IWDirection.IWNorth;
			else if (part[1].IndexOf("South") >= 0)
				dir = IWDirection.IWSouth;

			// Remembered so that HelpResetVehicle and the arrow logic know which side the player
			// entered from.
			_activeCellEntry = dir;
			IWManager.Instance.InitializeSpawn(part[0], dir);
		}
		else
		{
			IWManager.Instance.InitializeSpawn("0_0", default(IWDirection));
		}

		return IWManager.Instance.SpawnPoint;
	}

	//
	// when we know for sure there is something wrong, display message based on error code.
	//
	private void HandleResponseError(APIResponse r)
	{
		// These three codes are handled as an invalid session: the message's callback clears the
		// token and quits to the menu. An "HTTP Error" gets a message whose callback does nothing,
		// and any other code is shown as a plain notification.
		if (r.Error == "errNoProfile" ||
		    r.Error == "errNoProfileLoaded" ||
		    r.Error == "errToken")
		{
			MessageManager.Instance.AddMessage("Your session has expired!\nLet's restart the game.", "Error", new SSTools.Callback(RestartGameCallback));
		}
		else if (r.Error == "HTTP Error")
		{
			MessageManager.Instance.AddMessage("Please check your Internet connection!", "Error", new SSTools.Callback(delegate()
			                                                                                                            {
			}), "Retry");
		}
		else
		{
			Notification.Add(r.Error, true);
		}
	}
	
	/// <summary>
	/// Puts the vehicle back on the road. On map cells it moves to the traffic entry matching
	/// _activeCellEntry, or the cell's first entry if none matches; otherwise it moves to
	/// HelpResetLogic's current collision object. In both cases a trailer is re-aligned behind the
	/// truck.
	/// </summary>
	private void HelpResetVehicle()
	{
		// Clearing traffic first keeps NPC cars from being where the truck is about to be placed.
		if (WelcomeSheet.HAVE_MAP_CELL) {
			TrafficSystem ts = TrafficSystem.Instance ();
			if (ts != null)
				ts.Clear ();
			IWCell cell = IWPlayer.Instance.Cell;
			BetterList<IWRoadData> entries = new BetterList<IWRoadData> ();
			BetterList<IWRoadData> exits = new BetterList<IWRoadData> ();
			cell.GetAllTrafficEntries (entries, exits);
			IWRoadData entry = null;
			
			foreach (IWRoadData r in entries) {
				if (r.direction == _activeCellEntry) {
					entry = r;
					break;
				}
			}
			if (entry == null) {
				entry = entries [0];
			}
			
			// The truck takes the entry waypoint's heading before it is moved to its position.
			_vim.transform.rotation = entry.waypoint.Transf.rotation;
			
			RaycastHit hit;
			GameObject spawnObj = new GameObject ("helpspawnpoint");
			// Casts down at most 10 units against layer 12 only, and lifts the hit point by 0.8
			// units so the wheels start above the ground.
			if (Physics.Raycast (entry.waypoint.Transf.position, 
			                    -Vector3.up, out hit, 10.0f, 1 << 12)) {
				spawnObj.transform.position = hit.point;
				spawnObj.transform.Translate (0.8f * Vector3.up);
			}
			_vim.transform.position = spawnObj.transform.position;
			
			CTSVehicle vehicle = _vim as CTSVehicle;
			if (vehicle != null && vehicle.Trailer != null) {
				Trailer trailer = vehicle.Trailer;
				trailer.Transf.rotation = _vim.transform.rotation;
				// Offset from the truck's tow point to the trailer's anchor; translating the
				// trailer by its negative brings the anchor onto the tow point.
				Vector3 offset = trailer.Anchor.position - vehicle.TrailerTowPoint.position;
				trailer.Transf.Translate (-offset, Space.World);
			}
			
			// The temporary object only carried a position, so it is destroyed at once.
			DestroyImmediate (spawnObj);
		} else {
			print (HelpResetLogic.Instance.CurColliObj == null ? "111" : "222w");
			CTSVehicle vehicle = _vim as CTSVehicle;
			if (HelpResetLogic.Instance.CurColliObj != null) {
				// Change runs two seconds later to release the rotation locks on the truck and
				// trailer.
				Invoke ("Change", 2.0f);
				_vim.transform.rotation = HelpResetLogic.Instance.CurColliObj.transform.rotation;
				_vim.transform.position = HelpResetLogic.Instance.CurColliObj.transform.position;
			}
			if (vehicle != null && vehicle.Trailer != null) {
				Trailer trailer = vehicle.Trailer;
				trailer.Transf.rotation = _vim.transform.rotation;
				Vector3 offset = trailer.Anchor.position - vehicle.TrailerTowPoint.position;
				trailer.Transf.Translate (-offset, Space.World);
			}
		}

	}
	
	/// <summary>
	/// Expects a cell key such as "12_7", which gives x = 12 and y = 7, and sets a route to that
	/// cell. The route may enter from any of the four sides. Only routes with at least one step
	/// update the arrows and the distance label.
	/// </summary>
	public	void	NavigateToJobDestination(string destination)
	{
		if (WelcomeSheet.HAVE_MAP_CELL) {
			
			Debug.Log ("destination   :  " + destination);
			int pos = destination.IndexOf ("_");
			int x = Convert.ToInt32 (destination.Substring (0, pos));
			int y = Convert.ToInt32 (destination.Substring (pos + 1));
			
			var rd = _iw.SetRouteTarget (x, y, IWDirection.IWEast | IWDirection.IWNorth
                                     | IWDirection.IWSouth | IWDirection.IWWest, IWDestinationType.IWDestination3, IWPlayer.Instance.Cell);
			if (rd != null && rd.path.size > 0) {
				_iw.HideDirectionArrows ();
				ShowStartDirectionArrows (rd);
				// A path of n cells means n - 1 cell crossings, which SetTravelingDistance turns
				// into kilometres.
				SetTravelingDistance (rd.path.size - 1);
			}
		}
	}

	/// <summary>
	/// Called by name through Invoke from HelpResetVehicle; it unfreezes rotation on the truck and
	/// on any attached trailer.
	/// </summary>
	public	void	Change() {
		_vim.transform.rigidbody.freezeRotation = false;
		CTSVehicle vehicle = _vim as CTSVehicle;
		if (vehicle != null && vehicle.Trailer != null) {		
			Trailer trailer = vehicle.Trailer;
			trailer.transform.rigidbody.freezeRotation = false;
		}
		
	}

	/// <summary>
	/// On success the new token is stored first, then the same refuel-or-reset cycle as
	/// OnPayCompleted runs, ending with OnQuit_No, which saves the game and unpauses it.
	/// </summary>
	void OnAdCompleted(APIResponse r)
	{
		if (r.IsResponseSuccess())
		{
			_local.Token = SSTools.GetDictString("token", r.Dict);
			OverlayManager.Instance.DoCycle(delegate()
			                                {
				// _checkFuel is true when help was asked for without running dry, so the vehicle
				// is also repositioned. A false value means Update stopped the truck for lack of
				// fuel; then only the origin is recentred and the flag is re-armed.
				if (_checkFuel == true) {
					HelpResetVehicle ();
					_vim.AddFuel (20f);
				} else {
					UpdateWorldOrigin();
					_checkFuel = true;
					_vim.AddFuel (20f);
				}
				OnQuit_No ();
			}, null);
		}
		else
		{
			HandleResponseError(r);
		}
	}

	void OnAdsFuelCallback(object args)
	{
		_vim.CameraScript.enabled = true;
	}

	void OnApplicationPause(bool pauseStatus)
	{
	}

	void OnBuyFuelCallback(object args)
	{
		_vim.CameraScript.enabled = true;
		// Passes a cost of 0, so UpdateFunds changes the balance by nothing and only the fuel
		// amount in args is added.
		BuyFuel(0f, (int)args);
	}

	void OnBuyFuelComplete(float funds, int amount)
	{
		UpdateFunds(-(int)funds);
		_vim.AddFuel(amount);
		Notification.Add("Fuel added!", true);
	}

	void OnCancelFuelCallback()
	{
		_vim.CameraScript.enabled = true;
	}

	/// <summary>
	/// A job list is built only when the API manager component exists and cc is not null.
	/// </summary>
	public void OnCargoCenterLoaded(IWCargoCenter cc, IList jobs)
	{
		if (cc != null)
		{
			IWCargoCell cell = cc.GetComponentInParent<IWCargoCell>();
			if (Api != null)
			{
				OnJobList(cc, cell, jobs);
			}
		}
	}

	/// <summary>
	/// Shows or hides the trailer button; when it is shown, UpdateTrailerUI switches it to its
	/// attach icon. OnCargoTriggeredDetach does the same with the detach icon.
	/// </summary>
	public void OnCargoTriggered(bool triggered)
	{
		_gmh.Trailer.transform.gameObject.SetActive(triggered);
		if (triggered) {
			UpdateTrailerUI ();
		}
	}

	public void OnCargoTriggeredDetach(bool triggered)
	{
		_gmh.Trailer.transform.gameObject.SetActive(triggered);
		if (triggered) {
			UpdateTrailerUIDetach();
		}
	}

	public	void	OnCruiseControl()
	{
		if (_localVehicle != null)
		{
			_vim.SetCruiseControl(new SSTools.CallbackArg(CruiseCallback));
		}
	}

	protected void OnDestroy()
	{
		if (MatMaps != null && MatMaps.Length > 0)
		{
			foreach (MaterialMap p in MatMaps)
			{
				Material target = p.Target;
				Material source = p.Default;
				target.shader = source.shader;
				target.CopyPropertiesFromMaterial(source);
			}
		}
	}

	/// <summary>
	/// Quitting the application runs the same path as the quit button, so play time, distance and
	/// fuel are still recorded.
	/// </summary>
	void OnApplicationQuit()
	{
		OnQuit_Yes();
		Debug.Log ("dwada++4135");
	}

	// when game is over, we show a quit and cancel dialog to see if user really want to quit.
	// ok, time to show ads.
	public void OnExitButton()
	{
		CytarenSdk.Instance.ShowInterstitial ();
		ShowQuitConfirm();
	}

	/// <summary>
	/// The first delegate recentres the world; the second books the trip into the vehicle and the
	/// stats, freezes the truck and shows the reward. RewardID reaches Reward.Show unchanged.
	/// </summary>
	void OnFinishJob(int RewardID)
	{
		OverlayManager.Instance.DoCycle(delegate()
		                                {
			UpdateWorldOrigin();
		}, delegate () 
			{
			// stop player from controling our car.
			VehicleProperties vp = GameData.GetVehicle(_local.VehicleID);
			vp.Jobs++;
			// The per-job counter is read and then zeroed, so the next job measures only its own
			// distance.
			int distance = _vim.TravelDistance;
			_vim.TravelDistance = 0;
			Stats.Distance += distance;
			Stats.Fuel += _vim.GetFuelConsumed();
			
			
			_vim.CameraScript.enabled = false;
			_vim.enabled = false;
			
			// Disable shifting gear.
			Drivetrain localDrivetrain = _vim.GetComponent<Drivetrain>();
			// The gear is set back to first while the truck's input is disabled.
			localDrivetrain.gear = localDrivetrain.first;
			
			// Distance is the sum of this leg and the stored Distance_Use, divided by 1000 with
			// integer division: 4500 + 1200 = 5700 gives 5.
			_gmh.Reward.Show(_local.AdValue, true, RewardID, (distance + LocalPlayer.Instance().Distance_Use) / 1000, Mathf.RoundToInt( _vim.GetFuelConsumed() + LocalPlayer.Instance().Fuel_Use) , OnRewardOk, OnRewardBonus);
			CytarenSdk.Instance.ShowInterstitial ();
			_vim.ResetFuelConsumed ();
		});
	}

	/// <summary>
	/// Message Callback when player encounters fuel station.
	/// </summary>
	/// <param name="entered"></param>
	public	void	OnFuelStation(bool entered)
	{
		// The fuel button appears only for vehicles that have at least one tank.
		FuelTank[] tanks = _localVehicle.GetComponent<Drivetrain>().fuelTanks;
		if(tanks.Length>0)
			_gmh.FuelBtn.transform.gameObject.SetActive(entered);
	}

	public	void	OnFuelStationBtn()
	{
		Drivetrain dt = _localVehicle.GetComponent<Drivetrain>();
		// Refuelling needs the truck nearly stopped (velo no more than 1.0); the dialog then uses
		// the first tank's capacity and level.
		if (dt.velo > 1.0f)
			Notification.Add("You have to Stop!", true);
		else {
			FuelTank[] tanks = dt.fuelTanks;
			if (tanks.Length > 0) {
				FuelTank ft = tanks[0];

				OverlayManager.Instance.DoCycle(delegate() {
					UpdateWorldOrigin();
					_gmh.BuyFuel.Show (ft.tankCapacity, ft.currentFuel, _local.FuelPrice, _local.AdValue, false, OnBuyFuelCallback, OnAdsFuelCallback, OnCancelFuelCallback); 
				}, null);
			}
		}
	}
	
	public	void	OnHelp()
	{
		_gmh.QuitConfirm.SetActive(false);
		_gmh.Help.Show(OnHelpPay, OnHelpAd, OnHelpCancel);
	}

	/// <summary>
	/// The same pause is lifted here as in OnHelpCancel, but only after the video has been started
	/// with HelpAd as its callback.
	/// </summary>
	void OnHelpAd()
	{
		CytarenSdk.PlayVideo(HelpAd);
		Time.timeScale = 1f;
	}

	public void HelpAd()
	{
		_vim.CameraScript.enabled = true;
		LocalPlayer.Instance ().AdConf--;
		OnPayCompleted ();
	}

	void OnHelpCancel()
	{
		Time.timeScale = 1f;
		AudioListener.pause = false;
	}

	/// <summary>
	/// The 70 is deducted only if the balance stays at zero or above: 100 becomes 30, while 50
	/// stays 50. OnPayCompleted runs in both cases.
	/// </summary>
	void OnHelpPay()
	{
		_vim.CameraScript.enabled = true;
		int funds = LocalPlayer.Instance ().Funds - 70;
		if (funds >= 0) {
			LocalPlayer.Instance().Funds = funds;
			GameMenuHelper.Instance.Funds.text = LocalPlayer.Instance().Funds.ToString();

		}
		OnPayCompleted ();
	}

	private void OnInitialFadeIn()
	{
	}

	/// <summary>
	/// arg is an object array holding the new cell and the waypoint it was entered by. The
	/// direction is recorded only when that waypoint is an entry on a side the cell exits to, and
	/// it is written to _local.Spawn in the same "&lt;key&gt; &lt;direction&gt;" form that
	/// GetSpawnPoint parses.
	/// </summary>
	void OnIWCellChanged(object arg)
	{
		object[] part = arg as object[];
		IWCell cell = part [0] as IWCell;
		TrafficWaypoint trafficWaypoint = part [1] as TrafficWaypoint;
		string cellKey = cell.GetKey ();
		if (cell.IsExit (IWDirection.IWEast) && cell.IsEastEntry(trafficWaypoint)) {
			_activeCellEntry = IWDirection.IWEast;
			_local.Spawn = cellKey + " " + IWDirection.IWEast.ToString ();
		} else if (cell.IsExit (IWDirection.IWWest) && cell.IsWestEntry(trafficWaypoint)) {
			_activeCellEntry = IWDirection.IWWest;
			_local.Spawn = cellKey + " " + IWDirection.IWWest.ToString ();
		} else if (cell.IsExit (IWDirection.IWNorth) && cell.IsNorthEntry(trafficWaypoint)) {
			_activeCellEntry = IWDirection.IWNorth;
			_local.Spawn = cellKey + " " + IWDirection.IWNorth.ToString ();
		} else if (cell.IsExit (IWDirection.IWSouth) && cell.IsSouthEntry(trafficWaypoint)) {
			_activeCellEntry = IWDirection.IWSouth;
			_local.Spawn = cellKey + " " + IWDirection.IWSouth.ToString ();
		}
		// Adds the sublevel name to the key for the debug label only; _local.Spawn keeps the bare
		// key.
		if (_iw.Cells [cell.GetKey ()].sublevel != null) {		
			cellKey += " - " + _iw.Cells[cell.GetKey ()].sublevel.Name;
		}



		// Runs once per session. It finds one route from the first entry waypoint on the recorded
		// side of the spawn cell, using the light-truck filter when needed, and starts navigating
		// along it.
		if (_spawnNavigate) {
			
			_spawnNavigate = false;

			char[] delim = {' '};
			string[] spawn = _local.Spawn.Split(delim);
			IWDirection dir = _activeCellEntry;

			if(_iw.Cells.ContainsKey (spawn [0]))
			{

				IWCell spawnCell = _iw.Cells[spawn [0]].cell;
				if (spawnCell != null && dir != IWDirection.IWNone) {
					trafficWaypoint = null;
					// Each side's entry list is read at index 0. With IWNone the block is skipped
					// entirely.
					switch (dir) {
					case IWDirection.IWNorth:
						trafficWaypoint = spawnCell.TrafficNorthEntries [0];
						break;
					case IWDirection.IWSouth:
						trafficWaypoint = spawnCell.TrafficSouthEntries [0];
						break;
					case IWDirection.IWWest:
						trafficWaypoint = spawnCell.TrafficWestEntries [0];
						break;
					case IWDirection.IWEast:
						trafficWaypoint = spawnCell.TrafficEastEntries [0];
						break;
					}
					LightTruck lightTruck = _vim as LightTruck;
					IWManager.IWRouteData[] rd = null;
					if(lightTruck != null)
					{
						rd = _iw.FindDestinationRoute(spawnCell, trafficWaypoint, IWDestinationType.IWDestination3, 1, 
						                              FilterLightCargoCenters);
					}
					else
						rd = _iw.FindDestinationRoute(spawnCell, trafficWaypoint, IWDestinationType.IWDestination3, 1);
					// Reads rd.Length directly, so it relies on FindDestinationRoute returning an
					// array.
					if (rd.Length > 0) {
						OnNavigateToPU(rd[0]);
					}
				}
			}
		}
		GameMenuHelper.Instance.Debug.text = cellKey;
		
	}
	
	/// <summary>
	/// When the next target becomes active, the target's cell arrows are redrawn to show the side
	/// the route enters by, which is the entry of the last path step. A cargo center in the current
	/// job's destination cell also gets its parking enabled.
	/// </summary>
	void OnIWNextTarget(object arg)
	{
		object[] part = arg as object[];
		IWDestination dest = part[0] as IWDestination;
		IWManager.IWRouteData rd = part[1] as IWManager.IWRouteData;
		
		var cc = dest.Asset as IWCargoCenter;
		if (cc != null)
		{
			IWCargoCell cell = cc.GetComponentInParent<IWCargoCell>();
			if (cell != null)
			{
				if (_job != null && cell.GetKey() == _job.Destination && cc.IsParkingEnabled() == false)
				{
					cc.EnableParking();
				}
				
				if (rd != null && rd.path.size > 0)
				{
					IWDirection dir = rd.path[rd.path.size - 1].entry;
					
					cell.ResetDirectionArrows();
					cell.ShowCargoEntryDirection(dir);
				}
			}
		}
		else
		{
			var fs = dest.Asset as IWFuelStation;
			if (fs != null)
			{
				var sc = fs.GetComponentInParent<IWFuelStationCell>();
				if (sc != null)
				{
					if (rd != null && rd.path.size > 0)
					{
						IWDirection dir = rd.path[rd.path.size - 1].entry;
						
						sc.ResetDirectionArrows();
						sc.ShowFuelEntryDirection(dir);
					}
				}
			}
		}
	}
	
	void OnIWPathUpdated(object arg)
	{
		var rd = arg as IWManager.IWRouteData;
		if (rd != null)
		{
			// Remaining crossings equal path size minus the current index minus one; with 10 cells
			// and pathidx 4 the label shows 5 × 6 = "30km".
			SetTravelingDistance(rd.path.size - rd.pathidx - 1);
		}
	}
	
	/// <summary>
	/// Does the same arrow and parking work as OnIWNextTarget, then hides the distance label
	/// because the target has been reached.
	/// </summary>
	void OnIWTargetReached(object arg)
	{
		object[] part = arg as object[];
		IWDestination dest = part[0] as IWDestination;
		IWManager.IWRouteData rd = part[1] as IWManager.IWRouteData;
		
		var cc = dest.Asset as IWCargoCenter;
		if (cc != null)
		{
			IWCargoCell cell = cc.GetComponentInParent<IWCargoCell>();
			if (cell != null)
			{
				if (_job != null && cell.GetKey() == _job.Destination && cc.IsParkingEnabled() == false)
				{
					cc.EnableParking();
				}
				if (rd != null && rd.path.size > 0)
				{
					IWDirection dir = rd.path[rd.path.size - 1].entry;
					
					cell.ResetDirectionArrows();
					cell.ShowCargoEntryDirection(dir);
				}
			}
		}
		else
		{
			var fs = dest.Asset as IWFuelStation;
			if (fs != null)
			{
				var sc = fs.GetComponentInParent<IWFuelStationCell>();
				if (sc != null)
				{
					if (rd != null && rd.path.size > 0)
					{
						IWDirection dir = rd.path[rd.path.size - 1].entry;
						
						sc.ResetDirectionArrows();
						sc.ShowFuelEntryDirection(dir);
					}
				}
			}
		}
		
		_gmh.RouteDistance.transform.gameObject.SetActive(false);
	}

	/// <summary>
	/// Offers the job up to 15 destinations at different route lengths. allDest holds one entry per
	/// DestinationManager name, so it can be indexed by destination number. Candidates are
	/// reachable cells not yet used by the player.
	/// </summary>
	void OnJobDest (Job j, IWCargoCenter cc, CargoBase cb) {
		// Clears any destinations left from an earlier offer of the same job.
		j.ClearDestinations ();
		List<JobDestination> allDest = new List<JobDestination> ();
		List<JobDestination> chosenDest = new List<JobDestination> ();

		int size = DestinationManager.Names.Length;

		List<Vector2> cells = DestinationManager.Instance.Cells;
		string[] names = DestinationManager.Names;

		int maxdistance = 0;
		Dictionary<int, int> candidates = new Dictionary<int, int> ();
		List<int> distances = new List<int> ();

		for (int i = 0; i < size; i++) {
			// A zero coordinate has no cell to route to, so it gets a placeholder entry with zero
			// distance. That entry stays in allDest so indexes still line up with i.
			if (cells[i] == Vector2.zero)
					allDest.Add(new JobDestination (i, 0, 0, "Passau: Epic Logistics"));
			else {

			int x = (int)cells[i].x;
			int y = (int)cells[i].y;

			var rd = _iw.SetRouteTarget(x, y, IWDirection.IWEast | IWDirection.IWNorth
                                         | IWDirection.IWSouth | IWDirection.IWWest, IWDestinationType.IWDestination3, IWPlayer.Instance.Cell);
			if (rd == null || rd.path.size == 0) {
					allDest.Add (new JobDestination (i, 0, 0, "Passau: Epic Logistics"));
				} else {
					// Route length in cell crossings; it is stored as both distance fields of the
					// destination.
					int distance = rd.path.size - 1;

					allDest.Add (new JobDestination (i, distance, distance, names[i]));
					// Only reachable destinations more than zero cells away that the player has
					// not already delivered to become candidates. UsedDestinations is filled when
					// cargo is dropped at a matching company.
					if (distance > 0 && !LocalPlayer.Instance ().UsedDestinations.Contains (i)) {
						candidates.Add (i, distance);
						distances.Add (distance);
						Debug.Log ("+++: " + i);
					}
				}
			}
		}

		// After sorting, the loop takes the first candidate the dictionary yields for each new,
		// larger distance. Distances [3, 3, 5, 7] yield three destinations, one each at 3, 5 and
		// 7.
		distances.Sort ();
		int num = 0;

		for (int i = 0; i < distances.Count; i++) {
			if (distances[i] > maxdistance) {
				maxdistance = distances[i];
				num ++;
				foreach (int n in candidates.Keys) {
					if (candidates[n].Equals(distances[i])) {
						chosenDest.Add (allDest[n]);
						break;
					}
				}
			}
			// num counts distinct distances taken, so the list stops at 15 destinations.
			if (num >= 15) {
				break;
			}
		}

		for (int i = 0; i < chosenDest.Count; i++) {
			Debug.Log("Destion=  " +chosenDest[i].Simpledistance);
			j.AddDestination (chosenDest[i]);
		}
		
		// Hands the filled job to the destination picker UI.
		_gmh.JobDest.Initialize(j, cc, cb);
	}

	/// <summary>
	/// Generates jobs only for cargo centers not yet initialised, stamps each with the pickup cell
	/// key, and fills the center after a short delay.
	/// </summary>
	void OnJobList(IWCargoCenter center, IWCargoCell cell, IList jobs)
	{
		if (center != null) {
			if (!center.Initialized) {
				List<Job> jobsRes = GetAllJobs (center.Spawns.Length);
				if (cell != null)
					for (int i = 0; i < jobsRes.Count; i++) {
						Job j = jobsRes [i];
						j.Pickup = cell.GetKey ();
					}
				// StartCoroutine runs on this manager, but the center must be active for its jobs
				// to be placed.
				if (center.gameObject.activeInHierarchy) {
					StartCoroutine (Parking (center, cell, jobsRes));
				}
			}
		}
	}

	/// <summary>
	/// Waits half a second, then fills the center. The third InitJobs argument is true only when
	/// the current job is delivered to this very cell.
	/// </summary>
	IEnumerator Parking (IWCargoCenter center, IWCargoCell cell, List<Job> lst) {
		yield return new WaitForSeconds (0.5f);
		if (_job != null) {

			if (_job.Destination != null && cell != null) {
				center.InitJobs (lst, true, _job.Destination == cell.GetKey ());
			} else {
				center.InitJobs (lst, true, false);
			}
		} else {
			center.InitJobs(lst, false, false);
		}

	}
	
	void OnMinimap()
	{
		if (_managerready == true)
		{
			IWMinimap minimap = IWMinimap.Instance;
		}
	}

	public	void	OnNavigateToFuel()
	{
		IWPlayer play = IWPlayer.Instance;
		
		_iw.HideDirectionArrows();
		
		// Requests one route to an IWDestination4 target from the player's current cell and
		// waypoint, and shows a notification when no path comes back.
		var rdg = _iw.FindDestinationRoute(play.Cell, play.Waypoint, IWDestinationType.IWDestination4, 1);
		if (rdg != null && rdg.Length > 0 && rdg[0].path != null)
		{
			_iw.SetRoute(rdg[0]);
			ShowStartDirectionArrows(rdg[0]);
			
			SetTravelingDistance(rdg[0].path.size - 1);
		}
		else
		{
			Notification.Add("Unable to find path to fuel station!", true);
		}	
	}

	public	void	OnNavigateToJob()
	{
		_iw.HideDirectionArrows();

		if(_job != null)
		{
			NavigateToJobDestination( _job.Destination );
		}
	}

	public void OnNavigateToPU(IWManager.IWRouteData rd)
	{
		_iw.SetRoute(rd);
		ShowStartDirectionArrows (rd);
		SetTravelingDistance(rd.path.size - 1);
	}

	/// <summary>
	/// Without a job it lists two cargo-center routes, using the light-truck filter when needed.
	/// With a job, rds stays null and the GPS receives null arrays.
	/// </summary>
	void OnOpenGPSBtn()
	{
		IWPlayer play = IWPlayer.Instance;
		LightTruck lightTruck = _vim as LightTruck;
		IWManager.IWRouteData[] rds = null;
		if (_job == null) {
			if(lightTruck != null)
			{
				rds = _iw.FindDestinationRoute(play.Cell, play.Waypoint, IWDestinationType.IWDestination3, 2, 
				                               FilterLightCargoCenters);
			}
			else
				rds = _iw.FindDestinationRoute(play.Cell, play.Waypoint, IWDestinationType.IWDestination3, 2);
		}
		string[] cc_address = null;
		string[] cc_logo = null;
		if (rds != null && rds.Length > 0)
		{
			cc_address = new string[rds.Length];
			cc_logo = new string[rds.Length];

			for(int i = 0; i < rds.Length; i++){
				// Looks through the route target cell's assets for "CargoCenter" data; index 1 of
				// that list supplies the address and, through the picker, the logo sprite name.
				IWCellData cell = _iw.Cells[rds[i].key];
				foreach (IWAssetData e in cell.assets) {						
					IDictionary custom = e.custom as IDictionary;
					if (custom != null)
					if (custom.Contains ("CargoCenter")) {
						IList list = custom ["CargoCenter"] as IList;
						if (list.Count > 1) {
							cc_address [i] = list [1] as string;
							cc_logo[i] = _gmh.JobDest.FindSpriteName(list [1] as string);
						}
					}
				}
			}
		}
		_gmh.SimpleGPS.Show (_job, rds, cc_address, cc_logo);
	}

	void OnPayCompleted(APIResponse r)
	{
		if (r.IsResponseSuccess())
		{
			_local.Token = SSTools.GetDictString("token", r.Dict);
			OnPayCompleted();
		}
		else if (r.Error == "errNoFunds")
		{
			Notification.Add("Not enough money!", true);
		}
		else
		{
			HandleResponseError(r);
		}
	}

	/// <summary>
	/// Shared end of every help path (paid, ad or server): inside an overlay cycle it refuels by 20
	/// and then closes the dialogs through OnQuit_No.
	/// </summary>
	void OnPayCompleted()
	{
		OverlayManager.Instance.DoCycle(delegate()
		                                {
			if (_checkFuel == true) {
				HelpResetVehicle ();
				_vim.AddFuel (20f);
			} else {
			UpdateWorldOrigin();
			_vim.AddFuel (20f);
			_checkFuel = true;
			}
			OnQuit_No ();
		}, delegate() {});

	}

	public void OnPayCompleted2()
	{
		OnPayCompleted();
	}

	public	void	OnQuit_No()
	{
		_local.Save(GameData);
		_gmh.QuitConfirm.SetActive(false);
		Time.timeScale = 1f;
		AudioListener.pause = false;
	}
	
	public	void	OnQuit_Yes()
	{
		OnQuitToMenu(false);	
	}

	/// <summary>
	/// Saves, records the session's time, distance and fuel unless isEnd is true, resets the pause
	/// state and fades out to StartLevelLoad.
	/// </summary>
	public	void	OnQuitToMenu(bool isEnd)
	{
		_local.Save(GameData);
		if (isEnd == false)
		{
			// Play time is counted from _gameStartTime, which Start sets.
			Stats.PlayTime = Mathf.RoundToInt(Time.time - _gameStartTime);
			Stats.Distance += _vim.TravelDistance;
			LocalPlayer.Instance().Distance_Use += _vim.TravelDistance;
			Stats.Fuel += _vim.GetFuelConsumed();
			LocalPlayer.Instance().Fuel_Use += _vim.GetFuelConsumed();
		}

		// Tells the loader to show an ad when the next level loads.
		_local.LoadAdOnLevelLoad = true;
		_gmh.QuitConfirm.SetActive(false);
		Time.timeScale = 1f;
		AudioListener.pause = false;
		
		OverlayManager.Instance.DoFadeOut(StartLevelLoad);
	}
	
	/// <summary>
	/// Stores the current camera and fuel level before the final save, then quits at the overlay
	/// cycle's midpoint.
	/// </summary>
	public	void	OnQuitApp()
	{
		Debug.Log("Quit");
		_gmh.QuitConfirm.SetActive(false);
		
		if (_vim != null)
		{
			_local.DriveCam = _vim.ActiveCamera;
			GameData.GetVehicle(_local.VehicleID).Fuel = _vim.GetFuelLevel();
		}
		
		_local.Save(GameData);
		
		OverlayManager.Instance.DoCycle( delegate
		 {
			Application.Quit();
		}, null);
	}
	
	void OnRewardAdCompleted(APIResponse r)
	{
		if (r.IsResponseSuccess())
		{
			_local.Token = SSTools.GetDictString("token", r.Dict);
		}
		else
		{
			HandleResponseError(r);
		}
	}
	/// <summary>
	/// Ad-reward callback: counts the ad and adds the player's AdValue to the balance.
	/// </summary>
	void GetRewardBonus()
	{
		LocalPlayer.Instance ().AdConf++;
		int rewardFunds = LocalPlayer.Instance().AdValue;
		UpdateFunds (rewardFunds);
	}
	void OnRewardBonus()
	{
		CytarenSdk.PlayVideo (GetRewardBonus);
	}
	/// <summary>
	/// arg is the reward amount as an int. The truck and camera disabled in OnFinishJob are
	/// re-enabled here.
	/// </summary>
	void OnRewardOk(object arg)
	{
		_vim.CameraScript.enabled = true;
		_vim.enabled = true;

		int rewardFunds = (int)arg;
		UpdateFunds (rewardFunds);

		if (WelcomeSheet.HAVE_MAP_CELL) {
			PlayerPrefs.SetInt("FreeCount", 0);
		}
	}
	
	/// <summary>
	/// A job without a destination is ignored. _job is set immediately, while the cargo transfer,
	/// stats reset and routing run inside the overlay cycle.
	/// </summary>
	private void OnTakeJob(Job j, IWCargoCenter cc, CargoBase cb, JobDestination jd)
	{
		if (!string.IsNullOrEmpty(j.Destination))
		{
			OverlayManager.Instance.DoCycle(delegate() {
				UpdateWorldOrigin();
				// remove it from cargo center and attach to our vehicle.
				cc.Remove(cb);
				cb.CargoCenter = null;
				_vim.AttachCargo(cb);
				
				// Enable shifting gear.
				Drivetrain localDrivetrain = _vim.GetComponent<Drivetrain>();
				localDrivetrain.gear = localDrivetrain.first;
			
				cc.ActivatePickup(false);

				// save distance and fuel
				Stats.Distance += _vim.TravelDistance;
				Stats.Fuel += _vim.GetFuelConsumed();
				LocalPlayer.Instance().Distance_Use = 0;
				LocalPlayer.Instance().Fuel_Use = 0;
				_vim.ResetFuelConsumed ();
				// reset the counter
				_vim.TravelDistance = 0;
				NavigateToJobDestination(j.Destination);
		
				if (WelcomeSheet.HAVE_MAP_CELL) {
					Notification.Add("Job received!\n'" + j.Name + "'", true);
				}
			}, null);
			_job = j;
		}

	}

	/// <summary>
	/// After taking the job it saves the job details to the player and sets FreeCount to 1;
	/// OnRewardOk sets it back to 0 on map cells.
	/// </summary>
	public void OnTakeJobDestination(Job j, JobDestination jd, IWCargoCenter cc, CargoBase cb) {
		OnTakeJob(j, cc, cb, jd);

	LocalPlayer.Instance ().SaveJobs (j.ID, j.CargoID, j.Pickup, j.Destination, j.LightTruck, j.CargoType);
	PlayerPrefs.SetInt ("FreeCount", 1);

	}

	/// <summary>
	/// Ends the current job. The cargo center is read before DetachCargo, and _job is still set
	/// when OnFinishJob is called because it is cleared further down. With nocell true, or for
	/// invisible cargo, the object goes back to the pool instead of to the center.
	/// </summary>
	private void DetachCargoLogic(bool nocell) {

		IWCargoCenter cc = _vim.Cargo.CargoCenter;
		OnFinishJob(_job.CargoID);
		// detach cargo so we can keep it or release
		CargoBase cargo = _vim.DetachCargo();
		cargo.CargoCenter = null;
		cargo.Job = null;
		if (cargo.IsVisibleCargo() && !nocell) {
			if (cc != null)
				cc.Add(cargo);
		} else {
			// Pool key of the form "t|" plus the cargo's base type, the same form used to take
			// cargo objects out of the pool.
			ReleaseCacheObject("t|" + cargo.BaseType().ToString(), cargo.gameObject);
		}
		
		if (cc != null) {
			cc.RemoveParking ();
		}
		
		// For light trucks, delivering cargo turns the center's pickup back on.
		LightTruck lightTruck = _vim as LightTruck;
		if (lightTruck != null && cc != null) {
			cc.ActivatePickup (true);
		}

		_job = null;

		_gmh.RouteDistance.transform.gameObject.SetActive(false);
		_gmh.Trailer.transform.gameObject.SetActive(false);
				
		// Done job, show ad.
		CytarenSdk.Instance.ShowInterstitial ();
	}
	
	/// <summary>
	/// One button for both directions. With cargo loaded, it detaches at the job's destination cell
	/// (map mode) or at once (otherwise). Without cargo, it takes CargoBase.current, if any,
	/// through the destination picker (map mode) or attaches it directly.
	/// </summary>
	protected void OnTrailerBtn()
	{
		if(IWPlayer.Instance != null)
		{
			if (_vim.Cargo != null)
			{
				// If we have cargo, detach it
				if (WelcomeSheet.HAVE_MAP_CELL) {
					IWCargoCenter cc = _vim.Cargo.CargoCenter;
					if (cc != null) {
						IWCargoCell cell = cc.GetComponentInParent<IWCargoCell> ();
						_iw.HideDirectionArrows ();
						
						cell.ResetDirectionArrows ();
						// Detaching is allowed only in the job's destination cell; the matching
						// company's destination index is recorded so OnJobDest will not offer it
						// again.
						if (cell.GetKey () == _job.Destination) {
							PlayerPrefs.SetInt ("Count", 0);
							BetterList<JobDestination> jdList = _job.GetDestination ();

							for (int i = 0; i < jdList.size; i++) {

									if(jdList[i].Name == _job.DestinationCompany) {
									LocalPlayer.Instance ().UsedDestinations.Add(jdList[i].Idx);
									break;
								}
							}

								DetachCargoLogic (false);
					}
				}
				} else {
					// Without map cells, detaching completes the level and always sends the cargo
					// to the pool.
					PlayerPrefs.SetInt ("Count", 0);
					LevelControl.SetCompleteLv ();
					DetachCargoLogic (true);
				}
				
				
			}
			else
			{
				// No cargo, so check if we can take one.
				CargoBase cargo = CargoBase.current;
				if(cargo != null)
				{
					LightTruck lightTruck = _vim as LightTruck;
					Trailer trailer = cargo as Trailer;
					// Light trucks may carry other cargo but cannot tow a Trailer.
					if(lightTruck != null && trailer != null)
					{
						Notification.Add("You need heavy truck to attach trailers!", true);
					}
					else
					{
						Job j = cargo.Job;
						IWCargoCenter cc = cargo.CargoCenter;
						DestinationManager.Instance.CargoCenter = cc;
						if (cc != null)
						{
							if (WelcomeSheet.HAVE_MAP_CELL) {
								// show destinations to people
								OnJobDest(j, cc, cargo);
							} else {
								// This direct-attach path copies OnTakeJob, except that the
								// destination comes from the job itself and there is no job
								// notification.
								PlayerPrefs.SetInt ("Count", 1);
								OverlayManager.Instance.DoCycle(delegate() {
									UpdateWorldOrigin();
									// remove it from cargo center and attach to our vehicle.
									cc.Remove(cargo);
									cargo.CargoCenter = null;
									_vim.AttachCargo(cargo);
									
									// Enable shifting gear.
									Drivetrain localDrivetrain = _vim.GetComponent<Drivetrain>();
									localDrivetrain.gear = localDrivetrain.first;
									
									cc.ActivatePickup(false);
									// save distance and fuel
									Stats.Distance += _vim.TravelDistance;
									Stats.Fuel += _vim.GetFuelConsumed();
									LocalPlayer.Instance().Distance_Use = 0;
									LocalPlayer.Instance().Fuel_Use = 0;
									_vim.ResetFuelConsumed ();
									// reset the counter
									_vim.TravelDistance = 0;
									NavigateToJobDestination( j.Destination );
									
								}, null);
								_job = j;

							}

							_gmh.Trailer.transform.gameObject.SetActive (false);
						}
					}
				}

			}
		}

	}

	/// <summary>
	/// The spawn point is computed only on map cells; Update calls this once, when IWManager first
	/// reports ready.
	/// </summary>
	protected void PrepareGameplay()
	{	
			if (WelcomeSheet.HAVE_MAP_CELL) {
				
				_spawnPoint = GetSpawnPoint ();
			}
	}

	/// <summary>
	/// Returns obj to its pool: it is deactivated and unparented so it no longer follows its former
	/// parent, for example the truck. A null obj is ignored.
	/// </summary>
	public void ReleaseCacheObject(string key, GameObject obj)
	{
		if (obj != null)
		{
			obj.SetActive(false);
			obj.transform.parent = null;

			if (!_objectCache.ContainsKey(key))
			{
				_objectCache.Add (key, new BetterList<GameObject>());
			}

			_objectCache[key].Add (obj);
		}
	}

	/// <summary>
	/// Clearing the token forces a new session the next time the game starts.
	/// </summary>
	private void RestartGameCallback()
	{
		_local.Token = String.Empty;
		OnQuit_Yes();
	}

	public void ResumeNPCs()
	{
		if (IWPlayer.Instance != null)
		{
			IWPlayer pl = IWPlayer.Instance;
			if(pl.Cell != null)
			{
				pl.Cell.ResumeNPCs();
			}
		}
	}

	/// <summary>
	/// Each cell crossing counts as 6 km, so 3 cells show "18km"; a negative count hides the label.
	/// </summary>
	void SetTravelingDistance(int cells)
	{
		if (cells >= 0)
		{
			_gmh.RouteDistance.text = (cells * 6).ToString() + "km";
		}
		_gmh.RouteDistance.transform.gameObject.SetActive(cells >= 0);
	}

	public void ShowDriverCamera(bool show)
	{
		Transform tsf = GameMenuHelper.Instance.CameraName.cachedTransform.parent.parent;
		tsf.gameObject.SetActive (show);
	}

	/// <summary>
	/// Freezes game time and audio while the dialog is open; OnQuit_No and OnQuitToMenu undo both.
	/// </summary>
	protected void ShowQuitConfirm()
	{
		_gmh.QuitConfirm.SetActive(true);
		Time.timeScale = 0f;
		AudioListener.pause = true;
	}

	/// <summary>
	/// When the route leaves the current cell (more than one step), the arrow shows the first
	/// step's exit. When the route ends in this cell, the arrow shows the side the player entered
	/// by.
	/// </summary>
	private void ShowStartDirectionArrows(IWManager.IWRouteData rd)
	{
		if (rd.path.size != 0)
		{
			IWCell cell = IWPlayer.Instance.Cell;
			IWFuelStationCell fuel = cell as IWFuelStationCell;
			IWCargoCell cargo = cell as IWCargoCell;
			IWDirection dir = rd.path[0].exit;
			
			if (fuel != null)
			{
				fuel.ResetDirectionArrows();
				if (rd.path.size > 1)
				{
					fuel.ShowFuelExitDirection(dir);
				}
				else
				{
					fuel.ShowFuelEntryDirection(_activeCellEntry);
				}
			}
			else if (cargo != null)
			{
				cargo.ResetDirectionArrows();
				if (rd.path.size > 1)
				{
					cargo.ShowCargoExitDirection(dir);
				}
				else
				{
					cargo.ShowCargoEntryDirection(_activeCellEntry);
				}
			}
			else if (cell != null && rd.path.size > 0)
			{
				cell.HideDirectionArrow();
				cell.ShowDirectionArrow(_activeCellEntry, dir);
			}
		}
	}

	protected override void SpawnLocalVehicle(int vehicleID, GameObject spPoint)
	{
			base.SpawnLocalVehicle(vehicleID, spPoint);

			IWPlayer player = NGUITools.AddMissingComponent<IWPlayer>(_localVehicle);
			Drivetrain localDrivetrain = _localVehicle.GetComponent<Drivetrain>();
			Axles localAxles = _localVehicle.GetComponent<Axles>();
			_vim = _localVehicle.GetComponent<VehicleInputManager>();
			GameMenuHelper.Instance.CameraName.text = String.Format("{0}", _local.DriveCam + 1);

			// A detected gamepad overrides the input selected in the options.
			PlayerInput playerInput = _gamepadInput != null ? _gamepadInput : PlayerInput[(int)_local.InputMode];

			_vim.ShowHeadlamps(Night);
			
			// finally initialize our vehicle
			GearboxType g = _local.Gearbox;
			// Test runs use the inspector's gearbox instead of the saved one.
			if (!_local.RealGameplay) {
				g = TestGearbox;
			}

			_vim.Initialize(GameData.GetVehicle(vehicleID), playerInput, _local.DriveCam, (int)g);

	}

	protected override void Start()
	{
		base.Start();

		_iw = IWManager.Instance;

		
		_gameStartTime = Time.time;
		// Only the first joystick name is checked; an empty name counts as no gamepad.
		string[] names = Input.GetJoystickNames();
		if (names.Length > 0 && names[0].Length > 0)
		{
			GameObject go = new GameObject("__gamepad__");
			go.hideFlags = HideFlags.HideAndDontSave;
			_gamepadInput = go.AddComponent<GamepadPlayerInput>();
			
			for (int i = 0; i < PlayerInput.Length; i++)
			{
				PlayerInput inp = PlayerInput[i];
				inp.gameObject.SetActive(false);
			};
		}
		else
		{
			for (int i = 0; i < PlayerInput.Length; i++)
			{
				PlayerInput inp = PlayerInput[i];
				inp.gameObject.SetActive ((int)_local.InputMode == i);
			};
		}
		
		if (_local.GameQuality != CTSQuality.eLow)
		{
			MainCamera.farClipPlane = 260;
		}
		else
		{			
			MainCamera.farClipPlane = GetLowQualityCameraFarClip();
		}
		
		PerfStats.ShowStats = CTSGlobals.ShowFPS;
		PerfStats.StatsLabel.transform.gameObject.SetActive(CTSGlobals.ShowFPS);

		_gmh = GameMenuHelper.Instance;
		if (_gmh != null)
		{
			if (CTSGlobals.Beta == true)
			{
				_gmh.DevCompleteMission.onClick.Add(new EventDelegate(delegate ()
				                                                      {
					Notification.Add("Not implemented!", true);
				}));
			}
			
			_gmh.Debug.transform.gameObject.SetActive(CTSGlobals.Beta);
			_gmh.DevCompleteMission.transform.gameObject.SetActive(CTSGlobals.Beta);
			
			_gmh.ExitButton.onClick.Add(new EventDelegate(this, "OnExitButton"));
			_gmh.QuitYes.onClick.Add(new EventDelegate(this, "OnQuit_Yes"));
			if (_gmh.LoseUIQuit != null)
			{
				_gmh.LoseUIQuit.onClick.Add(new EventDelegate(this, "OnQuit_Yes"));
			}
			_gmh.QuitNo.onClick.Add(new EventDelegate(this, "OnQuit_No"));
			
			_gmh.DriverCamera.onClick.Add(new EventDelegate(this, "ChangeCamera"));
			
			_gmh.Trailer.onClick.Add(new EventDelegate(this, "OnTrailerBtn"));
			_gmh.FuelBtn.onClick.Add(new EventDelegate(this, "OnFuelStationBtn"));
			_gmh.GPS.onClick.Add(new EventDelegate(this, "OnOpenGPSBtn"));
			_gmh.CruiseControl.onClick.Add(new EventDelegate(this, "OnCruiseControl"));
			
			_gmh.QuitApp.onClick.Add(new EventDelegate(this, "OnQuitApp"));
			_gmh.HelpButton.onClick.Add(new EventDelegate(this, "OnHelp"));
			
			if (_gmh.Headlights != null)
			{
				if (Night == true)
				{
					_gmh.Headlights.onClick.Add(new EventDelegate(this, "ChangeHeadlights"));
					_gmh.Headlights.defaultColor = Color.green;
				}
				else
				{
					_gmh.Headlights.transform.gameObject.SetActive(false);
				}
			}
		}
		
		UpdateFunds(0);
		
		OverlayManager.Instance.SetBlack();
		// The screen starts black and fades in after one second.
		_fadeInTimer = vp_Timer.In(1.0f, delegate() {
			OverlayManager.Instance.DoFadeIn(OnInitialFadeIn); } );
	
		if (_local.RealGameplay)
			LocalTestVehicle = _local.VehicleID;
		
		// These handlers let IWManager navigation drive the arrows, the distance label, the spawn
		// record and the parking state.
		_iw.OnPathUpdated += OnIWPathUpdated;
		_iw.OnTargetReached += OnIWTargetReached;
		_iw.OnCellChanged += OnIWCellChanged;
		_iw.OnNextTarget += OnIWNextTarget;
	}

	/// <summary>
	/// Fade-out callback: stores camera, fuel and mileage, saves, and goes through the loader scene
	/// with "menu" as the next level.
	/// </summary>
	void StartLevelLoad()
	{
		if (_vim != null)
		{
			_local.DriveCam = _vim.ActiveCamera;
			VehicleProperties vp = GameData.GetVehicle(_local.VehicleID);
			vp.Fuel = _vim.GetFuelLevel();
			vp.Mileage += Stats.Distance;
		}
		
		_local.Save(GameData);
		
		CTSGlobals.NextLevelName = "menu";
		Application.LoadLevel("LevelLoader");
	}
	
	public void SuspendNPCs()
	{
		if (IWPlayer.Instance != null)
		{
			IWPlayer pl = IWPlayer.Instance;
			if(pl.Cell != null)
			{
				pl.Cell.SuspendNPCs();
			}
		}
	}

	protected override void Update()
	{
		base.Update();

		// Resetting LocalTestVehicle to -1 makes the spawn happen once. Because _managerready is
		// set further down, the truck appears on the frame after the manager becomes ready.
		if (_managerready == true && LocalTestVehicle != -1)
		{
			int vehID = LocalTestVehicle;
			LocalTestVehicle = -1;
			
			SpawnLocalVehicle(vehID, spawnPointObj);
		}
			// Escape opens the quit dialog, or closes it if it is already open.
			if (Input.GetKeyDown(KeyCode.Escape) == true)
			{
				if(_gmh.QuitConfirm.activeSelf == false)
				{
					ShowQuitConfirm();
				}
				else 
				{
					OnQuit_No();
				}
		}

		if (!_managerready && IWManager.Instance.IsReady())
		{
			_managerready = true;
			PrepareGameplay();

			if (_local.Traffic && !String.IsNullOrEmpty(TrafficLevel))
			{
				Application.LoadLevelAdditiveAsync(TrafficLevel);
			}
		}
		// Clearing _checkFuel before posting the message keeps it from repeating every frame; the
		// check stays off until a help path sets the flag again.
		if (_checkFuel == true) {
			if (_vim != null) {
			if (_vim.GetFuelLevel () == 0f && Mathf.Abs (_vim.Velocity) < 0.1f && !OverlayManager.Instance.IsPlaying()) {
				_checkFuel = false;
				MessageManager.Instance.AddMessage ("You have no fuel, call for help!", "Info", delegate() {
					OnHelp ();
				});
			}
			}
		}
	}

	/// <summary>
	/// Applies a signed change to the balance and replays the label's scale tween; UpdateFunds(0)
	/// just refreshes the label.
	/// </summary>
	public void UpdateFunds(int change)
	{
		_local.Funds += change;
		_gmh.Funds.text = _local.Funds.ToString();
		TweenScale ts = _gmh.Funds.GetComponent<TweenScale>();
		ts.ResetToBeginning();
		ts.PlayForward();
	}

	private void UpdateTrailerUI()
	{
		WidgetHelper s = _gmh.Trailer.GetComponent<WidgetHelper>();
		s.Objects[0].SetActive (true);
		s.Objects[1].SetActive (false);
	}

	private	void UpdateTrailerUIDetach()
	{
		WidgetHelper s = _gmh.Trailer.GetComponent<WidgetHelper>();
		s.Objects[0].SetActive (false);
		s.Objects[1].SetActive (true);

	}

	/// <summary>
	/// Manhattan distance between two grid cells: (2,3) to (5,1) gives 3 + 2 = 5.
	/// </summary>
	private int SimpleDistance(int x, int y, int toX, int toY) {
		return Mathf.Abs(x - toX) + Mathf.Abs(y - toY); 
	}

	/// <summary>
	/// Asks IWManager to move the world origin to the player's cell and shifts the truck, a free
	/// camera and the trailer by the returned offset. Traffic is cleared so no NPC keeps stale
	/// coordinates.
	/// </summary>
	public void UpdateWorldOrigin()
	{
		IWCell cell = IWPlayer.Instance.Cell;
		Vector3 offset = Vector3.zero;
		if (cell != null) {
			offset = _iw.SetWorldOrigin (cell.X, cell.Y);
		}
	
		// On map cells nothing changes when the offset is zero; otherwise the shift and traffic
		// clear always run.
		if (WelcomeSheet.HAVE_MAP_CELL) {
			if (offset != Vector3.zero) {
				TrafficSystem ts = TrafficSystem.Instance ();
				
				if (ts != null) 
					ts.Clear ();
				
				_vim.transform.position += offset;
				Debug.Log ("name:   ++===" + _vim.gameObject.name);
				_vim.ResetDistancePosition ();
				if (MainCamera.transform.parent == null) {
					MainCamera.transform.position += offset;
				}
				
				CTSVehicle ctsv = _vim as CTSVehicle;
				if (ctsv != null) {
					Trailer t = ctsv.Trailer;
					if (t != null) {
						t.Transf.position += offset;
					}
				}
			}
		} else {
			TrafficSystem ts = TrafficSystem.Instance ();
			
			if (ts != null) 
				ts.Clear ();
			
			_vim.transform.position += offset;
			Debug.Log ("name:   ++===" + _vim.gameObject.name);
			_vim.ResetDistancePosition ();
			if (MainCamera.transform.parent == null) {
				MainCamera.transform.position += offset;
			}
			
			CTSVehicle ctsv = _vim as CTSVehicle;
			if (ctsv != null) {
				Trailer t = ctsv.Trailer;
				if (t != null) {
					t.Transf.position += offset;
				}
			}
		}
	}

	public APIManager Api
	{
		get
		{
			if (_api == null)
			{
				_api = GetComponent<APIManager>();
			}
			return _api;
		}
	}

	/// <summary>
	/// Created lazily: the first read adds a stats record to the active profile and ties it to the
	/// current vehicle ID.
	/// </summary>
	public Stats Stats
	{
		get
		{
			if (_stats == null)
			{
				_stats = LocalPlayer.Instance().ActiveProfile.AddStats();
				_stats.VehicleId = _local.VehicleID;
			}
			return _stats;
		}
	}

	public VehicleInputManager VIM
	{
		get
		{
			return _vim;
		}
	}
}
