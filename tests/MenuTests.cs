/*
 * Exercises the main menu: the mode arrows switch mode, menu texture and garage car, the start
 * button opens level selection except in survival, settings change FX quality and sound and open
 * links, and sign-in swaps the greeting. Restart checks that mode and FX quality come back from
 * saved preferences.
 */
using UnityEngine;
using Xunit;

public class MenuTests : Game
{
	[Fact]
	public void TheModeButtonsChangeTheModeAndGarageCarAndTheModeIsShownAgainAfterARestart()
	{
		Assert.True(GameObject.Find("GarageSiesta").activeSelf);
		Run("press >");
		Host.Frames(2);
		Assert.Equal(SelectionDataHolder.SelectedMode.time_trial, SelectionDataHolder.mode);
		Assert.Equal("mode_time_trial", Find<Renderer>("MenuScreen").material.mainTexture.name);
		Assert.True(GameObject.Find("GarageFalcon").activeSelf);
		// GameObject.Find skips inactive objects, so null here means the Siesta garage car was
		// hidden.
		Assert.Null(GameObject.Find("GarageSiesta"));
		Assert.True(GameObject.Find("GarageFalcon").transform.GetChild(0).gameObject.activeSelf);
		// Two presses back from time trial reach survival; the two forward presses below return to
		// time trial before the restart.
		Run("press <", "press <");
		Assert.Equal(SelectionDataHolder.SelectedMode.survival, SelectionDataHolder.mode);
		Run("press >", "press >");
		Restart();
		Assert.Equal(SelectionDataHolder.SelectedMode.time_trial, SelectionDataHolder.mode);
		Assert.Equal("mode_time_trial", Find<Renderer>("MenuScreen").material.mainTexture.name);
		NoExceptions();
	}

	[Fact]
	public void TheStartButtonFadesAndOpensLevelSelectionButDoesNothingInSurvival()
	{
		Run("press <", "click StartButton");
		Host.Frames(30);
		Assert.Equal(1, Application.loadedLevel);
		Run("press >", "press >", "click StartButton");
		Host.Frames(20);
		Assert.Equal(2, Application.loadedLevel);
		// Assert.Same needs the play list to be the very list object of the time-trial levels, not
		// a copy.
		Assert.Same(Find<LevelManager>("LevelManager").LevelDataTimeTrial, Find<LevelManager>("LevelManager").TempPlayList);
		NoExceptions();
	}

	/// <summary>
	/// Picks the n-th toggle of the last GUI pass and presses it by its index among all controls.
	/// </summary>
	void PressToggle(int n)
	{
		Run("press #" + GUI.LastPass.IndexOf(GUI.LastPass.FindAll(c => c.kind == "toggle")[n]));
	}

	[Fact]
	public void SettingsKeepTheFxQualitySwitchSoundAndOpenAddresses()
	{
		Run("press SETTINGS");
		string settings = Screen();
		Assert.Contains("SPECIAL FX", settings);
		PressToggle(0);
		Assert.Equal(SelectionDataHolder.FXQuality.none, SelectionDataHolder.qualityControl);
		PressToggle(1);
		Assert.Equal(SelectionDataHolder.FXQuality.half, SelectionDataHolder.qualityControl);
		Host.Frames(1);
		// The first three toggles act as one choice: after the second is pressed, only it shows
		// on.
		Assert.Equal(new[] { false, true, false }, GUI.LastPass.FindAll(c => c.kind == "toggle").GetRange(0, 3).ConvertAll(c => c.on));

		// The emitter is fetched while sound is on, because its object is then deactivated and
		// Find can no longer reach it.
		FMOD_StudioEventEmitter music = Find<FMOD_StudioEventEmitter>("MenuMusic");
		PressToggle(3);
		Assert.False(SelectionDataHolder.IsSoundOn);
		Assert.False(music.evt.playing);
		Assert.Null(GameObject.Find("MenuMusic"));
		PressToggle(3);
		Assert.True(music.evt.playing);

		Run("press SCORES", "press INFO", "press SUPPORT");
		Assert.Contains("OpenURL: http://www.racing-game.example", Log);
		Assert.Contains(Log, l => l.StartsWith("OpenURL: mailto:support@"));
		Run("press #" + GUI.LastPass.FindIndex(c => c.style == "back"));
		Assert.False(Find<SettingsGUI>("MainMenu").isSettingsOn);

		Restart();
		Assert.Equal(SelectionDataHolder.FXQuality.half, SelectionDataHolder.qualityControl);
		NoExceptions();
	}

	[Fact]
	public void SigningInGreetsTheUserByNameAndSigningOutGreetsAGuest()
	{
		Run("press #" + GUI.LastPass.FindIndex(c => c.style == "login"));
		Assert.True(FB.IsLoggedIn);
		Assert.True(Find<MainMenu>("MainMenu").fbCheck);
		Host.Frames(1);
		Assert.Contains("WELCOME LOCAL", Screen());
		Run("press SETTINGS");
		Assert.Contains("label \"Local\" <name>", Screen());
		Run("press #" + GUI.LastPass.FindIndex(c => c.style == "logout"));
		Host.Frames(1);
		Assert.Contains("WELCOME GUEST!", Screen());
		Assert.Contains("label \"GUEST\" <name>", Screen());
	}
}
