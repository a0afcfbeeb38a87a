/*
 * Draws the race's immediate-mode GUI on every OnGUI pass. During a race it shows the timing and
 * lap/position bar, a pause menu and the start-light texture while the countdown runs. Once the
 * race is complete it shows either a car-unlock popup or the results screen with menu and restart
 * buttons. Start reads the screen size once, finds its managers, and builds every Rect and skin
 * font size from that width and height divided by inspector Vector2 values, so the layout stays
 * fixed for the scene. State comes in mostly through static flags on GameManager,
 * SelectionDataHolder and LevelManager and through the ranking component's times and positions.
 * Awake subscribes to EventManager's GameOver and LapReset, and the handlers and the restart paths
 * remove both subscriptions before the scene changes.
 */
using UnityEngine;
using System.Collections;

public class InGameGUI : MonoBehaviour 
{
	/// <summary>
	/// Source of finish time, lap times, position, timeDifference and the per-car lap list; it is
	/// set in the inspector, since Start does not look it up.
	/// </summary>
	public RankingScript 	rScript;
    public SE_RankingManager rScript2;
	public FadeInOutScript 	fMan;
	public GameManager 		gMan;
	/// <summary>
	/// Looked up in Start on this same GameObject; it supplies the texture drawn during the
	/// countdown.
	/// </summary>
	private StartLights 	sLMan;
    /// <summary>
    /// LevelManager and SaveLoadManager both come from the GameObject named LevelManager;
    /// TempPlayList indexed by CurrentLevelofGame drives the unlock rules.
    /// </summary>
    private LevelManager    lMan;
	private SoundManager 	sMan;
	private SaveLoadManager saveLoadMan;

	/// <summary>
	/// Overwritten in Start with the object tagged Player; used to find the player's entry in the
	/// ranking car list.
	/// </summary>
	public GameObject 		_player;

	/// <summary>
	/// Custom styles by index: in-game 0 pause button, 1 large numbers, 2 labels, 3 lap times, 4
	/// pause-menu buttons, 5 tutorial exit, 7 inactive pause button.
	/// </summary>
	public GUISkin			inGameSkin;
	public GUISkin 			endGameSkin;
	public GUISkin			guiSkin;

	public Timer 			tMan;
	private Rect 			rectPauseBut;
	private Rect 			rectBestTimeLabel;
	private Rect			rectLastTimeLabel;
	private Rect			rectCurrentTime;
	private Rect			rectLapLabel;
	private Rect			rectPosLabel;
	private Rect			rectLapNum;
	private Rect			rectPosNum;
	private Rect 			rectBestLastTimeBack;
	private Rect			rectLapPosBack;
	private Rect 			rectCurrentTimeBack;
	private Rect			rectBestTime;
	private Rect			rectLastTime;

	private Rect 			rectBig;
	private Rect 			rectLabelText;
	private Rect 			rectResumeBut;
	private Rect 			rectRestartBut;
	private Rect 			rectSettingsBut;
	private Rect 			startLightsRect;
	private Rect 			rectCongrats;
	private Rect 			rectUnlock;
	private Rect 			rectModelText;
	private Rect 			rectModsImg;
	private Rect			rectScoresBut;
	
	public Texture2D 		bestLastTimeBack;
	public Texture2D		lapPosBack;
	public Texture2D		currentTimeBack;
	public Texture2D		backGround;
	public Texture2D		endBackUnlock;

	public string 			bestTimeLabel;
	public string 			lastTimeLabel;
	public string 			currentTime;
	public string 			lapLabel;
	public string 			posLabel;

	/// <summary>
	/// Every Pos and Scale vector is used as a divisor, not a coordinate. A Rect's size or centre
	/// is the screen width, the height or another Rect's centre divided by each component, so a
	/// larger value means smaller or nearer the origin. A zero component gives an infinite float.
	/// </summary>
	public Vector2			pauseButPos;
	public Vector2 			bestTimeLabelPos;
	public Vector2			lastTimeLabelPos;
	public Vector2			currentTimePos;
	public Vector2			lapLabelPos;
	public Vector2			posLabelPos;
	public Vector2 			lapNumPos;
	public Vector2			posNumPos;
	public Vector2			bestLastTimeBackPos;
	public Vector2			lapPosBackPos;
	public Vector2			currentTimeBackPos;
	public Vector2			bestTimePos;
	public Vector2 			lastTimePos;
	public Vector2			pauseButScale;
	public Vector2 			currentTimeScale;
	public Vector2 			bestLastTimeBackScale;
	public Vector2			lapPosBackScale;
	public Vector2			currentTimeBackScale;
	public Vector2			generalScale;
	
	public Texture2D 		endBackImg;
	public Texture2D[] 		cupsImg;
	public Texture2D[] 		modsImg;
	public string 			yourTime;
	
