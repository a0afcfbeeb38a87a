/*
 * Shows an end-of-race menu after the GameOver event. Awake finds the level, game, fade and
 * ranking managers by object name and subscribes to GameOver and LapReset, and whichever event
 * fires first removes both handlers. RESTART unpauses, pays race winnings if the race was
 * completed, fires LapReset and restarts the level, while RETURN MENU loads scene 3.
 */
using UnityEngine;

public class InGameMenuGUI : MonoBehaviour {

	public LevelManager lMan;
	public GameObject temp;
	public GameObject lManager;
	public GameManager Gman;
	public FadeInOutScript fMan;
	private GameObject _player;

	public bool isEndScreenOn;
	public RankingScript RScript;
	private SE_RankingManager R2Script;
	// Use this for initialization
	void Awake () {
		
		temp = GameObject.Find("LevelManager");
		lMan = temp.GetComponent<LevelManager>();
		Gman = GameObject.Find ("GameManager").GetComponent<GameManager> ();
		fMan = GameObject.Find ("FadeManager").GetComponent<FadeInOutScript> ();
		RScript = GameObject.Find ("RankingManager").GetComponent<RankingScript> ();

		EventManager.GameOver += GameOver;
		EventManager.LapReset += LapReset;
	}
	
	void OnGUI () 
	{
		if (isEndScreenOn) {
			
			GUILayout.BeginArea (new Rect (Screen.width / 12, Screen.height / 12, Screen.width - Screen.width / 6, Screen.height - Screen.height / 6));
			GUILayout.BeginHorizontal ();
			
			
			if (GUILayout.Button ("RESTART")) {
				
				if (GameManager.isGamePaused) {
					
					Gman.PauseGame ();
				}
				
				if (GameManager.isCompletedRace) {
					
					RScript.GiveRaceWinnigs ();
				}
				
				// Only GameOver sets isEndScreenOn, and it has already removed this object's
				// LapReset handler. This trigger therefore reaches only other subscribers, and the
				// removal below changes nothing.
				EventManager.TriggerLapReset();
				
				//Unsubscribe to prevent weird null cause of scene switch
				EventManager.LapReset -= LapReset;
				Gman.RemoveEvents();
				GameManager.isGameLoading = true;
				lMan.RestartCurrentLevel ();
			}
			
			if (GUILayout.Button ("RETURN MENU")) {
				
				UnityEngine.Application.LoadLevel (3);  
			}
			
			GUILayout.EndHorizontal ();
			GUILayout.EndArea ();
		}
		
	}
	
	void GameOver()
	{
		isEndScreenOn = true;

		//Unsubscribe to prevent weird null cause of scene switch
		EventManager.LapReset -= LapReset;
		EventManager.GameOver -= GameOver;
	}
	
	void LapReset()
	{
		//Unsubscribe to prevent weird null cause of scene switch
		EventManager.GameOver -= GameOver;
		EventManager.LapReset -= LapReset;
		
	}
}
