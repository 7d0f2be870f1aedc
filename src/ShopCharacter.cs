using UnityEngine;
using System;
using System.Collections;

// The shop and garage: cars, skins, upgrades, consumables, packs and the free box.
public class ShopCharacter : MonoBehaviour
{
	public enum PriceType { Coins, Bill, Euros }

	public enum BoxItem { Impulse, Shield, FullMultiply, Coin, Bill, Car, Skin, Superpack_Coins, Superpack_Bills }

	public class CharacterData
	{
		public string name;
		public GameObject player;
		public int price;
		public PriceType priceType;
		public string priceText;
		public bool isUnLock;
		public bool cameraNearer;
	}

	public class SkinData
	{
		public string name;
		public int price;
		public PriceType priceType;
		public string priceText;
		public bool isUnLock;
	}

	public class PriceData
	{
		public int price;
		public PriceType priceType;
	}

	public class BoxItemInfo
	{
		public BoxItem item;
		public int amount;
	}

	public static ShopCharacter instance;

	public CharacterData[] players;
	public SkinData[] skins;
	public PriceData[] nitroLevels;
	public PriceData[] magnetLevels;
	public PriceData[] multScoreLevels;
	public PriceData impulse;
	public PriceData shield;
	public PriceData fullMultiply;
	public PriceData box;
	public int[] buyCoinsAmount;
	public int[] buyBillsAmount;
	public int[] missionPrice;
	public int buyPackIniImpulses;
	public int buyPackIniShields;
	public int buyPackIniFullMults;
	public int coinsSocialRw;
	public bool buying;
	public GameObject enemyFollow;

	// What a box can hold: a weighted draw, then an amount in [amountMin, amountMax]. Cars and skins
	// draw a locked one instead (its index, which is also the index of GUIController's boxCar/boxSkin).
	public class BoxItemData
	{
		public BoxItem item;
		public int weight;
		public int amountMin;
		public int amountMax;
	}

	public BoxItemData[] boxItems =
	{
		new BoxItemData { item = BoxItem.Impulse, weight = 20, amountMin = 1, amountMax = 3 },
		new BoxItemData { item = BoxItem.Shield, weight = 20, amountMin = 1, amountMax = 3 },
		new BoxItemData { item = BoxItem.FullMultiply, weight = 15, amountMin = 1, amountMax = 2 },
		new BoxItemData { item = BoxItem.Coin, weight = 25, amountMin = 100, amountMax = 500 },
		new BoxItemData { item = BoxItem.Bill, weight = 10, amountMin = 1, amountMax = 5 },
		new BoxItemData { item = BoxItem.Car, weight = 3 },
		new BoxItemData { item = BoxItem.Skin, weight = 3 },
		new BoxItemData { item = BoxItem.Superpack_Coins, weight = 3, amountMin = 2000, amountMax = 5000 },
		new BoxItemData { item = BoxItem.Superpack_Bills, weight = 1, amountMin = 20, amountMax = 50 },
	};

	// Free box: one box after each wait, at most freeBoxesPerDay per period; the period restarts
	// freeBoxResetHours after the last reset.
	public float freeBoxWaitHours = 4;
	public int freeBoxesPerDay = 3;
	public float freeBoxResetHours = 24;

	// The clock for the free box (UTC, as AppEventHandler compares with DateTime.UtcNow); tests may replace it.
	public static Func<DateTime> now = () => DateTime.UtcNow;

	bool usingImpulse;
	bool usingShield;
	bool usingFullMultiply;

	void Awake()
	{
		instance = this;
		RefreshUnlocks();
	}

	// isUnLock follows the saved unlocks; car 0 and skin 0 are always owned.
	void RefreshUnlocks()
	{
		bool allCars = GameData.LoadUnlockAllCars();
		for (int i = 0; i < players.Length; i++)
		{
			players[i].isUnLock = i == 0 || allCars || GameData.LoadUnlockCar(i);
		}
		for (int i = 0; i < skins.Length; i++)
		{
			skins[i].isUnLock = i == 0 || GameData.LoadUnlockSkin(i);
		}
	}

	// After a run: power-ups in use end with it.
	public void Init()
	{
		StopAllCoroutines();
		if (usingFullMultiply)
		{
			GameController.instace.GetPlayerController().ActivateFullMultiply(0);
		}
		usingImpulse = false;
		usingShield = false;
		usingFullMultiply = false;
	}