	private Rect 			rectEndBack;
	private Rect			rectCupImg;
	private Rect 			rectGoldLabel;
	private Rect			rectGoldTime;
	private Rect 			rectSilverLabel;
	private Rect 			rectSilverTime;
	private Rect 			rectBronzeLabel;
	private Rect 			rectBronzeTime;
	private Rect 			rectYourTimeLabel;
	private Rect 			rectYourTime;
	private Rect 			rectLevelText;
	private Rect 			rectRestartBtn;
	private Rect 			rectMenuBut;
	private Rect			rectMenuBut2;
	private Rect			rectMenuBut3;
	/// <summary>
	/// End-screen divisors follow the same rule; the medal and your-time Rects divide the cup
	/// image's centre rather than the screen size.
	/// </summary>
	public Vector2 			endBackPos;
	public Vector2 			cupImgPos;
	public Vector2 			goldLabelPos;
	public Vector2 			goldTimePos;
	public Vector2 			silverLabelPos;
	public Vector2 			silverTimePos;
	public Vector2 			bronzeLabelPos;
	public Vector2 			bronzeTimePos;
	public Vector2 			yourTimeLabelPos;
	public Vector2 			yourTimePos;
	public Vector2 			levelTextPos;
	public Vector2 			congratsPos;
	public Vector2 			unlockPos;
	public Vector2 			modelTextPos;
	public Vector2 			modsImgPos;
	public Vector2			congratsScale;
	public Vector2 			unlockScale;
	public Vector2			modelTextScale;
	public Vector2			modsImgScale;
	public Vector2 			scoresButPos;
	public Vector2			scoresButScale;
	public Vector2 			endBackScale;
	public Vector2			cupImgScale;
	
	public int		modChange;
	
	private Rect 			rectShareBut;
	/// <summary>
	/// Divisor of the screen height that gives the share button's target y in MoveButtons; valKay
	/// is added to that target.
	/// </summary>
	public float 	        shareButLast;
	public float 			valKay;
	public Vector2 			shareButPos;
	public Vector2 			shareButScale;
	public Texture2D		fbShareBut;
	
    public bool             levelControl;
	public float 		    endTime;
	/// <summary>
	/// The screen size is captured once in Start, so later resolution changes do not move any Rect.
	/// </summary>
	private float		    scrWidth;
	private float		    scrHeight;
    /// <summary>
    /// False only in tutorial mode; it gates the lap/position panel.
    /// </summary>
    private bool            lapPosOnOff;
    /// <summary>
    /// Starts as the current level's isCarUpgrade flag. While it is true, a completed race shows
    /// the unlock popup instead of the results. CheckForSuccess and a click on the popup clear it.
    /// </summary>
    public bool             isPlayerGetAnything;
	
	/// <summary>
	/// Awake runs before Start on objects in the loaded scene, so the handlers are attached before
	/// anything starts the race.
	/// </summary>
	void Awake()
	{
		EventManager.GameOver	+= GameOver;
		EventManager.LapReset 	+= LapReset;
	}

