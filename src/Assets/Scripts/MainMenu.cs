/*
 * Draws the main menu's arrow and settings buttons, hiding them while settings are open, and steps
 * MenuScreen with the arrows. On a Facebook login result it stores the user's first and last names
 * in GameStateManager.
 */
using UnityEngine;
using SimpleJSON;

public class MainMenu : MonoBehaviour {

	public GUISkin MenuSkin;
	public bool fbCheck;
	public MenuScreen menuScreen;
	public SettingsGUI settings;

	void Update ()
	{
		// fbCheck drops to false as soon as the session ends, not only on callbacks.
		if (!FB.IsLoggedIn)
			fbCheck = false;
	}

	void OnGUI ()
	{
		if (settings.isSettingsOn)
			return;

		GUI.skin = MenuSkin;
		// The arrow buttons are sized from screen width, so they stay square: on a 1152 px wide
		// screen each is 96 px.
		if (GUI.Button(new Rect(Screen.width / 20f, Screen.height / 2f, Screen.width / 12f, Screen.width / 12f), "<"))
		{
			menuScreen.ChangeActiveMenuItem(-1);
		}
		if (GUI.Button(new Rect(Screen.width - Screen.width / 20f - Screen.width / 12f, Screen.height / 2f, Screen.width / 12f, Screen.width / 12f), ">"))
		{
			menuScreen.ChangeActiveMenuItem(1);
		}
		if (GUI.Button(new Rect(Screen.width / 20f, Screen.height - Screen.height / 8f, Screen.width / 6f, Screen.height / 12f), "SETTINGS"))
		{
			settings.isSettingsOn = true;
		}
	}

	public void LoginCallback (FBResult result)
	{
		fbCheck = FB.IsLoggedIn;
		// Names are read only when logged in and the result carries no error.
		if (fbCheck && result.Error == null)
		{
			JSONNode user = JSON.Parse(result.Text);
			GameStateManager.Username = user["first_name"];
			GameStateManager.UserSurname = user["last_name"];
		}
	}
}
