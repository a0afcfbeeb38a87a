/*
 * Draws a NOS button for the active player's car while the race runs unpaused; each press spends
 * one charge and boosts the car.
 */
using UnityEngine;

public class BoostControl : MonoBehaviour {

	public int nosCount;
	private Rect rectNosBut;

	void Awake ()
	{
		rectNosBut = new Rect(Screen.width - Screen.width / 8f, Screen.height / 2f, Screen.width / 10f, Screen.width / 14f);
	}

	void OnGUI ()
	{
		if (gameObject == GeneralInitializer.activePlayer && GameManager.isGameOn && !GameManager.isGamePaused && nosCount > 0)
		{
			if (GUI.Button(rectNosBut, "NOS x" + nosCount))
			{
				nosCount--;
				GetComponent<CarMain>().UseNos();
			}
		}
	}
}
