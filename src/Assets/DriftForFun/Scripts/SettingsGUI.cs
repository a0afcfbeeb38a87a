/*
 * Draws an immediate-mode settings screen and a login header for the menu, and writes the chosen
 * effects quality and sound setting into the static SelectionDataHolder. Start reads the screen
 * size once, sizes fonts in the shared skin and lays out the rectangles from divisor-style
 * position and scale fields, and FXSelection sets the three effects flags from the stored quality.
 * OnGUI always draws the login header and calls Settings only while isSettingsOn is true, which
 * the back button clears. Update eases the back button's height, and Settings reads that value
 * when placing the button.
 */
using UnityEngine;

public class SettingsGUI : MonoBehaviour
{
    private Rect rectBackground, rectBackBut,rectLabelText,rectGroup,rectGroup1,rectBigGroup,
	rectNameLabel,rectTextField,rectLanguage,rectSoundMuteLabel,rectSoundMuteToggle,
	rectEnglishButton, rectTurkishButton, rectFxLabel, rectFxOff,rectFxLow,rectFxFull, rectFxOffLabel, rectFxLowLabel, rectFxFullLabel,
	rectTradeMark,rectWebSite,rectInfo,rectSupport;
	public Texture2D tradeMarkImg;
	Rect LoginButtonRect;
	public Texture2D background;
	public Texture2D[] Buttons;
	public bool fxOff,fxLow, fxFull;
	float scrWidth,scrHeight;
	public string labelText,nameLabel,languageText,soundMute,playerName;
	public string[] Languages;
	public Vector2 labelTextPos,nameLabelPos,textFieldPos,languagePos,soundMuteLabelPos,soundMuteTogglePos,soundMuteToggleScale,textFieldScale,englishTogglePos,turkishTogglePos,englishToggleScale,turkishToggleScale,englishPos,turkishPos,fxLabelPos,
	fxOffPos,fxLowPos,fxFullPos,fxOffLabelPos,fxLowLabelPos,fxFullLabelPos,
	tradeMarkPos,webSitePos,infoPos,supportPos,
	tradeMarkScale,webSiteScale,infoScale,supportScale,
	backButPos,backButScale;
	public float backButLast;
	public bool[] LanguagesSelect;
	public bool isSettingsOn;
	public GUISkin guiSkin;
	public MainMenu _MainMenu;
	public MenuSoundScript mSs;

