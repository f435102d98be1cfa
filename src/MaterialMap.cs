/*
 * Serializable group of three materials: a target, a source and a default.
 */
using System;
using UnityEngine;

[Serializable]
public class MaterialMap
{
	public Material Target;
	public Material Source;
	public Material Default;
}
