/*
 * Plays races to the end, or fakes their ends, to check results: time-trial and VS AI completion,
 * lap counts, cups, unlocking the next level, the unlocked-car pop-up and the tutorial. Finish
 * sets the completion flag, end time and ranking list by hand and calls GiveRaceWinnigs, so cup
 * rules are tested without driving. The player is carInfo[0] throughout.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class RaceTests : Game
{
	RankingScript Ranking { get { return Find<RankingScript>("RankingManager"); } }
	LevelManager Levels { get { return Find<LevelManager>("LevelManager"); } }

	/// <summary>
	/// 400 frames cover the intro and countdown; the extra frame after completion lets the end
	/// screen draw before it is read.
	/// </summary>
	void DriveToTheEnd()
	{
		Host.Frames(400);
		Assert.True(GameManager.isGameOn);
		Drive(6000);
		Assert.True(GameManager.isCompletedRace);
		Host.Frames(1);
	}

	[Fact]
	public void ATimeTrialRaceDrivenToTheEndShowsTheResultAndOpensTheNextLevel()
	{
		StartLevel(">", 0);
		DriveToTheEnd();
		string end = Screen();
		Assert.Contains("label \"COMPLETED\"", end);
		Assert.Contains("GOLD", end);
		Assert.Contains("label \"" + Extentions.FloatToReadableTime(Ranking.finishTime) + "\"", end);
		Assert.Equal(3, Ranking.carInfo[0].lap);
		Assert.True(Ranking.fastestLap > 0 && Ranking.fastestLap <= Ranking.previousLap);
		Assert.False(GeneralInitializer.activePlayer.GetComponent<CarMain>().enabled);
		int cup = Levels.LevelDataTimeTrial[0].cupType;
		// Cup numbers 1 to 3 stand for gold, silver and bronze, so the texture index is the cup
		// minus one.
		Assert.Contains("texture \"" + new[] { "cup_gold", "cup_silver", "cup_bronze" }[cup - 1] + "\"", end);
		Assert.True(Levels.LevelDataTimeTrial[1].isLevelPlayable);

		Restart();
		Run("click StartButton");
		Host.Frames(25);
		string page = Screen();
		// After the restart the saved mode opens time trial directly; the finished first level's
		// button is postable and the next level's has no style.
		Assert.Equal("postable_level", GUI.LastPass.Find(c => c.kind == "button").style);
		Assert.Null(GUI.LastPass.FindAll(c => c.kind == "button")[1].style);
		Assert.Contains("box \"" + new[] { "cup_gold", "cup_silver", "cup_bronze" }[cup - 1] + "\"", page);
		NoExceptions();
	}

	[Fact]
	public void AVsAIRaceEndsWhenThePlayerFinishesAndRanksTheCars()
	{
		Run("press >");
		StartLevel(">", 0);
		DriveToTheEnd();
		int position = Ranking.ActualFinishPos();
		Assert.InRange(position, 1, 4);
		string end = Screen();
		// Places 1 to 3 count as completed; fourth fails and maps to cup_none.
		Assert.Contains(position <= 3 ? "label \"COMPLETED\"" : "label \"YOU FAILED!\"", end);
		Assert.Contains("texture \"" + new[] { "cup_gold", "cup_silver", "cup_bronze", "cup_none" }[position - 1] + "\"", end);
		Assert.Equal(position <= 3, Levels.LevelDataQuickRace[1].isLevelPlayable);
		Run("press RESTART");
		Host.Frames(1);
		Assert.Equal(LevelManager.FirstTrackScene, Application.loadedLevel);
		Assert.False(GameManager.isCompletedRace);
		NoExceptions();
	}

	[Fact]
	public void LevelFoursSiestaGoesRoundWithTheArrowHeldAndANosBoostAndWins()
	{
		PlayerPrefs.SetInt("TTLevel", 3);
		Restart();
		// Saving TTLevel 3 makes level index 3 playable; StartLevel pages by 3 / 3 less the
		// current page and presses button 3 % 3 = 0 there.
		StartLevel(">", 3);
		Assert.Equal(SelectionDataHolder.Car.fiesta, LevelData.LDCar);
		Host.Frames(400);
		Drive(1500);
		BoostControl nos = GeneralInitializer.activePlayer.GetComponent<BoostControl>();
		// A NOS charge is granted by hand midway, so the press has a boost to use.
		nos.nosCount = 1;
		Host.Frames(1);
		Run("press NOS x1");
		Assert.Equal(0, nos.nosCount);
		Drive(6000);
		Assert.True(GameManager.isCompletedRace);
		Assert.Equal(5, Ranking.carInfo[0].lap);
		Host.Frames(1);
		Assert.Contains("SIESTA\nMK-I", Screen());
		Assert.True(Levels.LevelDataTimeTrial[4].isLevelPlayable);
		NoExceptions();
	}

	[Fact]
	public void TheAICarsStartBehindTheLeadingPlayerAndFinishTheirLapsByThemselves()
	{
		Run("press >");
		StartLevel(">", 0);
		while (!GameManager.isGameOn) Host.Frames(1);
		for (int i = 0; i < 50; i++)
		{
			Host.Frames(1);
			Assert.Equal(1, Ranking.ActualFinishPos());
		}
		// Waits up to 6000 frames until every AI car has gone past NumberOfLaps, while the player
		// never drives.
		for (int i = 0; i < 6000 && Ranking.carInfo.Skip(1).Any(r => r.lap <= Ranking.NumberOfLaps); i++) Host.Frames(1);
		Assert.All(Ranking.carInfo.Skip(1), r => Assert.False(r.car.GetComponent<AICarController>().enabled));
		Assert.Equal(0, Ranking.carInfo[0].lap);
		Assert.True(GameManager.isGameOn);
		NoExceptions();
	}

	void Finish(float time)
	{
		// Copies the level's target into LevelData, so the award step judges the given time
		// against the current level's target.
		LevelData.RequiredTimeToUnlockNexRace = Levels.TempPlayList[LevelManager.CurrentLevelofGame].requiredTimeToUnlockNexRace;
		GameManager.isCompletedRace = true;
		Timer.endLapTimer = time;
		Ranking.rankingList = Ranking.carInfo.ToList();
		Ranking.GiveRaceWinnigs();
	}

	[Fact]
	public void TimeTrialCupsGoByTheTimeLeftOfTwelveAndSixSeconds()
	{
		StartLevel(">", 0);
		LevelDataNode level = Levels.LevelDataTimeTrial[0];
		// Time left is the 60-second target minus the finish time: 12 or more gives gold, 6 to
		// 11.9 silver, below 6 down to 0 bronze; for example 11.9 left is a 48.1-second finish and
		// cup 2.
		foreach (var c in new[] { new { left = 12f, cup = 1 }, new { left = 11.9f, cup = 2 }, new { left = 6f, cup = 2 }, new { left = 5.9f, cup = 3 }, new { left = 0f, cup = 3 } })
		{
			level.cupType = 0;
			Finish(60 - c.left);
			Assert.Equal(c.cup, level.cupType);
		}
		// A better time later in the session raises the cup; a worse one keeps it.
		level.cupType = 0;
		Finish(60f);
		// A 60-second bronze followed by a 48-second gold in one session leaves gold, also kept in
		// cupDataArrayInt.
		Finish(60 - 12f);
		Assert.Equal(1, level.cupType);
		Assert.Equal(1, Find<SaveLoadManager>("LevelManager").cupDataArrayInt[0]);
		Finish(60f);
		Assert.Equal(1, level.cupType);
		level.cupType = 0;
		// 60.1 seconds is over the target, so no cup is set and the end screen shows failure.
		Finish(60.1f);
		Assert.Equal(0, level.cupType);
		Host.Frames(1);
		Assert.Contains("YOU FAILED!", Screen());
	}

	[Fact]
	public void VsAICupsGoByTheFinishPositionAgainstTheTarget()
	{
		Run("press >");
		StartLevel(">", 0);
		LevelDataNode level = Levels.LevelDataQuickRace[0];
		GameObject player = GeneralInitializer.activePlayer;
		foreach (int position in new[] { 4, 3, 1 })
		{
			GameManager.isCompletedRace = true;
			Ranking.rankingList = Ranking.carInfo.Where(r => r.car != player).ToList();
			// The three other cars take the player at index 4 - position, so 4th sits first in the
			// list and 1st last; position 3, for example, goes in at index 1.
			Ranking.rankingList.Insert(4 - position, Ranking.carInfo[0]);
			Assert.Equal(position, Ranking.ActualFinishPos());
			Ranking.GiveRaceWinnigs();
			// Fourth place gives no cup; places 1 to 3 give that cup and unlock the next level.
			Assert.Equal(position == 4 ? 0 : position, level.cupType);
			Assert.Equal(position <= 3, Levels.LevelDataQuickRace[1].isLevelPlayable);
		}
	}

	[Fact]
	public void ARaceRestartedBeforeItsEndLeavesNoResultBehind()
	{
		Run("press >");
		StartLevel(">", 0);
		while (!GameManager.isGameOn) Host.Frames(1);
		Host.Frames(10);
		Assert.Equal(1, Ranking.ActualFinishPos());
		Find<GameManager>("GameManager").RestartGame();
		Host.Frames(400);
		GameManager.isCompletedRace = true;
		Ranking.rankingList = Ranking.carInfo.ToList();
		// After the restart, completion is set by hand and the game-over event raised directly; no
		// cup or unlock may be recorded.
		EventManager.TriggerGameOver();
		Assert.Equal(0, Levels.LevelDataQuickRace[0].cupType);
		Assert.False(Levels.LevelDataQuickRace[1].isLevelPlayable);
		NoExceptions();
	}

	[Fact]
	public void AnUpgradeLevelShowsTheUnlockedCarOnce()
	{
		PlayerPrefs.SetInt("TTLevel", 1);
		Restart();
		StartLevel(">", 1);
		Host.Frames(400);
		Finish(30);
		Host.Frames(1);
		string popUp = Screen();
		Assert.Contains("CONGRATULATIONS !", popUp);
		Assert.Contains("FALCON\nMK-II", popUp);
		Run("press #" + GUI.LastPass.FindIndex(c => c.style == "unlock"));
		Host.Frames(1);
		Assert.Contains("COMPLETED", Screen());
		// LoadCheckPopUpCar(1) must be true once the pop-up is dismissed, and the later finish
		// must not show it again.
		Assert.True(Find<SaveLoadManager>("LevelManager").LoadCheckPopUpCar(1));
		Levels.RestartCurrentLevel();
		Host.Frames(400);
		Finish(30);
		Host.Frames(1);
		Assert.DoesNotContain("CONGRATULATIONS !", Screen());
	}

	[Fact]
	public void TheTutorialHasNoLapOrPositionAndEndsWithItsExitButtonOrByFinishing()
	{
		StartLevel(null, 0);
		Host.Frames(400);
		string hud = Screen();
		Assert.DoesNotContain("LAP", hud);
		Assert.DoesNotContain("POS", hud);
		Run("press #" + GUI.LastPass.FindIndex(c => c.style == "exit"));
		Host.Frames(1);
		Assert.Equal(1, Application.loadedLevel);

		StartLevel(null, 0);
		DriveToTheEnd();
		Assert.Contains("TUTORIAL\nCOMPLETED", Screen());
		Run("press MENU");
		Assert.Equal(1, Application.loadedLevel);
		Host.Frames(2);
		Assert.Null(GameObject.Find("GarageFalcon"));
		Transform siesta = GameObject.Find("GarageSiesta").transform;
		// After the tutorial, only the fourth child of the Siesta garage car is active.
		Assert.Equal(new[] { false, false, false, true }, Enumerable.Range(0, 4).Select(i => siesta.GetChild(i).gameObject.activeSelf));
		NoExceptions();
	}
}
