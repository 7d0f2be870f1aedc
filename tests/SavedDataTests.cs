/*
 * Saving a race adds its coins and bills to the saved totals, and raises the high score to the
 * truncated distance (1500.7 gives 1500) only when it is higher, so 800 keeps it.
 */
using UnityEngine;
using Xunit;

// The rules of the saved data.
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
}
