/*
 * Checks the store, sign-in, ad, background and quit handling against Bridge, which records each
 * platform call in Bridge.calls and lets a test raise the store's and sign-in's replies, and
 * against Engine.log, where shown ads are counted. Each test saves its start state in the prefs
 * callback, then drives messages, keys and simulated time through Play and Engine. The helpers
 * give a profile past the tutorial, a crash of whichever car is selected, and a full race end back
 * to the main menu.
 */
using System;
using System.Linq;
using AlleTro;
using UnityEngine;
using Xunit;

public class PlatformTests
{
	/// <summary>
	/// Reads the instance on each use, so it refers to the controller of the scene the current test
	/// built.
	/// </summary>
	static GUIController Gui { get { return GUIController.instance; } }

	// Saved: the tutorial and first play done, a high score that a short race does not beat.
	static void Played()
	{
		Play.NoTutorial();
		GameData.SaveHighScore(100000);
	}

	static void Crash()
	{
		// The message goes to the selected car's object by name, so it still reaches the car after
		// a purchase or sync changes the selection.
		Play.Send(ShopCharacter.instance.GetPlayer().name, "OnTriggerEnter");
	}

	// A crash, the save-me running out, the score panel, then home.
	static void EndRace()
	{
		Crash();
		// Waits up to RunUntil's 15 seconds for the save-me to run out and the score panel to
		// show, then one second more before going home.
		Play.RunUntil(Gui.IsPanelScore);
		Engine.Run(1);
		Play.Send("GUIController", "Home");
	}

	static int Ads(string unit)
	{
		// Only whole lines for this unit count, so each showing counts once and the other unit's
		// lines are not mixed in.
		return Engine.log.Count(l => l == "Ads: interstitial " + unit + " shown");
	}

	static bool Called(string call)
	{
		return Bridge.calls.Contains(call);
	}

	[Fact]
	public void PurchasesGiveTheirProducts()
	{
		Play.Start();
		Play.Send("GUIController", "OpenPanelPlayer");
		Bridge.TestCompleteTransaction(AppEventHandler.DoubleCoinsId, true);
		Bridge.TestCompleteTransaction(AppEventHandler.NoAdsId, true);
		Bridge.TestCompleteTransaction(AppEventHandler.StackOfCoinsId, true);
		Bridge.TestCompleteTransaction(AppEventHandler.PileOfCoinsId, true);
		Bridge.TestCompleteTransaction(AppEventHandler.CrateOfNutsId, true);
		Bridge.TestCompleteTransaction(AppEventHandler.PackIniId, true);
		Bridge.TestCompleteTransaction(AppEventHandler.Player03Id, true);
		Bridge.TestCompleteTransaction(AppEventHandler.Player06Id, true);
		Engine.Step();
		Assert.True(GameData.LoadCoinsx2() && GameController.instace.coinsx2);
		Assert.True(GameData.LoadNoAds() && GameController.instace.noAds);
		Assert.Equal("20000", Gui.totalCoins[0].text);
		Assert.Equal("80", Gui.totalBills[0].text);
		Assert.Equal(6, GameData.LoadImpulses());
		// The coin stack is consumed once granted, so the store no longer reports it purchased.
		Assert.False(Bridge.IsProductPurchased(AppEventHandler.StackOfCoinsId));
		Assert.Equal("TEXTOS/TEXTO_78", Gui.carPrices[2].text);
		Assert.Equal("TEXTOS/TEXTO_72", Gui.carPrices[5].text);
		// Car ids count from one and indexes from zero: Player06 unlocks and selects index 5, as
		// Player14 unlocks 13 in the sync test.
		Assert.Equal(5, GameData.LoadSelectPlayer());
		// Index 8 comes with no single purchase here, only with the car pack.
		Assert.False(ShopCharacter.instance.IsPlayerUnlocked(8));
		Bridge.TestCompleteTransaction(AppEventHandler.PackCarsId, true);
		Assert.True(ShopCharacter.instance.AllPlayersUnlocked());
		// A consume that the store refuses gives nothing and says so.
		Bridge.TestConsume(AppEventHandler.StackOfCoinsId, false, "BILLING_RESPONSE_RESULT_ITEM_NOT_OWNED");
		Engine.Step();
		Assert.Equal(20000, GameData.LoadCoin());
		Assert.Equal("TEXTOS/TEXTO_35", Gui.dialogTitle.text);
		Assert.True(Gui.IsPanelDialog());
		Play.NoErrors();
	}

