/*
 * Static publish-subscribe hub for five parameterless game-wide events. Any script can subscribe a
 * handler, and each Trigger method calls every handler attached to its event. The null check makes
 * a trigger with no subscribers do nothing instead of throwing.
 */
using UnityEngine;

public static class EventManager {
	public delegate void GameEvent();

	public static event GameEvent GameStart;
	
	public static void TriggerGameStart() {
		if(GameStart != null) {
			GameStart();
		}
	}
	
	public static event GameEvent GameOver;
	
	public static void TriggerGameOver() {
		if(GameOver != null) {
			GameOver();
		}
	}

	public static event GameEvent LapFinish;
	
	public static void TriggerLapFinish() {
		if(LapFinish != null) {
			LapFinish();
		}
	}

	public static event GameEvent LoadLevel;
	
	public static void TriggerLoadLevel() {
		if(LoadLevel != null) {
			LoadLevel();
		}
	}
	
	public static event GameEvent LapReset;
	
	public static void TriggerLapReset() {
		if(LapReset != null) {
			LapReset();
		}
	}
}
