using UnityEngine;

// The gamepad's vertical axis is throttle forward and brake back; its horizontal axis steers.
public class GamepadPlayerInput : PlayerInput
{
	public override void GetInput(out float throttleInput, out float brakeInput, out float steerInput, out float handbrakeInput)
	{
		float vertical = Input.GetAxis("Vertical");
		throttleInput = Mathf.Max(vertical, 0.0F);
		brakeInput = Mathf.Max(-vertical, 0.0F);
		steerInput = Input.GetAxis("Horizontal");
		handbrakeInput = 0.0F;
	}
}