	void Start () 
	{
		scrWidth = Screen.width;
		scrHeight = Screen.height;
		// Begins easing shareButPos.y toward its target; see MoveButtons.
		StartCoroutine(MoveButtons(2f));
		valKay = (Screen.height - scrHeight)/2f;
		// The share button is sized from the width on both axes. It is centred horizontally, a
		// fifteenth of the height above the bottom edge.
		rectShareBut = new Rect(0,0, scrWidth/shareButScale.x, scrWidth/shareButScale.y);
		rectShareBut.center = new Vector2(Screen.width/2, Screen.height - Screen.height/15);

        if (SelectionDataHolder.mode == SelectionDataHolder.SelectedMode.tutorial)
        {
            lapPosOnOff = false;
        }
        else
        {
            lapPosOnOff = true;
        }

        // GameObject.Find returns null when no object has that name, so the scene needs objects
        // named LevelManager, FadeManager and SoundManager; an fMan set in the inspector is
        // replaced here.
        GameObject lMans = GameObject.Find("LevelManager");
        _player = GameObject.FindGameObjectWithTag("Player");
        fMan = GameObject.Find("FadeManager").GetComponent<FadeInOutScript>();
        lMan = lMans.GetComponent<LevelManager>();
        saveLoadMan = lMans.GetComponent<SaveLoadManager>();
        sMan = GameObject.Find("SoundManager").GetComponent<SoundManager>();
       	sLMan = gameObject.GetComponent<StartLights>();

        // Font sizes scale with width; the cast applies before the integer division. At 1920 px
        // wide, style 1 gets 128, style 2 gets 42 (42.67 truncated) and style 3 gets 64.
        inGameSkin.customStyles[1].fontSize = (int)scrWidth/15;
        inGameSkin.customStyles[2].fontSize = (int)scrWidth/45;
        inGameSkin.customStyles[3].fontSize = (int)scrWidth/30;

        rectBig = new Rect(0, 0, Screen.width, Screen.height);
        // With scrWidth 1920 and pauseButScale (16, 16) the button is 120 by 120; its centre is
        // the width divided by pauseButPos on both axes.
        rectPauseBut = new Rect(0, 0, scrWidth/pauseButScale.x, scrWidth/pauseButScale.y);
        rectPauseBut.center = new Vector2(scrWidth/pauseButPos.x, scrWidth/pauseButPos.y);

        // The top-bar Rects are chained: each centre reads an earlier Rect's centre. This order
        // must stay, because a Rect read before it is built still has the default centre of zero.
        rectBestLastTimeBack = new Rect(0, 0, scrWidth/bestLastTimeBackScale.x, scrWidth/bestLastTimeBackScale.y);
        rectBestLastTimeBack.center = new Vector2(scrWidth/bestLastTimeBackPos.x, rectPauseBut.center.y / bestLastTimeBackPos.y);

        rectCurrentTimeBack = new Rect(0, 0, scrWidth/currentTimeBackScale.x, scrWidth/currentTimeBackScale.y);
        rectCurrentTimeBack.center = new Vector2(scrWidth/currentTimeBackPos.x, rectBestLastTimeBack.center.y);

        rectLapPosBack = new Rect(0, 0, scrWidth/lapPosBackScale.x, scrWidth/lapPosBackScale.y);
        rectLapPosBack.center = new Vector2(scrWidth/lapPosBackPos.x, rectBestLastTimeBack.center.y);

        // Unlike the backgrounds, the current-time label takes its height from scrHeight, and its
        // centre divides the background's centre.
        rectCurrentTime = new Rect(0, 0, scrWidth/currentTimeScale.x, scrHeight/currentTimeScale.y);
        rectCurrentTime.center = new Vector2(rectCurrentTimeBack.center.x / currentTimePos.x, rectCurrentTimeBack.center.y / currentTimePos.y);

        // The label and value Rects all share generalScale for their size and differ only in where
        // they are centred.
        rectBestTimeLabel = new Rect(0, 0, scrWidth/generalScale.x, scrHeight/generalScale.y);
        rectBestTimeLabel.center = new Vector2(scrWidth/bestTimeLabelPos.x, rectBestLastTimeBack.center.y / bestTimeLabelPos.y);

        rectLastTimeLabel = new Rect(0, 0, scrWidth/generalScale.x, scrHeight/generalScale.y);
        rectLastTimeLabel.center = new Vector2(scrWidth/lastTimeLabelPos.x, rectBestLastTimeBack.center.y / lastTimeLabelPos.y);
        
       	rectBestTime = new Rect(0, 0, scrWidth/generalScale.x, scrHeight/generalScale.y);
        rectBestTime.center = new Vector2(scrWidth/bestTimePos.x, rectBestTimeLabel.center.y / bestTimePos.y);

        rectLastTime = new Rect(0, 0, scrWidth/generalScale.x, scrHeight/generalScale.y);
        rectLastTime.center = new Vector2(scrWidth/lastTimePos.x, rectLastTimeLabel.center.y / lastTimePos.y);
       
        rectLapLabel = new Rect(0, 0, scrWidth/generalScale.x, scrHeight/generalScale.y);
        rectLapLabel.center = new Vector2(scrWidth/lapLabelPos.x, rectBestTimeLabel.center.y);

        rectLapNum = new Rect(0, 0, scrWidth / generalScale.x, scrHeight / generalScale.y);
        rectLapNum.center = new Vector2(scrWidth / lapNumPos.x, rectLapPosBack.center.y / lapNumPos.y);

        rectPosLabel = new Rect(0, 0, scrWidth / generalScale.x, scrHeight / generalScale.y);
        rectPosLabel.center = new Vector2(scrWidth / posLabelPos.x, rectLapLabel.center.y);

        rectPosNum = new Rect(0, 0, scrWidth / generalScale.x, scrHeight / generalScale.y);
        rectPosNum.center = new Vector2(scrWidth / posNumPos.x, rectLapPosBack.center.y / posNumPos.y);

        rectEndBack = new Rect(0, 0, scrWidth/endBackScale.x, scrWidth/endBackScale.y);
        rectEndBack.center = new Vector2(scrWidth/endBackPos.x, scrWidth/endBackPos.y);

        // The medal labels, medal times and your-time Rects below are placed relative to this cup
        // image's centre.
        rectCupImg = new Rect(0, 0, scrWidth/cupImgScale.x, scrWidth/cupImgScale.y);
        rectCupImg.center = new Vector2(rectEndBack.center.x / cupImgPos.x, rectEndBack.center.x / cupImgPos.y);

        rectGoldLabel = new Rect(0, 0, scrWidth/generalScale.x, scrHeight/generalScale.y);
        rectGoldLabel.center = new Vector2(rectCupImg.center.x / goldLabelPos.x, rectCupImg.center.y / goldLabelPos.y);

        rectGoldTime = new Rect(0, 0, scrWidth/generalScale.x, scrHeight/generalScale.y);
        rectGoldTime.center = new Vector2(rectCupImg.center.x / goldTimePos.x, rectCupImg.center.y / goldTimePos.y);

        rectSilverLabel = new Rect(0, 0, scrWidth/generalScale.x, scrHeight/generalScale.y);
        rectSilverLabel.center = new Vector2(rectCupImg.center.x / silverLabelPos.x, rectCupImg.center.y / silverLabelPos.y);

        rectSilverTime = new Rect(0, 0, scrWidth/generalScale.x, scrHeight/generalScale.y);
        rectSilverTime.center = new Vector2(rectCupImg.center.x / silverTimePos.x, rectCupImg.center.y / silverTimePos.y);

        rectBronzeLabel = new Rect(0, 0, scrWidth/generalScale.x, scrHeight/generalScale.y);
        rectBronzeLabel.center = new Vector2(rectCupImg.center.x / bronzeLabelPos.x, rectCupImg.center.y / bronzeLabelPos.y);

        rectBronzeTime = new Rect(0, 0, scrWidth/generalScale.x, scrHeight/generalScale.y);
        rectBronzeTime.center = new Vector2(rectCupImg.center.x / bronzeTimePos.x, rectCupImg.center.y / bronzeTimePos.y);

        rectYourTimeLabel = new Rect(0, 0, scrWidth/generalScale.x, scrHeight/generalScale.y);
        rectYourTimeLabel.center = new Vector2(rectCupImg.center.x / yourTimeLabelPos.x, rectCupImg.center.y / yourTimeLabelPos.y);

        rectYourTime = new Rect(0, 0, scrWidth/generalScale.x, scrHeight/generalScale.y);
        rectYourTime.center = new Vector2(rectCupImg.center.x / yourTimePos.x, rectCupImg.center.y / yourTimePos.y);
        
        rectLevelText = new Rect(0, 0, scrWidth/generalScale.x, scrHeight/generalScale.y);
        rectLevelText.center = new Vector2(scrWidth/levelTextPos.x, rectCupImg.center.y / levelTextPos.y);

        // Sets the font size of the pause-menu buttons; at 1920 wide it is 76.
        inGameSkin.customStyles[4].fontSize = (int)scrWidth/25;
        
        rectScoresBut = new Rect(0, 0, scrWidth / scoresButScale.x, scrWidth / scoresButScale.y);
        rectScoresBut.center = new Vector2(scrWidth / scoresButPos.x, scrHeight / scoresButPos.y);

        // The pause-menu buttons are a fifth of the width wide and sit on the vertical middle at
        // width/6, /2.56, /1.63 and /1.19. At 1920 wide that puts them at x = 320, 750, about 1178
        // and about 1613.
        rectLabelText = new Rect(0, 0, scrWidth / 2f, scrHeight / 2f);
        rectLabelText.center = new Vector2(scrWidth / 2f, scrHeight / 15f);

        rectResumeBut = new Rect(0, 0, scrWidth / 5f, scrWidth / 14f);
        rectResumeBut.center = new Vector2(scrWidth / 6f, scrHeight / 2f);

        rectRestartBut = new Rect(0, 0, scrWidth / 5f, scrWidth / 14f);
        rectRestartBut.center = new Vector2(scrWidth / 2.56f, scrHeight / 2f);

        rectSettingsBut = new Rect(0, 0, scrWidth / 5f, scrWidth / 14f);
        rectSettingsBut.center = new Vector2(scrWidth / 1.63f, scrHeight / 2f);

        rectMenuBut2 = new Rect(0, 0, scrWidth / 5f, scrWidth / 14f);
        rectMenuBut2.center = new Vector2(scrWidth / 1.19f, scrHeight / 2f);

        startLightsRect = new Rect(0, 0, scrWidth / 3f, scrWidth / 14f);
        startLightsRect.center = new Vector2(Screen.width / 2, Screen.height / 2);

        rectCongrats = new Rect(0, 0, scrWidth / congratsScale.x, scrWidth / congratsScale.y);
        rectCongrats.center = new Vector2(scrWidth / congratsPos.x, scrHeight / congratsPos.y);

        rectUnlock = new Rect(0, 0, scrWidth / unlockScale.x, scrWidth / unlockScale.y);
        rectUnlock.center = new Vector2(scrWidth / unlockPos.x, scrHeight / unlockPos.y);

        rectModelText = new Rect(0, 0, scrWidth / modelTextScale.x, scrWidth / modelTextScale.y);
        rectModelText.center = new Vector2(scrWidth / modelTextPos.x, scrHeight / modelTextPos.y);

        rectModsImg = new Rect(0, 0, scrWidth / modsImgScale.x, scrWidth / modsImgScale.y);
        rectModsImg.center = new Vector2(scrWidth / modsImgPos.x, scrWidth / modsImgPos.y);

        // End-screen font sizes; styles 9 and 13, used for the share and popup buttons, keep the
        // sizes set in the skin.
        endGameSkin.customStyles[0].fontSize = (int)scrWidth/60;
        endGameSkin.customStyles[1].fontSize = (int)scrWidth/30;
        endGameSkin.customStyles[2].fontSize = (int)scrWidth/20;
        endGameSkin.customStyles[3].fontSize = (int)scrWidth/15;
        endGameSkin.customStyles[4].fontSize = (int)scrWidth/60;
        endGameSkin.customStyles[5].fontSize = (int)scrWidth/60;
        endGameSkin.customStyles[6].fontSize = (int)scrWidth/60;
        endGameSkin.customStyles[7].fontSize = (int)scrWidth/20;
        endGameSkin.customStyles[8].fontSize = (int)scrWidth/40;
        endGameSkin.customStyles[10].fontSize = (int)scrWidth/25;
        endGameSkin.customStyles[11].fontSize = (int)scrWidth/27;
        endGameSkin.customStyles[12].fontSize = (int)scrWidth/20;

        // Same centre as rectShareBut, so the share texture drawn here sits under the invisible
        // share button.
        rectMenuBut3 = new Rect(0, 0, scrWidth/8f, scrWidth/17f);
        rectMenuBut3.center = new Vector2(Screen.width/2, Screen.height - Screen.height/15);

        // The centres of these two are set in MenuButtons on every pass.
        rectMenuBut = new Rect(0, 0, scrWidth/8f, scrHeight/9f);
        rectRestartBtn = new Rect(0, 0, scrWidth / 8f, scrHeight / 9f);

        // TempPlayList must have an entry at CurrentLevelofGame; UnlockModPopUp also reads the
        // entry after it.
        if (lMan.TempPlayList[LevelManager.CurrentLevelofGame].isCarUpgrade)
        {
            isPlayerGetAnything = true;
        }
        else
        {
            isPlayerGetAnything = false;
        }
	}

