/*
 * Component that carries one int, one string and one Unity object reference.
 */
using UnityEngine;

public class Tag : MonoBehaviour
{
	public int IntValue;
	public string StringValue;
	public Object ObjectValue;
}
