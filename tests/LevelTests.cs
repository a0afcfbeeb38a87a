/*
 * Drives level selection through the menu and checks paging, a custom play list, locked and
 * playable buttons, progress restored from saved preferences, and the pass rule for the next
 * level. Controls are found in the last GUI pass and pressed by their index.
 */
using UnityEngine;
using Xunit;

public class LevelTests : Game
{
	LevelManager Levels { get { return Find<LevelManager>("LevelManager"); } }

	/// <summary>
	/// Each mode button is pressed before the start click, and the 25 frames let the fade finish
	/// and the selection scene load.
	/// </summary>
	void OpenLevelSelection(params string[] modeButtons)
	{
		foreach (string b in modeButtons) Run("press " + b);
		Run("click StartButton");
		Host.Frames(25);
	}

	[Fact]
	public void LevelSelectionPagesThroughLevelsAndReturnsToTheGarage()
	{
		// Two presses of > select the VS AI mode, whose first page shows a third-place target and
		// locked levels.
		OpenLevelSelection(">", ">");
		string page = Screen();
		Assert.Contains("label \"VS AI\"", page);
		Assert.Contains("LEVEL 3", page);
		Assert.Contains("label \"3RD\"", page);
		Assert.Contains("<locked_level>", page);
		Run("press NEXT");
		Host.Frames(1);
		Assert.Contains("LEVEL 4", Screen());
		// Pages hold three levels, so the first NEXT reaches level 4; the asserts show two more
		// presses stop on level 9's page, and BACK returns to level 4's page.
		Run("press NEXT", "press NEXT");
		Host.Frames(1);
		Assert.Contains("LEVEL 9", Screen());
		Assert.Contains("<overlay_21>", Screen());
		Run("press BACK");
		Host.Frames(1);
		Assert.Contains("LEVEL 4", Screen());
		Run("press GARAGE");
		Assert.Equal(1, Application.loadedLevel);
		NoExceptions();
	}

	[Fact]
	public void APlayListOfTwoLevelsShowsBoth()
	{
		OpenLevelSelection(">");
		// With only two levels in the list, the page must draw just two level buttons, which carry
		// empty text.
		Levels.TempPlayList = Levels.LevelDataTimeTrial.GetRange(0, 2);
		Host.Frames(1);
		string page = Screen();
		Assert.Contains("LEVEL 1", page);
		Assert.Contains("LEVEL 2", page);
		Assert.Equal(2, GUI.LastPass.FindAll(c => c.kind == "button" && c.text == "").Count);
	}

	[Fact]
	public void ALockedLevelDoesNothingAndAPlayableOneLoadsItsTrackWithItsData()
	{
		OpenLevelSelection(">");
		Run("press #" + GUI.LastPass.FindIndex(c => c.style == "locked_level"));
		Host.Frames(60);
		Assert.Equal(2, Application.loadedLevel);
		Run("press #" + GUI.LastPass.FindIndex(c => c.style == "postable_level"));
		Host.Frames(52);
		Assert.Contains("label \"LOADING\"", Screen());
		Assert.True(LevelManager.LevelLoadedRatio > 0);
		Host.Frames(5);
		Assert.Equal(LevelManager.FirstTrackScene, Application.loadedLevel);
		Assert.Equal(0, LevelManager.CurrentLevelofGame);
		Assert.Equal(SelectionDataHolder.Car.sahin, LevelData.LDCar);
		Assert.Equal(60f, LevelData.RequiredTimeToUnlockNexRace);
		Assert.Equal(Rotation.cw, LevelData.Rotation);

		Levels.RestartCurrentLevel();
		Host.Frames(1);
		Assert.Equal(LevelManager.FirstTrackScene, Application.loadedLevel);
		NoExceptions();
	}

	[Fact]
	public void SavedLevelsAndCupsOpenLaterLevelsAfterARestart()
	{
		// Cup data holds one cup per level, split by slashes: 1, 2 and 3 give levels 1 to 3 gold,
		// silver and bronze, shown as boxes on the page BACK opens.
		PlayerPrefs.SetInt("lastSMod", (int)SelectionDataHolder.SelectedMode.time_trial);
		PlayerPrefs.SetInt("TTLevel", 3);
		PlayerPrefs.SetString("CupDataTT", "1/2/3/0/0/0/0/0/0");
		Restart();
		OpenLevelSelection();
		string page = Screen();
		Assert.Contains("LEVEL 4", page);
		Assert.NotEqual("locked_level", GUI.LastPass.Find(c => c.kind == "button").style);
		Run("press BACK");
		Host.Frames(1);
		page = Screen();
		Assert.Contains("box \"cup_gold\"", page);
		Assert.Contains("box \"cup_bronze\"", page);
		NoExceptions();
	}

	[Fact]
	public void CheckForNextLevelPassesAtOrInsideTheTargetOnly()
	{
		// The asserts imply targets of second place for the quick-race level at index 1 and 60
		// seconds for the time-trial one; equal values pass and worse ones fail.
		LevelManager levels = Levels;
		LevelManager.CurrentLevelofGame = 1;
		levels.TempPlayList = levels.LevelDataQuickRace;
		Assert.True(levels.CheckForNextLevel(2));
		Assert.False(levels.CheckForNextLevel(3));
		levels.TempPlayList = levels.LevelDataTimeTrial;
		Assert.True(levels.CheckForNextLevel(60f));
		Assert.False(levels.CheckForNextLevel(60.5f));
	}
}