	void OnGUI()
	{
        // OnGUI can run several times per frame, for layout and repaint events, so each pass
        // redraws everything from the current state.
        if (!GameManager.isCompletedRace)
        {
            InformationBarGUI();
        }

        if (GameManager.isCompletedRace)
        {
            // CheckForSuccess is evaluated only while the flag is set. When it fails it clears the
            // flag, so the check just below shows the results in the same pass.
            if (isPlayerGetAnything && CheckForSuccess())
            {
                UnlockModPopUp();
            }

            if (!isPlayerGetAnything)
            {
                LevelEndingGUI();
                MenuButtons();
            }
        }

        // IMGUI draws in call order, so the pause menu and start lights land on top of the bar.
        if (GameManager.isGamePaused)
        {
            PauseMenu();
        }

        if (tMan.isCountingDown)
        {
            StartLights();
        }
	}
	
	private void onBragClicked()
	{
		Util.Log ("onBragClicked");
		
		// The message embeds the ranking finish time formatted by FloatToReadableTime.
		string t = "My lap time is" + Extentions.FloatToReadableTime(rScript.finishTime) + " Can you beat it?";
		
		// Reached only from the share button, which LevelEndingGUI shows only while FB.IsLoggedIn
		// is true.
		FB.Feed(
			"",
			"http://www.scoreboard.example",
			"CHECK OUT MY DRIFT SCORE",
			t,
			"",
			"http://i.imgur.com/qKHZVLM.png",
			"",
			"",
			"",
			"",
			null,
			null);
	}
	
