/// <summary>
/// Shows a delivery's earnings, distance and fuel. Show must run before either button is pressed,
/// since it stores the callbacks that Awake's handlers call. Ok closes the dialog and passes the
/// stored amount on.
/// </summary>
public class Reward : GameDialog
{
	public UILabel Money;
	public UILabel Distance;
	public UILabel Fuel;
	public UIButton Ok;
	public UIButton Bonus;
	public int PerCargo = 100;
	public int PerKm = 50;

	int _money;
	SSTools.CallbackArg _ok;
	SSTools.Callback _bonus;

	void Awake()
	{
		Wire(Ok, delegate() { _ok(_money); });
		// Unlike Ok, the bonus hides only its own button, so the dialog stays open.
		Bonus.onClick.Add(new EventDelegate(delegate()
		{
			Bonus.gameObject.SetActive(false);
			_bonus();
		}));
	}

	// The delivery earns PerCargo for each unit of the reward id and PerKm for each km driven.
	public void Show(int adValue, bool showAd, int rewardId, int km, int fuel, SSTools.CallbackArg ok, SSTools.Callback bonus)
	{
		gameObject.SetActive(true);
		// With the default rates, rewardId 2 and 3 km give 2 * 100 + 3 * 50 = 350.
		_money = rewardId * PerCargo + km * PerKm;
		_ok = ok;
		_bonus = bonus;
		Money.text = "$" + _money;
		Distance.text = km + " km";
		Fuel.text = fuel + " l";
		Bonus.gameObject.SetActive(showAd);
		Bonus.GetComponentInChildren<UILabel>().text = "+$" + adValue;
	}
}
