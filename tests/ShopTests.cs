/*
 * Checks what the garage panels for cars, skins and upgrades, and the shop panels for packs,
 * consumables and the box, show, and how buying changes saved coins, bills and selections. Facts
 * seed saved data through Play.Start prefs, open panels by sending messages to GUIController,
 * focus grid elements and wait for them to settle, then read labels and active states through the
 * Seen helper. A purchase goes through a ShopCharacter message and is checked both in saved data
 * and in the labels it refreshes.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The garage (cars, skins, upgrades) and the shop (packs, consumables, box), and the shop's rules.
public class ShopTests : Clocks
{
	/// <summary>
	/// The text keys that a price label shows for the selected item and for an owned one.
	/// </summary>
	const string Selected = "TEXTOS/TEXTO_72", Owned = "TEXTOS/TEXTO_78";
	static GUIController gui { get { return GUIController.instance; } }
	static ShopCharacter shop { get { return ShopCharacter.instance; } }

	static void Focus(string grid, int element)
	{
		Play.Send(grid, "FocusOn", element);
		// 1.2 seconds lets the focused element and the camera settle before the next check.
		Engine.Run(1.2f);
	}

	static void Seen(UILabel label, string text)
	{
		// The label's name becomes the failure message when it is not visible.
		Assert.True(label.gameObject.activeInHierarchy, label.name);
		Assert.Equal(text, label.text);
	}

	[Fact]
	public void GarageShowsTheCarsAndSelectsTheFocusedCar()
	{
		Play.Start(prefs: () => { GameData.SaveBill(15); GameData.SaveUnlockCar(3, true); });
		Play.Send("GUIController", "OpenPanelPlayer");
		Assert.True(gui.panelCar.activeInHierarchy);
		Seen(gui.carNames[1], "Horse 2");
		Seen(gui.carPrices[0], Selected);
		Seen(gui.carPrices[3], Owned);
		Seen(gui.carPrices[1], "10");
		// Car 1 is priced in bills, car 6 in coins, and car 12 shows BUY with neither currency
		// icon.
		Assert.True(gui.carBillPrices[1].gameObject.activeInHierarchy && !gui.carCoinPrices[1].gameObject.activeInHierarchy);
		Seen(gui.carPrices[6], "6000");
		Assert.True(gui.carCoinPrices[6].gameObject.activeInHierarchy);
		Seen(gui.carPrices[12], "BUY");
		Assert.False(gui.carCoinPrices[12].gameObject.activeInHierarchy || gui.carBillPrices[12].gameObject.activeInHierarchy);

		Focus("gridCar", 1);
		// Car 1 costs 10 of the 15 bills: bought and selected, leaving 5, and car 0 drops to
		// owned.
		Play.Send("ShopCharacter", "BuyCar", 1);
		Assert.Equal(1, shop.GetSelectedCar());
		Assert.Equal("5", gui.totalBills[0].text);
		Seen(gui.carPrices[1], Selected);
		Seen(gui.carPrices[0], Owned);
		Play.Send("ShopCharacter", "BuyCar", 4);	// 40 bills with 5: refused
		Seen(gui.carPrices[4], "40");
		Assert.Equal(1, shop.GetSelectedCar());

		// A locked car left focused is not kept: the main menu goes back to car 0.
		Focus("gridCar", 4);
		// Focusing saves the locked car as selected; opening the main menu puts the selection back
		// to car 0 and shows that car.
		Assert.Equal(4, GameData.LoadSelectPlayer());
		Play.Send("GUIController", "OpenPanelIni");
		Assert.Equal(0, GameData.LoadSelectPlayer());
		Assert.True(shop.players[0].player.activeSelf && !shop.players[4].player.activeSelf);
		Play.NoErrors();
	}

	[Fact]
	public void GarageShowsTheSkinsAndZoomsPerCar()
	{
		// Car 1 and skin 2 are owned and selected, with 2500 coins for skin 4 at 2000.
		Play.Start(prefs: () => { GameData.SaveUnlockCar(1, true); GameData.SaveSelectPlayer(1); GameData.SaveUnlockSkin(2, true); GameData.SaveSelectSkin(2); GameData.SaveCoin(2500); });
		Play.Send("GUIController", "OpenPanelPlayer");
		var camera = gui.cameraShop.transform;
		var start = camera.position;
		Play.Send("GUIController", "OpenPanelSkin");
		Assert.True(gui.panelSkin.activeInHierarchy && !gui.panelCar.activeInHierarchy);
		Seen(gui.skinNames[4], "Skin 5");
		Seen(gui.skinPrices[2], Selected);
		Seen(gui.skinPrices[0], Owned);
		Seen(gui.skinPrices[1], "500");
		Assert.True(gui.skinBillPrices[1].gameObject.activeInHierarchy);
		Seen(gui.skinPrices[4], "2000");
		Assert.True(gui.skinCoinPrices[4].gameObject.activeInHierarchy);
		Engine.Run(1.2f);
		// Opening the skins moves the shop camera by the selected car's zoom, along its up and
		// forward axes.
		Assert.Equal(start + camera.up * gui.skinZoom[1].x + camera.forward * gui.skinZoom[1].y, camera.position);

		Focus("gridSkin", 4);
		Assert.Equal(4, GameData.LoadSelectSkin());
		Play.Send("ShopCharacter", "BuySkin", 4);
		Seen(gui.skinPrices[4], Selected);
		Seen(gui.skinPrices[2], Owned);
		// 2500 minus 2000 for skin 4 leaves 500.
		Assert.Equal("500", gui.totalCoins[0].text);
		Play.Send("ShopCharacter", "BuySkin", 1);	// 500 bills with none: refused
		Seen(gui.skinPrices[1], "500");
		Play.Send("GUIController", "OpenPanelCar");
		Focus("gridCar", 0);
		// Focusing car 0 from the car panel puts the camera back where it started.
		Assert.Equal(start, camera.position);
		Play.Send("GUIController", "OpenPanelSkin");
		Engine.Run(1.2f);
		Assert.Equal(start + camera.up * gui.skinZoom[0].x + camera.forward * gui.skinZoom[0].y, camera.position);
		Play.NoErrors();
	}

	[Fact]
	public void UpgradesFollowTheSelectedCarsLevels()
	{
		Play.Start(prefs: () =>
		{
			GameData.SaveUnlockCar(1, true);
			GameData.SaveSelectPlayer(1);
			GameData.SaveNitroLevel(1, 2);
			GameData.SaveMagnetLevel(1, Scene.Levels);
			GameData.SaveMultScoreLevel(1, 4);
			GameData.SaveNitroLevel(0, 4);
			GameData.SaveCoin(1000);
		});
		Play.Send("GUIController", "OpenPanelPlayer");
		Play.Send("GUIController", "OpenPanelUpgrades");
		Assert.True(gui.panelUpgrades.activeInHierarchy);
		// Nitro level 2 on car 1 lights the first two of the five bars.
		Assert.Equal(new[] { true, true, false, false, false }, gui.nitroBars.Select(b => b.activeInHierarchy));
		Assert.All(gui.magnetBars, b => Assert.True(b.activeInHierarchy));
		Seen(gui.nitroPrice, "750");
		Assert.True(gui.nitroButton.isEnabled && gui.nitroCoinPrice.gameObject.activeInHierarchy);
		Seen(gui.multScorePrice, "1500");
		Assert.True(gui.multScoreBillPrice.gameObject.activeInHierarchy && !gui.multScoreCoinPrice.gameObject.activeInHierarchy);
		// A maxed upgrade cannot be bought.
		Seen(gui.magnetPrice, "---");
		Assert.False(gui.magnetButton.isEnabled);
		Assert.False(gui.magnetCoinPrice.gameObject.activeInHierarchy || gui.magnetBillPrice.gameObject.activeInHierarchy);
		// The next nitro level: 750 paid, one more bar; the one after costs 1000 with 250 left: refused.
		Play.Send("ShopCharacter", "BuyUpgrade", "Nitro");
		Play.Send("ShopCharacter", "BuyUpgrade", "Nitro");
		Assert.Equal(3, gui.nitroBars.Count(b => b.activeInHierarchy));
		Seen(gui.nitroPrice, "1000");
		Assert.Equal("250", gui.totalCoins[0].text);
		// A maxed magnet stays at its level when bought again.
		Play.Send("ShopCharacter", "BuyUpgrade", "Magnet");
		Assert.Equal(Scene.Levels, GameData.LoadMagnetLevel(1));

		Play.Send("GUIController", "OpenPanelCar");
		Focus("gridCar", 0);
		Play.Send("GUIController", "OpenPanelUpgrades");
		// Car 0 shows its own nitro level 4, with the next level at 1250, and a magnet that can
		// still be bought at 200.
		Assert.Equal(4, gui.nitroBars.Count(b => b.activeInHierarchy));
		Seen(gui.nitroPrice, "1250");
		Seen(gui.magnetPrice, "200");
		Assert.True(gui.magnetButton.isEnabled);
		Play.NoErrors();
	}

	[Fact]
	public void ShopShowsTheCoinAndBillPacks()
	{
		Play.Start(prefs: () => { GameData.SaveCoin(1234); GameData.SaveBill(56); });
		AlleTro.Bridge.calls.Clear();
		// The true argument opens the shop on its coin packs.
		Play.Send("GUIController", "OpenPanelShop", true);
		Assert.True(gui.panelShop.activeInHierarchy && gui.panelCoins.activeInHierarchy);
		Assert.Equal(new[] { "5000", "15000", "40000", "100000" }, gui.buyCoinsAmount.Select(l => l.text));
		Assert.All(gui.buyCoinsPrice, l => Seen(l, "BUY"));
		Assert.False(gui.buyBillsAmount[0].gameObject.activeInHierarchy);
		// The store is not loaded: the prices stay "BUY" and the store is asked again.
		Assert.Contains("loadStore()", AlleTro.Bridge.calls);
		Assert.All(gui.totalCoins, l => Seen(l, "1234"));
		Assert.All(gui.totalBills, l => Seen(l, "56"));

		Play.Send("GUIController", "OpenPanelBills");
		Assert.True(gui.panelBills.activeInHierarchy && !gui.panelCoins.activeInHierarchy);
		// Each bill pack label is paired with its expected amount.
		Assert.All(gui.buyBillsAmount.Zip(new[] { "10", "30", "80", "200" }), p => Seen(p.First, p.Second));
		Assert.All(gui.buyBillsPrice, l => Seen(l, "BUY"));
		Assert.False(gui.buyCoinsAmount[0].gameObject.activeInHierarchy);
		Play.NoErrors();
	}

	[Fact]
	public void ShopSellsConsumablesAndShowsTheBox()
	{
		Play.Start(prefs: () => GameData.SaveCoin(400));
		Play.Send("GUIController", "OpenPanelShop", false);
		Assert.True(gui.panelBuyConsum.activeInHierarchy);
		Seen(gui.impulsePrice, "150");
		Seen(gui.fullMultiplyPrice, "300");
		Assert.True(gui.shieldCoinPrice.gameObject.activeInHierarchy && !gui.shieldBillPrice.gameObject.activeInHierarchy);
		Seen(gui.shieldAmount, "3");

		// 400 minus 200 for a shield leaves 200, raising the shields owned from 3 to 4; the full
		// multiply at 300 is then refused.
		Play.Send("ShopCharacter", "BuyShield");
		Play.Send("ShopCharacter", "BuyFullMultiply");	// 300 with 200 left: refused
		Play.Send("GUIController", "OpenPanelBuyConsum");
		Seen(gui.shieldAmount, "4");
		Seen(gui.fullMultiplyAmount, "3");
		Assert.Equal("200", gui.totalCoins[0].text);

		Play.Send("GUIController", "OpenPanelBuyBox");
		Assert.True(gui.panelBuyBox.activeInHierarchy && !gui.panelBuyConsum.activeInHierarchy);
		Seen(gui.boxPrice, "1000");
		Assert.True(gui.boxCoinPrice.gameObject.activeInHierarchy && gui.box3D.activeInHierarchy);
		Play.Send("ShopCharacter", "BuyBox");	// 1000 with 200: refused
		Assert.False(gui.IsPanelReward());
		// The info panel hides the 3D box and turns off the follow camera; closing it turns both
		// back on.
		Play.Send("GUIController", "OpenPanelBuyBoxInfo");
		Assert.True(gui.panelBuyBoxInfo.activeInHierarchy);
		Assert.False(gui.box3D.activeInHierarchy || CameraFollow.instace.GetComponent<Camera>().enabled);
		Assert.Equal(new Vector3(190, 190, 190), gui.boxInfoReward13D.transform.localScale);
		Play.Send("GUIController", "ClosePanelBuyBoxInfo");
		Assert.False(gui.panelBuyBoxInfo.activeInHierarchy);
		Assert.True(gui.box3D.activeInHierarchy && CameraFollow.instace.GetComponent<Camera>().enabled);
		Assert.True(gui.box.GetComponent<Animation>().IsPlaying("Idle"));
		// With 1200 coins the box is bought for 1000, leaving 200, and opens the reward panel in
		// place of the 3D box.
		GameData.SaveCoin(1200);
		Play.Send("ShopCharacter", "BuyBox");
		Assert.True(gui.IsPanelReward());
		Assert.False(gui.box3D.activeInHierarchy);
		Assert.Equal("200", gui.totalCoins[0].text);
		Play.NoErrors();
	}
}
