using UnityEngine;

public class GeneralInitializer : MonoBehaviour {

	public static GameObject activePlayer;
	public GameObject[] playerCars;

	// Runs before the other scripts of the track read the player.
	void Awake ()
	{
		for (int i = 0; i < playerCars.Length; i++)
		{
			playerCars[i].SetActive(i == (int)LevelData.LDCar);
		}
		activePlayer = playerCars[(int)LevelData.LDCar];
	}
}
