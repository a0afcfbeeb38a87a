/*
 * Player car input: full throttle while the game is on, and steering passed straight to CarMain.
 */
using UnityEngine;

public class ThrottleAndSteerControl : MonoBehaviour {

	private CarMain carMain;

	void Awake ()
	{
		carMain = GetComponent<CarMain>();
	}

	void FixedUpdate ()
	{
		carMain.throttle = GameManager.isGameOn ? 1 : 0;
	}

	public void SteerControl (float steer)
	{
		carMain.rotation = steer;
	}
}