	public IEnumerator MoveButtons(float time)
	{
		float i = 0f;
		// i grows by half the frame time each frame, so the loop ends after about two seconds.
		// Lerp starts from the current y each frame with a growing factor, so the button moves
		// fast at first and settles; at i = 1 it sits exactly on the target.
		while (i < 1f)
		{
			i += Time.deltaTime / 2f;
			shareButPos.y = Mathf.Lerp (shareButPos.y, scrHeight / shareButLast + valKay, i);
			yield return null;
		}
	}

	private void StartLights()
	{
		// Draws whatever texture StartLights currently exposes as activeLight; OnGUI calls this
		// only while tMan.isCountingDown is true.
		GUI.DrawTexture(startLightsRect, sLMan.activeLight);
	}

	private void InformationBarGUI()
	{
		GUI.skin = inGameSkin;

        // In tutorial mode none of the bar is drawn. Only the pause-button spot below is, and
        // there it acts as an exit.
        if (SelectionDataHolder.mode != SelectionDataHolder.SelectedMode.tutorial)
        {
            GUI.DrawTexture(rectBestLastTimeBack, bestLastTimeBack);
            GUI.DrawTexture(rectCurrentTimeBack, currentTimeBack);

            // Survival shows only the running timer, or zeros before the game starts. It skips the
            // last and best lap values, although their labels are still drawn below.
            if (SelectionDataHolder.mode == SelectionDataHolder.SelectedMode.survival)
            {
                if (GameManager.isGameOn)
                {
                    GUI.Label(rectCurrentTime, Extentions.FloatToReadableTime(Timer.myTimer), inGameSkin.customStyles[1]);
                }
                else
                {
                    GUI.Label(rectCurrentTime, "0.00.000", inGameSkin.customStyles[1]);
                }
            }

            // Other modes have three states. Before the start they show zeros, during the race the
            // live Timer.myTimer, and after completion the frozen Timer.endLapTimer.
            if (SelectionDataHolder.mode != SelectionDataHolder.SelectedMode.survival)
            {
                if (!GameManager.isGameOn && !GameManager.isCompletedRace)
                {
                    GUI.Label(rectCurrentTime, "0.00.000", inGameSkin.customStyles[1]);
                }
                else if (GameManager.isGameOn)
                {
                    GUI.Label(rectCurrentTime, Extentions.FloatToReadableTime(Timer.myTimer), inGameSkin.customStyles[1]);
                }
                else if (!GameManager.isGameOn && GameManager.isCompletedRace)
                {
                    GUI.Label(rectCurrentTime, Extentions.FloatToReadableTime(Timer.endLapTimer), inGameSkin.customStyles[1]);
                }

                GUI.Label(rectLastTime, Extentions.FloatToReadableTime(rScript.previousLap), inGameSkin.customStyles[3]);
                GUI.Label(rectBestTime, Extentions.FloatToReadableTime(rScript.fastestLap), inGameSkin.customStyles[3]);
            }

            GUI.Label(rectBestTimeLabel, bestTimeLabel, inGameSkin.customStyles[2]);
            GUI.Label(rectLastTimeLabel, lastTimeLabel, inGameSkin.customStyles[2]);

            if (lapPosOnOff)
            {
                GUI.DrawTexture(rectLapPosBack, lapPosBack);
                GUI.Label(rectLapLabel, lapLabel, inGameSkin.customStyles[2]);

                // Time trial shows no position label or number.
                if (SelectionDataHolder.mode != SelectionDataHolder.SelectedMode.time_trial)
                {
                    GUI.Label(rectPosLabel, posLabel, inGameSkin.customStyles[2]);
                    GUI.Label(rectPosNum, rScript.ActualFinishPos().ToString(), inGameSkin.customStyles[1]);
                }

                // Shows the player's lap plus one, capped at NumberOfLaps + 1. With NumberOfLaps
                // 2, lap 0 shows 1/3, lap 1 shows 2/3, and lap 2 or more shows 3/3. The player
                // must have a carInfo entry, because FindIndex returns -1 otherwise and indexing
                // with it throws.
                GUI.Label(rectLapNum, (rScript.carInfo[rScript.carInfo.FindIndex(x => x.car == _player)].lap < rScript.NumberOfLaps ? (rScript.carInfo[rScript.carInfo.FindIndex(x => x.car == _player)].lap + 1).ToString() : (rScript.NumberOfLaps + 1).ToString()) + "/" + (rScript.NumberOfLaps + 1).ToString(), inGameSkin.customStyles[1]);
            }
        }

		if (SelectionDataHolder.mode != SelectionDataHolder.SelectedMode.tutorial)
        {
            // The pause button works only after the intro while the game is on; otherwise it is
            // drawn with style 7 and a click does nothing. A press while already paused is
            // ignored, so the pause cannot be lifted from here.
            if (GameManager.isIntroDone && GameManager.isGameOn)
            {
                if (GUI.Button(rectPauseBut, "", inGameSkin.customStyles[0]))
                {
                    if (!GameManager.isGamePaused)
                    {
                        gMan.PauseGame();
                        sMan.StopAllSounds();
                    }
                }
            }
            else
            {
                if (GUI.Button(rectPauseBut, "", inGameSkin.customStyles[7]))
                { }
            }
        }
        else
        {
            // In tutorial the same spot, styled 5, exits once the intro is done and the game is
            // on. It releases sound, lifts any pause and raises GameOver, whose handler here fades
            // and unsubscribes. It then removes the game-manager events and marks loading before
            // the scene loads.
            if (GUI.Button(rectPauseBut, "", inGameSkin.customStyles[5]))
            {
                if (GameManager.isIntroDone && GameManager.isGameOn)
                {
                    sMan.ReleaseAllSoundData();

                    if (GameManager.isGamePaused)
                    {
                        gMan.PauseGame();
                    }

                    EventManager.TriggerGameOver();
                    gMan.RemoveEvents();

                    GameManager.isGameLoading = true;
                    fMan.StartFade(new Color(0, 0, 0, 0), 0.5f);

                    if (SelectionDataHolder.mode != SelectionDataHolder.SelectedMode.tutorial)
                    {
                        Application.LoadLevel(2);
                    }
                    else
                    {
                        Application.LoadLevel(1);
                    }
                }
            }
        }
	}

