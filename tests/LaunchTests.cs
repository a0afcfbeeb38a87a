/*
 * Checks the launch sequence: a fresh start first draws the loading label, then reaches scene 1
 * with the guest greeting and a live LevelManager.
 */
using UnityEngine;
using Xunit;

public class LaunchTests : Game
{
	[Fact]
	public void LaunchingShowsTheLoaderThenReachesTheMainMenuKeepingTheLevelManager()
	{
		Host.Start();
		Host.Frames(1);
		Assert.Contains("label \"LOADING\"", Screen());
		Host.Frames(10);
		Assert.Equal(1, Application.loadedLevel);
		Assert.Contains("WELCOME GUEST!", Screen());
		Assert.NotNull(GameObject.Find("LevelManager").GetComponent<LevelManager>());
		NoExceptions();
	}
}
