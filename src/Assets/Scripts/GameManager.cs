/*
 * Holds the race's shared static state and turns the turn flags set by ControlManager into a
 * steering value. Awake subscribes to EventManager's start, game-over and lap-reset events. Their
 * handlers start or stop the AI cars, disable the player's car on game over, or clear input and
 * reload the scene, and each handler unsubscribes itself. FixedUpdate ramps steer while a turn
 * flag is held, eases it back otherwise, and passes it to the player's ThrottleAndSteerControl
 * every physics step.
 */
using UnityEngine;

public class GameManager : MonoBehaviour 
{
	/// <summary>
	/// Static fields outlive scene reloads, which is why Awake and LapReset reset them by hand.
	/// </summary>
	public static bool isIntroDone;
	
	public static bool isGameOn;
	public static bool isGamePaused;
	public static bool isGameLoading;
	
	public static bool isCompletedRace;
	
	public static bool turnRight;
	public static bool turnLeft;
	
	public static bool throttleUp;
	
	
	public static bool isFadeComplete;
	
	public static string postAlert = string.Empty; 
	
	private ThrottleAndSteerControl TnSControl;
	private GameObject[] enemyList;
	
	// private variables
	private GameObject _player;
	
	//STEERING WHEEL RELATED
	private float steer;
	/// <summary>
	/// Counts consecutive physics steps a turn has been held, so steering speeds up the longer it
	/// is held.
	/// </summary>
	private int turnHeldSteps;
	//STEERING WHEEL RELATED END
	
	
	void Awake() 
	{
		Timer.myTimer = 5;
		EventManager.GameStart += GameStart;
		EventManager.GameOver += GameOver;
		EventManager.LapReset += LapReset;
		
		isGameLoading = false;
		isFadeComplete = false;
		postAlert = string.Empty;
	}//Awake()
	

	void Start() 
	{
		_player = GeneralInitializer.activePlayer;
		TnSControl = _player.GetComponent<ThrottleAndSteerControl>();
		
		if (SelectionDataHolder.mode == SelectionDataHolder.SelectedMode.vs_AI) 
		{
			// Filled only in vs_AI mode; every handler checks the mode before using it, since it
			// stays null otherwise.
			enemyList = GameObject.FindGameObjectsWithTag ("Enemy");
		}
	}//Start()

	/// <summary>
	/// LapReset's handler already unsubscribes; RemoveEvents repeats this, which does nothing for
	/// handlers already removed.
	/// </summary>
	public void RestartGame() 
	{
		EventManager.TriggerLapReset ();
		RemoveEvents ();
	}//RestartGame()
	
	
	public void PauseGame() 
	{
		isGamePaused = isGamePaused ? false : true;
		// A time scale of 0 also stops FixedUpdate, so steering freezes while paused.
		Time.timeScale = isGamePaused ? 0 : 1;
	}//PauseGame()
	
	
	void FixedUpdate()
	{
		//STEERING WHEEL RELATED
		if (turnLeft) 
		{
			if (steer > -1)
			{
				// The decrement grows 0, 0.02, 0.04 per held step, so steer reaches -0.9 after 10
				// steps and -1.1 after 11, where it is clamped.
				steer -= 0.02f * turnHeldSteps;
				turnHeldSteps++;
			}
			
			if (steer < -1)
			{
				// Clamping just inside -1 keeps the steer > -1 test true, so while the turn is
				// held it overshoots and is clamped again each step, staying near -0.99.
				steer = -0.99f;
			}
		}
		
		else if (turnRight) 
		{
			if (steer < 1)
			{
				steer += 0.02f * turnHeldSteps;
				turnHeldSteps++;
			}
			
			if (steer > 1)
			{
				steer = 0.99f;
			}
		}
		
		else
		{
			// Moves 10*fixedDeltaTime of the way to zero, which is 20% per step at 0.02; the step
			// count resets so the next turn starts slowly.
			steer = Mathf.Lerp (steer, 0, Time.fixedDeltaTime * 10);
			turnHeldSteps = 0;
		}

		TnSControl.SteerControl(steer);
	}//FixedUpdate()
	
	
//------------------ G A M E   E V E N T S ----------------------------------------
	private void GameStart() 
	{
		isGameOn = true;
		
		if(SelectionDataHolder.mode == SelectionDataHolder.SelectedMode.vs_AI)
		{
			foreach (GameObject vsAIEnemies in enemyList)
			{
				// Enemy AI controllers are switched on only when the race starts.
				vsAIEnemies.GetComponent<AICarController>().enabled = true;
			}
		}
		
		EventManager.GameStart -= GameStart;
	}//GameStart()
	
		
	private void GameOver() 
	{
		isIntroDone = false;
		isGameOn = false;
		
		turnLeft = false;
		turnRight = false;
		throttleUp = false;
		
		if (SelectionDataHolder.mode == SelectionDataHolder.SelectedMode.vs_AI) 
		{
			foreach (GameObject enemy in enemyList) 
			{
				enemy.GetComponent<AICarController>().enabled = false;
			}
		}
		// Disables the player's car controller so the car stops responding after the race ends.
		_player.GetComponent<CarMain>().enabled = false;
		
		EventManager.LapReset -= LapReset;
		EventManager.GameStart -= GameStart;
		EventManager.GameOver -= GameOver;
		
	}//GameOver()
	
	private void LapReset() 
	{
		turnLeft = false;
		turnRight = false;
		throttleUp = false;
		
		isIntroDone = false;
		
		Timer.myTimer = 5;
		
		// Reloads the current scene; the static flags cleared above carry into it, so the intro
		// runs again.
		Application.LoadLevel(Application.loadedLevel);
		
		isGameOn = false;
		
		if (SelectionDataHolder.mode == SelectionDataHolder.SelectedMode.vs_AI) 
		{
			foreach (GameObject enemy in enemyList) 
			{
				enemy.GetComponent<AICarController> ().enabled = false;
			}
		}
		
		EventManager.GameStart -= GameStart;
		EventManager.GameOver -= GameOver;
		EventManager.LapReset -= LapReset;
		
	}//LapReset()
//------------------ G A M E   E V E N T S - END ----------------------------------------

	
	public void RemoveEvents()
	{
		EventManager.LapReset -= LapReset;
		EventManager.GameStart -= GameStart;
		EventManager.GameOver -= GameOver;
	}

}
