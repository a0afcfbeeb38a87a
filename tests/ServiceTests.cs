/*
 * Runs the game against a local GameService over HTTP: sign-in gets a user ID, a finished postable
 * race posts its score, the best score is read back, and a stopped or silent service must not
 * stall play. Each test gets its own service on a free loopback port, set in Paths.RootDirectory.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

public class ServiceTests : Game
{
	readonly GameService service;
	readonly string root;

	public ServiceTests()
	{
		// Binding port 0 lets the system pick a free port; the probe stops so the service can bind
		// it.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		root = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
		probe.Stop();
		service = new GameService(root);
		service.Start();
		Paths.RootDirectory = root;
	}

	public override void Dispose() { service.Stop(); base.Dispose(); }

	FeederScript Feeder { get { return Find<FeederScript>("LevelManager"); } }

	void SignIn()
	{
		Run("press #" + GUI.LastPass.FindIndex(c => c.style == "login"));
		Host.Frames(2);
	}

	/// <summary>Runs frames, as a player's frames go on in real time, until the service's answer has come.</summary>
	void FramesUntil(Func<bool> answered)
	{
		// Up to 1000 frames with a 5 ms sleep each give a background request over five seconds to
		// answer.
		for (int i = 0; i < 1000 && !answered(); i++) { Host.Frames(1); Thread.Sleep(5); }
	}

	string Ask(string method, string query)
	{
		// Blocks on the tasks' results, so the reply comes back as a plain string.
		using (HttpClient http = new HttpClient())
			return http.PostAsync(root + "?Method=" + method, new StringContent(query)).Result.Content.ReadAsStringAsync().Result;
	}

	[Fact]
	public void ASignedInGameLogsInToTheServiceAndPostsTheScoreOfAFinishedPostableRace()
	{
		SignIn();
		FramesUntil(() => Feeder.userID != "");
		Assert.Equal("U1", Feeder.userID);
		StartLevel(">", 0);
		Host.Frames(400);
		Drive(6000);
		Host.Frames(1);
		float time = Find<RankingScript>("RankingManager").finishTime;
		Assert.Contains("posted", Log);
		FramesUntil(() => Log.Any(l => l.StartsWith("{\"Score\"")));
		string best = Ask("GetBestScore", "{\"UserUID\":\"U1\",\"LevelID\":0,\"RaceTypeID\":1}");
		// The reply is cut at its colon: for {"Score":42.5} the part after ':' is 42.5}, trimmed
		// to 42.5, parsed with invariant culture and compared to three decimals.
		Assert.Equal(time, float.Parse(best.Split(':')[1].TrimEnd('}'), System.Globalization.CultureInfo.InvariantCulture), 3);

		Run("press #" + GUI.LastPass.FindIndex(c => c.style == "share"));
		Assert.Contains(Log, l => l.StartsWith("Facebook post by local.player: CHECK OUT MY DRIFT SCORE | My lap time is" + Extentions.FloatToReadableTime(time)));
		NoExceptions();
	}

	[Fact]
	public void TheBestScoreIsReadBackFromTheService()
	{
		SignIn();
		FramesUntil(() => Feeder.userID != "");
		// The service keeps 42.5 after the later 50 is sent, and the read must return it.
		Ask("SetBestScore", "{\"UserUID\":\"U1\",\"LevelID\":\"Brivalix\",\"RaceTypeID\":80735420,\"Score\":42.5}");
		Ask("SetBestScore", "{\"UserUID\":\"U1\",\"LevelID\":\"Brivalix\",\"RaceTypeID\":80735420,\"Score\":50}");
		IEnumerator read = Feeder.GetBestScoreFromService();
		// Calling MoveNext by hand runs the coroutine to its end at once, without frames.
		while (read.MoveNext()) { }
		Assert.Equal(42.5f, Feeder.score);
	}

	[Fact]
	public void WithTheServiceDownASignedInGameGoesOnAndLogsTheFailedCall()
	{
		service.Stop();
		SignIn();
		FramesUntil(() => Log.Any(l => l.Contains("Exception")));
		Assert.Contains(Log, l => l.Contains("Exception") && l.Contains("FeederScript"));
		Run("press >");
		Host.Frames(2);
		Assert.Equal(SelectionDataHolder.SelectedMode.time_trial, SelectionDataHolder.mode);
		Assert.Contains("WELCOME LOCAL", Screen());
	}

	[Fact]
	public void TheGameGoesOnWhileTheServiceIsSlowToAnswer()
	{
		// A listener that is started but never accepts takes connections yet sends no answer.
		TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
		silent.Start();
		// It hangs up after three seconds, so a game that waits for it is slow but not stuck.
		System.Threading.Timer hangUp = new System.Threading.Timer(_ => silent.Stop(), null, 3000, Timeout.Infinite);
		Paths.RootDirectory = "http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port + "/";
		Stopwatch clock = Stopwatch.StartNew();
		SignIn();
		Run("press >");
		Host.Frames(2);
		// Sign-in and a mode press must take under two seconds, so the frames do not wait on the
		// silent service, and no user ID arrives.
		Assert.InRange(clock.Elapsed.TotalSeconds, 0, 2);
		Assert.Equal(SelectionDataHolder.SelectedMode.time_trial, SelectionDataHolder.mode);
		Assert.Equal("", Feeder.userID);
		hangUp.Dispose();
		silent.Stop();
	}
}
