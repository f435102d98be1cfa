/// <summary>
/// Fuel purchase dialog: Awake wires Ok, Ad and Cancel to callbacks that Show stores, so Show must
/// run before a button is pressed. Show offers the missing fuel, truncated to whole litres, e.g.
/// capacity 60 and current 12.5 give 47 l costing 47 × price, passes that amount to ok or ad, and
/// hides Ad unless showAd.
/// </summary>
public class BuyFuel : GameDialog
{
	public UILabel Info;
	public UIButton Ok;
	public UIButton Ad;
	public UIButton Cancel;

	int _litres;
	SSTools.CallbackArg _ok;
	SSTools.CallbackArg _ad;
	SSTools.Callback _cancel;

	void Awake()
	{
		Wire(Ok, delegate() { _ok(_litres); });
		Wire(Ad, delegate() { _ad(_litres); });
		Wire(Cancel, delegate() { _cancel(); });
	}

	public void Show(float capacity, float current, int price, int adValue, bool showAd, SSTools.CallbackArg ok, SSTools.CallbackArg ad, SSTools.Callback cancel)
	{
		_litres = (int)(capacity - current);
		_ok = ok;
		_ad = ad;
		_cancel = cancel;
		Info.text = _litres + " l for $" + (_litres * price);
		Ad.gameObject.SetActive(showAd);
		gameObject.SetActive(true);
	}
}
