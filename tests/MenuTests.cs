/*
 * Exercises the main menu: the saved high score, the counting of launch ads, the buttons and locks
 * shown on each platform, store purchases, leaderboard calls and the scene switcher. Tests launch
 * through the inherited helpers and change Application.platform or Game flags between steps,
 * reloading MainMenuScene when the menu must be rebuilt under the new settings. They read the
 * printed log to see which ad, store, URL or leaderboard calls were made. StoreAnswers reaches the
 * store's private success callbacks by reflection, because no store is available to answer.
 */
using System;
using System.Reflection;
using UnityEngine;
using Xunit;

// Jobs 1 to 9 of ../shared/jobs.md: the main menu, then the rules they rest on.
public class MenuTests : GameTest {
	/// <summary>
	/// Takes the first MainMenuScript found, and throws if no menu scene is loaded.
	/// </summary>
	static MainMenuScript Menu { get { return UnityEngine.Object.FindObjectsOfType<MainMenuScript>()[0]; } }

	// Raises a store event as a store that answered paid would: test code alone can.
	static void StoreAnswers(string storeEvent, string productId) {
		// Reads the named non-public instance field of the shared KTInApp as an Action<string> and
		// calls it with the product id; a misspelt name makes GetField return null, and the call
		// then throws.
		var handler = (Action<string>)typeof(KTInApp).GetField(storeEvent, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(KTInApp.SharedController());
		handler(productId);
	}

	[Fact]
	public void Job01_LaunchShowsTheSavedHighScore() {
		PlayerPrefs.SetInt("HighestScore", 42);
		Launch();
		Assert.Equal("High Score: 42", Label("ScoreLabel"));
		Assert.Contains("Game Center: authenticate", Printed);
		Assert.Equal(Game.freeGCId, Controller.leaderboardId);
		Assert.False(Find("Loading"));
		// Reloading the menu has to keep the one Controller that the launch created.
		Application.LoadLevel("MainMenuScene");
		Play("wait 1");
		Assert.Same(Game, Find("Controller").GetComponent<Controller>());
	}

	[Fact]
	public void Job02_TheLaunchAdShowsFromTheThirdLaunchOnce() {
		// The launch and two relaunches make three starts; the ad appears only on the third, and
		// only once even after a menu reload, with a single AdManager and a start count of 3.
		Launch();
		Relaunch();
		Assert.DoesNotContain("ad: ", Printed);
		Relaunch();
		Play("wait 5");
		Assert.Equal(1, Count("ad: a blank interstitial was shown", Printed));
		Application.LoadLevel("MainMenuScene");
		Play("wait 1");
		Assert.Single(UnityEngine.Object.FindObjectsOfType<AdManager>());
		Assert.Equal(3, PlayerPrefs.GetInt("KTGameStartCount"));
		Assert.Equal(1, Count("ad: ", Printed));
	}

	[Fact]
	public void LaunchAdRules_EveryLaunchOnAndroid_NoneForBuyers() {
		Application.platform = RuntimePlatform.Android;
		Launch();
		Assert.Contains("ad: ", Printed);
		Application.platform = RuntimePlatform.IPhonePlayer;
		// On iPhone a start count of 5 would show the ad, so TM is what suppresses it; the log is
		// cleared first so that the earlier Android ad does not count.
		PlayerPrefs.SetInt("KTGameStartCount", 5);
		PlayerPrefs.SetString("TM", "true");
		output.GetStringBuilder().Clear();
		Relaunch();
		Assert.DoesNotContain("ad: ", Printed);
	}

	[Fact]
	public void Job03_MenuButtonsAndLocks() {
		Launch();
		Assert.True(Find("GameCenterButton") && Find("RestoreButton") && Find("Map2Lock") && Find("Map4Lock"));
		Assert.False(Find("AchievementsButton") || Find("RiderToggle"));
		// Android together with pro hides the leaderboard, restore, achievements and toggle
		// buttons and every map lock; the menu is reloaded so that it rebuilds under these
		// settings.
		Application.platform = RuntimePlatform.Android;
		Game.isProVersion = true;
		Application.LoadLevel("MainMenuScene");
		Play("wait 1");
		Assert.False(Find("GameCenterButton") || Find("RestoreButton") || Find("AchievementsButton") || Find("RiderToggle"));
		Assert.False(Find("Map2Lock") || Find("Map3Lock") || Find("Map4Lock"));
	}

	[Fact]
	public void Job04_StartAMap() {
		Launch();
		// OnClick is sent directly, so the Loading object shows at once, before the scene changes
		// 0.1 seconds later.
		Find("Map1Button").SendMessage("OnClick");
		Assert.True(Find("Loading") && !Find("Normal"));
		Play("wait 0.1");
		Assert.Equal("GamePlayScene1", Application.loadedLevelName);
	}

	[Fact]
	public void LockedMap_OpensTheMarketOnAndroid_AndTheAlertOnIPhone() {
		Launch();
		// A locked map branches by platform: off phones the menu stays, Android opens the market
		// page, and on iPhone answering 0 to the alert opens no store page.
		Assert.True(Find("Map2Lock"));
		Play("tap Map2Button");
		Assert.Equal("MainMenuScene", Application.loadedLevelName);
		Application.platform = RuntimePlatform.Android;
		Play("tap Map3Button");
		Assert.Contains("OpenURL: market://details?id=com.example.goat.pro", Printed);
		Application.platform = RuntimePlatform.IPhonePlayer;
		Play("tap Map4Button", "alert 0");
		Assert.Contains("Alert: Unlock Map", Printed);
		Assert.DoesNotContain("itms-apps", Printed);
	}

	[Theory]
	[InlineData("iPhone OS 17.2", "itms-apps://itunes.apple.com/app/id1000000000")]
	[InlineData("iPhone OS 6.1", "itms-apps://itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?type=Purple+Software&id=1000000000")]
	public void UnlockAlert_PurchaseProOpensTheAppStorePageForTheIOSVersion(string os, string url) {
		// The OS string decides which link button 1 of the alert opens: the plain app link for the
		// newer version, the review-page link for the older one.
		Application.platform = RuntimePlatform.IPhonePlayer;
		SystemInfo.operatingSystem = os;
		Launch();
		Play("tap Map2Button", "alert 1");
		Assert.Contains("OpenURL: " + url + "\n", Printed);
	}

	[Fact]
	public void Job05_PurchasesReachTheStore_AFailureIsPrintedAndNothingStored() {
		Launch();
		// With no store available, both purchases and the restore print failures and store neither
		// flag; on Android the time purchase opens the market page instead.
		Play("tap DynamiteUnlimited", "tap TimeUnlimited", "tap RestoreButton");
		Assert.Contains("purchase failed with error no store is available to buy " + Game.unlimitedDynamiteId, Printed);
		Assert.Contains("purchase failed with error no store is available to buy " + Game.unlimitedTimeId, Printed);
		Assert.Contains("restore failed with error", Printed);
		Assert.False(Game.IsUnlimitedDynamitePurchased() || Game.IsUnlimitedTimePurchased());
		Application.platform = RuntimePlatform.Android;
		Play("tap TimeUnlimited");
		Assert.Contains("OpenURL: market://details?id=com.example.goat.pro", Printed);
	}

	[Fact]
	public void PurchaseOrRestoreSuccess_StoresThePurchaseAndReloadsTheMenu() {
		Launch();
		// Hiding Normal first makes the menu reload visible, since a success brings it back within
		// 0.1 seconds.
		Find("Normal").SetActive(false);
		StoreAnswers("KTPurchaseSuccessful", Game.unlimitedDynamiteId);
		Assert.True(Game.IsUnlimitedDynamitePurchased());
		Assert.False(Game.IsUnlimitedTimePurchased());
		Play("wait 0.1");
		Assert.True(Find("Normal"));
		StoreAnswers("KTRestorePurchaseSuccessful", Game.unlimitedTimeId);
		Assert.True(Game.IsUnlimitedTimePurchased());
	}

	[Fact]
	public void Job06_GameCenterLeaderboardOnIPhone() {
		// Off iPhone the leaderboard button prints nothing.
		Launch();
		Play("tap GameCenterButton");
		Assert.DoesNotContain("show leaderboard", Printed);
		Application.platform = RuntimePlatform.IPhonePlayer;
		Play("tap GameCenterButton");
		// The achievements button is hidden on launch, so OnClick goes to it through the menu's
		// reference.
		Menu.achievementsButton.SendMessage("OnClick");
		Assert.Contains("Game Center: show leaderboard", Printed);
		Assert.Contains("Game Center: show achievements", Printed);
	}

	[Fact]
	public void Job07_MoreAppsShowsAnAdEvenToPro() {
		Launch();
		Game.isProVersion = true;
		Play("tap MoreAppsButton");
		Assert.Contains("ad: a blank interstitial was shown", Printed);
	}

	[Fact]
	public void Job08_RiderToggleSavesItsValue() {
		Launch();
		// The toggle's value is set before OnClick, so the handler saves whatever value it reads.
		Menu.toggleButton.GetComponent<UIToggle>().value = true;
		Menu.toggleButton.SendMessage("OnClick");
		Assert.True(Game.GetRiderValue());
		Menu.toggleButton.GetComponent<UIToggle>().value = false;
		Menu.toggleButton.SendMessage("OnClick");
		Assert.False(Game.GetRiderValue());
	}

	[Fact]
	public void Job09_SceneSwitcherLoadsByBuildIndex() {
		// Next and Previous step by build index, from GamePlayScene1 to 2 and back.
		Level();
		Play("gui Next");
		Assert.Equal("GamePlayScene2", Application.loadedLevelName);
		Play("gui Previous");
		Assert.Equal("GamePlayScene1", Application.loadedLevelName);
	}
}
