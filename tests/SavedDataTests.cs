using UnityEngine;
using Xunit;

// The rules of the saved data, the run state and the sounds.
public class SavedDataTests
{
	[Fact]
	public void SaveRaceAddsTheRunToTheTotalsAndRaisesTheHighScore()
	{
		Scene.Build(new Scene.Options(), () =>
		{
			GameData.SaveCoin(100);
			GameData.SaveBill(5);
			GameData.SaveHighScore(1000);
		});
		var run = GameAttribute.gameAttribute;
		run.Init();
		run.distance = 1500.7f;
		run.coin = 50;
		run.bill = 2;
		GameData.SaveRace();
		run.Init();
		run.distance = 800;
		run.coin = 10;
		GameData.SaveRace();
		Assert.Equal(160, GameData.LoadCoin());
		Assert.Equal(7, GameData.LoadBill());
		Assert.Equal(1500, GameData.LoadHighScore());
		Play.NoErrors();
	}

	[Fact]
	public void FirstStartIsToldOnce()
	{
		Engine.Reset();
		Assert.True(GameData.IsFirstLoad());
		Assert.True(GameData.IsFirstLaunch());
		Assert.False(GameData.IsFirstLaunch());
		Assert.True(GameData.IsFirstLoad());
		GameData.SaveToDisk();
		Assert.False(GameData.IsFirstLoad());
		Play.NoErrors();
	}

	[Fact]
	public void APausedSoundResumesAndAStoppedOneDoesNot()
	{
		Scene.Build(new Scene.Options());
		var sounds = SoundManager.Instance;
		sounds.Play("Music");
		sounds.Play("Engine");
		sounds.PauseAllSounds();
		Assert.True(sounds.IsPaused("Music"));
		sounds.Stop("Engine");
		sounds.ResumeAllSounds();
		Assert.True(sounds.IsPlaying("Music"));
		Assert.False(sounds.IsPlaying("Engine"));
		Assert.False(sounds.IsPaused("Engine"));
		Play.NoErrors();
	}
}
