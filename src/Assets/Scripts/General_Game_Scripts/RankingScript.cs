/*
 * Tracks race progress for the player and, in vs_AI mode, every car tagged Enemy, ranks them, and
 * settles the result when the race ends. Checkpoint triggers call UpdateRacer and UpdateRacerPos,
 * which update each car's RacerData in carInfo and rebuild rankingList while GameManager.isGameOn.
 * When the player's lap count passes NumberOfLaps, the race is marked complete and the game-over
 * event fires. The GameOver handler then awards cups, stores the finish position, may post the
 * time and fills in estimated finish times for cars placed behind. Level unlocks and cup grades
 * are written into LevelManager's level lists and persisted through SaveLoadManager.
 */
using UnityEngine;

using System.Collections.Generic;
using System.Linq;

public class RankingScript : MonoBehaviour {

	private LevelManager lMan;
    private SaveLoadManager slMan;
    private FeederScript fMan;
    private SoundManager sMan;
	private CarDataCard cData;

	public bool isPlayer;
	public int NumberOfLaps;
	public float fastestLap, previousLap;

	private GameObject[] enemyCars;
	private GameObject player;
	public float[] finalLapTimes;
	/// <summary>
	/// Sum of the player's earlier lap times, used by SaveLapTime to turn the running race timer
	/// into a single lap time.
	/// </summary>
	private float totalOldLapTime;
	private bool moneyTaken;
	private GameObject tempLevelManager;

	public SelectionDataHolder.Car carTip;

    /// <summary>
    /// One RacerData per tracked car, with the player always added first, so index 0 is the player
    /// in UpdateRacer.
    /// </summary>
    public List<RacerData> carInfo = new List<RacerData>();
    /// <summary>
    /// Copy of carInfo reordered by Rank; ActualFinishPos treats later indices as better places.
    /// </summary>
    public List<RacerData> rankingList = new List<RacerData>();

    public float finishTime, timeDifference;

    void Awake()
    {
        // The scene must contain an object named LevelManager carrying LevelManager,
        // SaveLoadManager and FeederScript, and one named SoundManager, or these lookups fail.
        tempLevelManager = GameObject.Find("LevelManager");
        lMan = tempLevelManager.GetComponent<LevelManager>();
        slMan = tempLevelManager.GetComponent<SaveLoadManager>();
        fMan = tempLevelManager.GetComponent<FeederScript>();
        sMan = GameObject.Find("SoundManager").GetComponent<SoundManager>();

        // These are static events, so the handlers are removed again in GameOver, GameStart or
        // OnDestroy to stop them calling a destroyed component.
        EventManager.GameOver += GameOver;
        EventManager.GameStart += GameStart;
        // Reset per scene so GameOver only settles a race the player actually finished through
        // UpdateRacer.
        GameManager.isCompletedRace = false;

        moneyTaken = false;

        player = GeneralInitializer.activePlayer;
        // vs_AI tracks the player plus every Enemy-tagged car; quick race, time trial and tutorial
        // track only the player; any other mode leaves carInfo empty.
        if(SelectionDataHolder.mode == SelectionDataHolder.SelectedMode.vs_AI)
        {

            enemyCars = GameObject.FindGameObjectsWithTag("Enemy");
            PopulateDataList();
        }
        else if(SelectionDataHolder.mode == SelectionDataHolder.SelectedMode.quick_race || SelectionDataHolder.mode == SelectionDataHolder.SelectedMode.time_trial || SelectionDataHolder.mode == SelectionDataHolder.SelectedMode.tutorial)
        {
            GetOnlyPlayer();
        }
    }

	void Start()
    {
        // Maps the lap setting -1, 0, 1, 2 to 0, 2, 4, 6 laps; other values keep the value set on
        // the component. With setting 1, a car finishes when its lap counter reaches 5.
        switch (LevelData.NumberOfLaps)
        {
            case -1:
                NumberOfLaps = 0;
                break;
            case 0:
                NumberOfLaps = 2;
                break;
            case 1:
                NumberOfLaps = 4;
                break;
            case 2:
                NumberOfLaps = 6;
                break;
        }
    }

	void GetOnlyPlayer()
    {
        carInfo.Add(new RacerData() { car = player, driverName = "Player", isFirstLap = true,});
        cData = player.GetComponent<CarDataCard>();
        carTip = cData.racerType;
    }

    void PopulateDataList()
    {
        int iterator = 1;
        carInfo.Add(new RacerData() { car = player, driverName = "Player", isFirstLap = true });
        foreach(GameObject enemyCar in enemyCars)
        {
            // AI drivers are named Driver1, Driver2 and so on, in the order FindGameObjectsWithTag
            // returned them.
            carInfo.Add(new RacerData() { car = enemyCar, driverName = "Driver" + iterator.ToString(), isFirstLap = true });
            iterator++;
        }
    }

