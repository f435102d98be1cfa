/*
 * Heavy-truck input manager that hitches trailers itself: a Trailer goes to the Trailer field and
 * _cargo, bypassing the base attach, while other cargo goes to the base. Each LateUpdate copies
 * the truck's rotation to the trailer and moves its anchor onto the tow point.
 */
using UnityEngine;

public class CTSVehicle : VehicleInputManager
{
	public Transform TrailerTowPoint;
	public Trailer Trailer;

	public override void AttachCargo(CargoBase cargo)
	{
		Trailer = cargo as Trailer;
		if (Trailer == null)
		{
			base.AttachCargo(cargo);
		}
		else
		{
			_cargo = cargo;
		}
	}

	public override CargoBase DetachCargo()
	{
		Trailer = null;
		return base.DetachCargo();
	}

	// A hitched trailer follows the tow point.
	void LateUpdate()
	{
		if (Trailer != null)
		{
			Trailer.Transf.rotation = transform.rotation;
			Trailer.Transf.Translate(TrailerTowPoint.position - Trailer.Anchor.position, Space.World);
		}
	}
}
