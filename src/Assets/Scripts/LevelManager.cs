/*
 * Holds two level lists, one for vs_AI and one for every other mode, and loads the track scene of
 * the current level. ChangeRaceType points TempPlayList at the list for the selected mode.
 * LoadNextLevel copies the chosen level into LevelData before loading, so the track scene's
 * builders read that level's settings, and it reports progress in LevelLoadedRatio. The object
 * survives scene loads, and CurrentLevelofGame must be a valid TempPlayList index before any load
 * or check.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelManager : MonoBehaviour {

	// Track scenes follow the loader (0), the main menu (1) and the level selection (2).
	public const int FirstTrackScene = 3;

	/// <summary>
	/// Index into TempPlayList, read by every load and check below.
	/// </summary>
	public static int CurrentLevelofGame;
	/// <summary>
	/// Progress of the last LoadNextLevel on Unity's 0 to 1 scale. It keeps the last value read
	/// before isDone became true.
	/// </summary>
	public static float LevelLoadedRatio;
	public static int SurvivalLevelPassed;

	public List<CarSpecks> CarSpecksList = new List<CarSpecks>() {
		new CarSpecks() { speed = 18, handling = 3 },	// sahin
		new CarSpecks() { speed = 20, handling = 2.5f }	// fiesta
	};

	/// <summary>
	/// Level arguments are track, time of day, laps, direction, car, mod, required position,
	/// required seconds, postable and upgrade, with weather optional.
	/// </summary>
	public List<LevelDataNode> LevelDataTimeTrial = new List<LevelDataNode>() {
		Level(0, TimeOfDay.day, 0, Rotation.cw, SelectionDataHolder.Car.sahin, 0, 4, 60, true, false),
		Level(1, TimeOfDay.night, 0, Rotation.ccw, SelectionDataHolder.Car.sahin, 1, 4, 60, false, true, WeatherType.rain),
		Level(2, TimeOfDay.day, 1, Rotation.cw, SelectionDataHolder.Car.sahin, 2, 4, 95, true, false, WeatherType.snow),
		Level(3, TimeOfDay.night, 1, Rotation.ccw, SelectionDataHolder.Car.fiesta, 0, 4, 95, false, true),
		Level(0, TimeOfDay.night, 2, Rotation.ccw, SelectionDataHolder.Car.fiesta, 1, 4, 130, true, false, WeatherType.rain),
		Level(1, TimeOfDay.day, 2, Rotation.cw, SelectionDataHolder.Car.fiesta, 2, 4, 130, false, false, WeatherType.snow),
		Level(15, TimeOfDay.day, 0, Rotation.cw, SelectionDataHolder.Car.fiesta, 3, 4, 60, false, false),
		Level(20, TimeOfDay.day, 0, Rotation.cw, SelectionDataHolder.Car.fiesta, 3, 4, 60, false, false),
		Level(21, TimeOfDay.night, 0, Rotation.cw, SelectionDataHolder.Car.fiesta, 3, 4, 60, false, false)
	};

	/// <summary>
	/// Used only in vs_AI. It matches the other list's tracks and settings, but the required
	/// positions run from 3 down to 1 and no level is postable.
	/// </summary>
	public List<LevelDataNode> LevelDataQuickRace = new List<LevelDataNode>() {
		Level(0, TimeOfDay.day, 0, Rotation.cw, SelectionDataHolder.Car.sahin, 0, 3, 60, false, false),
		Level(1, TimeOfDay.night, 0, Rotation.ccw, SelectionDataHolder.Car.sahin, 1, 2, 60, false, true, WeatherType.rain),
		Level(2, TimeOfDay.day, 1, Rotation.cw, SelectionDataHolder.Car.sahin, 2, 2, 95, false, false, WeatherType.snow),
		Level(3, TimeOfDay.night, 1, Rotation.ccw, SelectionDataHolder.Car.fiesta, 0, 1, 95, false, true),
		Level(0, TimeOfDay.night, 2, Rotation.ccw, SelectionDataHolder.Car.fiesta, 1, 1, 130, false, false, WeatherType.rain),
		Level(1, TimeOfDay.day, 2, Rotation.cw, SelectionDataHolder.Car.fiesta, 2, 1, 130, false, false, WeatherType.snow),
		Level(15, TimeOfDay.day, 0, Rotation.cw, SelectionDataHolder.Car.fiesta, 3, 1, 60, false, false),
		Level(20, TimeOfDay.day, 0, Rotation.cw, SelectionDataHolder.Car.fiesta, 3, 1, 60, false, false),
		Level(21, TimeOfDay.night, 0, Rotation.cw, SelectionDataHolder.Car.fiesta, 3, 1, 60, false, false)
	};

	public List<LevelDataNode> TempPlayList;

	/// <summary>
	/// Every level starts unplayable, Awake unlocks the first level of each list, and cupType is
	/// left at 0.
	/// </summary>
	static LevelDataNode Level(int track, TimeOfDay time, int laps, Rotation rotation, SelectionDataHolder.Car car, int mod, int position, float seconds, bool postable, bool upgrade, WeatherType weather = WeatherType.none)
	{
		return new LevelDataNode() { track = track, raceTime = time, numberOfLaps = laps, rotation = rotation, selectedCar = car, modNo = mod,
			requiredPosToUnlockNexRace = position, requiredTimeToUnlockNexRace = seconds, isPostableTrack = postable, isCarUpgrade = upgrade, isLevelPlayable = false, weather = weather };
	}

	void Awake()
	{
		// Keeps this object, and so its lists and unlock flags, across scene loads.
		DontDestroyOnLoad(gameObject);
		LevelDataTimeTrial[0].isLevelPlayable = true;
		LevelDataQuickRace[0].isLevelPlayable = true;
	}

	void Start()
	{
		ChangeRaceType();
	}

	public void ChangeRaceType()
	{
		// vs_AI uses the quick race list and every other mode uses the time trial list. Call this
		// again whenever the mode changes.
		TempPlayList = SelectionDataHolder.mode == SelectionDataHolder.SelectedMode.vs_AI ? LevelDataQuickRace : LevelDataTimeTrial;
	}

	public IEnumerator LoadNextLevel()
	{
		// Throws if TempPlayList is unset or CurrentLevelofGame is out of range.
		LevelDataNode level = TempPlayList[CurrentLevelofGame];
		// LevelData must be filled before the load, because track building reads it. For example,
		// the way points are sized by LevelData.LDCar.
		LevelData.CarMode = level.modNo;
		LevelData.LDCar = level.selectedCar;
		LevelData.NumberOfLaps = level.numberOfLaps;
		LevelData.RaceTime = level.raceTime;
		LevelData.Weather = level.weather;
		LevelData.Rotation = level.rotation;
		LevelData.RequiredTimeToUnlockNexRace = level.requiredTimeToUnlockNexRace;

		// Track scenes sit at build index FirstTrackScene + track, so track 2 loads scene 5.
		AsyncOperation loading = Application.LoadLevelAsync(FirstTrackScene + level.track);
		// Run as a coroutine, it yields once per frame so callers can read LevelLoadedRatio
		// between frames.
		while (!loading.isDone)
		{
			LevelLoadedRatio = loading.progress;
			yield return null;
		}
	}

	public void RestartCurrentLevel()
	{
		// Reloads at once and does not touch LevelData, so it relies on LevelData still holding
		// this level's settings.
		Application.LoadLevel(FirstTrackScene + TempPlayList[CurrentLevelofGame].track);
	}

	public bool CheckForNextLevel(int position)
	{
		// Positions start at 1, so 0 or less never unlocks. For example, a required position of 3
		// accepts places 1 to 3.
		return position > 0 && position <= TempPlayList[CurrentLevelofGame].requiredPosToUnlockNexRace;
	}

	public bool CheckForNextLevel(float time)
	{
		// A time equal to the target passes, so a 60 s target accepts exactly 60.
		return time <= TempPlayList[CurrentLevelofGame].requiredTimeToUnlockNexRace;
	}
}