	[Theory]
	[InlineData("BILLING_RESPONSE_RESULT_BILLING_UNAVAILABLE", "TEXTOS/TEXTO_37")]
	[InlineData("BILLING_RESPONSE_RESULT_ITEM_ALREADY_OWNED", "TEXTOS/TEXTO_40")]
	[InlineData("BILLING_RESPONSE_RESULT_DEVELOPER_ERROR", "TEXTOS/TEXTO_35")]
	[InlineData("BILLINGHELPERR_USER_CANCELLED", null)]
	public void BillingErrorsShowTheirDialogAndResetTheSaveMe(string error, string title)
	{
		Play.Start(prefs: Played);
		Play.Race();
		Crash();
		Engine.Run(2);
		Assert.True(Gui.saveMeCountDown.fillAmount < 0.5f);
		// The flag marks the nut purchase as started from the save-me panel; each error case
		// checks that it is cleared.
		GameData.SaveBuyingNutsFromSaveMe(true);
		Bridge.TestCompleteTransaction(AppEventHandler.BunchOfNutsId, false, error);
		Engine.Step();
		// A user cancel shows no dialog; the other errors each show their own title, and closing
		// it hides the dialog.
		Assert.Equal(title != null, Gui.IsPanelDialog());
		if (title != null)
		{
			Assert.Equal(title, Gui.dialogTitle.text);
			Play.Send("Dialog", "OnDialogDone");
			Assert.False(Gui.IsPanelDialog());
		}
		Assert.False(GameData.LoadBuyingNutsFromSaveMe());
		// Whatever the error, the save-me panel is back with its countdown refilled above 0.9 and
		// no bills granted.
		Assert.True(Gui.saveMeCountDown.fillAmount > 0.9f);
		Assert.True(Gui.IsPanelSaveMe());
		Assert.Equal(0, GameData.LoadBill());
		Play.NoErrors();
	}

	[Fact]
	public void StoreSyncConsumesRestoresAndRefunds()
	{
		Play.Start(prefs: () =>
		{
			// Billing available makes startup ask for product details, and nothing is granted
			// before the reply.
			Bridge.TestSetBillingAvailable(true);
			Bridge.TestMarkPurchased(AppEventHandler.PileOfCoinsId);
			Bridge.TestMarkPurchased(AppEventHandler.HeapOfNutsId);
			Bridge.TestMarkPurchased(AppEventHandler.DoubleCoinsId);
			Bridge.TestMarkPurchased(AppEventHandler.Player06Id);
			Bridge.TestMarkPurchased(AppEventHandler.Player14Id);
			GameData.SaveNoAds(true);
			// Car 12 is saved unlocked with no purchase or box flag, car 14 with its box flag;
			// after sync only 12 is locked again and the selection on it falls back to index 0.
			GameData.SaveUnlockCar(12, true);
			GameData.SaveUnlockCar(14, true);
			GameData.SaveUnlockCarBox(14, true);
			GameData.SaveSelectPlayer(12);
		});
		Assert.True(Called("RetrieveProducDetails()"));
		Assert.Equal(0, GameData.LoadCoin());
		// A successful retrieval consumes the purchased coin and nut packs into the totals read
		// below and restores double coins and the two bought cars.
		Bridge.TestRaiseProductsRetrieved(true);
		Engine.Step();
		Assert.Equal("15000", Gui.totalCoins[0].text);
		Assert.Equal("30", Gui.totalBills[0].text);
		Assert.False(Bridge.IsProductPurchased(AppEventHandler.PileOfCoinsId));
		Assert.True(GameData.LoadCoinsx2());
		// No-ads was saved but is not among the store's purchases, so sync clears it, saved and
		// live.
		Assert.False(GameData.LoadNoAds() || GameController.instace.noAds);
		Assert.True(ShopCharacter.instance.IsPlayerUnlocked(5));
		Assert.True(ShopCharacter.instance.IsPlayerUnlocked(13));
		Assert.True(ShopCharacter.instance.IsPlayerUnlocked(14));
		Assert.False(ShopCharacter.instance.IsPlayerUnlocked(12));
		Assert.Equal(0, GameData.LoadSelectPlayer());
		Assert.False(Gui.IsPanelDialog());
		Play.NoErrors();
	}

	[Fact]
	public void StoreThatFailsToLoadSaysSo()
	{
		Play.Start(prefs: () => Bridge.TestSetBillingAvailable(true));
		// A failed retrieval shows a dialog instead of syncing.
		Bridge.TestRaiseProductsRetrieved(false);
		Engine.Step();
		Assert.Equal("TEXTOS/TEXTO_42", Gui.dialogTitle.text);
		Assert.True(Gui.IsPanelDialog());
		Play.NoErrors();
	}

