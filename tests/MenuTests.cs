using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MenuTests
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
		Play.Start(width, height);
		Assert.Equal(device, GUIResolution.instance.GetDevice().name);
		Assert.Equal(texture, GameObject.Find("background").GetComponent<UITexture>().mainTexture.name);
		Assert.All(Resources.FindObjectsOfTypeAll(typeof(UIRoot)).Cast<UIRoot>(), r => Assert.Equal(rootHeight, r.manualHeight));
	}
}
