/*
 * Drives a level through scripted input and elapsed time, then checks labels, saved preferences,
 * the goat's state and the printed log of sounds, ads and leaderboard calls. Each test starts the
 * menu or a level through the inherited helpers, feeds "tap", "wait", "stick", "key" and "button"
 * steps to Play, and reads the results back through Label, Find and Printed. Preferences and
 * Application.platform are set before Launch or Level so that the level is built under them from
 * its start. Two local helpers add a scorable prop and turn the time label into seconds.
 */
using UnityEngine;
using Xunit;
using State = GoatController.GoatState;

// Jobs 10 to 16 of ../shared/jobs.md: a level's clock, controls, scoring, coins, bombs and
// explosives, then the rules they rest on.
public class LevelTests : GameTest {
	/// <summary>
	/// Builds an object the scene lacks, at height 1, so that RunInto can hit it; the BoxCollider
	/// gives the goat a contact, and ObjectScript gives the reaction, which for "cops" is the time
	/// penalty checked below.
	/// </summary>
	static GameObject Prop(string name, float x, float z) {
		var prop = new GameObject(name);
		prop.transform.position = new Vector3(x, 1, z);
		prop.AddComponent<BoxCollider>();
		prop.AddComponent<ObjectScript>();
		return prop;
	}

	/// <summary>
	/// Reads the label as "Time: MM:SS": characters 6 and 7 are the minutes and everything from
	/// index 9 on is the seconds, so "Time: 01:58" gives 1 * 60 + 58 = 118. Any other layout makes
	/// Substring or int.Parse throw.
	/// </summary>
	static int Seconds() {
		string time = Label("TimeLabel");
		return int.Parse(time.Substring(6, 2)) * 60 + int.Parse(time.Substring(9));
	}

	[Fact]
	public void Job10_LevelStartsWithTwoMinutesAndAnAd() {
		Level();
		// Matching only up to "01:5" accepts any reading from 1:50 to 1:59, because the clock is
		// already counting down from two minutes.
		Assert.StartsWith("Time: 01:5", Label("TimeLabel"));
		Assert.False(Find("LoadingLabel"));
		Assert.Equal("Loading...\n Find the 3 Coins to Unlock\n Next Level, Find Hearts\n to Stay Alive", GameController.SharedController().loadingLabel.text);
		Assert.Contains("ad: a blank interstitial was shown", Printed);
	}

	[Fact]
	public void DynamiteBuyers_GetThreeMinutesAndNoAd_PhonesLoadFor7Seconds() {
		PlayerPrefs.SetString("DM", "true");
		Application.platform = RuntimePlatform.Android;
		Launch();
		// 6.9 seconds falls just inside the 7-second phone loading screen, so the label is still
		// shown and the clock still reads 03:00; the next 0.2 seconds crosses that limit and the
		// first second ticks off.
		Play("tap Map1Button", "wait 6.9");
		Assert.Equal("Time: 03:00", Label("TimeLabel"));
		Assert.Equal("Loading...\nFind the Hearts to\nget more time", Label("LoadingLabel"));
		Play("wait 0.2");
		Assert.False(Find("LoadingLabel"));
		Assert.Equal("Time: 02:59", Label("TimeLabel"));
		Assert.DoesNotContain("ad: ", Printed);
	}

	[Fact]
	public void Job11_TimeUpStopsTheGoatAndSavesTheHighScore() {
		Application.platform = RuntimePlatform.IPhonePlayer;
		Level();
		// The 7-second wait clears the phone loading screen, which ignores input, so that the
		// barrel run scores.
		Play("wait 7");
		RunInto("Barrel1");
		// 121 seconds outlasts the two-minute clock.
		Play("wait 121");
		Assert.Equal("Time is up, Please Restart", Label("MsgLabel"));
		Assert.True(Goat.hasDied);
		Assert.Equal(Vector3.zero, Goat.GetComponent<Rigidbody>().velocity);
		// The score's value is left open; the label, the saved preference and the leaderboard
		// submission only have to agree with each other.
		int score = PlayerPrefs.GetInt("HighestScore");
		Assert.Equal("Score: " + score, Label("ScoreLabel"));
		Assert.True(Find("CheerLabel"));
		Assert.Contains("sound: cheerSound", Printed);
		Assert.Contains("Game Center: submit " + score + " to " + Game.freeGCId, Printed);
	}

