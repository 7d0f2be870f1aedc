using System;
using UnityEngine;

// The collect missions: one after another, each lasts daysPerMission days, in which its amount must be collected for its reward.
public class CollectMission : MonoBehaviour
{
	public enum RewardType
	{
		Coin,
		Bill,
		Impulse,
		Shield
	}

	[Serializable]
	public class Reward
	{
		public RewardType item;
		public int amount;
	}

	[Serializable]
	public class Mission
	{
		public int amount;
		public Reward reward;
	}

	public static CollectMission instance;

	public Mission[] missions;
	public int daysPerMission = 1;

	DateTime start;
	int current;
	int amount;
	bool[] succeed;
	bool rewardDone;

	void Awake()
	{
		instance = this;
		start = new DateTime(GameData.LoadCollectMissionStart() * TimeSpan.TicksPerDay);
		current = GameData.LoadCollectMissionCurrent();
		amount = GameData.LoadCollectMissionAmount();
		succeed = new bool[missions.Length];
		for (int i = 0; i < missions.Length; i++)
			succeed[i] = GameData.LoadCollectMissionSucceed(i);
		rewardDone = GameData.LoadCollectMissionRewardDone();
		CheckTimeCollectMission();
	}

	public void Save()
	{
		GameData.SaveCollectMissionStart((int)(start.Ticks / TimeSpan.TicksPerDay));
		GameData.SaveCollectMissionCurrent(current);
		GameData.SaveCollectMissionAmount(amount);
		for (int i = 0; i < missions.Length; i++)
			GameData.SaveCollectMissionSucceed(i, succeed[i]);
		GameData.SaveCollectMissionRewardDone(rewardDone);
	}

	// The mission of the current period starts from zero; after the last one a new series begins.
	public void CheckTimeCollectMission()
	{
		DateTime today = DailyMission.now().Date;
		int index = (today - start).Days / daysPerMission;
		if (index < 0 || index >= missions.Length)
		{
			start = today;
			index = 0;
			current = -1;
			for (int i = 0; i < missions.Length; i++)
				succeed[i] = false;
		}
		if (index == current)
			return;
		current = index;
		amount = 0;
		rewardDone = false;
		Save();
	}

	// For the gameplay: the player collected some items.
	public void AddCollected(int count)
	{
		if (IsCollectMissionDone())
			return;
		amount = Mathf.Min(amount + count, GetMissionAmount());
		if (IsCollectMissionDone())
		{
			succeed[current] = true;
			GUIController.instance.ShowRewardHud(false, false, true);
		}
		Save();
	}

	public int GetCurrentMission()
	{
		return current;
	}

	public int GetCurrentAmount()
	{
		return amount;
	}

	public int GetMissionAmount()
	{
		return missions[current].amount;
	}

	public bool IsMissionSucceed(int mission)
	{
		return succeed[mission];
	}

	public bool IsCollectMissionDone()
	{
		return amount >= GetMissionAmount();
	}

	public bool IsCollectMissionRewardDone()
	{
		return rewardDone;
	}

	// Time left until the current mission's period ends.
	public string GetTimeLeftStr()
	{
		return DailyMission.TimeStr(start.AddDays((current + 1) * daysPerMission) - DailyMission.now());
	}

	public Reward GetReward()
	{
		return missions[current].reward;
	}

	public void GiveReward()
	{
		if (!IsCollectMissionDone() || rewardDone)
			return;
		rewardDone = true;
		Reward reward = GetReward();
		switch (reward.item)
		{
			case RewardType.Coin:
				ShopCharacter.instance.AddCoins(reward.amount, "CollectMission");
				break;
			case RewardType.Bill:
				ShopCharacter.instance.AddBills(reward.amount, "CollectMission");
				break;
			case RewardType.Impulse:
				GameController.instace.GotImpulse(reward.amount);
				break;
			case RewardType.Shield:
				GameController.instace.GotShield(reward.amount);
				break;
		}
		Save();
		GUIController.instance.OpenPanelReward(GUIController.RewardType.Collect);
	}
}