    void Start()
    {
        // Screen size is read only here, so fonts and rectangles stay fixed if the resolution
        // changes later.
        scrWidth = Screen.width;
		scrHeight = Screen.height;
		// LanguagesSelect needs at least two entries; the first starts selected.
		LanguagesSelect[0] = true;
		LanguagesSelect[1] = false;
		// Must be found before Settings runs, since each Fx handler saves through it.
		slMan = GameObject.Find("LevelManager").GetComponent<SaveLoadManager>();
		FXSelection();

		//settings page styles
		guiSkin.customStyles[2].fontSize = (int)scrWidth/17; //labelText style
		guiSkin.customStyles[20].fontSize = (int)scrWidth/17; //playerNameText
        guiSkin.customStyles[4].fontSize = (int)scrWidth/17; //languagesLabel
		guiSkin.customStyles[5].fontSize = (int)scrWidth/40; //english toggle 
		guiSkin.customStyles[6].fontSize = (int)scrWidth/20; //turkish toggle 
		guiSkin.customStyles[7].fontSize = (int)scrWidth/27; //turkish text
		guiSkin.customStyles[8].fontSize = (int)scrWidth/40; //english text
		guiSkin.customStyles[9].fontSize = (int)scrWidth/40; //soundMute toggle
		guiSkin.customStyles[10].fontSize = (int)scrWidth/40; //soundMute toggle bg
		guiSkin.customStyles[11].fontSize = (int)scrWidth/17;
		guiSkin.customStyles[14].fontSize = (int)scrWidth/20; //headings
		guiSkin.customStyles[16].fontSize = (int)scrWidth/30;
		guiSkin.customStyles[17].fontSize = (int)scrWidth/30;
		guiSkin.customStyles[21].fontSize = (int)scrWidth/40; //FX UP/OFF/FULL labels
		guiSkin.textField.fontSize = (int)scrWidth/30; //textfield
		guiSkin.customStyles[19].fontSize = (int)scrWidth/30; //buttons txt
		//logintext fontSizes
		_MainMenu.MenuSkin.customStyles[0].fontSize = (int)scrWidth/30;

        rectBackground = new Rect(0, 0, scrWidth, scrHeight);
		
	    // Width and height both divide the screen width, so the button keeps its shape on any
	    // aspect ratio; its center is set on each pass through Settings.
	    rectBackBut = new Rect(0,0,scrWidth/backButScale.x,scrWidth/backButScale.y);
		
	    rectLabelText = new Rect(0,0,scrWidth/2,scrHeight/2);
		// Position fields are divisors, not coordinates: (2, 2) centers the rectangle on the
		// screen, (4, 2) puts it a quarter across; a zero component gives an infinite coordinate.
		rectLabelText.center = new Vector2(scrWidth/labelTextPos.x,scrHeight/labelTextPos.y);
		
		rectNameLabel = new Rect(0,0,scrWidth/2,scrHeight/2);
		rectLanguage = new Rect(0,0,scrWidth/2,scrHeight/2);
		rectSoundMuteLabel = new Rect(0,0,scrWidth/2,scrHeight/2);
        
		rectNameLabel.center = new Vector2(scrWidth/nameLabelPos.x,scrHeight/nameLabelPos.y);
		rectTextField.center = new Vector2(scrWidth/textFieldPos.x,scrHeight/textFieldPos.y);
		rectLanguage.center = new Vector2(scrWidth/languagePos.x,scrHeight/languagePos.y);
		rectSoundMuteLabel.center = new Vector2(scrWidth/soundMuteLabelPos.x,scrHeight/soundMuteLabelPos.y);
		rectSoundMuteToggle.center = new Vector2(scrWidth/soundMuteTogglePos.x,scrHeight/soundMuteTogglePos.y);
		
	    rectTextField = new Rect(0,0,scrWidth/textFieldScale.x,scrWidth/textFieldScale.y);
		rectTextField.center = new Vector2(scrWidth/textFieldPos.x,scrHeight/textFieldPos.y);
		
		rectSoundMuteToggle = new Rect(0,0, scrWidth/soundMuteToggleScale.x, scrWidth/soundMuteToggleScale.y);
		rectSoundMuteToggle.center = new Vector2(scrWidth/soundMuteTogglePos.x,scrHeight/soundMuteTogglePos.y);
		
	    rectEnglishButton = new Rect(0,0, scrWidth/englishToggleScale.x, scrWidth/englishToggleScale.y);
		rectEnglishButton.center = new Vector2(scrWidth/englishTogglePos.x,scrHeight/englishTogglePos.y);
		
	    rectTurkishButton = new Rect(0,0, scrWidth/turkishToggleScale.x, scrWidth/turkishToggleScale.y);
		rectTurkishButton.center = new Vector2(scrWidth/turkishTogglePos.x,scrHeight/turkishTogglePos.y);
		
	    rectTradeMark = new Rect(0,0, scrWidth/tradeMarkScale.x, scrWidth/tradeMarkScale.y);
		rectTradeMark.center = new Vector2(scrWidth/tradeMarkPos.x,scrHeight/tradeMarkPos.y);
		
		rectWebSite = new Rect(0,0, scrWidth/webSiteScale.x, scrWidth/webSiteScale.y);
		rectWebSite.center = new Vector2(scrWidth/webSitePos.x,scrHeight/webSitePos.y);
		
		rectInfo = new Rect(0,0, scrWidth/infoScale.x, scrWidth/infoScale.y);
		rectInfo.center = new Vector2(scrWidth/infoPos.x,scrHeight/infoPos.y);
		
		rectSupport = new Rect(0,0, scrWidth/supportScale.x, scrWidth/supportScale.y);
		rectSupport.center = new Vector2(scrWidth/supportPos.x,scrHeight/supportPos.y);
		
	    rectFxLabel = new Rect(0,0,scrWidth/2,scrHeight/2);
		rectFxLabel.center = new Vector2(scrWidth/fxLabelPos.x,scrHeight/fxLabelPos.y);
		
		rectFxOffLabel = new Rect(0,0,scrWidth/2,scrHeight/2);
		rectFxOffLabel.center = new Vector2(scrWidth/fxOffLabelPos.x,scrHeight/fxOffLabelPos.y);
		
		rectFxLowLabel = new Rect(0,0,scrWidth/2,scrHeight/2);
		rectFxLowLabel.center = new Vector2(scrWidth/fxLowLabelPos.x,scrHeight/fxLowLabelPos.y);
		
		rectFxFullLabel = new Rect(0,0,scrWidth/2,scrHeight/2);
		rectFxFullLabel.center = new Vector2(scrWidth/fxFullLabelPos.x,scrHeight/fxFullLabelPos.y);
		
		// The three effects toggles reuse the sound toggle's scale, so all four are the same size.
		rectFxOff = new Rect(0,0, scrWidth/soundMuteToggleScale.x, scrWidth/soundMuteToggleScale.y);
		rectFxOff.center = new Vector2(scrWidth/fxOffPos.x,scrHeight/fxOffPos.y);
		
	    rectFxLow = new Rect(0,0, scrWidth/soundMuteToggleScale.x, scrWidth/soundMuteToggleScale.y);
		rectFxLow.center = new Vector2(scrWidth/fxLowPos.x,scrHeight/fxLowPos.y);
		
		rectFxFull = new Rect(0,0, scrWidth/soundMuteToggleScale.x, scrWidth/soundMuteToggleScale.y);
		rectFxFull.center = new Vector2(scrWidth/fxFullPos.x,scrHeight/fxFullPos.y);
    }

