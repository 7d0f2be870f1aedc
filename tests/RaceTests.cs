/*
 * Covers the race itself: the intro and speed-up, achievements, the tutorial's order, when police
 * cars start, the power-up item bars and the consumables panel. Each fact starts from the main
 * menu through Play helpers, sometimes sets GameController tuning fields before pressing Play, and
 * steps the engine frame by frame or in timed runs. It asserts on the GUIController,
 * GameController and GameAttribute singletons and on the call log of AlleTro.Bridge.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The race: play, tutorial, police cars, power-up bars, consumables.
public class RaceTests
{
	// Plays from the main menu and lets the intro end.
	static void Race(Action prefs = null)
	{
		// Any non-null prefs replaces NoTutorial instead of adding to it, so Race(() => { }) keeps
		// the tutorial on.
		Play.Start(prefs: prefs ?? Play.NoTutorial);
		Play.Race();
	}

	[Fact]
	public void PlayRunsTheIntroThenScoresSpeedsUpAndUnlocksAchievementsWhenSignedIn()
	{
		Play.Start(prefs: Play.NoTutorial);
		var gui = GUIController.instance;
		var game = GameController.instace;
		var run = GameAttribute.gameAttribute;
		(game.speedAddEveryDistance, game.speedMax) = (5, 11);
		var player = GameObject.Find("Player1").transform;
		var enemy = ShopCharacter.instance.enemyFollow;
		Play.Send("GUIController", "Play");
		// A second tap during the intro starts it again, with one intro running.
		Engine.Run(0.5f);
		Play.Send("GUIController", "Play");
		var gaps = new List<float>();
		// Gaps are recorded only while the enemy is active, and the loop stops once the run is
		// playing.
		Play.RunUntil(() =>
		{
			if (enemy.activeSelf)
				gaps.Add(player.position.z - enemy.transform.position.z);
			return run.isPlaying;
		}, 5);
		// The intro: only the selected car, the chasing enemy brought close one step a frame, no HUD until it ends.
		Assert.Equal(new[] { "Player1" }, ShopCharacter.instance.players.Select(p => p.player).Where(p => p.activeSelf).Select(p => p.name));
		// The enemy comes in 20 behind the car, to one decimal place.
		Assert.Equal(20, gaps.First(), 1);
		// Each frame the gap shrinks by less than one frame's travel at the starter speed, plus a
		// small margin, so the enemy closes in step by step and never jumps.
		Assert.All(gaps.Zip(gaps.Skip(1), (a, b) => a - b), step => Assert.True(step < 0.017f * run.starterSpeed + 0.01f));
		Assert.InRange(gaps.Last(), 4, 9);
		Assert.True(gui.panelPlay.activeInHierarchy);
		Assert.True(gui.pauseBtt.isEnabled);
		Assert.True(gui.showConsumibles.activeInHierarchy);
		var speeds = new List<float>();
		for (int i = 0; i < 120; i++)
		{
			Engine.Step();
			speeds.Add(run.speed);
		}
		Assert.Equal(new[] { 10f, 10.5f, 11f }, speeds.Distinct());
		// Once the intro is over, the enemy sits 4 behind the car, to three decimal places.
		Assert.Equal(player.position.z - 4, game.GetEnemyFollowController().transform.position.z, 3);
		Assert.InRange(run.distance, 18, 24);
		Assert.Equal(((int)run.distance).ToString(), gui.score.text);
		// 2500 passed before signing in is not unlocked; 10000 passed after is.
		run.distance = 2499;
		Engine.Run(0.2f);
		AlleTro.Bridge.TestSignIn();
		run.distance = 9999;
		Engine.Run(0.2f);
		Assert.Equal(new[] { "UnlockAchievement(achievement_regular_horse)" }, AlleTro.Bridge.calls.Where(c => c.StartsWith("Unlock")));
		Assert.Equal(2, GameData.LoadPlayerAchievements());
		Play.NoErrors();
	}

	[Fact]
	public void TheTutorialStepsGoInOrderWithTheirArrowsAndItsEndIsSaved()
	{
		// Empty prefs keep the tutorial on, since Race uses NoTutorial only when no prefs are
		// given.
		Race(() => { });
		var game = GameController.instace;
		var gui = GUIController.instance;
		var arrows = game.tutorialSteps.Select(s => s.gui.GetComponent<UISprite>()).ToArray();
		// Checks that step is current, waits for its arrow, requires that arrow to be the only one
		// active and the text key to match the step's id.
		Action<int> shows = step =>
		{
			Assert.Equal(step, game.tutorialStep);
			Play.RunUntil(() => arrows[step].gameObject.activeSelf, 8);
			Assert.Equal(new[] { step }, Enumerable.Range(0, arrows.Length).Where(i => arrows[i].gameObject.activeSelf));
			Assert.Equal("Tutorial_" + game.tutorialSteps[step].GetId(), gui.tutorialText.text);
		};
		shows(0);
		// The first arrow slides 5 to the left each frame.
		int left = arrows[0].leftAnchor.absolute;
		Engine.Step();
		Assert.Equal(left - 5, arrows[0].leftAnchor.absolute);
		// Out of order: a jump before the move left, a move right before the car reached the left lane.
		Play.Send("Player1", "Jump");
		Play.Send("Player1", "Move", "left");
		Play.Send("Player1", "Move", "right");
		shows(1);
		Play.Send("Player1", "Move", "right");
		shows(2);
		Play.Send("Player1", "Jump");
		shows(3);
		// The roll arrow goes down by 2 from -105 to -180 and starts again at the top.
		var roll = arrows[3];
		var bottoms = new List<int>();
		for (int i = 0; i < 50; i++)
		{
			Engine.Step();
			Assert.Equal(0, roll.leftAnchor.absolute);
			Assert.Equal(roll.height, roll.topAnchor.absolute - roll.bottomAnchor.absolute);
			bottoms.Add(roll.bottomAnchor.absolute);
		}
		Assert.All(bottoms.Zip(bottoms.Skip(1)), b => Assert.True(b.Second == b.First - 2 || (b.First < -180 && b.Second == -105)));
		Assert.Contains(-105, bottoms);
		Play.Send("Player1", "Roll");
		shows(4);
		Play.Send("Player1", "ActivateShield", 5);
		shows(5);
		// After the shield step no input is sent; step 6 must come by itself.
		Play.RunUntil(() => game.tutorialStep == 6, 15);
		shows(6);
		Play.Send("Player1", "ActivateSprint", 3);
		Engine.Run(3.5f);
		// Finishing the last step saves that the tutorial and the first play are done and hides
		// the tutorial.
		Assert.False(GameData.LoadTutorial());
		Assert.False(GameData.LoadFirstPlay());
		Assert.False(gui.tutorial.activeInHierarchy);
		Play.NoErrors();
	}

	[Fact]
	public void PoliceCarsStartAfterTheDelayGrowInNumberThenComeInWavesWithAnXLNowAndThen()
	{
		Play.Start(prefs: Play.NoTutorial);
		var game = GameController.instace;
		// Odds of 100 and narrow, fixed time windows make the police schedule tight enough to
		// check in 29 seconds.
		game.newEnemyOdds = 100;
		(game.moreEnemiesTimeMin, game.moreEnemiesTimeMax) = (new[] { 3f, 5f }, new[] { 3.5f, 5.5f });
		(game.waveEnemiesDurationMin, game.waveEnemiesDurationMax) = (8, 8);
		(game.enemyXLtimeMin, game.enemyXLtimeMax) = (18, 18);
		// A fixed seed makes the random choices repeat from run to run.
		Engine.Seed(1);
		Play.Send("GUIController", "Play");
		// The XL car is appended last, and the checks on index 3 treat it as the XL.
		var police = PatternSystem.instance.GetEnemyRandom().Append(PatternSystem.instance.GetEnemyRandomXL())
			.Select(e => e.GetComponent<ControllerEnemyRandom>()).ToArray();
		var starts = new List<(int car, float time)>();
		var left = new float[police.Length];
		float thirdOff = 0, thirdOffMost = 0;
		// 60 frames times 29 gives 29 seconds of race.
		for (int f = 0; f < 60 * 29; f++)
		{
			Engine.Step();
			for (int i = 0; i < police.Length; i++)
			{
				// A rise in a car's timeLeft marks a new start for that car.
				if (police[i].timeLeft > left[i])
					starts.Add((i, game.raceTime));
				left[i] = police[i].timeLeft;
			}
			if (starts.Any(s => s.car == 2))
				thirdOffMost = Math.Max(thirdOffMost, thirdOff = police[2].IsRunning() ? 0 : thirdOff + Time.deltaTime);
		}
		Func<int, float> first = car => starts.First(s => s.car == car).time;
		Assert.Equal(0, starts[0].car);
		Assert.InRange(starts[0].time, 2, 2.5);
		Assert.InRange(first(1), 3, 5);
		Assert.InRange(first(2), 5, 7);
		// A wave's lull: the third car stays off the road while the others keep coming.
		Assert.True(thirdOffMost > 3.5f, "lull " + thirdOffMost);
		Assert.Single(starts, s => s.car == 3);
		// With the XL timer fixed at 18, the XL comes once and only after 20 seconds of race.
		Assert.True(first(3) > 20);
		Play.NoErrors();
	}

	[Fact]
	public void PowerUpsTakeTheItemBarsWithTheirColoursAndTimersAndX2DoublesTheScore()
	{
		// One saved full multiply lets UseFullMultiply work at the end of this fact.
		Race(() => { Play.NoTutorial(); GameData.SaveFullMultiplys(1); });
		var gui = GUIController.instance;
		var run = GameAttribute.gameAttribute;
		var slots = new[] { (gui.itemBar1, gui.itemIcon1, gui.itemBackground1), (gui.itemBar2, gui.itemIcon2, gui.itemBackground2), (gui.itemBar3, gui.itemIcon3, gui.itemBackground3) };
		Action<string[]> shown = icons =>
		{
			// The icons must fill the slots in order from the first, with one background for each
			// icon.
			Assert.Equal(icons, slots.Where(s => s.Item2.enabled).Select(s => s.Item2.spriteName));
			Assert.Equal(icons.Length, slots.Count(s => s.Item3.enabled));
		};
		Play.Send("Player1", "ActivateSprint", 6);
		Play.Send("Player1", "ActivateMagnet", 3);
		Play.Send("Player1", "ActivateMultiply", 8);
		shown(new[] { "nitro", "magnet", "x2" });
		Assert.Equal(gui.nitroColorBack, (Color32)gui.itemBackground1.color);
		Assert.Equal(gui.magnetColorFore, (Color32)gui.itemForeground2.color);
		Assert.Equal(gui.multScoreColorBack, (Color32)gui.itemBackground3.color);
		Assert.True(gui.x2score.gameObject.activeInHierarchy);
		Assert.Equal("X2", gui.x2score.text);
		// A second nitro while one runs keeps its slot.
		Engine.Run(1);
		Play.Send("Player1", "ActivateSprint", 6);
		shown(new[] { "nitro", "magnet", "x2" });
		float distance = run.distance;
		Engine.Run(1);
		// Nitro doubles the distance: in one second the run covers twice its speed, to one decimal
		// place.
		Assert.Equal(2 * run.speed, run.distance - distance, 1);
		// A second nitro restarts its 6 seconds: one second after it, the bar reads 5/6, about
		// 0.83, while x2 at 2 of 8 seconds reads 0.75.
		Assert.InRange(gui.itemBar1.value, 0.8f, 0.85f);
		Assert.InRange(gui.itemBar3.value, 0.72f, 0.77f);
		// The magnet ends: x2 moves down into its slot; then the nitro ends and x2 moves down again.
		Engine.Run(1.2f);
		shown(new[] { "nitro", "x2" });
		Assert.Equal(gui.multScoreColorBack, (Color32)gui.itemBackground2.color);
		Engine.Run(4);
		shown(new[] { "x2" });
		Engine.Run(1);
		shown(new string[0]);
		Assert.False(gui.x2score.gameObject.activeInHierarchy);
		// A full multiply shows its X5 for the rest of the run, and ends with it.
		Play.Send("GUIController", "UseFullMultiply");
		Assert.True(gui.x2score.gameObject.activeInHierarchy);
		Assert.Equal("X5", gui.x2score.text);
		Play.Send("GUIController", "Home");
		// A new race after Home starts without the X5.
		Play.Race();
		Assert.False(gui.x2score.gameObject.activeInHierarchy);
		Play.NoErrors();
	}

	[Fact]
	public void TheConsumablesPanelUsesOwnedItemsAndBuysWithCoinsWhenEnough()
	{
		Race(() =>
		{
			Play.NoTutorial();
			// One impulse and 250 coins: the impulse can be used, a shield at 200 can be bought, a
			// full multiply at 300 cannot.
			GameData.SaveImpulses(1);
			GameData.SaveCoin(250);
		});
		var gui = GUIController.instance;
		var player = GameController.instace.GetPlayerController();
		Assert.True(gui.IsShowingConsumiblesBtt());
		Play.Send("GUIController", "OpenPanelConsumibles");
		Assert.True(gui.IsPanelConsumibles());
		// Opening the panel pauses the run and turns off the pause button and the consumables
		// button.
		Assert.True(GameAttribute.gameAttribute.pause);
		Assert.False(gui.pauseBtt.isEnabled);
		Assert.False(gui.IsShowingConsumiblesBtt());
		Assert.True(gui.consumibleIconAvailable1.enabled);
		Assert.Equal("1", gui.consumibleNumber1.text);
		Assert.Equal(new[] { "200", "300" }, new[] { gui.consumibleIconBuyText2, gui.consumibleIconBuyText3 }.Select(l => l.text));
		Assert.Equal("250", gui.consTotalCoins.text);
		Play.Send("GUIController", "UseImpulse");
		Assert.True(gui.consumibleIconUsed1.enabled);
		Assert.True(gui.useConsumDones[0].gameObject.activeSelf);
		Assert.Equal(0, GameData.LoadImpulses());
		// A full multiply costs 300: refused with 250 coins. A shield costs 200: bought, then used.
		Play.Send("GUIController", "UseFullMultiply");
		Assert.True(gui.consumibleIconBuy3.enabled);
		Assert.Equal(0, GameData.LoadFullMultiplys());
		// Without a shield owned, the first UseShield buys one for 200, leaving 50; the second
		// uses it.
		Play.Send("GUIController", "UseShield");
		Assert.Equal("50", gui.consTotalCoins.text);
		Assert.Equal(50, GameData.LoadCoin());
		Assert.True(gui.consumibleIconAvailable2.enabled);
		Assert.Equal("1", gui.consumibleNumber2.text);
		Play.Send("GUIController", "UseShield");
		Assert.True(gui.consumibleIconUsed2.enabled);
		Assert.Equal(0, GameData.LoadShields());
		// Closing the panel resumes the run, and both bought effects are active.
		Play.Send("GUIController", "ClosePanelConsumibles");
		Assert.False(gui.consumibleNumber2.gameObject.activeInHierarchy);
		Assert.False(GameAttribute.gameAttribute.pause);
		Assert.True(gui.pauseBtt.isEnabled);
		Assert.True(player.IsImpulseActive() && player.IsShieldActive());
		Engine.Step();
		// After one frame the impulse and the shield fill the first two item bars, in the order
		// they were used.
		Assert.Equal(new[] { "impulse", "shield" }, new[] { gui.itemIcon1, gui.itemIcon2 }.Select(i => i.spriteName));
		Play.NoErrors();
	}
}