	// Main menu: only the selected car shows, at the start of the road; the intro's enemy is hidden.
	public void InitPlayersPos()
	{
		ShowOnly(GetSelectedCar());
		GetPlayer().transform.position = GameController.instace.posStart;
		GetPlayer().transform.rotation = Quaternion.identity;
		enemyFollow.SetActive(false);
	}

	// Garage: the selected car stands on the turning pedestal.
	public void ShopPlayersPos()
	{
		ShowOnly(GetSelectedCar());
		Transform pedestal = GUIController.instance.pedestal3D.transform;
		GetPlayer().transform.position = pedestal.position;
		GetPlayer().transform.rotation = pedestal.rotation;
	}

	public void EnablePilots()
	{
		for (int i = 0; i < players.Length; i++)
		{
			Controller c = players[i].player.GetComponent<Controller>();
			if (c != null)
			{
				c.EnablePilot();
			}
		}
	}

	void ShowOnly(int car)
	{
		for (int i = 0; i < players.Length; i++)
		{
			players[i].player.SetActive(i == car);
		}
	}

	public GameObject GetPlayer()
	{
		return players[GetSelectedCar()].player;
	}

	public int GetSelectedCar()
	{
		return Mathf.Clamp(GameData.LoadSelectPlayer(), 0, players.Length - 1);
	}

	public int GetSelectedSkin()
	{
		return Mathf.Clamp(GameData.LoadSelectSkin(), 0, skins.Length - 1);
	}

	// Selecting does not need ownership: the garage selects the car it shows, and the main menu
	// falls back to car 0 when the selected car is locked.
	public void SelectCar(int car)
	{
		if (car < 0 || car >= players.Length)
		{
			return;
		}
		GameData.SaveSelectPlayer(car);
	}

	public void SelectSkin(int skin)
	{
		if (skin < 0 || skin >= skins.Length)
		{
			return;
		}
		GameData.SaveSelectSkin(skin);
	}

	public bool IsPlayerUnlocked(int car)
	{
		return car >= 0 && car < players.Length && players[car].isUnLock;
	}

	public bool IsSkinUnlocked(int skin)
	{
		return skin >= 0 && skin < skins.Length && skins[skin].isUnLock;
	}

	public bool AllPlayersUnlocked()
	{
		for (int i = 0; i < players.Length; i++)
		{
			if (!players[i].isUnLock)
			{
				return false;
			}
		}
		return true;
	}

	// select: the car becomes the selected one; refresh: the garage shows the new prices.
	public void UnlockCar(int car, bool select, bool refresh)
	{
		GameData.SaveUnlockCar(car, true);
		RefreshUnlocks();
		if (select)
		{
			SelectCar(car);
		}
		if (refresh)
		{
			RefreshCarPrices();
		}
		GameData.SaveToDisk();
	}

	// The garage shows the new prices.
	void RefreshCarPrices()
	{
		if (GUIController.instance.IsPanelPlayer())
		{
			GUIController.instance.GetCarPrices();
			GUIController.instance.ShowCarPrices();
		}
	}

	public void RefundCar(int car)
	{
		GameData.SaveUnlockCar(car, false);
		RefreshUnlocks();
		if (!IsPlayerUnlocked(GetSelectedCar()))
		{
			SelectCar(0);
		}
		GameData.SaveToDisk();
	}

	public void BuyCar(int car)
	{
		if (!IsPlayerUnlocked(car))
		{
			if (car != 0 && !Pay(players[car].price, players[car].priceType))
			{
				return;
			}
			GameData.SaveUnlockCar(car, true);
			RefreshUnlocks();
		}
		SelectCar(car);
		RefreshCarPrices();
		GameData.SaveToDisk();
	}

	public void BuySkin(int skin)
	{
		if (!IsSkinUnlocked(skin))
		{
			if (skin != 0 && !Pay(skins[skin].price, skins[skin].priceType))
			{
				return;
			}
			GameData.SaveUnlockSkin(skin, true);
			RefreshUnlocks();
		}
		SelectSkin(skin);
		if (GUIController.instance.IsPanelPlayer())
		{
			GUIController.instance.GetSkinPrices();
			GUIController.instance.ShowSkinPrices();
		}
		GameData.SaveToDisk();
	}