    private bool CheckForSuccess()
    {
        // Returns true only when the unlock requirement is met and LoadCheckPopUpCar reports false
        // for this level. Time trial needs finishTime at or below requiredTimeToUnlockNexRace;
        // vs_AI needs the position at or below requiredPosToUnlockNexRace, so 2 passes a limit of
        // 3. Every false result also clears isPlayerGetAnything, so the popup is not checked again
        // in this scene.
        if (SelectionDataHolder.mode == SelectionDataHolder.SelectedMode.time_trial)
        {
            if (rScript.finishTime <= lMan.TempPlayList[LevelManager.CurrentLevelofGame].requiredTimeToUnlockNexRace)
            {
                if (!saveLoadMan.LoadCheckPopUpCar(LevelManager.CurrentLevelofGame))
                {
                    return true;
                }
                else
                {
                    isPlayerGetAnything = false;
                    return false;
                }
            }
            else
            {
                isPlayerGetAnything = false;
                return false;
            }
        }
        else if (SelectionDataHolder.mode == SelectionDataHolder.SelectedMode.vs_AI)
        {
            if (rScript.ActualFinishPos() <= lMan.TempPlayList[LevelManager.CurrentLevelofGame].requiredPosToUnlockNexRace)
            {
                if (!saveLoadMan.LoadCheckPopUpCar(LevelManager.CurrentLevelofGame))
                {
                    return true;
                }
                else
                {
                    isPlayerGetAnything = false;
                    return false;
                }
            }
            else
            {
                isPlayerGetAnything = false;
                return false;
            }
        }
        else
        {
            isPlayerGetAnything = false;
            return false;
        }
    }
     
