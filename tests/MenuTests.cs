/*
 * Plays through the main menu: loading, screen fitting, social and free-box rewards, options,
 * news, dialogs and the wait panel. Each test starts the game with Play.Start or Scene.Build, then
 * drives it with Play.Send messages and Engine.Run time steps. It asserts on the panels and labels
 * of GUIController and on the values GameData loads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MenuTests : Clocks
{
	[Fact]
	public void StartOpensTheMainMenuWithTheSavedValues()
	{
		Play.Start(prefs: () =>
		{
			GameData.SaveHighScore(4321);
			GameData.SaveTwitterButton(true);
		}, seconds: 0.2f);
		var gui = GUIController.instance;
		Assert.True(gui.panelLoad.activeInHierarchy);
		Assert.True(gui.loadingBar.value < 1);
		Engine.Run(3);
		Assert.True(gui.panelIni.activeInHierarchy);
		Assert.False(gui.panelLoad.activeInHierarchy);
		Assert.Contains("4321", gui.highscore3D.text);
		Assert.True(gui.facebookButton.activeInHierarchy);
		Assert.Equal("250", gui.facebookRw.text);
		// The saved Twitter flag hides its button, while the Facebook button stays and still
		// offers its reward of 250.
		Assert.False(gui.twitterButton.activeInHierarchy);
		Assert.True(gui.freeBoxButton.GetComponent<UIButton>().enabled);
		Play.NoErrors();
	}

	[Theory]
	[InlineData(1136, 640, "iPhone5", "iphone", 640)]
	[InlineData(640, 960, "iPhone4", "iphone", 960)]
	[InlineData(1920, 1200, "Nexus7", "ipad", 800)]
	public void ScreenFitPicksTheDeviceAndTheTexture(int width, int height, string device, string texture, int rootHeight)
	{
		// Screen size picks the device profile, the background texture and every UIRoot's height:
		// 1136x640 gives iPhone5, iphone and 640, while 1920x1200 gives Nexus7, ipad and 800.
		Play.Start(width, height);
		Assert.Equal(device, GUIResolution.instance.GetDevice().name);
		Assert.Equal(texture, GameObject.Find("background").GetComponent<UITexture>().mainTexture.name);
		Assert.All(Resources.FindObjectsOfTypeAll(typeof(UIRoot)).Cast<UIRoot>(), r => Assert.Equal(rootHeight, r.manualHeight));
	}

	[Fact]
	public void SocialButtonsHideForGoodAndTheirRewardAddsCoins()
	{
		// A unique temp file lets the second Scene.Build read what the first run saved, and the
		// finally block deletes it even when an assertion fails.
		var save = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".save");
		try
		{
			Scene.Build(new Scene.Options { save = save }, () => GameData.SaveHighScore(4321));
			Engine.Run(3);
			var gui = GUIController.instance;
			Play.Send("AppEventHandler", "OnApplicationPause", false);
			Assert.Equal(0, GameData.LoadCoin());
			// A resume before any click pays nothing; after the Twitter click and two resumes the
			// total is 250, and the Google Plus click with one resume raises it to 500.
			Play.Send("GUICallbacks", "OnClickTwitter");
			Assert.False(gui.twitterButton.activeInHierarchy);
			Play.Send("AppEventHandler", "OnApplicationPause", false);
			Play.Send("AppEventHandler", "OnApplicationPause", false);
			Assert.Equal(250, GameData.LoadCoin());
			Play.Send("GUICallbacks", "OnClickGooglePlus");
			Play.Send("AppEventHandler", "OnApplicationPause", false);
			Assert.False(gui.googlePlusButton.activeInHierarchy);
			Assert.Equal(500, GameData.LoadCoin());
			Play.NoErrors();
			Scene.Quit();
			// A new run with the same save file: what the start command prints.
			Scene.Build(new Scene.Options { save = save });
			Engine.Run(3);
			var menu = Scene.Show();
			// The second run's menu still offers the Facebook reward, shows neither the Twitter
			// nor the Google Plus one, and keeps the 500 coins.
			Assert.Contains("panels: panelIni", menu);
			Assert.Contains("highscore3D: HIGH SCORE     4321", menu);
			Assert.Contains("freeBoxText: FREE GIFT", menu);
			Assert.Contains("facebookRw: 250", menu);
			Assert.DoesNotContain("twitterRw", menu);
			Assert.DoesNotContain("googlePlusRw", menu);
			Assert.Contains("totalCoins0: 500", menu);
			Play.NoErrors();
		}
		finally
		{
			File.Delete(save);
		}
	}

	[Fact]
	public void FreeBoxWaitsResetsAndARewardedVideoOnTheMenuOpensOne()
	{
		var start = new DateTime(2030, 1, 1);
		var clock = start;
		// The box's waits are driven by a clock the test moves by hand, so no real time has to
		// pass.
		ShopCharacter.now = () => clock;
		Play.Start();
		var gui = GUIController.instance;
		var button = gui.freeBoxButton.GetComponent<UIButton>();
		Play.Send("GUIController", "OpenPanelOptions");
		// Clicked while the Options panel is open, the box leaves the free-box count at 0.
		Play.Send("GUICallbacks", "OnClickFreeBox");
		Assert.Equal(0, GameData.LoadFreeBoxCount());
		Engine.Run(0.2f);
		Play.Send("GUIController", "OpenPanelIni");
		// A video closed before its end opens no box.
		GoogleMobileAds.Api.RewardBasedVideoAd.Instance.testClosedEarly = true;
		Play.Send("GUICallbacks", "OnClickFreeBox");
		Assert.False(gui.panelReward.activeInHierarchy);
		GoogleMobileAds.Api.RewardBasedVideoAd.Instance.testClosedEarly = false;
		// Boxes at 0, 4 and 8 hours: each resume re-enables the button, and each click disables it
		// again and opens the reward panel.
		for (int i = 0; i < 3; i++)
		{
			clock = start.AddHours(4 * i);
			Play.Send("AppEventHandler", "OnApplicationPause", false);
			Assert.True(button.enabled);
			Play.Send("GUICallbacks", "OnClickFreeBox");
			Assert.False(button.enabled);
			Assert.True(gui.panelReward.activeInHierarchy);
			Play.Send("GUIController", "ClosePanelRewardBox");
		}
		// After the third box the button stays off at 23 hours and a click opens no reward; at 24
		// hours from the start it is on again.
		clock = start.AddHours(23);
		Play.Send("AppEventHandler", "OnApplicationPause", false);
		Assert.False(button.enabled);
		Play.Send("GUICallbacks", "OnClickFreeBox");
		Assert.False(gui.panelReward.activeInHierarchy);
		clock = start.AddHours(24);
		Play.Send("AppEventHandler", "OnApplicationPause", false);
		Assert.True(button.enabled);
		Play.NoErrors();
	}

	[Fact]
	public void OptionsSoundButtonFollowsTheSavedSetting()
	{
		Play.Start(prefs: () => GameData.SaveSound(false));
		var gui = GUIController.instance;
		void Sound(bool on)
		{
			foreach (var b in new[] { gui.soundBttMM, gui.soundBttGP })
			{
				Assert.Equal(on, b.transform.Find("ON").gameObject.activeSelf);
				Assert.Equal(!on, b.transform.Find("OFF").gameObject.activeSelf);
			}
		}
		Play.Send("GUIController", "OpenPanelOptions");
		Assert.True(gui.panelOptions.activeInHierarchy);
		Sound(false);
		// Options does not close at once on OpenPanelIni; after 0.2 s the panels can be switched
		// again, and Options then shows the newly saved on state.
		Play.Send("GUIController", "OpenPanelIni");
		Assert.True(gui.panelOptions.activeInHierarchy);
		GameData.SaveSound(true);
		Engine.Run(0.2f);
		Play.Send("GUIController", "OpenPanelIni");
		Play.Send("GUIController", "OpenPanelOptions");
		Sound(true);
		Play.NoErrors();
	}

	[Fact]
	public void NewsOpensOnTheMenuOncePerNewVersion()
	{
		Play.Start(prefs: () => GameData.SaveBundleVersion("2.2.0"));
		var gui = GUIController.instance;
		Play.Send("GUIController", "OpenPanelOptions");
		// News stays closed on Options even after 4 s, opens with blur once the main menu is
		// shown, and the saved version is set to the app's.
		Engine.Run(4);
		Assert.False(gui.panelNews.activeInHierarchy);
		Play.Send("GUIController", "OpenPanelIni");
		Assert.True(gui.panelNews.activeInHierarchy);
		Assert.True(gui.IsBlurEnabled());
		Assert.Equal(AppEventHandler.bundleVersion, GameData.LoadBundleVersion());
		Play.Send("GUIController", "ClosePanelNews");
		Engine.Run(4);
		Assert.False(gui.panelNews.activeInHierarchy);
		Assert.True(gui.panelIni.activeInHierarchy);
		Assert.False(gui.IsBlurEnabled());
		Play.NoErrors();
	}

	[Fact]
	public void DialogShowsItsButtonsAndAnswersItsHandler()
	{
		Play.Start();
		var gui = GUIController.instance;
		var answers = new List<bool>();
		Dialog.Create("Quit", "Leave?", "Yes", "No").OnComplete += answers.Add;
		Assert.True(gui.IsPanelDialog());
		Assert.Equal(new[] { "Quit", "Leave?", "Yes", "No" }, new[] { gui.dialogTitle.text, gui.dialogMessage.text, gui.dialogYes.text, gui.dialogNo.text });
		Assert.True(gui.dialogNo.transform.parent.gameObject.activeInHierarchy);
		Assert.True(gui.IsBlurEnabled());
		// OnDialogCancel reports false and OnDialogDone reports true, as the answers list shows.
		Play.Send("Dialog", "OnDialogCancel");
		Assert.False(gui.IsPanelDialog());
		// Created without button texts, the dialog shows a single OK and hides the No button's
		// parent.
		Dialog.Create("Error", "No connection").OnComplete += answers.Add;
		Assert.Equal("OK", gui.dialogYes.text);
		Assert.False(gui.dialogNo.transform.parent.gameObject.activeInHierarchy);
		Play.Send("Dialog", "OnDialogDone");
		Assert.Equal(new[] { false, true }, answers);
		Assert.False(gui.IsPanelDialog());
		Assert.False(gui.IsBlurEnabled());
		// A handler may open a follow-up dialog.
		Dialog.Create("Buy", "Sure?", "Yes", "No").OnComplete += a => Dialog.Create("Thanks", "Bought");
		Play.Send("Dialog", "OnDialogDone");
		Assert.True(gui.IsPanelDialog());
		Assert.Equal("Thanks", gui.dialogTitle.text);
		Play.NoErrors();
	}

	[Fact]
	public void WaitPanelClockEmptiesAndFills()
	{
		Play.Start();
		var gui = GUIController.instance;
		var clock = Scene.Get<GUIWait>().clock;
		Play.Send("GUIController", "OpenPanelWait");
		Assert.True(gui.IsPanelWait());
		Assert.True(gui.IsBlurEnabled());
		Engine.Run(1);
		// The ranges allow for frame steps: at 1 s the clock is about half full and not inverted,
		// and by 2.5 s it has turned inverted at about a quarter.
		Assert.InRange(clock.fillAmount, 0.45f, 0.55f);
		Assert.False(clock.invert);
		Engine.Run(1.5f);
		Assert.True(clock.invert);
		Assert.InRange(clock.fillAmount, 0.2f, 0.3f);
		Play.Send("GUIController", "ClosePanelWait");
		Assert.False(gui.IsPanelWait());
		Assert.False(gui.IsBlurEnabled());
		Play.NoErrors();
	}
}
