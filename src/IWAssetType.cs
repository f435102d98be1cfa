/*
 * Serializable single-bit flags for asset kinds, so one value can combine several.
 */
using System;

[Flags, Serializable]
public enum IWAssetType
{
    Tree = 1,
    Building = 2,
    Fence = 4,
    Terrain = 8,
    Misc = 0x10,
    Vehicles = 0x20,
}