	private void LevelEndingGUI()
	{		
		GUI.skin = endGameSkin;
		
		GUI.DrawTexture(rectEndBack, endBackImg);
        
        if(SelectionDataHolder.mode == SelectionDataHolder.SelectedMode.time_trial)
		{
            TimeLabelsForTimeTrial();
			// timeDifference picks the cup on a pass: 12 or more uses index ActualFinishPos() - 4,
			// 6 up to 12 uses - 3, and under 6 uses - 2; a fail uses - 1. If ActualFinishPos()
			// returns 4, those are indices 0, 1, 2 and 3. The 12 and 6 match the gold and silver
			// offsets in TimeLabelsForTimeTrial.
			if (rScript.finishTime <= lMan.TempPlayList[LevelManager.CurrentLevelofGame].requiredTimeToUnlockNexRace)
			{
				if(rScript.timeDifference >= 12f)
				{
					GUI.Label(rectLevelText, "COMPLETED", endGameSkin.customStyles[3]);
                    GUI.DrawTexture(rectCupImg, cupsImg[rScript.ActualFinishPos()-4]);
				}
				else if (rScript.timeDifference < 12f && rScript.timeDifference >= 6f)
				{
					GUI.Label(rectLevelText, "COMPLETED", endGameSkin.customStyles[3]);
                    GUI.DrawTexture(rectCupImg, cupsImg[rScript.ActualFinishPos()-3]);
				}
				else if(rScript.timeDifference < 6f)
				{ 
					GUI.Label(rectLevelText, "COMPLETED", endGameSkin.customStyles[3]);
                    GUI.DrawTexture(rectCupImg, cupsImg[rScript.ActualFinishPos()-2]);
				}
                // The scores button appears only on a pass, and only for tracks flagged
                // isPostableTrack; it opens the scoreboard page in the browser.
                if (lMan.TempPlayList[LevelManager.CurrentLevelofGame].isPostableTrack)
                {
                    if (GUI.Button(rectScoresBut, "SCORES", endGameSkin.customStyles[8]))
                    {
                        Application.OpenURL("http://www.scoreboard.example");
                    }
                }
			}
			else
			{
                GUI.DrawTexture(rectCupImg, cupsImg[rScript.ActualFinishPos() - 1]);
				GUI.Label(rectLevelText, "YOU FAILED!", endGameSkin.customStyles[3]);		
			}
		}
        else if (SelectionDataHolder.mode == SelectionDataHolder.SelectedMode.vs_AI)
        {
        	// The cup is indexed by finishing position minus one in both outcomes, so cupsImg
        	// needs an entry for every finishing position.
        	if(rScript.ActualFinishPos() <= lMan.TempPlayList[LevelManager.CurrentLevelofGame].requiredPosToUnlockNexRace)
			{
				GUI.Label(rectLevelText, "COMPLETED", endGameSkin.customStyles[3]);
				GUI.DrawTexture(rectCupImg, cupsImg[rScript.ActualFinishPos() - 1]);
			}
			else
			{
                GUI.DrawTexture(rectCupImg, cupsImg[rScript.ActualFinishPos() - 1]);
				GUI.Label(rectLevelText, "YOU FAILED!", endGameSkin.customStyles[3]);				
			}
        }
        else if(SelectionDataHolder.mode == SelectionDataHolder.SelectedMode.tutorial)
        {
        	GUI.Label(rectLevelText, "TUTORIAL\nCOMPLETED", endGameSkin.customStyles[3]);	
        }
		
		// The share button is shown only when FB.IsLoggedIn is true; its texture is drawn at
		// rectMenuBut3 and the clickable area is rectShareBut.
		if(FB.IsLoggedIn)
		{
			GUI.DrawTexture(rectMenuBut3, fbShareBut);
			if(GUI.Button(rectShareBut, "", endGameSkin.customStyles[9]))
			{
				onBragClicked();
			}
		}
		// The player's time is drawn in every mode, after the mode-specific content.
		GUI.Label(rectYourTimeLabel, "YOUR TIME", endGameSkin.customStyles[0]);
		GUI.Label(rectYourTime, Extentions.FloatToReadableTime(rScript.finishTime), endGameSkin.customStyles[2]);
	}

    private void TimeLabelsForTimeTrial()
    {
        // The medal times come from LevelData.RequiredTimeToUnlockNexRace. With 90 s, gold shows
        // 78 s, silver 84 s and bronze 90 s.
        GUI.Label(rectGoldLabel, "GOLD", endGameSkin.customStyles[4]);
        GUI.Label(rectGoldTime, Extentions.FloatToReadableTime(LevelData.RequiredTimeToUnlockNexRace - 12f) , endGameSkin.customStyles[1]);

        GUI.Label(rectSilverLabel, "SILVER", endGameSkin.customStyles[5]);
        GUI.Label(rectSilverTime, Extentions.FloatToReadableTime(LevelData.RequiredTimeToUnlockNexRace - 6f) , endGameSkin.customStyles[1]);

        GUI.Label(rectBronzeLabel, "BRONZE", endGameSkin.customStyles[6]);
        GUI.Label(rectBronzeTime, Extentions.FloatToReadableTime(LevelData.RequiredTimeToUnlockNexRace) , endGameSkin.customStyles[1]);
    }

    private void UnlockModPopUp()
    {
        // The whole end panel is one button. A click anywhere clears the flag, so the next pass
        // shows the results, and records the unlock with SavePopUpCar for this level.
        if(GUI.Button(rectEndBack, endBackUnlock, endGameSkin.customStyles[13]))
        {
            isPlayerGetAnything = false;
            saveLoadMan.SavePopUpCar(LevelManager.CurrentLevelofGame);
        }

        GUI.Label(rectCongrats, "CONGRATULATIONS !", endGameSkin.customStyles[10]);
        GUI.Label(rectUnlock, "YOU'VE JUST UNLOCKED", endGameSkin.customStyles[11]);
        // Describes the next level's entry: a sahin car gives FALCON and any other car gives
        // SIESTA, followed by MK- and that entry's modNo run through Extentions.NumberToRomen.
        GUI.Label(rectModelText, (lMan.TempPlayList[LevelManager.CurrentLevelofGame + 1].selectedCar == SelectionDataHolder.Car.sahin ? "FALCON" : "SIESTA") + "\nMK-" + Extentions.NumberToRomen(lMan.TempPlayList[LevelManager.CurrentLevelofGame + 1].modNo), endGameSkin.customStyles[12]);
        // The image index is modNo - 1 for sahin and modNo + 3 otherwise. A sahin modNo 2 gives
        // index 1; the other car's modNo 2 gives index 5.
        GUI.DrawTexture(rectModsImg, modsImg[lMan.TempPlayList[LevelManager.CurrentLevelofGame + 1].modNo - (lMan.TempPlayList[LevelManager.CurrentLevelofGame + 1].selectedCar == SelectionDataHolder.Car.sahin ? 1 : 0) + (lMan.TempPlayList[LevelManager.CurrentLevelofGame + 1].selectedCar == SelectionDataHolder.Car.sahin ? 0 : 3)]);
    }

