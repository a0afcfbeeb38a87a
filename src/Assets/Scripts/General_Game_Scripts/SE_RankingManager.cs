/*
 * Tracks the player alone in a survival mode where wheelHp counts down once the race starts.
 * GameStart switches the countdown on and GameOver switches it off. Update subtracts frame time
 * and fires game over once the value drops below zero, while OnGUI shows the remaining value near
 * the top right. UpdateRacer keeps a single SE_RacerData current from checkpoint triggers.
 */
using UnityEngine;


public class SE_RankingManager : MonoBehaviour
{
    private float carHP;
    public bool isPlayer;
    public int NumberOfLaps;
    public float fastestLap, previousLap;

    private bool moneyTaken;
    private bool isSurvivalStarted;

    private GameObject player;

    public SE_RacerData rData = new SE_RacerData();

    /// <summary>
    /// Survival time left, reduced by Time.deltaTime each frame; the default 15 gives about 15
    /// seconds of play after GameStart.
    /// </summary>
    public float wheelHp = 15f;

    void Awake()
    {
        EventManager.GameOver += GameOver;
        EventManager.GameStart += GameStart;
        GameManager.isCompletedRace = false;

        player = GeneralInitializer.activePlayer;

        GetOnlyPlayer();
    }


    void GetOnlyPlayer()
    {
        rData.car = player;
        rData.driverName = "Player";
        rData.lap = 0;
        rData.curCheck = 0;
        rData.distanceToCheck = 0;
        rData.finishTime = 0;
        rData.isFirstLap = true;
    }

    void Update()
    {
        if (isSurvivalStarted)
            wheelHp -= Time.deltaTime;

        if (wheelHp < 0)
            EventManager.TriggerGameOver();
    }

    void OnGUI()
    {
        GUI.Label(new Rect(Screen.width - 150, 100, 100, 100), wheelHp.ToString());
    }

    private void SaveLapTime()
    {
    }

    /// <summary>
    /// The else belongs to if (isLap), so the first non-lap checkpoint clears isFirstLap; a lap
    /// crossing before that only updates curCheck.
    /// </summary>
    public void UpdateRacer(int checkP, GameObject car, bool isLap)
    {

        if (rData.curCheck != checkP)
            rData.curCheck = checkP;

        if (isLap)
        {
            if (!rData.isFirstLap)
            {
                rData.lap++;

                EventManager.TriggerLapFinish();

                rData.finishTime = Timer.myTimer;
            }
            
        }
        else
            rData.isFirstLap = false;
    }

    private void GameStart()
    {
        isSurvivalStarted = true;

        EventManager.GameStart -= GameStart;
    }

    private void GameOver()
    {
        isSurvivalStarted = false;

        EventManager.GameOver -= GameOver;
    }

    void OnDestroy()
    {
        EventManager.GameStart -= GameStart;
        EventManager.GameOver -= GameOver;
    }
}
