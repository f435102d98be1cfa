/*
 * Gives static access to the traffic root object. Clear destroys every child, and Unity removes
 * them at the end of the frame.
 */
using UnityEngine;

// The traffic vehicles are its children.
public class TrafficSystem : MonoBehaviour
{
	static TrafficSystem _instance;

	public static TrafficSystem Instance()
	{
		return _instance;
	}

	void Awake()
	{
		_instance = this;
	}

	public void Clear()
	{
		foreach (Transform t in transform)
		{
			Destroy(t.gameObject);
		}
	}
}