	/// <summary>
	/// Sets exactly one flag to match the stored quality; a value outside these three cases leaves
	/// the flags unchanged.
	/// </summary>
	private void FXSelection()
	{
		switch(SelectionDataHolder.qualityControl)
		{
		case SelectionDataHolder.FXQuality.full:
			fxOff = false;
			fxLow = false;
			fxFull = true;
			break;
		case SelectionDataHolder.FXQuality.half:
			fxOff = false;
			fxLow = true;
			fxFull = false;
			break;
		case SelectionDataHolder.FXQuality.none:
			fxOff = true;
			fxLow = false;
			fxFull = false;
			break;
		}
	}
    void Update()
    {
		// Moves a fraction of the remaining gap toward scrHeight/backButLast each frame (about
		// 0.08 at 60 fps), so the slide slows as it arrives; Settings uses the result as an
		// absolute pixel y, not a divisor.
		backButPos.y = Mathf.Lerp(backButPos.y,scrHeight/backButLast,Time.deltaTime*5);
    }

	void Settings()
	{
	    GUI.DrawTexture(rectBackground,background);
		GUI.DrawTexture(rectTradeMark,tradeMarkImg);
		if (GUI.Button(rectWebSite,"SCORES",guiSkin.customStyles[19])) {
			Application.OpenURL ("http://www.racing-game.example");
		}
		if (GUI.Button(rectInfo,"INFO",guiSkin.customStyles[19])) {
			Application.OpenURL("mailto:info@racing-game.example?subject=Email Subject&body=If you want to ask what"); 
		}
		if (GUI.Button(rectSupport,"SUPPORT",guiSkin.customStyles[19])) {
			Application.OpenURL("mailto:support@racing-game.example?subject=Email Subject&body=If you want to ask what"); 
		}
		if (GUI.Button(rectBackBut,string.Empty,guiSkin.customStyles[0])) {
			// OnGUI stops calling Settings on the next GUI event, which closes the screen.
			isSettingsOn = false;
		}
		GUI.Label(rectFxOffLabel,"OFF",guiSkin.customStyles[21]);
		GUI.Label(rectFxLowLabel,"LOW",guiSkin.customStyles[21]);
		GUI.Label(rectFxFullLabel,"FULL",guiSkin.customStyles[21]);
		
		GUI.Label(rectFxLabel,"SPECIAL FX",guiSkin.customStyles[14]);
		// Each toggle's result reaches its handler before the next toggle is drawn, so ticking one
		// clears the other flags in time for the later toggles to show them off in the same pass;
		// the handlers, and so SaveFXQuality, run on every pass through Settings.
		FxOFF(GUI.Toggle(rectFxOff, fxOff,""));
		FxLOW(GUI.Toggle(rectFxLow,fxLow,""));
		FxFULL(GUI.Toggle(rectFxFull,fxFull,""));
		GUI.Label(rectLabelText,labelText,guiSkin.customStyles[2]);
		GUI.Label(rectNameLabel,nameLabel,guiSkin.customStyles[14]);
		//playerNameText
		if (playerName == null || !_MainMenu.fbCheck)
			playerName = "GUEST";
		else
			playerName = GameStateManager.Username;
		// playerName falls back to GUEST when null or when _MainMenu.fbCheck is false; once set it
		// is never null again, so afterwards only fbCheck decides between GUEST and
		// GameStateManager.Username.
		GUI.Label(rectTextField,playerName,guiSkin.customStyles[20]);
		GUI.Label(rectSoundMuteLabel,soundMute,guiSkin.customStyles[14]);
		// Writes the global flag that CarSoundScript's Update also checks; the menu sound call
		// below runs on every GUI event, not only when the value changes.
		SelectionDataHolder.IsSoundOn = GUI.Toggle(rectSoundMuteToggle,SelectionDataHolder.IsSoundOn,"");
		if (SelectionDataHolder.IsSoundOn)
			mSs.SoundOn();
		else
			mSs.SoundOff();
		
		//animate
		
		rectBackBut.center = new Vector2(scrWidth/backButPos.x,backButPos.y);
		
	}