	private void MenuButtons()
	{
        GUI.skin = endGameSkin;

		// Menu releases sound, starts a fade and loads scene 2, or scene 1 in tutorial.
		if(GUI.Button(rectMenuBut, "MENU", endGameSkin.customStyles[8]))
		{
			sMan.ReleaseAllSoundData();
			fMan.StartFade(new Color(0, 0, 0, 0), 0.5f);

			if (SelectionDataHolder.mode != SelectionDataHolder.SelectedMode.tutorial)
			{
				Application.LoadLevel(2);
			}
			else 
			{
				Application.LoadLevel(1);
			}
		}

		// Restart lifts any pause and pays out through GiveRaceWinnigs when the race is complete.
		// It raises LapReset, whose handler already detaches both events; removing them again is a
		// no-op for delegates no longer attached. It sets isGameLoading before asking LevelManager
		// to restart the level.
		if(GUI.Button(rectRestartBtn, "RESTART", endGameSkin.customStyles[8]))
		{
			sMan.ReleaseAllSoundData();

			if(GameManager.isGamePaused)
			{
                gMan.PauseGame();
			}
				
			if(GameManager.isCompletedRace)
			{
				rScript.GiveRaceWinnigs();
			}

			EventManager.TriggerLapReset();
			EventManager.LapReset 	-= LapReset;
			EventManager.GameOver	-= GameOver;

			gMan.RemoveEvents();

			GameManager.isGameLoading = true;
			lMan.RestartCurrentLevel();
        }

		// Recomputed after drawing on every pass, placing both buttons width/5.69 either side of
		// the middle. At 1920 by 1080 that is x about 623 and 1297, at y 1008.
		rectMenuBut.center = new Vector2(Screen.width / 2 - Screen.width / 5.69f, Screen.height - Screen.height / 15);
		rectRestartBtn.center = new Vector2(Screen.width / 2 + Screen.width / 5.69f, Screen.height - Screen.height / 15);
	}
	
	private void PauseMenu()
	{
        GUI.skin = inGameSkin;

		// Covers the whole screen behind the pause buttons and label.
		GUI.DrawTexture(rectBig, backGround);
		// Resume calls PauseGame again; the pause button calls it to pause and this calls it while
		// paused, so it is used as a toggle. Resume also restarts the sounds.
		if(GUI.Button(rectResumeBut, "RESUME", inGameSkin.customStyles[4]))
		{
			gMan.PauseGame();
			sMan.StartAllSoundAgain();
		}
		if(GUI.Button(rectRestartBut, "RESTART", inGameSkin.customStyles[4]))
		{
			sMan.ReleaseAllSoundData();

			if(GameManager.isGamePaused)
			{
                gMan.PauseGame();
			}
				
			if(GameManager.isCompletedRace)
			{
				rScript.GiveRaceWinnigs();
			}

			// Here GameOver is raised first. Its handler fades and detaches both events, so the
			// LapReset trigger that follows no longer reaches this component.
			EventManager.TriggerGameOver();
			EventManager.GameOver -= GameOver;
			EventManager.TriggerLapReset();
			EventManager.LapReset -= LapReset;

			gMan.RemoveEvents();

			GameManager.isGameLoading = true;
			lMan.RestartCurrentLevel();
		}
		// Labelled SCORES and opens the same scoreboard page as the end screen.
		if(GUI.Button(rectSettingsBut, "SCORES", inGameSkin.customStyles[4]))
		{
            Application.OpenURL("http://www.scoreboard.example");
		}
		// Menu lifts any pause and raises GameOver before the events are removed and the scene
		// loads: scene 2, or scene 1 in tutorial.
		if(GUI.Button(rectMenuBut2, "MENU", inGameSkin.customStyles[4]))
		{
			sMan.ReleaseAllSoundData();

			if(GameManager.isGamePaused)
			{
                gMan.PauseGame();
			}

            EventManager.TriggerGameOver();
			gMan.RemoveEvents();

			GameManager.isGameLoading = true;
			fMan.StartFade(new Color(0, 0, 0, 0), 0.5f);

			if (SelectionDataHolder.mode != SelectionDataHolder.SelectedMode.tutorial)
			{
				Application.LoadLevel(2);
			}
			else 
			{
				Application.LoadLevel(1);
			}
		}
		GUI.Label(rectLabelText, "PAUSE", inGameSkin.customStyles[2]);
	}

    private void LapReset()
    {
        // Either handler detaches both events, so whichever arrives first leaves this component
        // off the static events, which outlive the scene.
        EventManager.GameOver -= GameOver;
        EventManager.LapReset -= LapReset;
    }

    private void GameOver()
    {
        // Starts a fade toward black at 0.9 alpha, a darker target than the zero-alpha colour
        // passed on menu exits.
        fMan.StartFade(new Color(0, 0, 0, 0.9f), 0.2f);
        EventManager.GameOver -= GameOver;
        EventManager.LapReset -= LapReset;
    }
}
