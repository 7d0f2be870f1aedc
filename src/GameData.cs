/*
 * Wraps PlayerPrefs as one static accessor per saved value, so callers never handle key strings
 * themselves. Flags are stored as the ints 1 and 0, and per-item values build their key by
 * appending the index to a fixed prefix. Set calls only change PlayerPrefs in memory; SaveToDisk
 * marks the install and flushes them with PlayerPrefs.Save, and the shop calls it after each
 * purchase. SaveRace moves the finished run's money and distance from GameAttribute into the saved
 * totals.
 */
using UnityEngine;

// The saved data of the game, kept in PlayerPrefs.
public static class GameData
{
	// Saved data, runs and settings.
	static bool LoadFlag(string key, bool def)
	{
		// A missing key returns def turned into 0 or 1, so the default comes back unchanged; any
		// stored nonzero int reads as true.
		return PlayerPrefs.GetInt(key, def ? 1 : 0) != 0;
	}

	static void SaveFlag(string key, bool value)
	{
		// The only values this writes are 1 and 0, which LoadFlag reads back as true and false.
		PlayerPrefs.SetInt(key, value ? 1 : 0);
	}

	// True until the data has been written to disk once.
	public static bool IsFirstLoad()
	{
		// Only SaveToDisk writes "Installed", so this stays true until the first flush.
		return !PlayerPrefs.HasKey("Installed");
	}

	// True the first time it is asked (the first home screen), false ever after.
	public static bool IsFirstLaunch()
	{
		// Asking changes the answer: the key is set here, so a second call in the same session
		// returns false even before anything is flushed.
		bool first = !PlayerPrefs.HasKey("Launched");
		if (first)
			PlayerPrefs.SetInt("Launched", 1);
		return first;
	}

	public static void SaveToDisk()
	{
		// Setting the marker just before Save puts it on disk with the first flush, which is what
		// ends IsFirstLoad.
		PlayerPrefs.SetInt("Installed", 1);
		// Flushes every pending Set call, including the ones made by the other savers of this
		// class.
		PlayerPrefs.Save();
	}

	// Stores the finished run: money to the totals, the high score. The police hits are already
	// in the total: Missions adds each one as it happens (Missions.PoliceHits reads the total).
	public static void SaveRace()
	{
		// Reads the live run state, so it has to run before GameAttribute.Init or Reset, whose
		// Clear sets coin, bill and distance back to 0.
		GameAttribute run = GameAttribute.gameAttribute;
		// A saved 300 coins plus 45 from the run stores 345; the bill total adds up the same way.
		SaveCoin(LoadCoin() + run.coin);
		SaveBill(LoadBill() + run.bill);
		// The distance is truncated, so 1234.9 counts as 1234, and it replaces the high score only
		// when strictly greater.
		if ((int)run.distance > LoadHighScore())
			SaveHighScore((int)run.distance);
	}

	/// <summary>
	/// Skips any of the three whose instance is null; Missions.Save writes its group and every
	/// mission's progress.
	/// </summary>
	public static void SaveMissionsAttributes()
	{
		if (Missions.instance != null)
			Missions.instance.Save();
		if (DailyMission.instance != null)
			DailyMission.instance.Save();
		if (CollectMission.instance != null)
			CollectMission.instance.Save();
	}

	/// <summary>
	/// Totals read as 0 when the key is missing; the setters store whatever they are given.
	/// </summary>
	public static int LoadCoin() { return PlayerPrefs.GetInt("Coin", 0); }
	public static void SaveCoin(int coin) { PlayerPrefs.SetInt("Coin", coin); }
	public static int LoadBill() { return PlayerPrefs.GetInt("Bill", 0); }
	public static void SaveBill(int bill) { PlayerPrefs.SetInt("Bill", bill); }
	public static int LoadHighScore() { return PlayerPrefs.GetInt("HighScore", 0); }
	public static void SaveHighScore(int score) { PlayerPrefs.SetInt("HighScore", score); }
	/// <summary>
	/// Missions.AddPoliceHit adds 1 here for every hit, so SaveRace does not add them again.
	/// </summary>
	public static int LoadTotalPoliceHits() { return PlayerPrefs.GetInt("TotalPoliceHits", 0); }
	public static void SaveTotalPoliceHits(int hits) { PlayerPrefs.SetInt("TotalPoliceHits", hits); }