	/// <summary>
	/// Ticking sets this flag, clears the other two and stores the matching quality; unticking only
	/// clears this flag, so all three can be off while qualityControl keeps its last value. FxLOW
	/// and FxFULL follow the same pattern.
	/// </summary>
	private void FxOFF(bool newValue)
	{
		if (newValue) {
			fxLow      = false;
			fxFull     = false;
			SelectionDataHolder.qualityControl = SelectionDataHolder.FXQuality.none;
		}
		fxOff = newValue;
		slMan.SaveFXQuality();
	}
	private void FxLOW(bool newValue)
	{
		if (newValue) {
			fxOff      = false;
			fxFull     = false;
			SelectionDataHolder.qualityControl = SelectionDataHolder.FXQuality.half;
		}
		fxLow = newValue;
		slMan.SaveFXQuality();
	}
	private void FxFULL(bool newValue)
	{
		if (newValue) {
			fxOff      = false;
			fxLow      = false;
			SelectionDataHolder.qualityControl = SelectionDataHolder.FXQuality.full;
		}
		fxFull = newValue;
		slMan.SaveFXQuality();
	}
	private Rect LoginNameRect;
	SaveLoadManager slMan;
	public Vector2 loginTextPos,loginTextScale,loginTexturePos,loginTextureScale;
	void OnGUI() {

		// Higher GUI.depth draws behind OnGUI scripts with lower depth, so other menus paint over
		// this one.
		GUI.depth = 1000;
        GUI.skin = guiSkin;
		LoginNameRect = new Rect(0, 0, scrWidth/loginTextScale.x, scrWidth/loginTextScale.y);
		LoginNameRect.center = new Vector2(scrWidth/loginTextPos.x,scrHeight/loginTextPos.y);
		LoginButtonRect = new Rect(0, 0, scrWidth/loginTextureScale.x, scrWidth/loginTextureScale.y);
		LoginButtonRect.center = new Vector2(scrWidth/loginTexturePos.x,scrHeight/loginTexturePos.y);
		// The header is drawn whether or not settings are open: a guest greeting with a login
		// button, or the username in capitals with a logout button.
		if (!FB.IsLoggedIn) {
			GUI.Label(LoginNameRect,"WELCOME GUEST!",_MainMenu.MenuSkin.customStyles[0]);
			if(GUI.Button (LoginButtonRect,string.Empty,_MainMenu.MenuSkin.customStyles[1])) {
				// Requests this fixed permission list and reports back through
				// _MainMenu.LoginCallback.
				FB.Login("public_profile,user_friends,email,publish_actions", _MainMenu.LoginCallback);
			}	
		}
		else
		{
			GUI.Label(LoginNameRect,"WELCOME "+GameStateManager.Username.ToUpper(),_MainMenu.MenuSkin.customStyles[0]);
			if(GUI.Button (LoginButtonRect,string.Empty,_MainMenu.MenuSkin.customStyles[2])) {
				FB.Logout();
			}	
		}

        if (isSettingsOn)
			Settings();
    }
}
