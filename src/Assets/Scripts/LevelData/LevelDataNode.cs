/*
 * One level's definition: its track, car, mod, laps, time of day, weather, direction, unlock
 * targets and flags. LevelManager builds these.
 */
using System;
using UnityEngine;

[Serializable]
public class LevelDataNode
{
	public int track;
	public bool isLevelPlayable;
	public int cupType;
	public int requiredPosToUnlockNexRace;
	public float requiredTimeToUnlockNexRace;
	public bool isPostableTrack;
	public bool isCarUpgrade;
	public SelectionDataHolder.Car selectedCar;
	public int modNo;
	public TimeOfDay raceTime;
	public WeatherType weather;
	public int numberOfLaps;
	public Rotation rotation;
}