	[Fact]
	public void ScoreRules_AnEqualScoreIsNoHighScore_TheClockStopsAtZero_NoPointsAfter() {
		// A stored best of 1 equals the one barrel scored below, and TM lets the restart save the
		// score, so this checks that an equal score neither replaces the best nor cheers.
		PlayerPrefs.SetInt("HighestScore", 1);
		PlayerPrefs.SetString("TM", "true");
		Level();
		RunInto("Barrel1");
		Play("tap RestartButton", "wait 3");
		Assert.DoesNotContain("sound: cheerSound", Printed);
		Assert.Equal(1, PlayerPrefs.GetInt("HighestScore"));
		// 120 more seconds pin the clock at 00:00 rather than letting it go below zero; after
		// that, a heart adds neither points nor time.
		Play("wait 120");
		Assert.Equal("Time: 00:00", Label("TimeLabel"));
		string score = Label("ScoreLabel");
		Play("wait 1.5");
		RunInto("Heart");
		Assert.Equal(score, Label("ScoreLabel"));
		Assert.Equal("Time: 00:00", Label("TimeLabel"));
	}

	[Fact]
	public void Job12_GoatControls() {
		Launch();
		// Input during the first second after the tap is ignored, so the stick and the jump leave
		// the goat idle.
		Play("tap Map1Button", "wait 1", "stick 0 1", "button JumpButton");
		Assert.Equal(State.kGoatStateIdle, Goat.State);
		Play("wait 2", "stick 0 1");
		Assert.Equal(State.kGoatStateRunning, Goat.State);
		// A partial tilt walks instead of running, and within half a second the yaw has turned to
		// between 10 and 40 degrees.
		Play("stick 0.5 0.3", "wait 0.5");
		Assert.Equal(State.kGoatStateWalking, Goat.State);
		Assert.InRange(Goat.transform.eulerAngles.y, 10, 40);
		Play("stick 0 0");
		Assert.Equal(State.kGoatStateIdle, Goat.State);
		// The keyboard maps Right to attack and Up to jump; half a second into a jump the goat is
		// falling.
		Play("key RightArrow");
		Assert.True(Goat.model.GetComponent<Animation>().IsPlaying("attack"));
		Play("key UpArrow");
		Assert.Equal(State.kGoatStateJumpingUp, Goat.State);
		Play("wait 0.5");
		Assert.Equal(State.kGoatStateJumpingDown, Goat.State);
	}

	[Fact]
	public void Controls_AreIgnoredWhileLoadingOnPhones_AndWhileDying() {
		// On Android the loading screen holds the stick and jump, while 4 seconds later the attack
		// button works.
		Application.platform = RuntimePlatform.Android;
		Level();
		Play("stick 0 1", "button JumpButton");
		Assert.Equal(State.kGoatStateIdle, Goat.State);
		Play("stick 0 0", "wait 4", "button AttackButton");
		Assert.True(Goat.model.GetComponent<Animation>().IsPlaying("attack"));
		// Once CreateRagdoll has put the goat into the death state, jump and stick input leave it
		// there.
		Goat.CreateRagdoll();
		Play("button JumpButton", "stick 0 1");
		Assert.Equal(State.kGoatStateDeath, Goat.State);
	}

	[Fact]
	public void Job13_RunningIntoABarrelScoresIt() {
		Level();
		RunInto("Barrel1");
		Assert.Equal("Score: 1", Label("ScoreLabel"));
		Assert.Equal("Barrel +1", Label("BonusLabel"));
		Assert.Contains("sound: barrel1Sound", Printed);
		Assert.True(Goat.cityEffects[3].activeSelf);
		// The bonus label clears itself within one second.
		Play("wait 1");
		Assert.False(Find("BonusLabel"));
	}

	[Fact]
	public void ScoringRules_OneHitAContactAndAgainAfterASecond_HeartsAddTime_CopsTakeTimeNotPoints() {
		Level();
		// A second run inside the same contact adds nothing; after a one-second wait the same
		// barrel scores again.
		RunInto("Barrel1");
		RunInto("Barrel1");
		Assert.Equal("Score: 1", Label("ScoreLabel"));
		Play("wait 1");
		RunInto("Barrel1");
		Assert.Equal("Score: 2", Label("ScoreLabel"));
		// The ranges allow for a clock tick: the cops take 10 seconds from time, and a heart then
		// lands at time + 19 to + 20, so it adds 30.
		int time = Seconds();
		Prop("cops", 20, 20);
		RunInto("cops");
		Assert.Equal("Time Reduced", Label("MsgLabel"));
		Assert.Equal("Score: 2", Label("ScoreLabel"));
		Assert.InRange(Seconds(), time - 11, time - 10);
		RunInto("Heart");
		Assert.Equal("Time Extended", Label("MsgLabel"));
		Assert.Equal("Heart +1", Label("BonusLabel"));
		Assert.InRange(Seconds(), time + 19, time + 20);
	}

