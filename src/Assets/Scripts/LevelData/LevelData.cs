/*
 * Static settings for the race about to load, filled from a LevelDataNode by
 * LevelManager.LoadNextLevel. Also holds the time of day, weather and direction enums.
 */
using UnityEngine;

public static class LevelData
{
	public static int CarMode;
	public static SelectionDataHolder.Car LDCar;
	public static int NumberOfLaps;
	public static TimeOfDay RaceTime;
	public static Rotation Rotation;
	public static WeatherType Weather;
	public static int TempMod;
	public static float RequiredTimeToUnlockNexRace;
}

public enum TimeOfDay
{
	day,
	night
}

public enum WeatherType
{
	none,
	snow,
	rain
}

public enum Rotation
{
	cw,
	ccw
}
