/*
 * Menu sheet that shows the player's selected vehicle at ShowPoint with its chosen wheels. The
 * next button opens the wheels sheet, which gets the shown vehicle's input manager.
 */
using UnityEngine;

public class GarageSheet : CTSMenuSheet
{
	public Transform ShowPoint;
	public WheelsSheet Wheels;

	GameObject _vehicle;

	public override void ActivateSheet()
	{
		base.ActivateSheet();
		if (_vehicle != null)
		{
			// Only one display copy exists at a time; activating the sheet again replaces it.
			Destroy(_vehicle);
		}
		VehicleProperties vp = _data.GetVehicle(_local.VehicleID);
		_vehicle = Instantiate(vp.Prefab, ShowPoint.position, ShowPoint.rotation) as GameObject;
		_vehicle.SetActive(true);
		VehicleInputManager vim = _vehicle.GetComponentInChildren<VehicleInputManager>();
		vim.SetWheels(vp.GetWheel());
		Wheels.VIM = vim;
	}

	public override void OnNextButton()
	{
		_manager.ActivateSheet(Wheels, false, 0f);
	}
}
