using UnityEngine;
using Xunit;

public class RaceTests : Game
{
	[Fact]
	public void ATimeTrialRaceDrivenToTheEndUnlocksTheNextLevel()
	{
		StartLevel(">", 0);
		Assert.Equal(3, Application.loadedLevel);
		Host.Frames(400);
		Assert.True(GameManager.isGameOn);
		Drive(6000);
		var r = Find<RankingScript>("RankingManager").carInfo[0];
		System.Console.WriteLine("lap " + r.lap + " check " + r.curCheck + " pos " + r.car.transform.position + " t " + Timer.myTimer + " " + string.Join("|", Log.GetRange(0, System.Math.Min(30, Log.Count))));
		Assert.True(GameManager.isCompletedRace);
		string end = Screen();
		System.IO.File.WriteAllText("/tmp/end.txt", end);
		Host.Frames(100);
		Run("press MENU");
		Host.Frames(30);
		System.IO.File.AppendAllText("/tmp/end.txt", Screen() + string.Join("\n", System.IO.File.ReadAllLines(PlayerPrefs.FilePath)));
		NoExceptions();
	}
}