	/// <summary>
	/// A missing version reads as an empty string.
	/// </summary>
	public static string LoadBundleVersion() { return PlayerPrefs.GetString("BundleVersion", string.Empty); }
	public static void SaveBundleVersion(string version) { PlayerPrefs.SetString("BundleVersion", version); }

	/// <summary>
	/// All these flags default to false except Sound, which is on until saved off.
	/// </summary>
	public static bool LoadBuyingNutsFromSaveMe() { return LoadFlag("BuyingNutsFromSaveMe", false); }
	public static void SaveBuyingNutsFromSaveMe(bool value) { SaveFlag("BuyingNutsFromSaveMe", value); }
	public static bool LoadCoinsx2() { return LoadFlag("Coinsx2", false); }
	public static void SaveCoinsx2(bool value) { SaveFlag("Coinsx2", value); }
	public static bool LoadNoAds() { return LoadFlag("NoAds", false); }
	public static void SaveNoAds(bool value) { SaveFlag("NoAds", value); }
	public static bool LoadSound() { return LoadFlag("Sound", true); }
	public static void SaveSound(bool value) { SaveFlag("Sound", value); }

	// The social buttons show until clicked once (saved true).
	public static bool LoadFacebookButton() { return LoadFlag("FacebookButton", false); }
	public static void SaveFacebookButton(bool value) { SaveFlag("FacebookButton", value); }
	public static bool LoadTwitterButton() { return LoadFlag("TwitterButton", false); }
	public static void SaveTwitterButton(bool value) { SaveFlag("TwitterButton", value); }
	public static bool LoadGooglePlusButton() { return LoadFlag("GooglePlusButton", false); }
	public static void SaveGooglePlusButton(bool value) { SaveFlag("GooglePlusButton", value); }

	// The first play and the tutorial are pending until done.
	public static bool LoadFirstPlay() { return LoadFlag("FirstPlay", true); }
	/// <summary>
	/// FirstPlay and Tutorial default to true, so they count as pending on a fresh install.
	/// </summary>
	public static void SaveFirstPlay(bool value) { SaveFlag("FirstPlay", value); }
	public static bool LoadTutorial() { return LoadFlag("Tutorial", true); }
	public static void SaveTutorial(bool value) { SaveFlag("Tutorial", value); }
	public static bool LoadUsedSaveMe() { return LoadFlag("UsedSaveMe", false); }
	public static void SaveUsedSaveMe(bool value) { SaveFlag("UsedSaveMe", value); }

	public static int LoadImpulses() { return PlayerPrefs.GetInt("Impulses", 0); }
	public static void SaveImpulses(int amount) { PlayerPrefs.SetInt("Impulses", amount); }
	public static int LoadShields() { return PlayerPrefs.GetInt("Shields", 0); }
	public static void SaveShields(int amount) { PlayerPrefs.SetInt("Shields", amount); }
	public static int LoadFullMultiplys() { return PlayerPrefs.GetInt("FullMultiplys", 0); }
	public static void SaveFullMultiplys(int amount) { PlayerPrefs.SetInt("FullMultiplys", amount); }

	/// <summary>
	/// One key per car index, such as "NitroLevel2" for car 2; 0 is the starting level and
	/// BuyUpgrade stores the next one, level + 1.
	/// </summary>
	public static int LoadNitroLevel(int car) { return PlayerPrefs.GetInt("NitroLevel" + car, 0); }
	public static void SaveNitroLevel(int car, int level) { PlayerPrefs.SetInt("NitroLevel" + car, level); }
	public static int LoadMagnetLevel(int car) { return PlayerPrefs.GetInt("MagnetLevel" + car, 0); }
	public static void SaveMagnetLevel(int car, int level) { PlayerPrefs.SetInt("MagnetLevel" + car, level); }
	public static int LoadMultScoreLevel(int car) { return PlayerPrefs.GetInt("MultScoreLevel" + car, 0); }
	public static void SaveMultScoreLevel(int car, int level) { PlayerPrefs.SetInt("MultScoreLevel" + car, level); }