	[Fact]
	public void Job14_TheThirdGoldCoinUnlocksTheNextMap() {
		Launch();
		// Map 2 is locked on a fresh launch, so the tap leaves the menu loaded.
		Play("tap Map2Button");
		Assert.Equal("MainMenuScene", Application.loadedLevelName);
		Play("tap Map1Button", "wait 3");
		RunInto("GoldCoin1");
		RunInto("GoldCoin2");
		Assert.Equal("2/3", Label("CoinLabel"));
		// Two coins do not unlock map 2; the third one does, and map 3 stays locked.
		Assert.False(Game.IsLevelUnlocked(2));
		RunInto("GoldCoin3");
		Assert.Equal("3/3", Label("CoinLabel"));
		Assert.Equal("You found a Coin!!", Label("BonusLabel"));
		Play("tap HomeButton", "wait 0.1");
		Assert.False(Find("Map2Lock"));
		Assert.True(Find("Map3Lock"));
		Play("tap Map2Button", "wait 0.1");
		Assert.Equal("GamePlayScene2", Application.loadedLevelName);
	}

	[Fact]
	public void Job15_ABombCountsDownExplodesAndPushesThingsNear() {
		Level();
		// Both the key and the button are sent, yet only one bomb exists afterwards.
		Play("key B", "button BombButton");
		Assert.Equal("5", Label("CountingLabel"));
		Assert.Single(Object.FindObjectsOfType<GoatBombScript>());
		Play("wait 1");
		Assert.Equal("4", Label("CountingLabel"));
		Vector3 barrel = Find("Barrel1").transform.position;
		// The countdown runs from 5 down one step a second with five countDown sounds; by 7
		// seconds in, the bomb has exploded, moved Barrel1 more than a unit and removed itself.
		Play("wait 6");
		Assert.Equal("", Label("CountingLabel"));
		Assert.Contains("sound: explosionSounds", Printed);
		Assert.Equal(5, Count("sound: countDown", Printed));
		Assert.True(Vector3.Distance(barrel, Find("Barrel1").transform.position) > 1);
		Assert.Empty(Object.FindObjectsOfType<GoatBombScript>());
		Assert.True(Find("BombEffect"));
		// The effect outlives the bomb, then removes itself within 0.6 seconds.
		Play("wait 0.6");
		Assert.False(Find("BombEffect"));
	}

	[Fact]
	public void Bombs_FivePerRound_UnlessDynamiteWasBought() {
		Level();
		// Each 7-second wait lets one bomb finish, so five are used before the sixth press is
		// refused.
		for(int i = 0; i < 5; i++)
			Play("key B", "wait 7");
		Play("key B");
		Assert.Equal("Sorry, you only get\n 5 per round", Label("CountingLabel"));
		Assert.Empty(Object.FindObjectsOfType<GoatBombScript>());
		// Setting DM mid-round lifts the limit at once, with no reload.
		PlayerPrefs.SetString("DM", "true");
		Play("wait 1", "key B");
		Assert.Equal("5", Label("CountingLabel"));
	}

	[Fact]
	public void Job16_AnExplosiveBlowsTheGoatUp() {
		Level();
		// Barrel2 is an explosive whose blast appears at (10, 1, 80); the goat stays exploding
		// past 1.2 seconds, is dead by 1.5 and is idle again 2 seconds later.
		RunInto("Barrel2");
		Assert.Equal(State.kGoatStateExploding, Goat.State);
		Assert.Equal(Find("Explosion").transform.position, new Vector3(10, 1, 80));
		Assert.Equal("Barrel +1", Label("BonusLabel"));
		Play("wait 1.2");
		Assert.Equal(State.kGoatStateExploding, Goat.State);
		Assert.False(Find("Barrel2"));
		Play("wait 0.3");
		Assert.Equal(State.kGoatStateDeath, Goat.State);
		Play("wait 2");
		Assert.Equal(State.kGoatStateIdle, Goat.State);
	}

	[Fact]
	public void AfterAJump_AnExplosiveStillBlowsTheGoatUpAndItLands() {
		Level();
		// The jump and 2.5-second wait come first, so the explosion is checked after the goat has
		// landed.
		Play("key UpArrow", "wait 2.5");
		RunInto("Barrel2");
		Play("wait 1.6");
		Assert.Equal(State.kGoatStateDeath, Goat.State);
		Play("wait 2");
		Assert.Equal(State.kGoatStateIdle, Goat.State);
	}

	[Fact]
	public void GasTank_GoesOffAtTheGoatAndPushesWalkersNear() {
		Level();
		GameObject man = Find("Man");
		// This puts the walker 4 units from the tank: he is not moved at the moment of the blast,
		// but within 1.5 seconds he has been pushed past x = 16.
		man.transform.position = new Vector3(14, 1, 80);
		RunInto("Gas_Tank");
		Assert.True(Find("Gas_Tank2"));
		Assert.Equal("Gas Tank +5", Label("BonusLabel"));
		Assert.True(Find("Explosion"));
		Assert.Equal(14, man.transform.position.x, 1);
		Play("wait 1.5");
		Assert.True(man.transform.position.x > 16);
	}
}