	// The next level of the selected car's upgrade ("Nitro", "Magnet" or "MultScore"), at that level's
	// price; refused at the last level and without enough money.
	public void BuyUpgrade(string powerUp)
	{
		int car = GetSelectedCar();
		PriceData[] levels;
		int level;
		Action<int, int> saveLevel;
		switch (powerUp)
		{
			case "Nitro":
				levels = nitroLevels;
				level = GameData.LoadNitroLevel(car);
				saveLevel = GameData.SaveNitroLevel;
				break;
			case "Magnet":
				levels = magnetLevels;
				level = GameData.LoadMagnetLevel(car);
				saveLevel = GameData.SaveMagnetLevel;
				break;
			case "MultScore":
				levels = multScoreLevels;
				level = GameData.LoadMultScoreLevel(car);
				saveLevel = GameData.SaveMultScoreLevel;
				break;
			default:
				return;
		}
		if (level >= levels.Length || !Pay(levels[level].price, levels[level].priceType))
		{
			return;
		}
		saveLevel(car, level + 1);
		GameData.SaveToDisk();
		GUIController.instance.UpdateUpgradeBars(powerUp);
		GUIController.instance.SetUpgradeItemsCost();
	}

	// The mission panel's buy button of row i: the group's mission not yet done, paid in coins, is done.
	public void BuyMission(int i)
	{
		int mission = Missions.instance.GetFirstMissionInGroup() + i;
		if (Missions.instance.AllMissionsDone() || GameData.LoadMissionDone(mission) || !Pay(missionPrice[mission], PriceType.Coins))
		{
			return;
		}
		if (Missions.instance.CompleteMission(mission))
		{
			GUIController.instance.StartCoroutine(GUIController.instance.ChangeMissionGroup());
		}
		else
		{
			GUIController.instance.UpdateMissions();
		}
		GameData.SaveToDisk();
	}

	// The shop's box: paid, then opened on the reward panel.
	public void BuyBox()
	{
		if (Pay(box.price, box.priceType))
		{
			GUIController.instance.OpenPanelReward(GUIController.RewardType.Box);
		}
	}

	// Takes the price in its currency; refused (false) without enough, and always for store prices.
	bool Pay(int price, PriceType priceType)
	{
		if (priceType == PriceType.Coins && price >= 0 && GameData.LoadCoin() >= price)
		{
			GameData.SaveCoin(GameData.LoadCoin() - price);
			GUIController.instance.SetTotalCoins(GameData.LoadCoin());
			return true;
		}
		if (priceType == PriceType.Bill && price >= 0 && GameData.LoadBill() >= price)
		{
			GameData.SaveBill(GameData.LoadBill() - price);
			GUIController.instance.SetTotalBills(GameData.LoadBill());
			return true;
		}
		return false;
	}

	public void BuyCoinsx2()
	{
		GameData.SaveCoinsx2(true);
		GameController.instace.coinsx2 = true;
		GameData.SaveToDisk();
	}

	public void RefundCoinsx2()
	{
		GameData.SaveCoinsx2(false);
		GameController.instace.coinsx2 = false;
		GameData.SaveToDisk();
	}

	public void BuyNoAds()
	{
		GameData.SaveNoAds(true);
		GameController.instace.noAds = true;
		GameData.SaveToDisk();
	}

	public void RefundNoAds()
	{
		GameData.SaveNoAds(false);
		GameController.instace.noAds = false;
		GameData.SaveToDisk();
	}

	// The starter pack gives its consumables; the cars pack unlocks every car.
	public void BuyPack(string packId)
	{
		if (packId == AppEventHandler.PackIniId)
		{
			SetImpulsesOwned(GetImpulsesOwned() + buyPackIniImpulses);
			SetShieldsOwned(GetShieldsOwned() + buyPackIniShields);
			SetFullMultiplysOwned(GetFullMultiplysOwned() + buyPackIniFullMults);
		}
		else if (packId == AppEventHandler.PackCarsId)
		{
			GameData.SaveUnlockAllCars(true);
			RefreshUnlocks();
		}
		GameData.SaveToDisk();
	}

	public void RefundPack(string packId)
	{
		if (packId == AppEventHandler.PackCarsId)
		{
			GameData.SaveUnlockAllCars(false);
			RefreshUnlocks();
			if (!IsPlayerUnlocked(GetSelectedCar()))
			{
				SelectCar(0);
			}
			GameData.SaveToDisk();
		}
	}

	static readonly string[] coinPackIds = { AppEventHandler.StackOfCoinsId, AppEventHandler.PileOfCoinsId, AppEventHandler.VaultOfCoinsId, AppEventHandler.SafeOfCoinsId };
	static readonly string[] billPackIds = { AppEventHandler.BunchOfNutsId, AppEventHandler.HeapOfNutsId, AppEventHandler.CrateOfNutsId, AppEventHandler.SafeOfNutsId };

	public void BuyPackCoins(string packId)
	{
		int i = Array.IndexOf(coinPackIds, packId);
		if (i >= 0)
		{
			AddCoins(buyCoinsAmount[i], "Pack");
		}
	}

