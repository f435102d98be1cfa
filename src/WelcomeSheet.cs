public class WelcomeSheet : MenuSheet
{
	// Map mode: set by the map scene.
	public static bool HAVE_MAP_CELL;

	public MenuSheet Next;

	public void StartPlayGame2()
	{
		_local.RealGameplay = true;
		_manager.ActivateSheet(Next, false, 0f);
	}
}
