/*
 * One racer's progress: car, lap, checkpoint, distance and finish time.
 */
using UnityEngine;

public class RacerData {

	public GameObject car;
	public string driverName;
	public bool isFirstLap;
	public int lap;
	public int curCheck;
	public float distanceToCheck;
	public float finishTime;
}
