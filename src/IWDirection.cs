/*
 * One bit per side, so sides combine into masks; for example, North|East is 3.
 */
using System;

[Flags]
public enum IWDirection
{
    IWNone = 0,
    IWNorth = 1,
    IWEast = 2,
    IWSouth = 4,
    IWWest = 8,
}
