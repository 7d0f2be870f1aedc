using System;
using UnityEngine;
using I2.Loc;

// The mission groups: the missions shown in the menu, their progress during the run and the score multiplier they earn.
public class Missions : MonoBehaviour
{
	public enum Type
	{
		Distance,
		SaveMe,
		PoliceHits
	}

	[Serializable]
	public class Mission
	{
		public string key;
		public Type type;
		public float amount;
		public bool oneRace;
	}

	public static Missions instance;

	public Mission[] missions;
	public int[] missionsPerGroup;

	int missionGroup;
	int missionGroupRace;
	float[] progress;

	// The total of police hits, kept in GameData as they happen (the tutorial compares it with the saved total).
	public int PoliceHits { get { return GameData.LoadTotalPoliceHits(); } }

	void Awake()
	{
		instance = this;
		missionGroup = GameData.LoadMissionGroup();
		missionGroupRace = missionGroup;
		progress = new float[missions.Length];
		for (int i = 0; i < missions.Length; i++)
			progress[i] = GameData.LoadMissionProgress(i);
	}

	void Start()
	{
		GameController.instace.OnPlay += OnRaceStart;
		GameController.instace.OnGameFinished += Save;
	}

	public void Save()
	{
		GameData.SaveMissionGroup(missionGroup);
		for (int i = 0; i < missions.Length; i++)
			GameData.SaveMissionProgress(i, progress[i]);
	}

	void OnRaceStart()
	{
		missionGroupRace = missionGroup;
		for (int i = 0; i < missions.Length; i++)
		{
			if (missions[i].oneRace && !GameData.LoadMissionDone(i))
				progress[i] = 0f;
		}
	}

	public LanguageSource GetLanguageSource()
	{
		return LocalizationManager.Sources[0];
	}

	public string GetKey(int mission)
	{
		return missions[mission].key;
	}

	public bool AllMissionsDone()
	{
		return missionGroup >= missionsPerGroup.Length;
	}

	public int GetFirstMissionInGroup()
	{
		int first = 0;
		for (int g = 0; g < missionGroup && g < missionsPerGroup.Length; g++)
			first += missionsPerGroup[g];
		return first;
	}

	// Once every group is done, the size of the last group (the callers step back by it).
	public int GetNumMissionsInGroup()
	{
		return missionsPerGroup[Mathf.Min(missionGroup, missionsPerGroup.Length - 1)];
	}

	public int GetMissionGroup()
	{
		return missionGroup;
	}

	// The group when the race started.
	public int GetMissionGroupRace()
	{
		return missionGroupRace;
	}

	// 1, plus 1 for each group done.
	public int GetScoreMultiplyReward()
	{
		return missionGroup + 1;
	}

	public void AddDistance(float distance)
	{
		Advance(Type.Distance, distance);
	}

	public void OnPlayerUsesSaveMe()
	{
		Advance(Type.SaveMe, 1f);
	}

	// For the gameplay: the police hit the player.
	public void AddPoliceHit()
	{
		GameData.SaveTotalPoliceHits(GameData.LoadTotalPoliceHits() + 1);
		Advance(Type.PoliceHits, 1f);
	}

	void Advance(Type type, float value)
	{
		if (AllMissionsDone())
			return;
		int first = GetFirstMissionInGroup();
		int last = first + GetNumMissionsInGroup();
		for (int i = first; i < last; i++)
		{
			if (missions[i].type == type && !GameData.LoadMissionDone(i))
			{
				progress[i] += value;
				if (progress[i] >= missions[i].amount)
				{
					GameData.SaveMissionDone(i, true);
					GUIController.instance.ShowRewardHud(false, true, false);
				}
			}
		}
		if (IsGroupDone())
		{
			// The info panel keeps the finished group, all marked, until the race ends and it changes group.
			GUIController.instance.UpdateInfoMissions(false);
			missionGroup++;
			Save();
		}
	}

	bool IsGroupDone()
	{
		int first = GetFirstMissionInGroup();
		for (int i = first; i < first + GetNumMissionsInGroup(); i++)
		{
			if (!GameData.LoadMissionDone(i))
				return false;
		}
		return true;
	}

	// A bought mission is done at once; true when that finishes the group, which then moves on to the next.
	public bool CompleteMission(int mission)
	{
		GameData.SaveMissionDone(mission, true);
		if (!IsGroupDone())
			return false;
		missionGroup++;
		Save();
		return true;
	}
}
