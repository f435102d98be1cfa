/*
 * Five accessory kinds as a serializable enum, numbered from zero.
 */
using System;

[Serializable]
public enum AccessoryType
{
    eExhaust,
    eBullbar,
    eLowbar,
    eRoofbar,
    eSunshade,
}
