/*
 * Drives one vehicle from a PlayerInput, passing throttle, brake and steering to its Drivetrain
 * each frame, and keeps running totals of fuel burned and distance travelled. Initialize must run
 * first: it sets the gearbox, the fuel in the first tank, the wheels and the camera, and takes the
 * baselines the totals are measured from. The other methods switch cameras, headlamps, cruise
 * control and wheel models, and attach or detach cargo at CargoPoint.
 */
using UnityEngine;

public class VehicleInputManager : MonoBehaviour
{
	public Camera[] Cameras;
	public Light[] Headlamps;
	public GameObject[] Wheels;
	public Transform CargoPoint;

	protected PlayerInput _input;
	protected CargoBase _cargo;
	protected Drivetrain _drivetrain;

	int _camera;
	bool _headlamps;
	bool _cruise;
	float _cruiseSpeed;
	float _fuel;
	float _fuelConsumed;
	float _distance;
	Vector3 _lastPosition;

	public void Initialize(VehicleProperties vehicle, PlayerInput input, int camera, int gearbox)
	{
		_input = input;
		_drivetrain = GetComponent<Drivetrain>();
		// Only eManual gives a manual gearbox; every other value is automatic.
		_drivetrain.automatic = gearbox != (int)GearboxType.eManual;
		if (_drivetrain.fuelTanks.Length > 0)
		{
			_drivetrain.fuelTanks[0].currentFuel = vehicle.Fuel;
		}
		_fuel = GetFuelLevel();
		SetWheels(vehicle.GetWheel());
		// Set one below the wanted index so that ChangeCamera lands on it; for example, with 3
		// cameras and camera 0, index 2 wraps to 0.
		_camera = (camera + Cameras.Length - 1) % Cameras.Length;
		ChangeCamera();
		ResetDistancePosition();
	}

	protected virtual void Update()
	{
		// Nothing is driven before Initialize supplies the input.
		if (_input == null)
		{
			return;
		}
		float throttle, brake, steer, handbrake;
		_input.GetInput(out throttle, out brake, out steer, out handbrake);
		// Cruise control holds the speed it was set at while no pedal is pressed.
		if (_cruise && throttle == 0f && brake == 0f)
		{
			// Full throttle below the set speed and none at or above it.
			throttle = _drivetrain.velo < _cruiseSpeed ? 1f : 0f;
		}
		_drivetrain.throttle = throttle;
		// The stronger of brake and handbrake wins.
		_drivetrain.brake = Mathf.Max(brake, handbrake);
		_drivetrain.steer = steer;

		float fuel = GetFuelLevel();
		// Only drops count as consumed, so refuelling never lowers the total.
		if (fuel < _fuel)
		{
			_fuelConsumed += _fuel - fuel;
		}
		_fuel = fuel;
		// Straight-line movement since the last frame, height included.
		_distance += (transform.position - _lastPosition).magnitude;
		_lastPosition = transform.position;
	}

	// A disabled vehicle takes no input and brakes.
	void OnDisable()
	{
		if (_drivetrain != null)
		{
			_drivetrain.throttle = 0f;
			_drivetrain.brake = 1f;
		}
	}

	public float Velocity { get { return _drivetrain.velo; } }

	public void ShowHeadlamps(bool on)
	{
		_headlamps = on;
		foreach (Light l in Headlamps)
		{
			l.enabled = on;
		}
	}

	public bool ChangeHeadlights()
	{
		ShowHeadlamps(!_headlamps);
		return _headlamps;
	}

	public int ChangeCamera()
	{
		// Wraps to 0 after the last camera, and only the chosen camera stays enabled.
		_camera = (_camera + 1) % Cameras.Length;
		for (int i = 0; i < Cameras.Length; i++)
		{
			Cameras[i].enabled = i == _camera;
		}
		return _camera;
	}

	public int ActiveCamera { get { return _camera; } }

	public Behaviour CameraScript { get { return Cameras[_camera]; } }

	public void SetCruiseControl(SSTools.CallbackArg callback)
	{
		_cruise = !_cruise;
		// The current speed is captured on every toggle, also when switching off.
		_cruiseSpeed = _drivetrain.velo;
		// The callback receives the new state as a boxed bool.
		callback(_cruise);
	}

	public void AddFuel(float amount)
	{
		FuelTank tank = _drivetrain.fuelTanks[0];
		// Only the first tank is filled, capped at its capacity: 390 of 400 plus 50 gives 400. The
		// baseline is then reset so the fill is not counted as consumption.
		tank.currentFuel = Mathf.Min(tank.tankCapacity, tank.currentFuel + amount);
		_fuel = GetFuelLevel();
	}

	public float GetFuelLevel()
	{
		float fuel = 0f;
		foreach (FuelTank tank in _drivetrain.fuelTanks)
		{
			fuel += tank.currentFuel;
		}
		return fuel;
	}

	public float GetFuelConsumed()
	{
		return _fuelConsumed;
	}

	public void ResetFuelConsumed()
	{
		_fuelConsumed = 0f;
	}

	// Metres driven.
	public int TravelDistance
	{
		// Truncates, so 152.9 metres reads as 152; the setter lets a saved total be restored.
		get { return (int)_distance; }
		set { _distance = value; }
	}

	// After a teleport, so the jump is not counted as driven.
	public void ResetDistancePosition()
	{
		_lastPosition = transform.position;
	}

	public TrafficWaypoint Waypoint
	{
		get
		{
			IWPlayer player = GetComponent<IWPlayer>();
			// Null when there is no IWPlayer on the same object.
			return player != null ? player.Waypoint : null;
		}
	}

	public CargoBase Cargo { get { return _cargo; } }

	public virtual void AttachCargo(CargoBase cargo)
	{
		_cargo = cargo;
		cargo.transform.SetParent(CargoPoint);
		cargo.transform.localPosition = Vector3.zero;
		cargo.transform.localRotation = Quaternion.identity;
	}

	public virtual CargoBase DetachCargo()
	{
		CargoBase cargo = _cargo;
		_cargo = null;
		// Unparented to the scene root; SetParent keeps the world position by default.
		cargo.transform.SetParent(null);
		return cargo;
	}

	public void SetWheels(WheelProperties wheels)
	{
		for (int i = 0; i < Wheels.Length; i++)
		{
			// Only the wheel model whose index equals the ID is shown, so an ID out of range hides
			// them all.
			Wheels[i].SetActive(i == wheels.ID);
		}
	}
}