    /// <summary>
    /// The car must already be in carInfo, since FindIndex gives -1 otherwise. The first lap-line
    /// crossing only clears isFirstLap, so lap counting starts on the second crossing.
    /// </summary>
    public void UpdateRacer(int checkP, GameObject car, bool isLap)
    {
        int index = carInfo.FindIndex(x => x.car == car);

        if (carInfo[index].curCheck != checkP)
            carInfo[index].curCheck = checkP;
        
        if (isLap)
        {
            if (!carInfo[index].isFirstLap)
            {
                carInfo[index].lap++;
                
                // Lap times are recorded only for the object tagged Player.
                if (car.tag == "Player")
                {
                    SaveLapTime();
                }

                EventManager.TriggerLapFinish();

                // Holds the timer at the car's latest completed lap, which becomes its finish time
                // after the last lap.
                carInfo[index].finishTime = Timer.myTimer;
                

                // Index 0 is the player, so only the player's finish ends the race; an AI that
                // finishes just gets its own GameOverAI call.
                if (carInfo[index].lap > NumberOfLaps)
                {
                    var TempAI = carInfo[index].car.GetComponent<AICarController>();
                    if(index != 0)
                    {
                        TempAI.GameOverAI();
                    }
                    else
                    {
                        GameManager.isCompletedRace = true;
                        sMan.ReleaseAllSoundData();
                        EventManager.TriggerGameOver();
                    }
                }
            }
            else
                carInfo[index].isFirstLap = false;
        }
    }

    /// <summary>
    /// Example: timer 60 at the first lap end gives previousLap 60; at 125, totalOldLapTime becomes
    /// 60 and previousLap 65. A fastestLap of 0 means no lap yet; afterwards the smaller time is
    /// kept and copied to PlayerData.
    /// </summary>
    private void SaveLapTime()
    {
        totalOldLapTime += previousLap;
        previousLap = carInfo[carInfo.FindIndex(x => x.car == player)].lap == 0 ? Timer.myTimer : Timer.myTimer - totalOldLapTime;

        if (fastestLap == 0)
            fastestLap = previousLap;
        else
            fastestLap = fastestLap < previousLap ? fastestLap : previousLap;

        PlayerData.FastestLap = fastestLap;
    }

	public void UpdateRacerPos(float dist, GameObject car)
    {
        int index = carInfo.FindIndex(x => x.car == car);
        carInfo[index].distanceToCheck = dist;

        Rank();
    }

    private void Rank()
    {
        // Ranking changes only while the game is on, so after game over rankingList stays fixed
        // for ActualFinishPos and FakeFinishTimeCalculator.
        if (GameManager.isGameOn)
        {
            //Aynı indexe gelmiş bazı arabaların, check sayısına bakarak, distiance u küçük olanı bulmak laizm.
            rankingList = carInfo.OrderBy(r => r.distanceToCheck).OrderBy(r => r.curCheck).OrderBy(r => r.lap).ToList();
        }
    }

    public void GiveRaceWinnigs()
    {
        if (GameManager.isCompletedRace)
        {
            // finishTime is set here and later used for time-trial grading and posting.
            finishTime = Timer.endLapTimer;

            if (!moneyTaken)
            {
                if(SelectionDataHolder.mode == SelectionDataHolder.SelectedMode.vs_AI || SelectionDataHolder.mode == SelectionDataHolder.SelectedMode.time_trial)
                {
                    RaceWinnings();
                }
            }
        }
    }

