using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as the README's start command does, with fresh saved progress, and records its output.
public abstract class Game : IDisposable
{
	protected readonly List<string> Log = new List<string>();
	readonly string prefs = Path.GetTempFileName();

	protected Game()
	{
		// Restores statics before anything runs, so one test's state cannot reach the next; the
		// prefs path must be set before Start, as the game reads progress while it wakes.
		FreshProcess();
		PlayerPrefs.FilePath = prefs;
		Engine.Output = Log.Add;
		if (FB.IsLoggedIn) FB.Logout();
		Host.Start();
		Host.Frames(20);
	}

	public virtual void Dispose() { File.Delete(prefs); }

	// A new process starts with the game's static state as first initialised.
	static Dictionary<FieldInfo, object> firstStatics;

	static void FreshProcess()
	{
		if (firstStatics == null)
		{
			firstStatics = new Dictionary<FieldInfo, object>();
			foreach (Type t in typeof(LevelManager).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition))
			{
				// Runs every static constructor first, so the snapshot holds the values as first
				// initialised; read-only and constant fields are left out.
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(f => !f.IsLiteral && !f.IsInitOnly))
					firstStatics[f] = f.GetValue(null);
			}
		}
		foreach (KeyValuePair<FieldInfo, object> f in firstStatics) f.Key.SetValue(null, f.Value);
	}

	/// <summary>Quits and starts the game again, keeping the saved progress.</summary>
	protected void Restart()
	{
		FreshProcess();
		PlayerPrefs.FilePath = prefs;
		Host.Start();
		Host.Frames(20);
	}

	protected void Run(params string[] commands) { foreach (string c in commands) Host.Run(c); }

	protected string Screen()
	{
		Log.Clear();
		Host.Run("screen");
		return string.Join("\n", Log);
	}

	/// <summary>Chooses a mode with the menu's buttons, then plays the level with that number from level selection.</summary>
	protected void StartLevel(string modeButton, int level)
	{
		if (modeButton != null) Run("press " + modeButton);
		Run("click StartButton");
		Host.Frames(25);
		// Three levels to a page: level 7 is on page 2, as the second button there.
		int page = level / 3 - Find<LevelSelectionMenu>("LevelSelection").pageNo;
		for (int i = 0; i < page; i++) Run("press NEXT");
		Host.Frames(1);
		// Index of the (level % 3)th button among all controls of the last pass, as "press #N"
		// counts them.
		Run("press #" + GUI.LastPass.IndexOf(GUI.LastPass.FindAll(c => c.kind == "button")[level % 3]));
		Host.Frames(60);
	}

	protected static T Find<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }

	/// <summary>Holds the arrow of the track's direction, as a player would, for the given frames or until the race ends.</summary>
	protected void Drive(int frames)
	{
		// The screen's right edge for clockwise tracks, its left edge otherwise; y counts from the
		// bottom.
		Run(LevelData.Rotation == Rotation.cw ? "hold 1230 230" : "hold 100 230");
		for (int i = 0; i < frames && !GameManager.isCompletedRace; i++) Host.Frames(1);
		Run("release");
	}

	/// <summary>
	/// The engine logs caught exceptions by type name, so any such line fails the test.
	/// </summary>
	protected void NoExceptions() { Assert.DoesNotContain(Log, l => l.Contains("Exception")); }
}
