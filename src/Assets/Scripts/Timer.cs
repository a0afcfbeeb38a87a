/*
 * While the game is on, adds frame time to the shared static myTimer; otherwise, after the intro,
 * counts it down to zero and then fires the game start.
 */
using UnityEngine;

public class Timer : MonoBehaviour {

	public static float myTimer;
	public static float endLapTimer;
	public bool isCountingDown;

	void Update ()
	{
		if (GameManager.isGameOn)
		{
			myTimer += Time.deltaTime;
			endLapTimer = myTimer;
		}
		else if (GameManager.isIntroDone && myTimer > 0)
		{
			isCountingDown = true;
			myTimer -= Time.deltaTime;
			if (myTimer <= 0)
			{
				myTimer = 0;
				isCountingDown = false;
				EventManager.TriggerGameStart();
			}
		}
	}
}
