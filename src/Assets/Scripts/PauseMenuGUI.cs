/*
 * Draws a pause overlay with a full-screen background, four buttons and a title label. Layout is
 * worked out once in Start from the screen size, so a later resolution change does not move
 * anything. Each position field divides the screen size to give a centre point: resumeButPos (2,
 * 2) on a 1920×1080 screen centres the button at (960, 540). A zero component gives an infinite
 * coordinate.
 */
using UnityEngine;

public class PauseMenuGUI : MonoBehaviour {

	Rect rectBackground;
	Rect rectLabelText;
	Rect rectResumeBut;
	Rect rectRestartBut;
	Rect rectSettingsBut;
	Rect rectMenuBut;

	float scrWidth;
	float scrHeight;

	public string labelText;
	public string resumeText;
	public string restartText;
	public string settingsText;
	public string menuText;

	public Vector2 labelTextPos;
	public Vector2 resumeButPos;
	public Vector2 restartButPos;
	public Vector2 settingsButPos;
	public Vector2 menuButPos;
	public Vector2 buttonsScale;

	public Texture2D background;
	public GUISkin guiSkin;

	void Start () 
	{
		scrWidth = Screen.width;
		scrHeight = Screen.height;

		// This changes the font size on the shared skin asset itself; on a 1920-wide screen the
		// size is 76.
		guiSkin.customStyles[18].fontSize = (int)scrWidth / 25;

		rectBackground = new Rect(0, 0, scrWidth, scrHeight);
		// The label box is half the screen in each direction.
		rectLabelText = new Rect(0, 0, scrWidth / 2, scrHeight / 2);
		rectLabelText.center = new Vector2(scrWidth / labelTextPos.x, scrHeight / labelTextPos.y);

		// Button height is also taken from the screen width, so buttonsScale (4, 16) on a
		// 1920-wide screen gives 480×120 buttons on any aspect ratio.
		rectResumeBut = new Rect(0, 0, scrWidth / buttonsScale.x, scrWidth / buttonsScale.y);
		rectResumeBut.center = new Vector2(scrWidth / resumeButPos.x, scrHeight / resumeButPos.y);

		rectRestartBut = new Rect(0, 0, scrWidth / buttonsScale.x, scrWidth / buttonsScale.y);
		rectRestartBut.center = new Vector2(scrWidth / restartButPos.x, scrHeight / restartButPos.y);

		rectSettingsBut = new Rect(0, 0, scrWidth / buttonsScale.x, scrWidth / buttonsScale.y);
		rectSettingsBut.center = new Vector2(scrWidth / settingsButPos.x, scrHeight / settingsButPos.y);

		rectMenuBut = new Rect(0, 0, scrWidth / buttonsScale.x, scrWidth / buttonsScale.y);
		rectMenuBut.center = new Vector2(scrWidth / menuButPos.x, scrHeight / menuButPos.y);
	}
	
	void OnGUI()
	{
		GUI.skin = guiSkin;

		GUI.DrawTexture(rectBackground, background);

		if(GUI.Button(rectResumeBut, resumeText, guiSkin.customStyles[18]))
		{
		}

		if(GUI.Button(rectRestartBut, restartText, guiSkin.customStyles[18]))
		{
		}

		if(GUI.Button(rectSettingsBut, settingsText, guiSkin.customStyles[18]))
		{
		}

		if(GUI.Button(rectMenuBut, menuText, guiSkin.customStyles[18]))
		{
		}
		
		// The label is drawn after the buttons, so it appears above them where they overlap.
		GUI.Label(rectLabelText, labelText, guiSkin.customStyles[2]);
	}
}