	[Fact]
	public void SigningInLoadsTheScoreAndUnlocksAchievements()
	{
		Play.Start(prefs: () =>
		{
			GameData.SaveHighScore(12000);
			// A leaderboard request pending from before sign-in is shown at sign-in and its flag
			// cleared.
			GameData.SaveShowingLeaderboard(true);
		});
		Assert.False(GameData.LoadPlayerConnected());
		Bridge.TestSignIn();
		Assert.True(GameData.LoadPlayerConnected());
		Assert.False(GameData.LoadShowingLeaderboard());
		Assert.True(Called("showLeaderboard(YOUR_LEADERBOARD_ID)"));
		Assert.True(Called("loadCurrentPlayerScore(YOUR_LEADERBOARD_ID)"));
		// With 12000 saved, two achievements unlock and the fast one does not.
		Assert.True(Called("UnlockAchievement(achievement_slow_horse)"));
		Assert.True(Called("UnlockAchievement(achievement_regular_horse)"));
		Assert.False(Called("UnlockAchievement(achievement_fast_horse)"));
		// A loaded score above the local one replaces it and updates the high score label without
		// a report; a lower one, 500, makes the local 20000 be reported instead.
		Bridge.TestScoreLoaded(20000);
		Assert.Equal(20000, GameData.LoadHighScore());
		Assert.Contains("20000", Gui.highscore3D.text);
		Assert.DoesNotContain(Bridge.calls, c => c.StartsWith("reportScore"));
		Bridge.TestScoreLoaded(500);
		Assert.True(Called("reportScore(20000, YOUR_LEADERBOARD_ID)"));
		Bridge.TestDisconnect();
		Assert.False(GameData.LoadPlayerConnected());
		Play.NoErrors();
	}

	[Fact]
	public void AdsShowAtLaunchAfterRacesAndOnTheMainMenu()
	{
		Play.Start(prefs: () =>
		{
			Played();
			Scene.Get<AppEventHandler>().TimeBetweenAds = 5;
		});
		Assert.Equal(1, Ads("YOUR_ADMOB_STATIC_AD_UNIT_ID"));
		Play.Race();
		Crash();
		// The rewarded video on the save-me panel continues the run.
		Play.Send("GUICallbacks", "OnClickGPSaveMeVideo");
		Assert.False(Gui.IsPanelSaveMe());
		Assert.True(GameController.instace.PlayerIsRunning());
		Play.RunUntil(() => !GameController.instace.GetPlayerController().flashing);
		// Race 1 continues the saved run; the static count rises to two from race 2, and the first
		// video comes only at race 4.
		for (int race = 1; race <= 4; race++)
		{
			if (race > 1)
				Play.Race();
			EndRace();
			Assert.Equal(race >= 2 ? 2 : 1, Ads("YOUR_ADMOB_STATIC_AD_UNIT_ID"));
			Assert.Equal(race >= 4 ? 1 : 0, Ads("YOUR_ADMOB_VIDEO_AD_UNIT_ID"));
		}
		Engine.Run(4);
		Assert.True(Gui.IsPanelIni());
		Assert.Equal(1, Ads("YOUR_ADMOB_VIDEO_AD_UNIT_ID"));
		// Four seconds on the main menu add no video; the test expects a second one once 5.1
		// seconds in all, past the TimeBetweenAds of 5, have run.
		Engine.Run(1.1f);
		Assert.Equal(2, Ads("YOUR_ADMOB_VIDEO_AD_UNIT_ID"));
		Play.NoErrors();
	}

	[Fact]
	public void NoAdsWithTheNoAdsPurchase()
	{
		Play.Start(prefs: () =>
		{
			Played();
			GameData.SaveNoAds(true);
			// Even with one second between ads, the no-ads flag keeps every ad unit silent through
			// two races and the menu.
			Scene.Get<AppEventHandler>().TimeBetweenAds = 1;
		});
		for (int race = 1; race <= 2; race++)
		{
			Play.Race();
			EndRace();
		}
		Engine.Run(2);
		Assert.True(Gui.IsPanelIni());
		Assert.DoesNotContain(Engine.log, l => l.StartsWith("Ads:"));
		Play.NoErrors();
	}

