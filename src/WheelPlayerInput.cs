/*
 * Turns an on-screen steering wheel and accelerator and brake buttons into vehicle input. Start
 * hooks NGUI press and drag events to handlers that set flags and the wheel angle. Update eases
 * throttle and brake toward 1 or 0 from those flags and recentres a released wheel, and GetInput
 * reports the values.
 */
using UnityEngine;

public class WheelPlayerInput : PlayerInput
{
	public GameObject WheelObject;
	public GameObject AccelObject;
	public GameObject BrakeObject;
	public float MaxSteerAngle = 500;
	
	protected float _accelValue = 0.0F;
	protected float _brakeValue = 0.0F;
	protected bool _accelActive = false;
	protected bool _brakeActive = false;
	protected bool _wheelActive = false;
	protected float _prevWheelAngle = 0.0F;
	protected float _wheelAngle = 0.0F;
	protected Transform _wheelTransf = null;
	protected UIWidget _wheelWidget = null;
	
	public override void GetInput(out float throttleInput, out float brakeInput, out float steerInput, out float handbrakeInput)
	{
		throttleInput = 0.0F;
		steerInput = 0.0F;
		brakeInput = 0.0F;
		handbrakeInput = 0.0F;
		
		brakeInput += _brakeValue;
		// Maps the wheel angle to steering with the sign flipped: with MaxSteerAngle 500, an angle
		// of 250 gives -0.5 and -500 gives 1, and Lerp clamps the result to -1..1.
		steerInput += (_wheelAngle > 0.0F ? Mathf.Lerp(0.0F, -1.0F, _wheelAngle / MaxSteerAngle) : Mathf.Lerp(0.0F, 1.0F, _wheelAngle / -MaxSteerAngle));
		throttleInput += _accelValue;
	}
	
	private void OnAccelPress(GameObject go, bool state)
	{
		_accelActive = state;
	}
	
	private void OnBrakePress(GameObject go, bool state)
	{
		_brakeActive = state;
	}
	
	private void OnWheelDrag(GameObject go, Vector2 delta)
	{
		UIWidget rect = _wheelWidget;
		RaycastHit hit = UICamera.lastHit;
		// Direction from the widget centre to the touch point; points within 0.1 units of the
		// centre are skipped and leave the angle unchanged.
		Vector3 compPoint = hit.point - rect.worldCenter;
		if (compPoint.sqrMagnitude > 0.01F)
		{
			float angle = Vector3.Angle(Vector3.up, compPoint);
			// Vector3.Angle is unsigned (0 to 180), so the side of the centre the touch is on
			// decides which way the change in angle turns the wheel.
			if (hit.point.x > rect.worldCenter.x)
			{
				_wheelAngle -= angle - _prevWheelAngle;
			}
			else
			{
				_wheelAngle += angle - _prevWheelAngle;
			}
			_prevWheelAngle = angle;

			if (_wheelAngle > MaxSteerAngle)
			{
				_wheelAngle = MaxSteerAngle;
			}
			if (_wheelAngle < -MaxSteerAngle)
			{
				_wheelAngle = -MaxSteerAngle;
			}
			_wheelTransf.rotation = Quaternion.Euler(new Vector3(0.0F, 0.0F, _wheelAngle));
		}
	}
	
	private void OnWheelPress(GameObject go, bool state)
	{
		_wheelActive = state;

		if (state)
		{
			UIWidget rect = _wheelWidget;
			RaycastHit hit = UICamera.lastHit;
			Vector3 compPoint = hit.point - rect.worldCenter;
			if (compPoint.sqrMagnitude > 0.01F)
			{
				// Stores the starting angle so the first drag measures change from where the
				// finger landed.
				_prevWheelAngle = Vector3.Angle(Vector3.up, compPoint);
			}
		}
	}

	public override void Show(bool show)
	{
		base.Show(show);

		if(show)
		{
			_wheelAngle = 0.0F;
			_prevWheelAngle = 0.0F;
			_brakeActive = false;
			_brakeValue = 0.0F;
			_accelActive = false;
			_accelValue = 0.0F;
		}
	}

	protected override void Start()
	{
		base.Start();
		
		UIEventListener.Get(WheelObject).onDrag += OnWheelDrag;
		UIEventListener.Get(WheelObject).onPress += OnWheelPress;
		UIEventListener.Get(AccelObject).onPress += OnAccelPress;
		UIEventListener.Get(BrakeObject).onPress += OnBrakePress;
		_wheelTransf = WheelObject.transform;
		_wheelWidget = WheelObject.GetComponent<UIWidget>();
	}

	protected override void Update()
	{
		base.Update();

		if (!_accelActive)
		{
			// Throttle rises at 2 per second, so a full press takes half a second, and falls back
			// twice as fast; the brake rises at 1.25 and falls at 2.
			_accelValue = Mathf.MoveTowards(_accelValue, 0.0F, Time.deltaTime * 4.0F);
		}
		else
		{
			_accelValue = Mathf.MoveTowards(_accelValue, 1.0F, Time.deltaTime * 2.0F);
		}
		if (!_brakeActive)
		{
			_brakeValue = Mathf.MoveTowards(_brakeValue, 0.0F, Time.deltaTime * 2.0F);
		}
		else
		{
			_brakeValue = Mathf.MoveTowards(_brakeValue, 1.0F, Time.deltaTime * 1.25F);
		}
		if (!_wheelActive)
		{
			// A released wheel returns to 0 at 270 degrees per second and stops at 0 without
			// overshooting.
			float speed = Time.deltaTime * 270;
			if (_wheelAngle > 0.0F)
			{
				_wheelAngle -= speed;
				if (_wheelAngle < 0.0F)
				{
					_wheelAngle = 0.0F;
				}
			}
			else
			{
				_wheelAngle += speed;
				if (_wheelAngle > 0.0F)
				{
					_wheelAngle = 0.0F;
				}
			}
			_wheelTransf.rotation = Quaternion.Euler(new Vector3(0.0F, 0.0F, _wheelAngle));
		}
	}
}