	/// <summary>
	/// The stored index is not range-checked here; ShopCharacter clamps it to its players and skins
	/// arrays.
	/// </summary>
	public static int LoadSelectPlayer() { return PlayerPrefs.GetInt("SelectPlayer", 0); }
	public static void SaveSelectPlayer(int car) { PlayerPrefs.SetInt("SelectPlayer", car); }
	public static int LoadSelectSkin() { return PlayerPrefs.GetInt("SelectSkin", 0); }
	public static void SaveSelectSkin(int skin) { PlayerPrefs.SetInt("SelectSkin", skin); }
	/// <summary>
	/// Car 0 is treated as owned by ShopCharacter whatever this flag says.
	/// </summary>
	public static bool LoadUnlockCar(int car) { return LoadFlag("UnlockCar" + car, false); }
	public static void SaveUnlockCar(int car, bool value) { SaveFlag("UnlockCar" + car, value); }
	// A car won from a box (not bought).
	public static bool LoadUnlockCarBox(int car) { return LoadFlag("UnlockCarBox" + car, false); }
	/// <summary>
	/// A key of its own, apart from UnlockCar; UseBox sets both for a car won from a box.
	/// </summary>
	public static void SaveUnlockCarBox(int car, bool value) { SaveFlag("UnlockCarBox" + car, value); }
	public static bool LoadUnlockSkin(int skin) { return LoadFlag("UnlockSkin" + skin, false); }
	public static void SaveUnlockSkin(int skin, bool value) { SaveFlag("UnlockSkin" + skin, value); }
	/// <summary>
	/// When true, RefreshUnlocks unlocks every car whatever the per-car flags say.
	/// </summary>
	public static bool LoadUnlockAllCars() { return LoadFlag("UnlockAllCars", false); }
	public static void SaveUnlockAllCars(bool value) { SaveFlag("UnlockAllCars", value); }

	/// <summary>
	/// The index counts across all groups, from Missions.GetFirstMissionInGroup plus the row.
	/// </summary>
	public static bool LoadMissionDone(int mission) { return LoadFlag("MissionDone" + mission, false); }
	public static void SaveMissionDone(int mission, bool value) { SaveFlag("MissionDone" + mission, value); }
	public static int LoadDailyMissionReward() { return PlayerPrefs.GetInt("DailyMissionReward", 0); }
	public static void SaveDailyMissionReward(int day) { PlayerPrefs.SetInt("DailyMissionReward", day); }
	public static int LoadPack() { return PlayerPrefs.GetInt("Pack", 0); }
	public static void SavePack(int pack) { PlayerPrefs.SetInt("Pack", pack); }
	public static int LoadPlayerAchievements() { return PlayerPrefs.GetInt("PlayerAchievements", 0); }
	public static void SavePlayerAchievements(int value) { PlayerPrefs.SetInt("PlayerAchievements", value); }

	/// <summary>
	/// The connection flag and counter default to false and 0.
	/// </summary>
	public static bool LoadPlayerConnected() { return LoadFlag("PlayerConnected", false); }
	public static void SavePlayerConnected(bool value) { SaveFlag("PlayerConnected", value); }
	public static int LoadPlayerConnectionAttemps() { return PlayerPrefs.GetInt("PlayerConnectionAttemps", 0); }
	public static void SavePlayerConnectionAttemps(int attemps) { PlayerPrefs.SetInt("PlayerConnectionAttemps", attemps); }
	public static bool LoadShowingLeaderboard() { return LoadFlag("ShowingLeaderboard", false); }
	public static void SaveShowingLeaderboard(bool value) { SaveFlag("ShowingLeaderboard", value); }

	// The shop and garage.
	// Free box times are kept as ticks in a string; a missing key reads as DateTime.MinValue.
	public static void SaveFreeBoxTime(System.DateTime time)
	{
		// Ticks are a long and PlayerPrefs has no 64-bit int setter, so they go in as a decimal
		// string.
		PlayerPrefs.SetString("FreeBoxTime", time.Ticks.ToString());
	}

	public static System.DateTime LoadFreeBoxTime()
	{
		// A missing key parses "0" into DateTime.MinValue, so any clock reading is later and the
		// first free box is available at once.
		return new System.DateTime(long.Parse(PlayerPrefs.GetString("FreeBoxTime", "0")));
	}

