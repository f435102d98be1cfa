/*
 * Trigger that calls CTSGameManager with true when a collider under an IWPlayer enters and with
 * false when it leaves.
 */
using UnityEngine;

public class IWFuelStation : IWAsset
{
	void OnTriggerEnter(Collider other)
	{
		if (other.GetComponentInParent<IWPlayer>() != null)
		{
			CTSGameManager.instance.OnFuelStation(true);
		}
	}

	void OnTriggerExit(Collider other)
	{
		if (other.GetComponentInParent<IWPlayer>() != null)
		{
			CTSGameManager.instance.OnFuelStation(false);
		}
	}
}
