/*
 * Tests single components of the running game: the garage car grid, animated widgets, native
 * dialog and share callbacks, and the boss reward drop. Each test starts through Play.Start,
 * optionally seeding saved data first. It then drives the game with Play.Send messages and direct
 * field changes, advances time with Engine.Run or by one frame with Engine.Step, and asserts on
 * transforms, GameData values and Engine.errors.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ComponentTests
{
	[Fact]
	public void GarageGridGrowsTheCentreCarAndWrapsAtTheEnds()
	{
		// Car 2 unlocked and player 2 selected before start puts grid element 3 at the centre.
		Play.Start(prefs: () =>
		{
			GameData.SaveUnlockCar(2, true);
			GameData.SaveSelectPlayer(2);
		});
		Play.Send("GUIController", "OpenPanelPlayer");
		var grid = GUIController.instance.gridCar;
		Engine.Run(1.5f);
		Assert.Equal(1f, grid.elements[3].localScale.x, 2);
		Assert.All(grid.elements.Where((e, i) => i != 3), e => Assert.Equal(0.6f, e.localScale.x, 2));
		// The player drags the next car near the centre (half a unit short), then past either end.
		Drag(grid, 4, 0.5f);
		// Half a unit off the centre still counts as centred; element i stands for player i - 1,
		// so element 4 selects player 3.
		Assert.Equal(1f, grid.elements[4].localScale.x, 2);
		Assert.Equal(0.6f, grid.elements[3].localScale.x, 2);
		Assert.Equal(3, GameData.LoadSelectPlayer());
		// The ends wrap: centring the last element lands on element 1 (player 0), and centring
		// element 0 lands on element Scene.Cars (player Scene.Cars - 1).
		Drag(grid, grid.elements.Length - 1);
		Assert.Equal(1f, grid.elements[1].localScale.x, 2);
		Assert.Equal(0, GameData.LoadSelectPlayer());
		Drag(grid, 0);
		Assert.Equal(1f, grid.elements[Scene.Cars].localScale.x, 2);
		Assert.Equal(Scene.Cars - 1, GameData.LoadSelectPlayer());
		Play.NoErrors();
	}

	// What the scroll view does on a drag: moves the grid so that element sits offset from the centre.
	static void Drag(GUIGrid grid, int element, float offset = 0)
	{
		// A descendant moves with the grid, so shifting the grid by the element's world x minus
		// offset puts the element at world x = offset; an element at x 120 with offset 0.5 shifts
		// the grid by -119.5.
		grid.transform.position -= new Vector3(grid.elements[element].position.x - offset, 0, 0);
		Engine.Run(1.5f);
	}

	[Fact]
	public void WidgetEffectsSpinSweepAndFollowTheirSprite()
	{
		Play.Start(seconds: 0.5f);
		Assert.Equal(-180f, GameObject.Find("loadingIcon").transform.localRotation.eulerAngles.z, 1);
		Engine.Run(3);
		var shine = GameObject.Find("freeBoxShine").transform;
		// The shine is checked after 3, 4.5, 6.5 and 7.5 more seconds: sweeping inside ±140,
		// resting near 150 twice, then back on the left.
		Assert.InRange(shine.localPosition.x, -140f, 140f);
		Engine.Run(1.5f);
		Assert.InRange(shine.localPosition.x, 149.5f, 150f);
		Engine.Run(2);
		Assert.InRange(shine.localPosition.x, 149.5f, 150f);
		Engine.Run(1);
		Assert.InRange(shine.localPosition.x, -150f, 140f);

		var gui = GUIController.instance;
		Play.Send("GUIController", "OpenPanelPlayer");
		var mask = gui.carSpark.transform.parent;
		var sweep = gui.carSpark.GetComponent<TweenPosition>();
		Assert.Equal(new Vector2(216, 64), mask.GetComponent<SpriteMask>().size);
		Assert.Equal(new Vector3(-216, 64, 0), sweep.from);
		Engine.Run(1.1f);
		Assert.Equal(new Vector3(216, -64, 0), gui.carSpark.transform.localPosition);
		// After one Engine.Step the masks and the sweep's end follow the resized sprites: width
		// 300 gives a car mask 270 wide, and height 60 reaches the nitro button's mask.
		mask.parent.GetComponent<UISprite>().width = 300;
		var button = gui.nitroSpark.transform.parent;
		button.GetComponent<UISprite>().height = 60;
		Engine.Step();
		Assert.Equal(new Vector2(270, 64), mask.GetComponent<SpriteMask>().size);
		Assert.Equal(new Vector3(270, -64, 0), sweep.to);
		Assert.Equal(new Vector2(100, 60), button.GetComponent<SpriteMask>().size);
		Play.NoErrors();
	}

	[Fact]
	public void NativeDialogsAndShareReportTheAnswer()
	{
		Play.Start();
		var answers = new List<string>();
		// AndroidDialog.last holds only the newest dialog, so the first is kept in quit before the
		// second is created.
		AlleTro.Dialog.Create("Quit", "Leave?", "Yes", "No").OnComplete += a => answers.Add("quit " + a);
		var quit = AndroidDialog.last;
		AlleTro.Dialog.Create("Rate", "Rate us?", "Yes", "Later").OnComplete += a => answers.Add("rate " + a);
		Assert.Equal("Later", AndroidDialog.last.no);
		AndroidDialog.last.TestAnswer(AndroidDialogResult.NEGATIVE);
		quit.TestAnswer(AndroidDialogResult.POSITIVE);
		AlleTro.Message.Create("Store", "Not available").OnComplete += () => answers.Add("ok");
		AndroidMessage.last.TestClose();
		// Answers come in the order the dialogs are answered, not created, and a negative answer
		// arrives as False.
		Assert.Equal(new[] { "rate False", "quit True", "ok" }, answers);

		var shared = new List<bool>();
		Scene.Get<AN_PlusShareListener>().AttachBuilderCallback(r => shared.Add(r.isShared));
		// Both "true" and "False" parse; the unparseable "cancelled" adds no result and leaves
		// exactly one error, which mentions FormatException.
		Play.Send("AN_PlusShareListener", "OnPlusShareCallback", "true");
		Play.Send("AN_PlusShareListener", "OnPlusShareCallback", "False");
		Play.NoErrors();
		Play.Send("AN_PlusShareListener", "OnPlusShareCallback", "cancelled");
		Assert.Equal(new[] { true, false }, shared);
		Assert.Contains("FormatException", Assert.Single(Engine.errors));
	}

	[Theory]
	[InlineData(false, 400)]
	[InlineData(true, 410)]
	public void BeatenBossDropsItsRewardOnTheGround(bool itemBelow, float z)
	{
		Play.Start();
		var boss = Scene.Get<HelicopterBomberBossBehaviour>();
		Assert.Equal(2, boss.EvaluateDifficulty());
		boss.GetComponentInChildren<BombLauncher>().itemBelow = itemBelow;
		Play.Send("HelicopterBomberBossBehaviour", "Beat");
		// With itemBelow the reward lands at z 410 instead of 400; x and y stay 2 and 0 in both
		// cases.
		Assert.Equal(new Vector3(2, 0, z), GameObject.Find("BossReward(Clone)").transform.position);
		Play.NoErrors();
	}
}
