/*
 * Cargo kinds as single-bit flags, so one value can hold several, Empty included.
 */
using System;

[Flags]
public enum CargoType
{
    Construction = 1,
    Wood = 2,
    Boat = 4,
    Tractor = 0x10,
    Vehicle = 8,
    Food = 0x20,
    Electronics = 0x40,
    Agri = 0x80,
    Liquid = 0x100,
    Aggregate = 0x200,
    Empty = 0x400,
}
