/*
 * Only holds two arrays, of widgets and of objects, set from outside.
 */
using UnityEngine;

public class WidgetHelper : MonoBehaviour
{
	public UIWidget[] Widgets;
	public GameObject[] Objects;
}