	public static void SaveFreeBoxResetTime(System.DateTime time)
	{
		PlayerPrefs.SetString("FreeBoxResetTime", time.Ticks.ToString());
	}

	public static System.DateTime LoadFreeBoxResetTime()
	{
		// Also MinValue when missing, so IsFreeBoxResetTime is true at first and starts a period.
		return new System.DateTime(long.Parse(PlayerPrefs.GetString("FreeBoxResetTime", "0")));
	}

	public static void SaveFreeBoxCount(int count)
	{
		// Boxes taken in the current period; ResetFreeBox stores 0 and UseFreeBox adds 1.
		PlayerPrefs.SetInt("FreeBoxCount", count);
	}

	public static int LoadFreeBoxCount()
	{
		// ShopCharacter.MaxFreeBoxes compares this with freeBoxesPerDay.
		return PlayerPrefs.GetInt("FreeBoxCount", 0);
	}


	// The missions.
	public static int LoadMissionGroup() { return PlayerPrefs.GetInt("MissionGroup", 0); }
	/// <summary>
	/// Missions increments the group; a value equal to missionsPerGroup.Length means every group is
	/// done.
	/// </summary>
	public static void SaveMissionGroup(int group) { PlayerPrefs.SetInt("MissionGroup", group); }
	public static float LoadMissionProgress(int mission) { return PlayerPrefs.GetFloat("MissionProgress" + mission, 0f); }
	/// <summary>
	/// Progress is a float, so distances accumulate without rounding; one key per mission index.
	/// </summary>
	public static void SaveMissionProgress(int mission, float value) { PlayerPrefs.SetFloat("MissionProgress" + mission, value); }
	public static int LoadDailyMissionDay() { return PlayerPrefs.GetInt("DailyMissionDay", 0); }
	public static void SaveDailyMissionDay(int day) { PlayerPrefs.SetInt("DailyMissionDay", day); }
	/// <summary>
	/// A missing symbol reads as an empty string.
	/// </summary>
	public static string LoadDailyMissionSymbol(int symbol) { return PlayerPrefs.GetString("DailyMissionSymbol" + symbol, ""); }
	public static void SaveDailyMissionSymbol(int symbol, string value) { PlayerPrefs.SetString("DailyMissionSymbol" + symbol, value); }
	public static bool LoadDailyMissionSymbolDone(int symbol) { return LoadFlag("DailyMissionSymbolDone" + symbol, false); }
	public static void SaveDailyMissionSymbolDone(int symbol, bool value) { SaveFlag("DailyMissionSymbolDone" + symbol, value); }
	public static bool LoadDailyMissionRewardDone() { return LoadFlag("DailyMissionRewardDone", false); }
	public static void SaveDailyMissionRewardDone(bool value) { SaveFlag("DailyMissionRewardDone", value); }
	/// <summary>
	/// The collect mission's start day, mission and amount are ints that default to 0.
	/// </summary>
	public static int LoadCollectMissionStart() { return PlayerPrefs.GetInt("CollectMissionStart", 0); }
	public static void SaveCollectMissionStart(int day) { PlayerPrefs.SetInt("CollectMissionStart", day); }
	public static int LoadCollectMissionCurrent() { return PlayerPrefs.GetInt("CollectMissionCurrent", 0); }
	public static void SaveCollectMissionCurrent(int mission) { PlayerPrefs.SetInt("CollectMissionCurrent", mission); }
	public static int LoadCollectMissionAmount() { return PlayerPrefs.GetInt("CollectMissionAmount", 0); }
	public static void SaveCollectMissionAmount(int amount) { PlayerPrefs.SetInt("CollectMissionAmount", amount); }
	public static bool LoadCollectMissionSucceed(int mission) { return LoadFlag("CollectMissionSucceed" + mission, false); }
	public static void SaveCollectMissionSucceed(int mission, bool value) { SaveFlag("CollectMissionSucceed" + mission, value); }
	public static bool LoadCollectMissionRewardDone() { return LoadFlag("CollectMissionRewardDone", false); }
	public static void SaveCollectMissionRewardDone(bool value) { SaveFlag("CollectMissionRewardDone", value); }
}
