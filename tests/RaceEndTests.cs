/*
 * Drives the end of a race through xUnit facts: pausing and resuming, the save-me offer after a
 * crash, the record, reward and score panels, and the reward box. Each fact seeds saved data in a
 * prefs callback given to Play.Start and reaches the race from the main menu. It then sends
 * messages to named scene objects the way UI taps would, advances time with Engine.Run or
 * Engine.Step, and asserts on the GUIController and GameAttribute singletons. Every fact ends with
 * Play.NoErrors.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The race's pause, save-me and end: jobs 22 to 25.
public class RaceEndTests
{
	/// <summary>
	/// Both getters read the singleton on each access, so they follow whichever instance the
	/// current scene holds instead of keeping an old one.
	/// </summary>
	static GUIController Gui { get { return GUIController.instance; } }
	static GameAttribute Run { get { return GameAttribute.gameAttribute; } }

	// The main menu, then Play with the tutorial done, until the run has started.
	static void StartRace(Action prefs = null)
	{
		// The caller's prefs run after NoTutorial, so they add to the skipped-tutorial state and
		// can overwrite what it saved.
		Play.Start(prefs: () =>
		{
			Play.NoTutorial();
			prefs?.Invoke();
		});
		Play.Race();
	}

	[Fact]
	public void PauseShowsMissionsAndResumeCountsDown()
	{
		Play.Start();
		// On the main menu, before a race, the pause tap must leave the pause panel closed.
		Play.Send("GUICallbacks", "OnClickGPPause");
		Assert.False(Gui.IsPanelPause());
		StartRace();
		Play.Send("GUICallbacks", "OnClickGPPause");
		Assert.True(Gui.IsPanelPause());
		Assert.True(Run.pause);
		Assert.Equal("Mission_Run_1000", Gui.missionLabelsGP[0].text);
		float distance = Run.distance;
		// Resume with "3" starts a countdown. The next steps pin its end between 3.7 and 3.9
		// seconds: still paused with the distance unchanged at 3.7, running at 3.9.
		Play.Send("GUIController", "Resume", "3");
		Assert.True(Gui.IsPanelPlay());
		Assert.True(Gui.countDownAnim.activeSelf);
		Engine.Run(3.7f);
		Assert.True(Run.pause);
		Assert.Equal(distance, Run.distance);
		Engine.Run(0.2f);
		Assert.False(Run.pause);
		Engine.Run(1);
		Assert.True(Run.distance > distance);
		Play.Send("GUICallbacks", "OnClickGPPause");
		Play.Send("GUIController", "Resume", "3");
		Engine.Run(1);
		// Pausing one second into the countdown hides its animation and cancels the pending
		// resume: after 4 more seconds the game is still paused.
		Play.Send("GUICallbacks", "OnClickGPPause");
		Assert.False(Gui.countDownAnim.activeSelf);
		Engine.Run(4);
		Assert.True(Gui.IsPanelPause());
		Assert.True(Run.pause);
		Play.NoErrors();
	}

	[Fact]
	public void CrashOpensSaveMeAndSaveMeContinuesTheRun()
	{
		// A high score of 50 and one saved bill make the first crash happen below the record and
		// the second above it.
		StartRace(() => { GameData.SaveHighScore(50); GameData.SaveBill(1); });
		Play.Send("Player1", "OnTriggerEnter");
		Assert.True(Gui.IsPanelSaveMe());
		// The first offer shows this text key as its cost and hides the high-score marker, because
		// the distance is still under 50.
		Assert.Equal("TEXTOS/TEXTO_102", Gui.saveMeCostBills.text);
		Assert.Equal("1", Gui.saveMeTotalBills.text);
		Assert.False(Gui.saveMeHighscore.gameObject.activeSelf);
		Engine.Run(1);
		// After one second the countdown fill sits between 0.5 and 0.8.
		Assert.InRange(Gui.saveMeCountDown.fillAmount, 0.5f, 0.8f);
		Play.Send("GUICallbacks", "OnClickGPSaveMe");
		Assert.True(Gui.IsPanelPlay());
		Assert.True(Run.life > 0);
		// The first save-me spends no saved bill.
		Assert.Equal(1, GameData.LoadBill());
		// The picked-up bill makes the total shown 2 (1 saved plus 1 from the run). The second
		// crash, past 50, costs 1 and shows both the video option and the high-score marker.
		Play.Send("Player1", "PickUp", "bill");
		Play.RunUntil(() => Run.distance > 50);
		Play.Send("Player1", "OnTriggerEnter");
		Assert.Equal("1", Gui.saveMeCostBills.text);
		Assert.Equal("2", Gui.saveMeTotalBills.text);
		Assert.True(Gui.saveMeVideo.gameObject.activeSelf);
		Assert.True(Gui.saveMeHighscore.gameObject.activeSelf);
		Play.Send("GUICallbacks", "OnClickGPSaveMe");
		Assert.True(Gui.IsPanelPlay());
		// Paying takes the saved bill first: saved bills drop to 0 while the run keeps its
		// picked-up bill.
		Assert.Equal(0, GameData.LoadBill());
		Assert.Equal(1, Run.bill);
		Engine.Run(3);
		Play.Send("Player1", "OnTriggerEnter");
		// The third offer costs 2 with only 1 bill in hand, so the tap is refused and the panel
		// stays. Its countdown then ends the run within 3 seconds and saves the truncated distance
		// as the high score.
		Assert.Equal("2", Gui.saveMeCostBills.text);
		Assert.False(Gui.saveMeVideo.gameObject.activeSelf);
		Play.Send("GUICallbacks", "OnClickGPSaveMe");
		Assert.True(Gui.IsPanelSaveMe());
		Engine.Run(3);
		Assert.False(Gui.IsPanelSaveMe());
		Assert.False(Run.isPlaying);
		Assert.Equal((int)Run.distance, GameData.LoadHighScore());
		Play.NoErrors();
	}

	// Crashes and lets the save-me countdown run out.
	static void EndRun()
	{
		Play.Send("Player1", "OnTriggerEnter");
		// 3.1 seconds outlasts the save-me countdown, which ends within 3 seconds in the fact
		// above.
		Engine.Run(3.1f);
	}

	[Fact]
	public void EndOfRaceShowsRecordRewardsThenScore()
	{
		StartRace(() => { GameData.SaveCoin(1000); GameData.SaveCoinsx2(true); });
		Engine.Run(2);
		// What the run picked up: coins (doubled by the purchase), bills, a magic box, the day's symbols, the collect items.
		foreach (var item in new[] { "coin", "coin", "coin", "bill", "bill", "box" })
			Play.Send("Player1", "PickUp", item);
		// Three coin pickups show 6 because the saved coins-x2 purchase doubles them.
		Assert.Equal("6", Gui.coins.text);
		for (int i = 0; i < 4; i++)
			Play.Send("DailyMission", "CollectSymbol", i);
		Play.Send("CollectMission", "AddCollected", 10);
		// Emptying the call log makes the later loadStore check count only calls made from the end
		// screens.
		AlleTro.Bridge.calls.Clear();
		EndRun();
		Assert.True(Gui.IsPanelInfoRecord());
		Assert.Equal(((int)Run.distance).ToString(), Gui.recordLb.text);
		Engine.PressMouse(0); // a tap closes the record panel
		// One frame lets the game handle the tap.
		Engine.Step();
		Assert.False(Gui.IsPanelInfoRecord());
		Assert.True(Gui.IsPanelReward());
		Assert.True(Gui.box.activeSelf);
		// The first tap opens the box; after 2 seconds the second tap shows its item. The next tap
		// moves on to the collect reward, reading 10/10 from the 10 collected items, and the last
		// one leads to the score panel.
		Play.Send("GUIController", "OnPlayerTapsBoxRewardPanel");
		Engine.Run(2);
		Play.Send("GUIController", "OnPlayerTapsBoxRewardPanel");
		Engine.Step();
		Assert.True(Gui.IsPanelReward());
		Assert.Equal("100 TEXTOS/TEXTO_59", Gui.textBoxItem.text);
		Play.Send("GUIController", "OnPlayerTapsBoxRewardPanel");
		Engine.Step();
		Assert.True(Gui.IsPanelReward());
		Assert.Equal("10/10", Gui.textRewardClNum.text);
		Play.Send("GUIController", "OnPlayerTapsBoxRewardPanel");
		Engine.Run(2);
		Assert.True(Gui.IsPanelScore());
		Assert.Equal(((int)Run.distance).ToString(), Gui.finalScore.text);
		Assert.Equal("6", Gui.finalCoins.text);
		Assert.Equal("2", Gui.finalBills.text);
		Assert.Equal(Gui.newHighScoreColor, (Color32)Gui.highScore.color);
		Assert.True(Gui.banners[0].activeSelf);
		Assert.Equal("BUY", Gui.bannerPrice[0].text);
		// With no store loaded, banner 0 shows BUY and the end screen asks for the store again.
		Assert.Contains("loadStore()", AlleTro.Bridge.calls);
		Play.Send("GUIController", "Home");
		Assert.True(Gui.IsPanelIni());
		AlleTro.Bridge.addProduct(AppEventHandler.PackIniId); // added once per process (a static flag)
		// These calls act as the store: billing connects, products arrive and the starter pack
		// gets a price. The second score screen then shows banner 1 instead of banner 0, while
		// banner 0's price label holds the store price.
		AlleTro.Bridge.TestRaiseBillingConnected(true);
		AlleTro.Bridge.TestRaiseProductsRetrieved(true);
		AlleTro.Bridge.TestSetPrice(AppEventHandler.PackIniId, "1,99 EUR");
		Play.Race();
		EndRun(); // shorter: no record
		Assert.True(Gui.IsPanelScore());
		Assert.NotEqual(Gui.newHighScoreColor, (Color32)Gui.highScore.color);
		Assert.False(Gui.banners[0].activeSelf);
		Assert.True(Gui.banners[1].activeSelf);
		Assert.Equal("1,99 EUR", Gui.bannerPrice[0].text);
		Play.NoErrors();
	}

	[Fact]
	public void RewardBoxGivesItsItemOnceAndClosesByItself()
	{
		Play.Start();
		// Each case pairs a box item kind and its fixed amount with the label expected, the object
		// the box should show and a count of what the player owns. For cars and skins that count
		// is the number unlocked.
		var cases = new (ShopCharacter.BoxItem item, int amount, string text, Func<GameObject> shown, Func<int> owned)[]
		{
			(ShopCharacter.BoxItem.Coin, 300, "300 TEXTOS/TEXTO_59", () => Gui.boxCoin, GameData.LoadCoin),
			(ShopCharacter.BoxItem.Bill, 1, "1 TEXTOS/TEXTO_60", () => Gui.boxBill, GameData.LoadBill),
			(ShopCharacter.BoxItem.Impulse, 2, "2 TEXTOS/TEXTO_55", () => Gui.boxImpulse, GameData.LoadImpulses),
			(ShopCharacter.BoxItem.Car, 1, "TEXTOS/TEXTO_116", () => Gui.boxCar.Single(c => c.activeSelf), () => Enumerable.Range(0, Scene.Cars).Count(GameData.LoadUnlockCar)),
			(ShopCharacter.BoxItem.Skin, 1, "TEXTOS/TEXTO_117", () => Gui.boxSkin.Single(c => c.activeSelf), () => Enumerable.Range(0, Scene.Skins).Count(GameData.LoadUnlockSkin)),
			(ShopCharacter.BoxItem.Superpack_Coins, 3000, "TEXTOS/TEXTO_118 3000 TEXTOS/TEXTO_59", () => Gui.boxPackCoin, GameData.LoadCoin),
		};
		foreach (var c in cases)
		{
			// A single entry with weight 1 and equal min and max makes the draw certain, so each
			// case yields exactly its item and amount.
			ShopCharacter.instance.boxItems = new[] { new ShopCharacter.BoxItemData { item = c.item, weight = 1, amountMin = c.amount, amountMax = c.amount } };
			int before = c.owned();
			Play.Send("GUIController", "OpenPanelReward", "Box");
			Assert.True(Gui.box.activeSelf);
			Play.Send("GUIController", "OnPlayerTapsBoxRewardPanel");
			Play.Send("GUIController", "OnPlayerTapsBoxRewardPanel"); // too early: neither closes nor gives more
			// After 1.6 seconds the box has opened and the item has been given once.
			Engine.Run(1.6f);
			Assert.True(c.shown().activeSelf);
			Assert.Equal(c.text, Gui.textBoxItem.text);
			Assert.Equal(before + c.amount, c.owned());
			// The super pack is left open, so the last waits check that the panel closes by
			// itself, after 9.9 seconds and before 10.5.
			if (c.item != ShopCharacter.BoxItem.Superpack_Coins)
				Play.Send("GUIController", "OnPlayerTapsBoxRewardPanel");
		}
		Engine.Run(9.9f);
		Assert.True(Gui.IsPanelReward());
		Engine.Run(0.6f);
		Assert.False(Gui.IsPanelReward());
		Play.NoErrors();
	}
}
