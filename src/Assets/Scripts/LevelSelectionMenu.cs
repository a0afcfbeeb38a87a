/*
 * Draws a paged level-selection screen over LevelManager's TempPlayList, three levels per page.
 * Awake finds or creates the shared LevelManager object, and Start sizes fonts and rectangles from
 * a 16:9 height and slides the bottom buttons in. OnGUI then draws a row of level buttons, a row
 * of detail columns and the GARAGE/BACK/NEXT buttons. Picking a playable level sets
 * LevelManager.CurrentLevelofGame and runs MoveDrawArea, which slides the screen away, changes the
 * race type, shows the loading bar and starts the level load.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelSelectionMenu : MonoBehaviour {

	private Rect rectBackground;

	private Rect rectBackBut;
	private Rect rectNextBut;
	private Rect rectGarageBut;
	private Rect rectLabelText;
	private Rect rectGroup;
	private Rect rectBigGroup;

	public Texture2D background;
	public Texture2D[] modsTexture;


	//Resoulation Ratio
	private float scrWidth;
	private float scrHeight;

	//Button Decleration
	public Vector2 labelTextPos;
	public Vector2 backButPos; 
	public Vector2 ButtonScale;
	public float backButLast;

	public GUISkin guiSkin;
	public Vector2 buttonScale;

	/// <summary>
	/// These are layout divisors for the detail columns, and Nodes reads only element 0 of each.
	/// </summary>
	public Vector2[] valTrackNames;
	public Vector2[] valTargetTimeLabel;
	public Vector2[] valTargetTime;
	public Vector2[] valModTexture;

	public Texture[] weather;

	public Texture[] lapNo;
	public Texture[] rotationType;

	public Texture[] cupImgs;

	public LevelManager lMan;
	public SaveLoadManager slMan;

	public GameObject temp;
	public GameObject lManager;
	public FadeInOutScript fMan;
	public int pageNo;
	public bool isMenuOn = false;
	public bool buttonSwitch;

	public float test;
	public float valKay;

	/// <summary>
	/// Reuses the object named LevelManager if one exists, otherwise it instantiates the lManager
	/// prefab under that name so Find calls such as InGameMenuGUI's locate it. Both branches cache
	/// its LevelManager and SaveLoadManager.
	/// </summary>
	void Awake()
	{
		//When launching the game
		if (GameObject.Find ("LevelManager") == null) {
			temp = (GameObject)Instantiate (lManager);
			temp.name = "LevelManager";
			lMan = temp.GetComponent<LevelManager> ();
			slMan = temp.GetComponent<SaveLoadManager>();
		}
		//When loading scene from settings main menu etc.
		else {
			
			temp = GameObject.Find ("LevelManager");
			lMan = temp.GetComponent<LevelManager> ();
			slMan = temp.GetComponent<SaveLoadManager>();
		}
			

	}

	// Use this for initialization
	void Start () 
	{
		if (SelectionDataHolder.mode == SelectionDataHolder.SelectedMode.time_trial) 
		{
			// Opens on the page holding the saved level index for this mode: index 7 gives page 7
			// / 3 = 2, which holds items 6 to 8. Other modes keep the serialized pageNo.
			pageNo = slMan.timeAttackLevel / 3;
		} else if (SelectionDataHolder.mode == SelectionDataHolder.SelectedMode.vs_AI) {
			
			pageNo = slMan.quickRaceLevel / 3;

		}
		// Random.Range with int bounds excludes 3, so messages needs at least three entries.
		msgNo = Random.Range (0, 3);
		scrWidth = Screen.width;
		scrHeight = scrWidth / 16 * 9;
		// valKay is half the vertical space outside the 16:9 area, so 1920x1200 gives scrHeight
		// 1080 and valKay 60.
		valKay = (Screen.height - scrHeight) / 2;

		StartCoroutine (MoveButtons (2));

		// The page count rounds up: 7 levels give 7 / 3 + 1 = 3 pages, and 6 levels give 2.
		expectedPageNo = (lMan.TempPlayList.Count % 3 == 0) ? (lMan.TempPlayList.Count / 3) : (lMan.TempPlayList.Count / 3) + 1;

		// Font sizes follow the screen width through integer division, so at 1600 wide style 0
		// gets 40 and style 2 gets 94.
		guiSkin.customStyles [0].fontSize = (int)scrWidth / 40;
		guiSkin.customStyles [2].fontSize = (int)scrWidth / 17;
		guiSkin.customStyles [4].fontSize = (int)scrWidth / 17;
		guiSkin.customStyles [5].fontSize = (int)scrWidth / 40;
		guiSkin.customStyles [6].fontSize = (int)scrWidth / 20;
		guiSkin.customStyles [7].fontSize = (int)scrWidth / 29;	
		guiSkin.customStyles [8].fontSize = (int)scrWidth / 40;
		guiSkin.customStyles [9].fontSize = (int)scrWidth / 40;
		guiSkin.customStyles [10].fontSize = (int)scrWidth / 40;
		guiSkin.customStyles [11].fontSize = (int)scrWidth / 17;

		rectBackground = new Rect (0, 0, Screen.width, Screen.height);

		// All three bottom buttons share one size, the 16:9 area divided by ButtonScale, and only
		// their centres differ.
		rectGarageBut = new Rect (0, 0, scrWidth / ButtonScale.x, (scrHeight) / ButtonScale.y);
		rectBackBut = new Rect (0, 0, scrWidth / ButtonScale.x, (scrHeight) / ButtonScale.y);
		rectNextBut = new Rect (0, 0, scrWidth / ButtonScale.x, (scrHeight) / ButtonScale.y);
		rectLabelText = new Rect (0, 0, scrWidth / 2, scrHeight / 2);


		rectLabelText.center = new Vector2 (scrWidth / labelTextPos.x, scrHeight / labelTextPos.y + valKay/2);
		// The level area starts a seventh of scrHeight down, shifted by the slide offset x and the
		// letterbox offset valKay.
		rectGroup = new Rect (scrWidth / 16, scrHeight / 7 + x + valKay, Screen.width - scrWidth / 8, scrHeight - scrHeight / 4);

		// These centres use the inspector value of backButPos.y until MoveButtons changes it.
		rectGarageBut.center = new Vector2 (scrWidth / 8, backButPos.y);
		rectBackBut.center = new Vector2 (scrWidth / 8 * 5.85f, backButPos.y);
		rectNextBut.center = new Vector2 (scrWidth / 8 * 7, backButPos.y);

	}

	/// <summary>
	/// This is the vertical slide offset of the level area, 0 at rest and moved toward -scrHeight
	/// by MoveDrawArea.
	/// </summary>
	public float x = 0;

	/// <summary>
	/// NEXT stops at page expectedPageNo - 1.
	/// </summary>
	int expectedPageNo;

	/// <summary>
	/// Draw order sets the layering: the background goes first and the loading bar goes on top,
	/// drawn only after MoveDrawArea has finished its slide.
	/// </summary>
	void OnGUI ()
	{
		GUI.skin = guiSkin;

		GUI.DrawTexture (rectBackground, background);

		LevelMenu ();
		MenuButtons ();
		if (isBarOut) {
			LoaderBar ();
		}
	}

	/// <summary>
	/// The fill width is half the screen times LevelManager.LevelLoadedRatio, so a ratio of 0.5
	/// fills a quarter of the screen width. The line below shows the message picked in Start.
	/// </summary>
	void LoaderBar()
	{
		GUI.DrawTexture (new Rect (Screen.width / 2 - Screen.width / 4, scrHeight / 2 - scrHeight / 6, Screen.width / 2, scrHeight / 12), emptyProgressBar);
		GUI.DrawTexture (new Rect (Screen.width / 2 - Screen.width / 4, scrHeight / 2 - scrHeight / 6, Screen.width / 2 * LevelManager.LevelLoadedRatio, scrHeight / 12), fullProgressBar);
		GUI.Label (new Rect (Screen.width / 2 - Screen.width / 4, scrHeight / 2 - scrHeight / 6, Screen.width / 2, scrHeight / 12), "LOADING", guiSkin.customStyles[7]);
		GUI.Label (new Rect (Screen.width / 2 - Screen.width / 4, scrHeight / 2 + scrHeight / 6, Screen.width / 2, scrHeight / 12), messages[msgNo], guiSkin.customStyles[7]);
	}

	public float test1;
	public float test2;
	public float test3;
	private int msgNo;
	public string[] messages;
	
	/// <summary>
	/// i grows by half the frame time, so the loop runs about two seconds. Each Lerp starts from
	/// the current y, so the buttons ease in toward scrHeight / backButLast + valKay rather than
	/// moving linearly, and they land exactly on it once i reaches 1.
	/// </summary>
	public IEnumerator MoveButtons(float time) {
		float i = 0;
		while (i < 1) {
			
			i += Time.deltaTime/2;
			
			backButPos.y = Mathf.Lerp(backButPos.y,scrHeight/backButLast + valKay, i);
			rectGarageBut.center = new Vector2 (scrWidth / 8, backButPos.y);
			rectBackBut.center = new Vector2 (scrWidth / 8 * 5.85f, backButPos.y);
			rectNextBut.center = new Vector2 (scrWidth / 8 * 7 , backButPos.y);
			yield return null;
		}
	}

	/// <summary>
	/// isLevelChosen is set first so that LevelMenu ignores further clicks. rate = 1 / time, so
	/// time 1 takes about one second. As x eases toward -scrHeight, the level area and title move
	/// up and the buttons, placed at backButPos.y - x, move down. After the slide it calls
	/// ChangeRaceType, shows the loading bar and runs LoadNextLevel as a coroutine on this object.
	/// </summary>
	public IEnumerator MoveDrawArea(float time) {
		isLevelChosen = true;
		float i = 0;
		float rate = 1/time;
		while (i < 1) {
			i += Time.deltaTime * rate;

			x = Mathf.Lerp(x,-scrHeight,i);
			rectGroup = new Rect (scrWidth / 16, scrHeight / 7 + x, Screen.width - scrWidth / 8, scrHeight - scrHeight / 4);
			rectLabelText.center = new Vector2 (scrWidth / labelTextPos.x, scrHeight / labelTextPos.y + x);
			rectGarageBut.center = new Vector2 (scrWidth / 8, backButPos.y - x);
			rectBackBut.center = new Vector2 (scrWidth / 8 * 5.85f, backButPos.y - x);
			rectNextBut.center = new Vector2 (scrWidth / 8 * 7, backButPos.y - x);
			yield return null;
		}
		lMan.ChangeRaceType ();
		isBarOut = true;
		StartCoroutine (lMan.LoadNextLevel());
	}

	/// <summary>
	/// Draws the detail column for the 1-based level i from TempPlayList[i - 1], covering car
	/// picture, track name, weather, lap and rotation icons, level number and the target for the
	/// current mode. With empty set, tracks below 15 get the style-14 overlay. Tracks 20 and 21 get
	/// their own overlays, and a nonzero cup value adds a cup image.
	/// </summary>
	void Nodes(int i, bool empty  = false)
	{
		GUILayout.BeginVertical ();
		GUILayout.Space (scrHeight / valModTexture [0].y);

		// The picture index packs four mods per car, so mod 2 on car 1 gives 2 + 1 * 4 = 6.
		GUILayout.Box (modsTexture [lMan.TempPlayList [i - 1].modNo + ((int)(lMan.TempPlayList [i - 1].selectedCar) * 4)], GUILayout.Height (scrHeight / 4), GUILayout.Width (scrWidth / valModTexture [0].x));
		GUILayout.Space (scrHeight / test);


		GUILayout.Label (Extentions.TrackNameConverter (lMan.TempPlayList [i - 1].track), guiSkin.customStyles [7], GUILayout.Width (scrWidth / valTrackNames [0].x), GUILayout.Height (scrHeight / 15));

		GUILayout.BeginHorizontal ();
		GUILayout.Space (scrWidth / 26);

		GUILayout.Box (weather [(int)lMan.TempPlayList [i - 1].raceTime], GUILayout.Width (scrHeight / 8), GUILayout.Height (scrHeight / 8));
		// numberOfLaps indexes lapNo directly, so lapNo needs an entry for every lap count in use.
		GUILayout.Box (lapNo [lMan.TempPlayList [i - 1].numberOfLaps], GUILayout.Width (scrHeight / 8), GUILayout.Height (scrHeight / 8));
		GUILayout.Box (rotationType [(int)lMan.TempPlayList [i - 1].rotation], GUILayout.Width (scrHeight / 8), GUILayout.Height (scrHeight / 8));

		GUILayout.EndHorizontal ();

		GUILayout.Space (scrHeight / 80);
		GUILayout.Label ("LEVEL " + i, guiSkin.customStyles [4], GUILayout.Width (scrWidth / valTargetTimeLabel [0].x), GUILayout.Height (scrHeight / 18));

		GUILayout.Space (scrHeight / 40);
		if (SelectionDataHolder.mode == SelectionDataHolder.SelectedMode.vs_AI) {
			GUILayout.Label ("Target Position", guiSkin.customStyles [5], GUILayout.Width (scrWidth / valTargetTimeLabel [0].x), GUILayout.Height (scrHeight / 30));
			GUILayout.Space (scrHeight / 50);
			GUILayout.Label (Extentions.FinishPosNameConverter (lMan.TempPlayList [i - 1].requiredPosToUnlockNexRace), guiSkin.customStyles [6], GUILayout.Width (scrWidth / valTargetTime [0].x), GUILayout.Height (scrHeight / 30));
		} else if (SelectionDataHolder.mode == SelectionDataHolder.SelectedMode.time_trial) {
			GUILayout.Label ("Target Time", guiSkin.customStyles [5], GUILayout.Width (scrWidth / valTargetTimeLabel [0].x), GUILayout.Height (scrHeight / 30));
			GUILayout.Space (scrHeight / 50);
			GUILayout.Label (Extentions.FloatToReadableTime (lMan.TempPlayList [i - 1].requiredTimeToUnlockNexRace), guiSkin.customStyles [6], GUILayout.Width (scrWidth / valTargetTime [0].x), GUILayout.Height (scrHeight / 30));
		}
		if (empty && lMan.TempPlayList [i - 1].track < 15) {
			GUILayout.Space (scrHeight / overlayY);
			GUILayout.Box ("", guiSkin.customStyles [14], GUILayout.Width (scrWidth / overlayX), GUILayout.Height (scrWidth / overlayZ));
		}
		if (lMan.TempPlayList [i - 1].track == 20) {
			GUILayout.Space (scrHeight / overlayY);
			GUILayout.Box ("", guiSkin.customStyles [16], GUILayout.Width (scrWidth / overlayX), GUILayout.Height (scrWidth / overlayZ));
		}
		if (lMan.TempPlayList [i - 1].track == 21) {
			GUILayout.Space (scrHeight / overlayY);
			GUILayout.Box ("", guiSkin.customStyles [17], GUILayout.Width (scrWidth / overlayX), GUILayout.Height (scrWidth / overlayZ));
		}

		// A cup value of 0 draws nothing, and other values are 1-based, so value 1 shows
		// cupImgs[0].
		if (slMan.cupDataArrayInt [i - 1] != 0) {

			GUILayout.Space (scrHeight / (overlayY * 0.94f));
			GUILayout.Box (cupImgs [slMan.cupDataArrayInt [i - 1] - 1], GUILayout.Width (scrWidth / (overlayX * 3)), GUILayout.Height (scrWidth / (overlayZ * 3)));
		
		}
		GUILayout.EndVertical ();
	}

	public float overlayX;
	public float overlayY;
	public float overlayZ;

	public Texture2D[] newComers;

	/// <summary>
	/// Draws only the first mod picture, with none of the level details.
	/// </summary>
	void EmptyNode()
	{
		GUILayout.BeginVertical ();
		GUILayout.Space (scrHeight / valModTexture [0].y);

		GUILayout.Box (modsTexture [0], GUILayout.Height (scrHeight / 4), GUILayout.Width (scrWidth / valModTexture [0].x));


		GUILayout.EndVertical ();
	}


	
	/// <summary>
	/// Both passes walk the same page slice, items pageNo*3 to pageNo*3+2 cut off at the list end.
	/// The first pass draws a button per level and the second draws the matching detail columns, so
	/// the two rows must visit the same items to stay aligned.
	/// </summary>
	void LevelMenu(){
		
		GUILayout.BeginArea (rectGroup);
		GUILayout.BeginHorizontal ();
		for(int i = 0 + pageNo * 3; i < 3 + pageNo * 3 && i < lMan.TempPlayList.Count; i++)
		{
			
			if(lMan.TempPlayList[i].isLevelPlayable){
				
				if(i < lMan.TempPlayList.Count)
				{
					
					// Postable tracks use style 18 and other playable levels use the default
					// button. A click counts only before a level is chosen, and it always sets
					// CurrentLevelofGame, but only tracks below 10 start the transition.
					if(lMan.TempPlayList[i].isPostableTrack){
						if(GUILayout.Button(string.Empty, guiSkin.customStyles[18], GUILayout.Width(scrWidth / buttonScale.x), GUILayout.Height(scrWidth / buttonScale.y)) && !isLevelChosen){
							LevelManager.CurrentLevelofGame = i;
							if (lMan.TempPlayList [i].track < 10) {
								StartCoroutine (MoveDrawArea (1));
							}
						}
			
					} else {
						if (GUILayout.Button(string.Empty, GUILayout.Width(scrWidth / buttonScale.x), GUILayout.Height(scrWidth / buttonScale.y)) && !isLevelChosen) {
							LevelManager.CurrentLevelofGame = i;
							if (lMan.TempPlayList [i].track < 10) {
								StartCoroutine (MoveDrawArea (1));
							}
						}
					}
					GUILayout.FlexibleSpace();
				}
				// Ends the pass on the last item of the list.
				if(i + 1 >= lMan.TempPlayList.Count){
				break;
				}
			}
			
			else if(!lMan.TempPlayList[i].isLevelPlayable)
			{
				// A locked level gets a style-15 button whose click does nothing.
				if(GUILayout.Button(string.Empty,guiSkin.customStyles[15], GUILayout.Width(scrWidth / buttonScale.x), GUILayout.Height(scrWidth / buttonScale.y))){
				}
				GUILayout.FlexibleSpace();
			}
		}
		


		GUILayout.EndHorizontal ();
		
		
		GUILayout.BeginHorizontal ();
		for(int i = 0 + pageNo * 3; i < 3 + pageNo * 3 && i < lMan.TempPlayList.Count; i++)
		{
			if(lMan.TempPlayList[i].isLevelPlayable){
				if(i < lMan.TempPlayList.Count){
					Nodes(i + 1);
				} else {
					break;
				}
			} else {
				// Locked levels pass empty = true so that Nodes can draw the lock overlay.
				Nodes(i + 1, true);				
			}

			if(i + 1 >= lMan.TempPlayList.Count){
				break;
			}
		}
		GUILayout.EndHorizontal ();
		GUILayout.EndArea ();
	}
	
	/// <summary>
	/// GARAGE starts a fade and loads scene 1 in the same frame. BACK and NEXT keep pageNo between
	/// 0 and expectedPageNo - 1, so with 3 pages NEXT stops at page 2.
	/// </summary>
	void MenuButtons(){
		
		if(GUI.Button(rectGarageBut, "GARAGE", guiSkin.customStyles[0])){ 
			fMan.StartFade(new Color(0,0,0,0), 0.5F);
			UnityEngine.Application.LoadLevel (1);  
		}

		if(GUI.Button(rectBackBut, "BACK", guiSkin.customStyles[0])){
			if(pageNo >0){
				pageNo--;
			}
		}
		
		if(GUI.Button(rectNextBut, "NEXT", guiSkin.customStyles[0])){
			
			if(pageNo + 1 < expectedPageNo){
				pageNo++;
			}
		}

		// The title shows the selected mode passed through Extentions.TrackNameConverter.
		GUI.Label (rectLabelText, Extentions.TrackNameConverter (SelectionDataHolder.mode), guiSkin.customStyles[2]);


	}

	public Texture2D emptyProgressBar;
	public Texture2D fullProgressBar;
	/// <summary>
	/// MoveDrawArea sets this after its slide, and OnGUI draws the loading bar only while it is
	/// true.
	/// </summary>
	private bool isBarOut;
	/// <summary>
	/// Only MoveDrawArea sets this and nothing here clears it, so only the first level click takes
	/// effect.
	/// </summary>
	private bool isLevelChosen;
}
