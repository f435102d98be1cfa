// Stand-in for the vehicle physics package (Drivetrain, FuelTank, Axles): not a physics engine. Each
// frame the throttle that VehicleInputManager hands on raises velo and the brake lowers it, the vehicle
// moves forward by velo and turns with the steering, and the throttle burns fuel; with no fuel the
// throttle does nothing.
using UnityEngine;

public class Drivetrain : MonoBehaviour
{
	public int gear;
	public int first = 2;
	public float velo;
	public FuelTank[] fuelTanks = new FuelTank[0];
	public float throttle, brake, steer;
	public bool automatic;
	public float acceleration = 5f, deceleration = 10f, fuelPerSecond = 0.5f;

	void Update()
	{
		float dt = Time.deltaTime;
		FuelTank tank = System.Array.Find(fuelTanks, t => t.currentFuel > 0f);
		if (tank != null && throttle > 0f)
		{
			velo += throttle * acceleration * dt;
			tank.currentFuel = Mathf.Max(0f, tank.currentFuel - throttle * fuelPerSecond * dt);
		}
		velo = Mathf.Max(0f, velo - brake * deceleration * dt);
		transform.rotation = transform.rotation * Quaternion.Euler(0f, steer * 30f * dt, 0f);
		transform.Translate(Vector3.forward * velo * dt);
	}
}

public class FuelTank : MonoBehaviour
{
	public float tankCapacity = 100f;
	public float currentFuel = 100f;
}

public class Axles : MonoBehaviour { }
