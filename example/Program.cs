// The start: does the host's part. It loads the scene it is asked for, runs frames and hands a
// person's typed commands, one a line, to the game.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Vehicle number from the second argument, kept so that the "load" command rebuilds a scene
	/// with the same vehicle the program started with.
	/// </summary>
	static int _vehicle;

	public static void Main(string[] args)
	{
		// With no arguments the menu scene loads with vehicle 0; a second argument that is not an
		// integer makes int.Parse throw before any scene loads.
		string scene = args.Length > 0 ? args[0] : "menu";
		_vehicle = args.Length > 1 ? int.Parse(args[1]) : 0;
		Scenes.Load(scene, _vehicle);
		Console.WriteLine("Scene '" + scene + "' loaded. Commands: frames, click, press, release, drag, key, joystick, axis, enter, leave, move, rotate, show, prefs, load, quit.");
		string line;
		// The loop ends when input runs out (ReadLine gives null) or when Run returns false for
		// "quit"; the body is empty because Run does all the work.
		while ((line = Console.ReadLine()) != null && Run(line.Trim()))
		{
		}
	}

	/// <summary>
	/// Parses with the invariant culture, so "1.5" reads as one and a half on any machine locale.
	/// </summary>
	static float F(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	// One typed command; false on quit.
	public static bool Run(string line)
	{
		// Empty entries are dropped, so extra spaces between words are harmless; a blank line or
		// one starting with # does nothing.
		string[] a = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0 || a[0].StartsWith("#")) return true;
		// These commands name an object.
		bool named = a.Length > 1 && Array.IndexOf(new[] { "click", "press", "release", "drag", "enter", "leave", "move", "rotate", "show" }, a[0]) >= 0;
		// Only the commands in the list above look up a[1], so the object is resolved once here
		// and the switch can use go directly.
		GameObject go = named ? Find(a[1]) : null;
		if (named && go == null)
		{
			Console.WriteLine("No object named " + a[1]);
			return true;
		}
		switch (a[0])
		{
		// Runs the given number of engine frames in a row.
		case "frames": Engine.Frames(int.Parse(a[1])); break;
		case "click": Click(go); break;
		// press and release send OnPress true or false at the object's own position, with no mouse
		// state and no frame in between, unlike click.
		case "press": Point(go, go.transform.position, "OnPress", true); break;
		case "release": Point(go, go.transform.position, "OnPress", false); break;
		// The drag point keeps the object's z; the argument is the offset from the object, e.g. an
		// object at (10, 5) dragged to "13 7" sends (3, 2).
		case "drag": Point(go, new Vector3(F(a[2]), F(a[3]), go.transform.position.z), "OnDrag", new Vector2(F(a[2]) - go.transform.position.x, F(a[3]) - go.transform.position.y)); break;
		// The key name must match a KeyCode member exactly; one frame follows so the game reads
		// the key during that frame.
		case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), a[1])); Engine.Frame(); break;
		// Substring(9) drops "joystick" and the space after it, so everything after the command,
		// spaces included, becomes the single joystick name.
		case "joystick": Input.joysticks = new string[] { line.Substring(9).Trim() }; break;
		case "axis": Input.axes[a[1]] = F(a[2]); break;
		case "enter": Trigger(a[1], "OnTriggerEnter"); break;
		case "leave": Trigger(a[1], "OnTriggerExit"); break;
		case "move": go.transform.position = new Vector3(F(a[2]), F(a[3]), F(a[4])); break;
		case "rotate": go.transform.eulerAngles = new Vector3(F(a[2]), F(a[3]), F(a[4])); break;
		case "show": Show(go); break;
		case "prefs":
			foreach (var p in PlayerPrefs.All) Console.WriteLine(p.Key + " = " + Convert.ToString(p.Value, CultureInfo.InvariantCulture));
			break;
		case "load": Scenes.Load(a[1], _vehicle); break;
		case "quit": return false;
		default: Console.WriteLine("Unknown command " + a[0]); break;
		}
		// Requests the game made during this command are reported and then cleared, so each one is
		// printed only once.
		if (Application.additiveLevel != null) Console.WriteLine("The game asks the engine to add " + Application.additiveLevel);
		if (Application.quitRequested) Console.WriteLine("The game asks the engine to quit");
		Application.additiveLevel = null;
		Application.quitRequested = false;
		return true;
	}

	// An active object by that name first, then any; NAME#N is the N-th made of that name.
	public static GameObject Find(string name)
	{
		GameObject found = null;
		// hash > 0 needs a '#' after at least one character; e.g. "Label#2" counts down n over
		// every object named "Label" in Engine.objects order and returns the second.
		int hash = name.LastIndexOf('#'), n;
		if (hash > 0 && int.TryParse(name.Substring(hash + 1), out n))
		{
			foreach (GameObject g in Engine.objects)
				if (g.name == name.Substring(0, hash) && --n == 0) return g;
			// A count that is never reached, such as 0 or more than the matches, gives null here
			// without trying the plain-name search.
			return null;
		}
		foreach (GameObject g in Engine.objects)
			if (g.name == name && (found == null || (g.activeInHierarchy && !found.activeInHierarchy))) found = g;
		return found;
	}

	// As the UI camera would: mouse down over it, one frame, then the click.
	public static void Click(GameObject go)
	{
		Collider c = go.GetComponent<Collider>();
		// An inactive object, one without a collider or one with a disabled collider gets no
		// events at all.
		if (!go.activeInHierarchy || c == null || !c.enabled)
		{
			Console.WriteLine(go.name + " takes no click");
			return;
		}
		// The mouse goes down first, then OnPress true, one frame, OnPress false and finally
		// OnClick, so handlers see the press across a frame before the click.
		Input.PressMouse(go.transform.position);
		Point(go, go.transform.position, "OnPress", true);
		Engine.Frame();
		Point(go, go.transform.position, "OnPress", false);
		Point(go, go.transform.position, "OnClick", null);
	}

	static void Point(GameObject go, Vector3 at, string message, object arg)
	{
		RaycastHit hit = new RaycastHit();
		hit.point = at;
		hit.collider = go.GetComponent<Collider>();
		// lastHit is set before Notify so handlers that read it see this object's collider and
		// point.
		UICamera.lastHit = hit;
		UICamera.Notify(go, message, arg);
	}

	// The player's vehicle enters or leaves the nearest active trigger of that name, or the one NAME#N names.
	public static void Trigger(string name, string message)
	{
		// The player's collider is both the distance reference and the argument the trigger
		// receives.
		Collider vehicle = IWPlayer.Instance.GetComponent<Collider>();
		// For NAME#N the found object's collider is the starting choice; the loop replaces it only
		// with a nearer enabled collider whose name equals the whole given string.
		Collider best = name.Contains("#") ? Find(name).GetComponent<Collider>() : null;
		foreach (Collider c in UnityEngine.Object.FindObjectsOfType<Collider>())
			if (c.name == name && c.enabled && (best == null || Vector3.Distance(c.transform.position, vehicle.transform.position) < Vector3.Distance(best.transform.position, vehicle.transform.position))) best = c;
		if (best == null) Console.WriteLine("No active trigger named " + name);
		else best.SendMessage(message, vehicle);
	}

	static void Show(GameObject go)
	{
		Console.WriteLine(go.name + ": " + (go.activeInHierarchy ? "active" : "inactive") + ", position " + go.transform.position + ", rotation " + go.transform.eulerAngles);
		Drivetrain dt = go.GetComponent<Drivetrain>();
		// Speed and fuel print with one decimal; only the first fuel tank's amount is shown.
		if (dt != null) Console.WriteLine("  speed " + dt.velo.ToString("F1", CultureInfo.InvariantCulture) + ", fuel " + Array.ConvertAll(dt.fuelTanks, t => t.currentFuel.ToString("F1", CultureInfo.InvariantCulture))[0]);
		// Inactive children are searched too, but only labels on the object itself or its direct
		// children print, each marked when hidden.
		foreach (UILabel l in go.GetComponentsInChildren<UILabel>(true))
			if (l.gameObject == go || l.transform.parent == go.transform)
				Console.WriteLine("  " + l.name + (l.gameObject.activeInHierarchy ? "" : " (hidden)") + ": " + l.text);
	}
}
