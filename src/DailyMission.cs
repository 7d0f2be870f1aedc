using System;
using UnityEngine;

// The daily mission: four symbols to find in a day, and a reward that grows with each day in a row.
public class DailyMission : MonoBehaviour
{
	[Serializable]
	public class Reward
	{
		public int amount;
	}

	public static DailyMission instance;
	public static Func<DateTime> now = () => DateTime.Now;

	// The coins of each day in a row; the last one stays once reached.
	public Reward[] rewards;
	// The symbols a day's mission is drawn from.
	public string[] symbols = { "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M", "N", "O", "P", "Q", "R", "S", "T", "U", "V", "W", "X", "Y", "Z" };

	DateTime day;
	string[] symbol = new string[4];
	bool[] symbolDone = new bool[4];
	bool rewardDone;

	void Awake()
	{
		instance = this;
		day = new DateTime(GameData.LoadDailyMissionDay() * TimeSpan.TicksPerDay);
		for (int i = 0; i < 4; i++)
		{
			symbol[i] = GameData.LoadDailyMissionSymbol(i);
			symbolDone[i] = GameData.LoadDailyMissionSymbolDone(i);
		}
		rewardDone = GameData.LoadDailyMissionRewardDone();
		CheckTimeDailyMission();
	}

	public void Save()
	{
		GameData.SaveDailyMissionDay((int)(day.Ticks / TimeSpan.TicksPerDay));
		for (int i = 0; i < 4; i++)
		{
			GameData.SaveDailyMissionSymbol(i, symbol[i]);
			GameData.SaveDailyMissionSymbolDone(i, symbolDone[i]);
		}
		GameData.SaveDailyMissionRewardDone(rewardDone);
	}

	// A new day draws four new symbols. The reward day moves on when yesterday's reward was taken, else starts over.
	public void CheckTimeDailyMission()
	{
		DateTime today = now().Date;
		if (today == day)
			return;
		int rewardDay = GameData.LoadDailyMissionReward();
		if (today == day.AddDays(1) && rewardDone)
			rewardDay = Mathf.Min(rewardDay + 1, rewards.Length - 1);
		else
			rewardDay = 0;
		GameData.SaveDailyMissionReward(rewardDay);
		day = today;
		for (int i = 0; i < 4; i++)
		{
			do
				symbol[i] = symbols[UnityEngine.Random.Range(0, symbols.Length)];
			while (Array.IndexOf(symbol, symbol[i], 0, i) >= 0);
			symbolDone[i] = false;
		}
		rewardDone = false;
		Save();
	}

	// For the gameplay: the player found symbol 0..3 of today's mission.
	public void CollectSymbol(int index)
	{
		if (symbolDone[index])
			return;
		symbolDone[index] = true;
		Save();
		GUIController.instance.ShowSymbolsHud();
		if (IsDailyMissionDone())
			GUIController.instance.ShowRewardHud(true, false, false);
	}

	public bool IsDailyMissionDone()
	{
		return symbolDone[0] && symbolDone[1] && symbolDone[2] && symbolDone[3];
	}

	public bool IsDailyMissionRewardDone()
	{
		return rewardDone;
	}

	public string GetSymbol1() { return symbol[0]; }
	public string GetSymbol2() { return symbol[1]; }
	public string GetSymbol3() { return symbol[2]; }
	public string GetSymbol4() { return symbol[3]; }
	public bool GetSymbolDone1() { return symbolDone[0]; }
	public bool GetSymbolDone2() { return symbolDone[1]; }
	public bool GetSymbolDone3() { return symbolDone[2]; }
	public bool GetSymbolDone4() { return symbolDone[3]; }

	// Time left until the day's end, as hh:mm:ss.
	public string GetTimeLeftStr()
	{
		return TimeStr(day.AddDays(1) - now());
	}

	public static string TimeStr(TimeSpan left)
	{
		if (left < TimeSpan.Zero)
			left = TimeSpan.Zero;
		return ((int)left.TotalHours).ToString("00") + ":" + left.Minutes.ToString("00") + ":" + left.Seconds.ToString("00");
	}

	public Reward GetReward()
	{
		return rewards[GameData.LoadDailyMissionReward()];
	}

	public void GiveReward()
	{
		if (!IsDailyMissionDone() || rewardDone)
			return;
		rewardDone = true;
		ShopCharacter.instance.AddCoins(GetReward().amount, "DailyMission");
		Save();
		GUIController.instance.OpenPanelReward(GUIController.RewardType.DailyMission);
	}
}
