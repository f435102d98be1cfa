/// <summary>
/// Gearbox kinds numbered from zero, with eNone set apart at 100.
/// </summary>
public enum GearboxType
{
    eAutomatic,
    eSemiAuto,
    eManual,
    eNone = 100,
}
