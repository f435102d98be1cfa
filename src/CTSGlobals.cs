/// <summary>
/// Static settings shared across scenes: the next level's name, printed when a scene load is
/// requested, and two flags.
/// </summary>
public class CTSGlobals
{
	public static string NextLevelName;
	public static bool Beta;
	public static bool ShowFPS;
}
