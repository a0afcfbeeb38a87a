/*
 * Plays a track and checks the race itself: intro flag, lights countdown and start, AI activation
 * and sideways inertia, steering by arrow and touch with gauges and engine sound, pause and its
 * buttons, and each level's light, direction, weather, road texture and car parts. Input goes
 * through held screen points and, for the phone case, hand-built touches.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TrackTests : Game
{
	GameObject Player { get { return GeneralInitializer.activePlayer; } }

	[Fact]
	public void TheFlagCrossesThenTheLightsCountDownAndTheRaceStartsWithTheAIEnabled()
	{
		StartLevel(">", 0);
		Run("press >");
		// The intro's flag shows right after the level starts, before the intro is done.
		Assert.Contains("texture \"flag\"", Screen());
		Assert.False(GameManager.isIntroDone);
		Host.Frames(130);
		Assert.True(GameManager.isIntroDone);
		Assert.True(Find<Timer>("InGameGUI").isCountingDown);
		Assert.True(Find<ControlManager>("ControlManager").lArrow.enabled);
		Host.Frames(100);
		// Between 230 and 380 frames in, one of the three light textures shows the countdown.
		Assert.Matches("texture \"lights_[1-3]\"", Screen());
		Host.Frames(150);
		Assert.True(GameManager.isGameOn);
		Assert.Contains("sound: event:/DFF/StartLightA", Log);
		Assert.Contains("sound: event:/DFF/StartLightB", Log);
		Assert.InRange(Timer.myTimer, 0.1f, 3f);
		NoExceptions();
	}

	[Fact]
	public void AgainstTheAITheirControllersStartWithTheRace()
	{
		Run("press >");
		StartLevel(">", 0);
		Assert.Equal(3, GameObject.FindGameObjectsWithTag("Enemy").Length);
		// AI controllers stay off through the intro and countdown and turn on with the race.
		Assert.All(GameObject.FindGameObjectsWithTag("Enemy"), e => Assert.False(e.GetComponent<AICarController>().enabled));
		// An AI car sliding fully sideways is held back by the base inertia only.
		Rigidbody body = GameObject.Find("AICar1").rigidbody;
		Vector3 side = body.transform.rotation * Vector3.right;
		body.velocity = side * 10;
		Host.Frames(1);
		// Removes the drag factor from the remaining sideways speed and turns the lost speed into
		// force per unit of sideways speed: with mass 1 and a 0.02 s step, 1.35 means 9.73 of the
		// 10 was left.
		float inertia = (10 - Vector3.Dot(body.velocity, side) / (1 - body.drag * Time.fixedDeltaTime)) * body.mass / (10 * Time.fixedDeltaTime);
		Assert.InRange(inertia, 1.3f, 1.4f);
		Host.Frames(400);
		Assert.All(GameObject.FindGameObjectsWithTag("Enemy"), e => Assert.True(e.GetComponent<AICarController>().enabled));
		Host.Frames(100);
		Assert.All(GameObject.FindGameObjectsWithTag("Enemy"), e => Assert.True(e.GetComponent<CarMain>().speed > 1));
		Assert.Contains("label \"POS\"", Screen());
		NoExceptions();
	}

	[Fact]
	public void HoldingAnArrowTurnsTheCarAndTheGaugesAndSoundsFollow()
	{
		StartLevel(">", 0);
		Host.Frames(380);
		CarMain car = Player.GetComponent<CarMain>();
		Assert.Equal(1, car.throttle);
		// Points 1230,230 and 100,230 are the right and left arrows, the ones Drive holds for
		// clockwise and other tracks.
		Run("hold 1230 230");
		Host.Frames(60);
		Assert.True(GameManager.turnRight);
		Assert.InRange(Player.transform.eulerAngles.y, 10f, 180f);
		Assert.True(car.speed > 2 && car.gearBox > 0 && car.rpm > 10 && car.CarSpinAngle > 1);
		Assert.NotEqual(-120f, Find<tachometer>("rpm needle").angle);
		Assert.True(Find<speedometer>("mph needle").angle > -120f);
		CarSoundScript sound = Player.GetComponent<CarSoundScript>();
		Assert.True(SoundManager.isSoundsReady);
		Assert.Equal(sound.soundVAl, sound.carEngine1RPM.value);
		Run("release");
		Host.Frames(1);
		Run("hold 100 230");
		Host.Frames(30);
		// Holding the left arrow turns the other way, a negative angular velocity about y.
		Assert.True(Player.rigidbody.angularVelocity.y < 0);
		Run("release");
		Host.Frames(1);
		Assert.False(GameManager.turnLeft);

		// On a phone, a finger on the right arrow turns the car while another touches elsewhere.
		Application.platform = RuntimePlatform.Android;
		// The first touch has fingerId 0 by default; the second, elsewhere and just begun, must
		// not cancel the turn.
		Input.touches = new[] { new Touch { position = new Vector2(1230, 230), phase = TouchPhase.Stationary }, new Touch { position = new Vector2(640, 600), phase = TouchPhase.Began, fingerId = 1 } };
		Host.Frames(1);
		Assert.True(GameManager.turnRight);
		Input.touches = new[] { new Touch { position = new Vector2(1230, 230), phase = TouchPhase.Ended } };
		Host.Frames(1);
		Assert.False(GameManager.turnRight);
		NoExceptions();
	}

	[Fact]
	public void PauseStopsTimeAndSoundsAndItsButtonsResumeRestartOrLeave()
	{
		StartLevel(">", 0);
		Host.Frames(420);
		CarSoundScript sound = Player.GetComponent<CarSoundScript>();
		Run("press #" + GUI.LastPass.FindIndex(c => c.style == "pause"));
		// Pause sets the time scale to 0, so 20 frames leave the race timer unchanged.
		Assert.Equal(0, Time.timeScale);
		Assert.True(sound.carEngine1.paused);
		float time = Timer.myTimer;
		Host.Frames(20);
		Assert.Equal(time, Timer.myTimer);
		Assert.Contains("label \"PAUSE\"", Screen());
		Run("press SCORES");
		Assert.Contains("OpenURL: http://www.scoreboard.example", Log);
		Run("press RESUME");
		Assert.Equal(1, Time.timeScale);
		Assert.False(sound.carEngine1.paused);

		Run("press #" + GUI.LastPass.FindIndex(c => c.style == "pause"), "press RESTART");
		Host.Frames(1);
		Assert.Equal(LevelManager.FirstTrackScene, Application.loadedLevel);
		Assert.False(GameManager.isGameOn);
		// Restarting from pause releases the engine sound rather than only pausing it.
		Assert.True(sound.carEngine1.released);
		Host.Frames(420);
		Assert.True(GameManager.isGameOn);
		Run("press #" + GUI.LastPass.FindIndex(c => c.style == "pause"), "press MENU");
		Host.Frames(1);
		Assert.Equal(2, Application.loadedLevel);
		// Leaving for the menu from pause must bring the time scale back to 1.
		Assert.Equal(1, Time.timeScale);
		NoExceptions();
	}

	[Fact]
	public void TheTrackFollowsTheLevelsTimeOfDayDirectionWeatherAndCarMod()
	{
		// FX quality is set to half before loading; the weather emission rates below are taken at
		// that setting.
		SelectionDataHolder.qualityControl = SelectionDataHolder.FXQuality.half;
		LevelManager levels = Find<LevelManager>("LevelManager");
		LevelManager.CurrentLevelofGame = 2;
		// Loading level index 2 directly, without the menus, must give a daytime clockwise snow
		// track.
		levels.StartCoroutine(levels.LoadNextLevel());
		Host.Frames(10);
		Assert.Equal("Kadikoy", Application.loadedLevelName);
		Assert.Equal(0.4f, Find<Light>("LightRealTime").intensity);
		Assert.Null(GameObject.Find("NightObjects"));
		Assert.NotNull(GameObject.Find("WayPointsCW"));
		Assert.Equal(1250, Find<ParticleSystem>("Snow").emissionRate);
		Assert.Null(GameObject.Find("Rain"));
		Assert.Equal("road_snow", Find<TrackVariationsManager>("TrackVariations").rootList[0].changeMat.mainTexture.name);
		Assert.Equal(new[] { "Mod2", "Wheel4", "Wheel5" }, ActiveParts());

		LevelManager.CurrentLevelofGame = 4;
		levels.StartCoroutine(levels.LoadNextLevel());
		Host.Frames(10);
		Assert.Equal(0.1f, Find<Light>("LightRealTime").intensity);
		Assert.NotNull(GameObject.Find("NightObjects"));
		Assert.Null(GameObject.Find("WayPointsCW"));
		Assert.NotNull(GameObject.Find("WayPointsCCW"));
		Assert.Equal(1250, Find<ParticleSystem>("Rain").emissionRate);
		Assert.Null(GameObject.Find("Snow"));
		Assert.Equal("road", Find<TrackVariationsManager>("TrackVariations").rootList[0].changeMat.mainTexture.name);
		Assert.Equal(new[] { "Mod1", "StopLights", "Wheel0" }, ActiveParts());
		NoExceptions();
	}

	/// <summary>
	/// Collects the active children that are car parts, sorts their names and keeps the first
	/// three, so Mod names come before StopLights and Wheel names.
	/// </summary>
	string[] ActiveParts()
	{
		Transform car = Player.transform;
		return Enumerable.Range(0, car.childCount).Select(i => car.GetChild(i).gameObject)
			.Where(g => g.activeSelf && (g.name.StartsWith("Mod") || g.name.StartsWith("Wheel") || g.name == "StopLights")).Select(g => g.name).OrderBy(n => n).Take(3).ToArray();
	}
}
