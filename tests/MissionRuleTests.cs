using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The mission rules: a finished group raises the multiplier, a daily reward is given once, the day
// changes, a finished collect mission gives its reward once and the next one begins.
public class MissionRuleTests : Clocks
{
	// The last group ends by distance in the race: every group is done, the multiplier is X3.
	[Fact]
	public void FinishedGroupRaisesTheMultiplier()
	{
		Play.Start(prefs: () =>
		{
			Play.NoTutorial();
			GameData.SaveMissionGroup(1);
			GameData.SaveMissionProgress(3, 4990);
			GameData.SaveMissionDone(4, true);
			GameData.SaveMissionDone(5, true);
		});
		var gui = GUIController.instance;
		Play.Race();
		Play.RunUntil(() => GameData.LoadMissionDone(3));
		Assert.Equal("X2", gui.x2score.text);
		Play.Send("GUIController", "Home");
		Play.Send("GUIController", "OpenPanelMission");
		Assert.Equal(new[] { "Mission_Run_5000", "Mission_Run_3000", "Mission_SaveMe_3" }, gui.buyMissionLabelsMM.Take(3).Select(l => l.text));
		Assert.All(gui.completeMissionsMM, s => Assert.True(s.gameObject.activeSelf));
		Assert.Equal(1f, gui.progressBarMissionsMM.value);
		Assert.Equal("X3", gui.rewardMissionsMM.text);
		Play.Race();
		Assert.Equal("X3", gui.x2score.text);
		Play.NoErrors();
	}

	[Fact]
	public void DailyRewardIsGivenOnce()
	{
		Play.Start(prefs: () =>
		{
			Play.NoTutorial();
			GameData.SaveDailyMissionDay(Day(Now));
			for (int i = 0; i < 4; i++)
				GameData.SaveDailyMissionSymbolDone(i, true);
			GameData.SaveDailyMissionReward(1);
		});
		var gui = GUIController.instance;
		Play.Race();
		Play.Send("GUIController", "Home");
		Assert.True(gui.IsPanelReward());
		Assert.Equal("200 TEXTOS/TEXTO_59", gui.textBoxItem.text);
		Assert.Equal(200, GameData.LoadCoin());
		Play.Send("GUIController", "OnPlayerTapsBoxRewardPanel");
		Play.Race();
		Play.Send("GUIController", "Home");
		Assert.False(gui.IsPanelReward());
		Assert.Equal(200, GameData.LoadCoin());
		Play.Send("GUIController", "OpenPanelMission");
		Play.Send("GUIController", "OpenPanelMissionDaily");
		Assert.Equal("0", gui.symbolDMLabel1.text);
		Assert.True(gui.doneDM[1].gameObject.activeSelf);
		Assert.Equal("300", gui.amountDMpause.text);
		Play.NoErrors();
	}

	// A new day draws new symbols; the reward day moves on only when yesterday's reward was taken.
	[Theory]
	[InlineData(true, 3)]
	[InlineData(false, 0)]
	public void DayChanges(bool rewardTaken, int rewardDay)
	{
		Play.Start(prefs: () =>
		{
			GameData.SaveDailyMissionDay(Day(Now));
			for (int i = 0; i < 4; i++)
			{
				GameData.SaveDailyMissionSymbol(i, "" + (i + 1));
				GameData.SaveDailyMissionSymbolDone(i, true);
			}
			GameData.SaveDailyMissionReward(2);
			GameData.SaveDailyMissionRewardDone(rewardTaken);
		});
		var gui = GUIController.instance;
		DailyMission.now = () => Now.Date.AddDays(1).AddHours(10);
		Play.Send("GUIController", "OpenPanelMission");
		Play.Send("GUIController", "OpenPanelMissionDaily");
		Assert.DoesNotContain(gui.symbolDMLabel1.text, "1234");
		Assert.False(gui.symbolDMComplete1.enabled);
		Assert.Equal("TEXTOS/TEXTO_85", gui.dayDM[rewardDay].text);
		Assert.Equal("14:00:00", gui.timeDM.text);
		Play.NoErrors();
	}

	// The collect mission is finished in the race (no user action reaches AddCollected yet); its reward comes at the race's end,
	// not at the next; the next day the next mission begins (after the last one, a new series).
	[Theory]
	[InlineData(0, "500 TEXTOS/TEXTO_59", 1)]
	[InlineData(3, "2 TEXTOS/TEXTO_57", 0)]
	public void FinishedCollectMissionGivesItsRewardOnceAndTheNextBegins(int mission, string reward, int next)
	{
		Play.Start(prefs: () =>
		{
			Play.NoTutorial();
			GameData.SaveHighScore(100000);
			GameData.SaveCollectMissionStart(Day(Now) - mission);
			GameData.SaveCollectMissionCurrent(mission);
		});
		var gui = GUIController.instance;
		for (int race = 0; race < 2; race++)
		{
			Play.Race();
			CollectMission.instance.AddCollected(40);
			Play.Send("Player1", "OnTriggerEnter");
			Engine.Run(3.5f);
			Assert.Equal(race == 0, gui.IsPanelReward());
			if (race == 0)
			{
				Assert.Equal(reward, gui.textRewardClItem.text);
				Play.Send("GUIController", "OnPlayerTapsBoxRewardPanel");
			}
		}
		Assert.Equal(mission == 0 ? 500 : 0, GameData.LoadCoin());
		Assert.Equal(mission == 3 ? 2 : 0, GameData.LoadShields());
		DailyMission.now = () => Now.AddDays(1);
		Play.Send("GUIController", "Home");
		Play.Send("GUIController", "OpenPanelMission");
		Play.Send("GUIController", "OpenPanelMissionCollect");
		Assert.Equal("0/" + CollectMission.instance.missions[next].amount, gui.amountCL[next].text);
		Assert.Equal(next == 1, gui.completeCL[0].gameObject.activeSelf);
		Play.NoErrors();
	}
}
