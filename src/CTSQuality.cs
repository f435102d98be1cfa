/// <summary>
/// Three quality settings (automatic, high and low), numbered from zero.
/// </summary>
public enum CTSQuality
{
    eAuto,
    eHigh,
    eLow,
}