	[Fact]
	public void GoingToTheBackgroundSuspendsAndComingBackResumes()
	{
		DateTime now = DateTime.UtcNow;
		Play.Start(prefs: () =>
		{
			Played();
			GameData.SaveFreeBoxCount(1);
			GameData.SaveFreeBoxTime(now.AddHours(2));
			GameData.SaveFreeBoxResetTime(now.AddHours(10));
		});
		// On the main menu nothing is suspended; the free gift notice comes with the others.
		Play.Send("AppEventHandler", "OnApplicationPause", true);
		Assert.False(GameAttribute.gameAttribute.suspended);
		// Eight notifications in all; the free box one may start with either prefix.
		Assert.Equal(8, Bridge.calls.Count(c => c.StartsWith("ScheduleNotification")));
		Assert.Contains(Bridge.calls, c => c.StartsWith("ScheduleNotification(71") || c.StartsWith("ScheduleNotification(720"));
		Assert.True(Called("ScheduleNotification(172800, NOTIFICACIONES/NOTIFICACION_01, True, 1)"));
		Play.Send("AppEventHandler", "OnApplicationPause", false);
		Assert.True(Gui.IsPanelIni());
		Play.Race();
		// Clearing leaves only this pause's calls for the counts below.
		Bridge.calls.Clear();
		float distance = GameAttribute.gameAttribute.distance;
		Assert.True(SoundManager.Instance.IsPlaying("EnemyIntro"));
		Assert.Equal(0, GameData.LoadMissionProgress(0));
		Play.Send("AppEventHandler", "OnApplicationPause", true);
		Assert.True(Gui.IsPanelPause());
		Assert.True(GameAttribute.gameAttribute.suspended);
		Assert.True(SoundManager.Instance.IsPaused("EnemyIntro"));
		// Pausing mid-race saves the mission progress, pauses the sound and stops the distance,
		// which holds to one decimal over a simulated second.
		Assert.True(GameData.LoadMissionProgress(0) > 0);
		Assert.Equal(8, Bridge.calls.Count(c => c.StartsWith("ScheduleNotification")));
		Engine.Run(1);
		Assert.Equal(distance, GameAttribute.gameAttribute.distance, 1);
		Play.Send("AppEventHandler", "OnApplicationPause", false);
		// Resuming cancels the scheduled notifications and restarts the sound; four seconds later
		// the pause panel is gone and the distance has grown by more than one.
		Assert.True(Called("CancelAllLocalNotifications()"));
		Assert.False(GameAttribute.gameAttribute.suspended);
		Assert.True(SoundManager.Instance.IsPlaying("EnemyIntro"));
		Engine.Run(4);
		Assert.False(Gui.IsPanelPause());
		Assert.True(GameAttribute.gameAttribute.distance > distance + 1);
		Play.NoErrors();
	}

	[Fact]
	public void EscapeAsksToQuitAndYesQuits()
	{
		Play.Start(prefs: Played);
		Play.Race();
		Engine.PressKey(KeyCode.Escape);
		Engine.Step();
		Assert.True(Gui.IsPanelPause());
		// Escape in a race opens the pause panel with the quit dialog over it; cancelling keeps
		// the app running.
		Assert.True(Gui.IsPanelDialog());
		Assert.Equal("TEXTOS/TEXTO_48", Gui.dialogTitle.text);
		Play.Send("Dialog", "OnDialogCancel");
		Assert.False(Gui.IsPanelDialog());
		Assert.False(Engine.quitRequested);
		Engine.PressKey(KeyCode.Escape);
		Engine.Step();
		Assert.True(Gui.IsPanelPause());
		Play.Send("Dialog", "OnDialogDone");
		Assert.True(Engine.quitRequested);
		// Quitting schedules seven notifications, where the background test with a free box saved
		// counted eight.
		Assert.Equal(7, Bridge.calls.Count(c => c.StartsWith("ScheduleNotification")));
		Play.NoErrors();
	}

	[Fact]
	public void FirstRunOfANewVersionIsDetectedAndRecorded()
	{
		Play.Start(prefs: () => GameData.SaveBundleVersion(""));
		// With an empty version saved, the start is not treated as a new version's first run;
		// after 3.1 seconds the version is recorded and the news panel stays hidden.
		Assert.False(AppEventHandler.FirstTimeNewVersion());
		Engine.Run(3.1f);
		Assert.Equal("2.3.0", GameData.LoadBundleVersion());
		Assert.False(AppEventHandler.FirstTimeNewVersion());
		Assert.False(Gui.panelNews.activeInHierarchy);
		Play.NoErrors();
	}
}
