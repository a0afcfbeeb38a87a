// The host's part: starts the game at scene 0 and carries out a player's typed commands, one a line.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Host
{
	/// <summary>
	/// The scenes must be registered before LoadScene, which looks its index up among them.
	/// </summary>
	public static void Start()
	{
		// The game service stand-in on this machine, never the address written in Paths.
		Paths.RootDirectory = Environment.GetEnvironmentVariable("GAME_SERVICE_URL") ?? "http://localhost:8181/";
		Engine.Reset();
		Scenes.Register();
		Engine.LoadScene(0);
	}

	public static void Frames(int count)
	{
		for (int i = 0; i < count; i++) Engine.Frame();
	}

	/// <summary>Carries out one command; false once the player quits.</summary>
	public static bool Run(string line)
	{
		// Splits off the first word only, so the argument keeps its inner spaces, as in "hold 100
		// 230". A blank line does nothing and keeps the loop going.
		string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return true;
		string arg = words.Length > 1 ? words[1].Trim() : "";
		switch (words[0])
		{
			case "quit": return false;
			case "frames": Frames(int.Parse(arg)); break;
			case "screen": Screen(); break;
			case "press": Press(arg); break;
			case "hold":
				// Takes two numbers with a dot as decimal point on any machine's culture; the
				// button stays down until "release".
				float[] xy = arg.Split(' ').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
				Input.mousePosition = new Vector3(xy[0], xy[1], 0);
				Input.SetMouseButton(0, true);
				break;
			case "release": Input.SetMouseButton(0, false); break;
			case "click":
				GameObject clicked = GameObject.Find(arg);
				// Only OnMouseDown is sent; the mouse button state is left as it is.
				if (clicked == null) Engine.Output("no object " + arg);
				else Engine.SendToObject(clicked, "OnMouseDown");
				break;
			case "load": Engine.LoadScene(int.Parse(arg)); break;
			case "inspect": Inspect(arg); break;
			default: Engine.Output("commands: frames N, screen, press TEXT, press #N, hold X Y, release, click NAME, load N, inspect NAME, quit"); break;
		}
		return true;
	}

	static void Press(string what)
	{
		// A label that matches the text wins; "#N" is read as a number only when no label matches.
		int index = GUI.Find(what);
		if (index < 0 && what.StartsWith("#")) int.TryParse(what.Substring(1), out index);
		if (!GUI.Press(index)) { Engine.Output("nothing to press: " + what); return; }
		Engine.Frame();
	}

	static void Screen()
	{
		Engine.Output("scene " + Application.loadedLevel + " " + Application.loadedLevelName);
		// Numbers the controls of the last OnGUI pass, as "press #N" expects them.
		for (int i = 0; i < GUI.LastPass.Count; i++) Engine.Output("#" + i + " " + GUI.LastPass[i]);
		foreach (GUITexture t in UnityEngine.Object.FindObjectsOfType<GUITexture>().Where(t => t.enabled))
			Engine.Output("guitexture " + t.name + " " + t.ScreenRect);
	}

	static void Inspect(string name)
	{
		GameObject go = Engine.Objects.FirstOrDefault(o => o.name == name);
		if (go == null) { Engine.Output("no object " + name); return; }
		Engine.Output(name + (go.activeInHierarchy ? "" : " (inactive)") + " at " + go.transform.position);
		// Lists only public instance fields, for every component of the object.
		foreach (Component c in go.GetComponents<Component>())
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
				Engine.Output("  " + c.GetType().Name + "." + f.Name + " = " + Show(f.GetValue(c)));
	}

	static string Show(object v)
	{
		if (v == null) return "null";
		// Strings are checked before IEnumerable, or a string would print as a list of its
		// characters.
		if (v is string) return "\"" + v + "\"";
		// Up to three decimals, so 1.23456f shows as "1.235".
		if (v is float) return ((float)v).ToString("0.###", CultureInfo.InvariantCulture);
		IEnumerable list = v as IEnumerable;
		if (list != null) return "[" + string.Join(", ", list.Cast<object>().Select(Show)) + "]";
		return v.ToString();
	}

	public static void Main()
	{
		Start();
		// The first frame shows the loader's screen.
		Engine.Frame();
		Screen();
		string line;
		// Stops at the end of input or once "quit" makes Run return false.
		while ((line = Console.ReadLine()) != null && Run(line)) { }
		// Frames go on for half a second as the game quits, as in a running player, so service calls in flight finish.
		for (int i = 0; i < 25; i++) { Engine.Frame(); System.Threading.Thread.Sleep(20); }
	}
}