    private void RaceWinnings()
    {
        int finishPos = ActualFinishPos();

        #region Cup Settings
        // Cup values: lower is better and 0 means none yet, so a position replaces the stored cup
        // only if smaller or unset. The next level unlocks only if its track number is below 10;
        // progress is saved either way.
        if (SelectionDataHolder.mode == SelectionDataHolder.SelectedMode.vs_AI)
        {
            if (lMan.CheckForNextLevel(finishPos))
            {
                if (lMan.LevelDataQuickRace[LevelManager.CurrentLevelofGame + 1].track < 10)
                {
                    lMan.LevelDataQuickRace[LevelManager.CurrentLevelofGame + 1].isLevelPlayable = true;
                }
                if (lMan.LevelDataQuickRace[LevelManager.CurrentLevelofGame].cupType > finishPos || lMan.LevelDataQuickRace[LevelManager.CurrentLevelofGame].cupType == 0)
                {
                    lMan.LevelDataQuickRace[LevelManager.CurrentLevelofGame].cupType = finishPos;
                }
                slMan.Save();
            }
            else
            {
                slMan.Save();
            }
        }
        #endregion

        #region Cup Settings for Time Trial
        else if (SelectionDataHolder.mode == SelectionDataHolder.SelectedMode.time_trial && lMan.CheckForNextLevel(finishTime))
        {
            if (lMan.LevelDataTimeTrial[LevelManager.CurrentLevelofGame + 1].track < 10)
            {
                lMan.LevelDataTimeTrial[LevelManager.CurrentLevelofGame + 1].isLevelPlayable = true;
            }
            
            // Example: required 90, finish 80 gives 10, at least 6 but below 12, so Silver (2); a
            // stored Bronze or 0 is replaced, a stored Gold kept.
            this.timeDifference = lMan.TempPlayList[LevelManager.CurrentLevelofGame].requiredTimeToUnlockNexRace - finishTime;

            if (lMan.LevelDataTimeTrial[LevelManager.CurrentLevelofGame].cupType > (this.timeDifference >= 12 ? 1 : this.timeDifference >= 6 ? 2 : 3) || lMan.LevelDataTimeTrial[LevelManager.CurrentLevelofGame].cupType == 0)
            {
                if(this.timeDifference >= 12)
                {
                    lMan.LevelDataTimeTrial[LevelManager.CurrentLevelofGame].cupType = 1; //Gold
                }
                else if (this.timeDifference < 12 && this.timeDifference >= 6) //12 - 6
                {
                    lMan.LevelDataTimeTrial[LevelManager.CurrentLevelofGame].cupType = 2; //Silver
                }
                else
                {
                    lMan.LevelDataTimeTrial[LevelManager.CurrentLevelofGame].cupType = 3; //Bronze
                } 
            }
            slMan.Save(0f);
        }
        #endregion
    }

    /// <summary>
    /// Treats the last of four slots as first place: index 3 gives 1, index 0 gives 4; any other
    /// index, including -1 when the player is missing, gives 0.
    /// </summary>
    public int ActualFinishPos()
    {

        switch(rankingList.FindIndex(x => x.car == player))
        {
            case 0:
                return 4;
            case 1:
                return 3;
            case 2:
                return 2;
            case 3:
                return 1;
        }
        return 0;
    }

    /// <summary>
    /// Works outward from the player toward index 0: each car gets the time of the car after it
    /// plus a random 1–4 times (4 − i). Example: player at index 2 with 100, index 1 gets 100 +
    /// r·3, index 0 that plus r·4.
    /// </summary>
    private void FakeFinishTimeCalculator()
    {
        int index = rankingList.FindIndex(x => x.car == player);
        for (int i = index - 1; i >= 0; i--)
        {
            rankingList[i].finishTime = rankingList[i + 1].finishTime + Random.Range(1f, 4f) * (4 - i);
        }

    }

	/// <summary>
	/// GiveRaceWinnigs must run first because it sets finishTime, which is then posted. Both
	/// handlers are removed whether or not the race was completed.
	/// </summary>
	void GameOver()
    {
        if (GameManager.isCompletedRace)
        {
            GiveRaceWinnigs();

            PlayerData.FinishPos = ActualFinishPos();

            // A score is posted only when the FB session is logged in and the current track is
            // marked postable.
            if (FB.IsLoggedIn && lMan.TempPlayList[LevelManager.CurrentLevelofGame].isPostableTrack)
            {
                Debug.Log(LevelManager.CurrentLevelofGame);
                Debug.Log((int)SelectionDataHolder.mode);
                Debug.Log(finishTime);
                Debug.Log(fMan);

                StartCoroutine(fMan.PostScore(LevelManager.CurrentLevelofGame, (int)SelectionDataHolder.mode, finishTime));
                Debug.Log("posted");
            }

            FakeFinishTimeCalculator();
            
        }

        EventManager.GameStart -= GameStart;
        EventManager.GameOver -= GameOver;

    }

	/// <summary>
	/// Handles only the first GameStart, since it unsubscribes itself after clearing moneyTaken.
	/// </summary>
	void GameStart()
    {
        moneyTaken = false;
        EventManager.GameStart -= GameStart;
    }

    /// <summary>
    /// Removing a delegate that is no longer subscribed has no effect, so this is harmless after
    /// GameOver or GameStart have unsubscribed.
    /// </summary>
    void OnDestroy()
    {
        EventManager.GameStart -= GameStart;
        EventManager.GameOver -= GameOver;
    }
}
