/*
 * Holds the player's first and last names, empty until set.
 */
using UnityEngine;

public static class GameStateManager {

	public static string Username = string.Empty;
	public static string UserSurname = string.Empty;
}
