/*
 * Static store of the player's fastest lap and finishing place.
 */
using UnityEngine;

public static class PlayerData {

	public static double FastestLap;
	public static int FinishPos;
}
