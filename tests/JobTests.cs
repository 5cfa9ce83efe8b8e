using UnityEngine;
using Xunit;

// One short test a job of ../shared/jobs.md, numbered as there.
public class JobTests : GameTest {
	[Fact]
	public void Job01_LaunchShowsTheSavedHighScore() {
		PlayerPrefs.SetInt("HighestScore", 42);
		Launch();
		Assert.Equal("High Score: 42", Label("ScoreLabel"));
		Assert.Contains("Game Center: authenticate", Printed);
		Assert.Equal(Game.freeGCId, Controller.leaderboardId);
		Assert.False(Find("Loading"));
	}

	[Fact]
	public void Job13_RunningIntoABarrelScoresIt() {
		Level();
		RunInto("Barrel1");
		Assert.Equal("Score: 1", Label("ScoreLabel"));
		Assert.Equal("Barrel +1", Label("BonusLabel"));
		Assert.Contains("sound: barrel1Sound", Printed);
		Play("wait 1");
		Assert.False(Find("BonusLabel"));
	}
}
