/*
 * Checks boosts on the track: timed power-up appearance in a time trial, picking up a NOS node and
 * firing it, and survival's wheel countdown with tire boosters and its end menu.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PowerUpTests : Game
{
	GameObject Player { get { return GeneralInitializer.activePlayer; } }

	[Fact]
	public void APowerUpAppearsEachTimeTheRaceTimePassesAMultipleOfTheRatioAfterTenSeconds()
	{
		StartLevel(">", 0);
		Host.Frames(380);
		BoostManager boosts = Find<BoostManager>("BoostManager");
		Assert.True(GameManager.isGameOn);
		Host.Frames(400);
		// No node is active 780 frames into the level, and the next 300 frames must bring exactly
		// one.
		Assert.All(boosts.boostNodes, n => Assert.False(n.activeSelf));
		Host.Frames(300);
		Assert.Single(boosts.boostNodes, n => n.activeSelf);
		NoExceptions();
	}

	[Fact]
	public void DrivingThroughANosNodePicksItUpAndTheNosButtonPushesTheCar()
	{
		StartLevel(">", 0);
		Host.Frames(420);
		GameObject node = Find<BoostManager>("BoostManager").boostNodes[0];
		node.SetActive(true);
		Host.Frames(1);
		// Placing the car on the forced node and running one frame lets the pickup register
		// without driving there.
		Player.transform.position = node.transform.position;
		Host.Frames(1);
		Assert.Equal(1, Player.GetComponent<BoostControl>().nosCount);
		Assert.False(node.activeSelf);
		float speed = Player.rigidbody.velocity.magnitude;
		Run("press NOS x1");
		// The push is read right after the press, with no frame between, as a speed gain of 4 to
		// 10.
		Assert.InRange(Player.rigidbody.velocity.magnitude, speed + 4, speed + 10);
		Assert.Equal(0, Player.GetComponent<BoostControl>().nosCount);
		Host.Frames(1);
		Assert.DoesNotContain("NOS", Screen());
		NoExceptions();
	}

	[Fact]
	public void SurvivalCountsDownTheWheelsTireBoostersExtendThemAndTheEndMenuWorks()
	{
		Run("press <");
		// Survival is loaded straight by scene index, since the start button does nothing in that
		// mode.
		Run("load 3");
		Assert.NotNull(GameObject.Find("SE_RankingManager"));
		Host.Frames(400);
		SE_RankingManager survival = Find<SE_RankingManager>("SE_RankingManager");
		Assert.True(survival.wheelHp < 15);
		Assert.Contains(survival.wheelHp.ToString(), Screen());
		GameObject tires = GameObject.Find("BoostManager").transform.GetChild(1).gameObject;
		tires.SetActive(true);
		Host.Frames(1);
		float hp = survival.wheelHp;
		Player.transform.position = tires.transform.position;
		Host.Frames(1);
		Assert.True(survival.wheelHp > hp + 14);
		Host.Frames(1700);
		Assert.False(GameManager.isGameOn);
		Assert.Contains("button \"RETURN MENU\"", Screen());
		Run("press RESTART");
		Host.Frames(1);
		Assert.Equal(3, Application.loadedLevel);
		Host.Frames(2000);
		Run("press RETURN MENU");
		Host.Frames(1);
		Assert.Equal(3, Application.loadedLevel);
		NoExceptions();
	}
}
