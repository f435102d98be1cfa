/*
 * A menu sheet with a funds display and in-app purchases. Activating it refreshes the funds label
 * from _local.Funds. DoBuyIAP wraps Store.Buy's result in an APIResponse with the item id under
 * "iap"; OnBuyIAPCompleted shows any error as a notification.
 */
using UnityEngine;

public class CTSMenuSheet : MenuSheet
{
	public Camera uiCame;
	public GameObject Locked;
	public GameObject BuyIAP;
	public UILabel Funds;

	public override void ActivateSheet()
	{
		base.ActivateSheet();
		UpdateFunds();
	}

	protected void UpdateFunds()
	{
		Funds.text = "$" + _local.Funds;
	}

	protected void DoBuyIAP(string id)
	{
		Store.Buy(id, delegate(bool paid, string error)
		{
			APIResponse r = new APIResponse();
			r.Error = error;
			r.Dict.Add("iap", id);
			OnBuyIAPCompleted(r);
		});
	}

	public virtual void OnBuyIAPCompleted(APIResponse r)
	{
		if (!r.IsResponseSuccess())
		{
			_manager.Notification.Add(r.Error, true);
		}
	}

	protected virtual string GetActiveIAPItem()
	{
		return string.Empty;
	}
}
