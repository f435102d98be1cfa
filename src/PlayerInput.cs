/*
 * Base input source: all four axes read zero unless a subclass overrides GetInput, and Show
 * switches the whole object on or off.
 */
using UnityEngine;

public class PlayerInput : MonoBehaviour
{
	public virtual void GetInput(out float throttleInput, out float brakeInput, out float steerInput, out float handbrakeInput)
	{
		throttleInput = brakeInput = steerInput = handbrakeInput = 0.0F;
	}

	public virtual void Show(bool show)
	{
		gameObject.SetActive(show);
	}

	protected virtual void Start()
	{
	}

	protected virtual void Update()
	{
	}
}
