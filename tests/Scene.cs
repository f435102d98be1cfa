using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Loads a scene afresh from the example's builders and drives it with the example's typed commands.
public static class Scene
{
	public static void Load(string scene, int vehicle = 0, int frames = 60)
	{
		Fresh();
		Scenes.Load(scene, vehicle);
		Engine.Frames(frames);
	}

	// No scene, no saved prefs and no player made yet.
	public static void Fresh()
	{
		Engine.Reset();
		Input.joysticks = new string[0];
		typeof(LocalPlayer).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		CTSGlobals.NextLevelName = null;
		WelcomeSheet.HAVE_MAP_CELL = false;
	}

	public static void Run(params string[] lines)
	{
		foreach (string line in lines) Program.Run(line);
	}

	public static GameObject Find(string name)
	{
		return Program.Find(name);
	}

	public static bool Active(string name)
	{
		return Find(name).activeInHierarchy;
	}

	public static string Text(string name)
	{
		return Find(name).GetComponent<UILabel>().text;
	}

	public static CTSGameManager Game { get { return CTSGameManager.instance; } }
	public static VehicleInputManager Vehicle { get { return CTSGameManager.instance._vim; } }
}