	public void BuyPackBills(string packId)
	{
		int i = Array.IndexOf(billPackIds, packId);
		if (i >= 0)
		{
			AddBills(buyBillsAmount[i], "Pack");
		}
	}

	public void AddCoins(int amount, string reason)
	{
		GameData.SaveCoin(GameData.LoadCoin() + amount);
		GUIController.instance.SetTotalCoins(GameData.LoadCoin());
		AlleTro.Bridge.logEventGoogleAnalytics("CoinsBalanceChange", reason + "-" + amount, GameData.LoadCoin().ToString());
		GameData.SaveToDisk();
	}

	public void AddBills(int amount, string reason)
	{
		GameData.SaveBill(GameData.LoadBill() + amount);
		GUIController.instance.SetTotalBills(GameData.LoadBill());
		AlleTro.Bridge.logEventGoogleAnalytics("BucksBalanceChange", reason + "-" + amount, GameData.LoadBill().ToString());
		GameData.SaveToDisk();
	}

	public void BuyImpulse()
	{
		if (Pay(impulse.price, impulse.priceType))
		{
			SetImpulsesOwned(GetImpulsesOwned() + 1);
		}
	}

	public void BuyShield()
	{
		if (Pay(shield.price, shield.priceType))
		{
			SetShieldsOwned(GetShieldsOwned() + 1);
		}
	}

	public void BuyFullMultiply()
	{
		if (Pay(fullMultiply.price, fullMultiply.priceType))
		{
			SetFullMultiplysOwned(GetFullMultiplysOwned() + 1);
		}
	}

	public int GetImpulsesOwned()
	{
		return GameData.LoadImpulses();
	}

	public int GetShieldsOwned()
	{
		return GameData.LoadShields();
	}

	public int GetFullMultiplysOwned()
	{
		return GameData.LoadFullMultiplys();
	}

	public void SetImpulsesOwned(int amount)
	{
		GameData.SaveImpulses(Mathf.Clamp(amount, 0, GameController.instace.consumibleItemsMax));
	}

	public void SetShieldsOwned(int amount)
	{
		GameData.SaveShields(Mathf.Clamp(amount, 0, GameController.instace.consumibleItemsMax));
	}

	public void SetFullMultiplysOwned(int amount)
	{
		GameData.SaveFullMultiplys(Mathf.Clamp(amount, 0, GameController.instace.consumibleItemsMax));
	}

	public bool IsUsingImpulse()
	{
		return usingImpulse;
	}

	public bool IsUsingShield()
	{
		return usingShield;
	}

	public bool IsUsingFullMultiply()
	{
		return usingFullMultiply;
	}

	// The Use coroutines take one item and switch the power-up on in the player's Controller for
	// GameController's duration; the item is in use while the power-up is on.
	public IEnumerator UseImpulse()
	{
		usingImpulse = true;
		SetImpulsesOwned(GetImpulsesOwned() - 1);
		GameData.SaveToDisk();
		Controller player = GameController.instace.GetPlayerController();
		player.ActivateImpulse(GameController.instace.impulseTime);
		while (player.IsImpulseActive())
		{
			yield return null;
		}
		usingImpulse = false;
	}

	public IEnumerator UseShield()
	{
		usingShield = true;
		SetShieldsOwned(GetShieldsOwned() - 1);
		GameData.SaveToDisk();
		Controller player = GameController.instace.GetPlayerController();
		player.timeShield = GameController.instace.shieldTime;
		while (player.IsShieldActive())
		{
			yield return null;
		}
		usingShield = false;
	}

	// The full multiply has no duration: it lasts the rest of the run.
	public IEnumerator UseFullMultiply()
	{
		usingFullMultiply = true;
		SetFullMultiplysOwned(GetFullMultiplysOwned() - 1);
		GameData.SaveToDisk();
		Controller player = GameController.instace.GetPlayerController();
		player.ActivateFullMultiply(float.MaxValue);
		GUIController.instance.ShowScoreReward();
		while (player.IsFullMultiplyActive())
		{
			yield return null;
		}
		usingFullMultiply = false;
	}

