/*
 * Serializable record for each asset; IWManager's route filter receives whole records of this
 * type.
 */
using System;

[Serializable]
public class IWAssetData
{
	public object custom;
}
