using System.Collections.Generic;
using UnityEngine;

// Places the jobs' cargo at its spawns. Its own trigger is the parking, open only at a job's destination.
public class IWCargoCenter : IWAsset
{
	public Transform[] Spawns;
	public GameObject CargoPrefab;
	public bool Initialized;

	List<CargoBase> _cargo = new List<CargoBase>();

	void Start()
	{
		CTSGameManager.instance.OnCargoCenterLoaded(this, null);
	}

	public void InitJobs(List<Job> jobs, bool jobActive, bool isDestination)
	{
		Initialized = true;
		// The cache key under which DetachCargoLogic releases delivered cargo.
		string key = "t|" + CargoPrefab.GetComponent<CargoBase>().BaseType();
		for (int i = 0; i < jobs.Count && i < Spawns.Length; i++)
		{
			GameObject go = CTSGameManager.instance.CreateCacheObject(key, CargoPrefab, Spawns[i].position, Spawns[i].rotation);
			CargoBase cargo = go.GetComponent<CargoBase>();
			cargo.Reset();
			cargo.Job = jobs[i];
			Add(cargo);
		}
		if (isDestination)
		{
			EnableParking();
		}
	}

	public void Add(CargoBase cargo)
	{
		_cargo.Add(cargo);
		cargo.CargoCenter = this;
		// Cargo stands under its centre, so it moves with the world origin.
		cargo.transform.parent = transform;
	}

	public void Remove(CargoBase cargo)
	{
		_cargo.Remove(cargo);
		cargo.transform.parent = null;
	}

	public void ActivatePickup(bool active)
	{
		foreach (CargoBase cargo in _cargo)
		{
			cargo.GetComponent<Collider>().enabled = active;
		}
	}

	public void EnableParking()
	{
		GetComponent<Collider>().enabled = true;
	}

	public bool IsParkingEnabled()
	{
		return GetComponent<Collider>().enabled;
	}

	public void RemoveParking()
	{
		GetComponent<Collider>().enabled = false;
	}

	void OnTriggerEnter(Collider other)
	{
		Park(other, true);
	}

	void OnTriggerExit(Collider other)
	{
		Park(other, false);
	}

	void Park(Collider other, bool entered)
	{
		VehicleInputManager vim = other.GetComponentInParent<VehicleInputManager>();
		if (vim == null || vim.Cargo == null || other.GetComponentInParent<IWPlayer>() == null || !IsParkingEnabled())
		{
			return;
		}
		if (entered)
		{
			vim.Cargo.CargoCenter = this;
		}
		CTSGameManager.instance.OnCargoTriggeredDetach(entered);
	}
}
