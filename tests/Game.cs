using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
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
		PlayerPrefs.FilePath = prefs;
		Engine.Output = Log.Add;
		if (FB.IsLoggedIn) FB.Logout();
		Host.Start();
		Host.Frames(20);
	}

	public void Dispose() { File.Delete(prefs); }

	/// <summary>Quits and starts the game again, keeping the saved progress.</summary>
	protected void Restart()
	{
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

	protected static T Find<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }

	protected void NoExceptions() { Assert.DoesNotContain(Log, l => l.Contains("Exception")); }
}
