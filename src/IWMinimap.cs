/*
 * Puts itself in the static Instance on Awake and has no other behaviour.
 */
using UnityEngine;

public class IWMinimap : MonoBehaviour
{
	public static IWMinimap Instance;

	void Awake()
	{
		Instance = this;
	}
}
