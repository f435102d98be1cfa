/// <summary>
/// Three-choice dialog. Show stores the pay, ad and cancel callbacks and activates the object, and
/// the buttons wired in Awake call whichever callbacks the latest Show stored.
/// </summary>
public class Help : GameDialog
{
	public UIButton Pay;
	public UIButton Ad;
	public UIButton Cancel;

	SSTools.Callback _pay;
	SSTools.Callback _ad;
	SSTools.Callback _cancel;

	void Awake()
	{
		Wire(Pay, delegate() { _pay(); });
		Wire(Ad, delegate() { _ad(); });
		Wire(Cancel, delegate() { _cancel(); });
	}

	public void Show(SSTools.Callback pay, SSTools.Callback ad, SSTools.Callback cancel)
	{
		_pay = pay;
		_ad = ad;
		_cancel = cancel;
		gameObject.SetActive(true);
	}
}