	// Draws one item and its amount, and gives it.
	public BoxItemInfo UseBox()
	{
		BoxItemInfo info = new BoxItemInfo();
		int total = 0;
		foreach (BoxItemData d in boxItems)
		{
			total += d.weight;
		}
		int r = UnityEngine.Random.Range(0, total);
		BoxItemData drawn = boxItems[0];
		foreach (BoxItemData d in boxItems)
		{
			if (r < d.weight)
			{
				drawn = d;
				break;
			}
			r -= d.weight;
		}
		info.item = drawn.item;
		info.amount = UnityEngine.Random.Range(drawn.amountMin, drawn.amountMax + 1);
		if (info.item == BoxItem.Car || info.item == BoxItem.Skin)
		{
			info.amount = DrawLocked(info.item == BoxItem.Car);
			if (info.amount < 0)
			{
				// Nothing left to unlock: coins instead.
				info.item = BoxItem.Coin;
				info.amount = Array.Find(boxItems, d => d.item == BoxItem.Coin).amountMax;
			}
		}
		switch (info.item)
		{
			case BoxItem.Impulse:
				SetImpulsesOwned(GetImpulsesOwned() + info.amount);
				break;
			case BoxItem.Shield:
				SetShieldsOwned(GetShieldsOwned() + info.amount);
				break;
			case BoxItem.FullMultiply:
				SetFullMultiplysOwned(GetFullMultiplysOwned() + info.amount);
				break;
			case BoxItem.Coin:
			case BoxItem.Superpack_Coins:
				AddCoins(info.amount, "Box");
				break;
			case BoxItem.Bill:
			case BoxItem.Superpack_Bills:
				AddBills(info.amount, "Box");
				break;
			case BoxItem.Car:
				GameData.SaveUnlockCarBox(info.amount, true);
				UnlockCar(info.amount, false, false);
				break;
			case BoxItem.Skin:
				GameData.SaveUnlockSkin(info.amount, true);
				RefreshUnlocks();
				break;
		}
		GameData.SaveToDisk();
		return info;
	}

	// A random locked car (or skin) that the reward panel can show, or -1.
	int DrawLocked(bool car)
	{
		int shown = car ? Mathf.Min(players.Length, GUIController.instance.boxCar.Length) : Mathf.Min(skins.Length, GUIController.instance.boxSkin.Length);
		System.Collections.Generic.List<int> locked = new System.Collections.Generic.List<int>();
		for (int i = 0; i < shown; i++)
		{
			if (!(car ? players[i].isUnLock : skins[i].isUnLock))
			{
				locked.Add(i);
			}
		}
		return locked.Count == 0 ? -1 : locked[UnityEngine.Random.Range(0, locked.Count)];
	}

	public bool IsFreeBoxAvailable()
	{
		return !MaxFreeBoxes() && now() >= GetNextFreeBoxTime();
	}

	public bool IsFreeBoxResetTime()
	{
		return now() >= GetNextFreeBoxResetTime();
	}

	public bool MaxFreeBoxes()
	{
		return GameData.LoadFreeBoxCount() >= freeBoxesPerDay;
	}

	// A new period: no box taken yet, one available now.
	public void ResetFreeBox()
	{
		GameData.SaveFreeBoxCount(0);
		GameData.SaveFreeBoxTime(now());
		GameData.SaveFreeBoxResetTime(now().AddHours(freeBoxResetHours));
		GameData.SaveToDisk();
	}

	public void UseFreeBox()
	{
		GameData.SaveFreeBoxCount(GameData.LoadFreeBoxCount() + 1);
		GameData.SaveFreeBoxTime(now().AddHours(freeBoxWaitHours));
		GameData.SaveToDisk();
		GUIController.instance.FreeBox();
		GUIController.instance.OpenPanelReward(GUIController.RewardType.Box);
	}

	public DateTime GetNextFreeBoxTime()
	{
		return GameData.LoadFreeBoxTime();
	}

	public DateTime GetNextFreeBoxResetTime()
	{
		return GameData.LoadFreeBoxResetTime();
	}

	// The intro shows the selected car running from the start of the road.
	public void StartAnimation()
	{
		GetPlayer().SetActive(true);
		GetPlayer().GetComponent<AnimatorController>().CharacterRun();
	}

	// The car stays where the intro left it: the race goes on from there.
	public void EndAnimation()
	{
	}

	// The chasing enemy of the intro appears behind the car; GameController brings it close.
	public void StartEnemyAnimation()
	{
		enemyFollow.transform.position = GetPlayer().transform.position - new Vector3(0, 0, 20);
		enemyFollow.SetActive(true);
		AnimatorController anim = enemyFollow.GetComponent<AnimatorController>();
		if (anim != null)
		{
			anim.CharacterRun();
		}
	}

	public void EndEnemyAnimation()
	{
		enemyFollow.SetActive(false);
	}

	// The menu's buildings are scenery that is not rebuilt here.
	public void ShowBuildingsBehind()
	{
	}
}
