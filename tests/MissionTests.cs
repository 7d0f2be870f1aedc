/*
 * Drives the mission group, daily and collect panels, the info panels after a race and the in-race
 * hubs, and checks what their labels, marks, bars and anchors show. Each test saves its starting
 * state through GameData in the prefs callback it hands to Play.Start, then sends the
 * GUIController messages a player's taps would send and runs simulated time with Engine. The
 * Clocks base fixes DailyMission's clock, so day numbers and time-left labels come out the same on
 * every run.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Jobs 8, 9, 10, 26 and 27: the mission panels, the info panels and the hubs.
public class MissionTests : Clocks
{
	/// <summary>
	/// Takes the first three labels in array order, the three slots of one mission group; a shorter
	/// array gives a shorter result, which then fails the comparing assert.
	/// </summary>
	static string[] Texts(UILabel[] labels)
	{
		return labels.Take(3).Select(l => l.text).ToArray();
	}

	/// <summary>
	/// activeSelf is each widget's own flag and ignores its parents, so a slot counts as shown even
	/// while its panel is hidden.
	/// </summary>
	static bool[] Shown(Component[] widgets)
	{
		return widgets.Take(3).Select(w => w.gameObject.activeSelf).ToArray();
	}

	[Fact]
	public void MissionPanelShowsTheGroupWithItsDoneMarksProgressAndReward()
	{
		Play.Start(prefs: () =>
		{
			// Group 1 holds missions 3, 4 and 5 in slot order; with 3 and 5 done only the middle
			// slot is open, and the 500 coins are below its price.
			GameData.SaveMissionGroup(1);
			GameData.SaveMissionDone(3, true);
			GameData.SaveMissionDone(5, true);
			GameData.SaveCoin(500);
		});
		var gui = GUIController.instance;
		Play.Send("GUIController", "OpenPanelMission");
		Play.Send("GUIController", "OpenPanelMissionDaily");
		Play.Send("GUIController", "OpenPanelMissionGP");
		Assert.True(gui.IsPanelMissionGP());
		Assert.False(gui.IsPanelMissionDaily());
		Assert.Equal(new[] { "Mission_Run_5000", "Mission_Run_3000", "Mission_SaveMe_3" }, Texts(gui.buyMissionLabelsMM));
		Assert.Equal(new[] { true, false, true }, Shown(gui.completeMissionsMM));
		Assert.Equal(new[] { false, true, false }, Shown(gui.buyMissionButtons));
		Assert.Equal("1000", gui.buyMissionPrices[1].text);
		// Two of three done gives 2/3, compared to three decimal places since the bar holds a
		// float.
		Assert.Equal(2 / 3f, gui.progressBarMissionsMM.value, 3);
		Assert.Equal("X3", gui.rewardMissionsMM.text);
		// Buying the mission left: refused with 500 coins; with 1200, paid, and the last group is done.
		Play.Send("ShopCharacter", "BuyMission", 1);
		// The 1000 price exceeds the 500 saved coins, so the purchase is refused and mission 4
		// stays undone.
		Assert.False(GameData.LoadMissionDone(4));
		GameData.SaveCoin(1200);
		Play.Send("ShopCharacter", "BuyMission", 1);
		Engine.Run(1);
		// 1200 coins minus the 1000 price leaves 200, read after one simulated second.
		Assert.Equal("200", gui.totalCoins[0].text);
		Assert.All(gui.completeMissionsMM, s => Assert.True(s.gameObject.activeSelf));
		Assert.All(gui.buyMissionPrices, p => Assert.False(p.gameObject.activeInHierarchy));
		Assert.Equal("X3", gui.rewardMissionsMM.text);
		Assert.True(Missions.instance.AllMissionsDone());
		Play.NoErrors();
	}

	[Fact]
	public void DailyPanelShowsTheSymbolsTheDaysAndTheTimeLeft()
	{
		Play.Start(prefs: () =>
		{
			// Saving today's day number keeps these symbols instead of a fresh draw; each slot
			// gets one letter of KEYS, so the four labels join back to it.
			GameData.SaveDailyMissionDay(Day(Now));
			for (int i = 0; i < 4; i++)
				GameData.SaveDailyMissionSymbol(i, "KEYS".Substring(i, 1));
			GameData.SaveDailyMissionSymbolDone(1, true);
			GameData.SaveDailyMissionSymbolDone(3, true);
			// With reward day 2, days 0 and 1 show their done marks and day 2 its current mark.
			GameData.SaveDailyMissionReward(2);
		});
		var gui = GUIController.instance;
		Play.Send("GUIController", "OpenPanelMission");
		Play.Send("GUIController", "OpenPanelMissionDaily");
		Assert.Equal("KEYS", gui.symbolDMLabel1.text + gui.symbolDMLabel2.text + gui.symbolDMLabel3.text + gui.symbolDMLabel4.text);
		Assert.Equal(new[] { false, true, false, true }, new[] { gui.symbolDMComplete1, gui.symbolDMComplete2, gui.symbolDMComplete3, gui.symbolDMComplete4 }.Select(s => s.enabled));
		Assert.Equal("TEXTOS/TEXTO_86 1:", gui.dayDM[0].text);
		Assert.Equal("TEXTOS/TEXTO_85", gui.dayDM[2].text);
		Assert.Equal("TEXTOS/TEXTO_86 7+", gui.dayDM[6].text);
		Assert.Equal("200", gui.rewardDM[1].text);
		Assert.Equal("TEXTOS/TEXTO_95", gui.rewardDM[6].text);
		Assert.Equal(new[] { true, true, false }, Shown(gui.doneDM));
		Assert.Equal(new[] { false, false, true }, Shown(gui.currentDM));
		// Clocks.Now lies five and a half hours before midnight, which the daily timer shows as
		// 05:30:00.
		Assert.Equal("05:30:00", gui.timeDM.text);
		Play.NoErrors();
	}

	[Fact]
	public void CollectPanelShowsEachMissionsStateRewardAndTimeLeft()
	{
		Play.Start(prefs: () =>
		{
			// Started one day ago with mission 1 current: 7 of its 20 are collected, and mission 0
			// is marked succeeded, so only its marks show.
			GameData.SaveCollectMissionStart(Day(Now) - 1);
			GameData.SaveCollectMissionCurrent(1);
			GameData.SaveCollectMissionAmount(7);
			GameData.SaveCollectMissionSucceed(0, true);
		});
		var gui = GUIController.instance;
		Play.Send("GUIController", "OpenPanelMission");
		Play.Send("GUIController", "OpenPanelMissionCollect");
		Engine.Run(0.6f);
		Assert.True(gui.IsPanelMissionCollect());
		Assert.Equal(new[] { "0/10", "7/20", "0/30", "0/40" }, gui.amountCL.Select(l => l.text));
		Assert.Equal(new[] { "", "X5", "X2", "X2" }, gui.amountRewardCL.Select(l => l.text));
		Assert.Equal(new[] { true, false, false }, Shown(gui.doneCL));
		Assert.Equal(new[] { true, false, false }, Shown(gui.completeCL));
		Assert.All(gui.amountRewardCL, l => Assert.True(l.enabled));
		Assert.Equal("05:30:00", gui.timeCL.text);
		Play.NoErrors();
	}

	// The save-me mission ends group 0 during the race; after the record, the info panel shows the
	// finished group, then changes to group 1, then closes for the score.
	[Fact]
	public void InfoPanelsShowTheRecordThenTheFinishedGroupChangingToTheNext()
	{
		Play.Start(prefs: () =>
		{
			Play.NoTutorial();
			// Missions 0 and 2 of group 0 are done, so the save-me mission, shown second, is the
			// one left.
			GameData.SaveMissionDone(0, true);
			GameData.SaveMissionDone(2, true);
		});
		var gui = GUIController.instance;
		Play.Race();
		Play.Send("Player1", "OnTriggerEnter");
		// Using the save-me video after the crash completes that mission mid-race, so the info
		// labels already show all three done and X2.
		Play.Send("GUICallbacks", "OnClickGPSaveMeVideo");
		Assert.Equal(new[] { "Mission_Run_1000", "Mission_SaveMe_1", "Mission_Police_5" }, Texts(gui.infoMissionLabels));
		Assert.Equal(new[] { true, true, true }, Shown(gui.completeInfoMissions));
		Assert.Equal("X2", gui.rewardInfoMissions.text);
		Engine.Run(3);
		Play.Send("Player1", "OnTriggerEnter");
		// The second crash, left to run out, ends the race, and the record panel comes first.
		Engine.Run(3.5f);
		Assert.True(gui.IsPanelInfoRecord());
		Assert.Equal("" + GameData.LoadHighScore(), gui.recordLb.text);
		// A mouse press closes the record panel on the next step, and the step after opens the
		// mission info panel with the finished group's full bar.
		Engine.PressMouse(0);
		Engine.Step();
		Assert.False(gui.IsPanelInfoRecord());
		Engine.Step();
		Assert.True(gui.IsPanelInfoMission());
		Assert.Equal(1f, gui.progressBarInfoMissions.value);
		// After 2.5 seconds the panel changes to group 1 with nothing done and the bar at zero;
		// 2.5 more close it for the score panel.
		Engine.Run(2.5f);
		Assert.Equal(new[] { "Mission_Run_5000", "Mission_Run_3000", "Mission_SaveMe_3" }, Texts(gui.infoMissionLabels));
		Assert.Equal(new[] { false, false, false }, Shown(gui.completeInfoMissions));
		Assert.Equal("X3", gui.rewardInfoMissions.text);
		Assert.Equal(0f, gui.progressBarInfoMissions.value);
		Engine.Run(2.5f);
		Assert.False(gui.IsPanelInfoMission());
		Assert.True(gui.IsPanelScore());
		Play.NoErrors();
	}

	// Symbols found in the race (no user action reaches CollectSymbol yet) show the daily hub; the
	// fourth ends the daily mission and the reward hub takes its place. Each slides in, then out.
	[Fact]
	public void HubsSlideInAndOut()
	{
		Play.Start(prefs: Play.NoTutorial);
		var gui = GUIController.instance;
		Play.Race();
		// Collecting only index 2 sets only the third done mark; the hub starts above 200 and
		// slides to -50 within one second.
		DailyMission.instance.CollectSymbol(2);
		Assert.True(gui.dailyMissionHub.gameObject.activeInHierarchy);
		Assert.Equal(DailyMission.instance.GetSymbol3(), gui.dailyMissionHubText3.text);
		Assert.Equal(new[] { false, false, true, false }, new[] { gui.dailyMissionHubDone1, gui.dailyMissionHubDone2, gui.dailyMissionHubDone3, gui.dailyMissionHubDone4 }.Select(s => s.enabled));
		Assert.True(gui.dailyMissionHub.topAnchor.absolute > 200);
		Engine.Run(1);
		Assert.Equal(-50, gui.dailyMissionHub.topAnchor.absolute);
		// Collecting all four, index 2 a second time, ends the daily mission: the daily hub hides
		// and the reward hub shows its daily part, not the mission one.
		for (int i = 0; i < 4; i++)
			DailyMission.instance.CollectSymbol(i);
		Assert.False(gui.dailyMissionHub.gameObject.activeInHierarchy);
		Assert.True(gui.missionRewardHub.gameObject.activeInHierarchy);
		Assert.True(gui.missionRewardDM.gameObject.activeInHierarchy);
		Assert.False(gui.missionRewardM.gameObject.activeInHierarchy);
		Engine.Run(1);
		Assert.Equal(-50, gui.missionRewardHub.topAnchor.absolute);
		// 3.2 seconds later the reward hub has started moving back up, and half a second after
		// that it is hidden.
		Engine.Run(3.2f);
		Assert.True(gui.missionRewardHub.topAnchor.absolute > -50);
		Engine.Run(0.5f);
		Assert.False(gui.missionRewardHub.gameObject.activeInHierarchy);
		Play.NoErrors();
	}
}
