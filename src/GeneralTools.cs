using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shared game state and helpers. The wallet lives in CryptoPlayerPrefs under the same keys that
/// RootGameDataSaveLoad creates on the first run (Enc_GC, Enc_PlayersDollar, Enc_Prestige).
/// </summary>
public static class GeneralTools {

	// countdown phase of the running duel; the triggers fire from phase 4 on
	public static int countDownClockMode = 0;
	public static bool GamePaused = false;

	public static bool playerWantsToSeeAds = true;
	public static bool PremiumUser = false;
	public static int SinglePlayerDuelCount = 0;

	public static Texture2D playerPortraitBig;
	public static Texture2D enemyPortraitBig;

	// healers left, kept in prefs, so that every label shows the saved count
	public static int healerCount {
		get { return CryptoPlayerPrefs.GetInt(healerCountPrefsEntry); }
		set { CryptoPlayerPrefs.SetInt(healerCountPrefsEntry, value); }
	}
	const string healerCountPrefsEntry = "Enc_HealerCount";
	const string healerSlotPrefsEntry = "Acc_Health";

	// ids of the bought items, filled by RefreshInventoryFromPrefs
	public static List<int> BoughtItemIdList = new List<int>();

	#region Wallet
	public static void AddGoldCoinsToAccount(int amount) {
		CryptoPlayerPrefs.SetInt("Enc_GC", CryptoPlayerPrefs.GetInt("Enc_GC") + amount);
		RefreshMoneyLabels();
	}

	public static void AddDollar(int amount) {
		CryptoPlayerPrefs.SetInt("Enc_PlayersDollar", CryptoPlayerPrefs.GetInt("Enc_PlayersDollar") + amount);
		RefreshMoneyLabels();
	}

	// earned prestige is checked against the achievement milestones
	public static void AddPrestige(int amount) {
		CryptoPlayerPrefs.SetInt("Enc_Prestige", CryptoPlayerPrefs.GetInt("Enc_Prestige") + amount);
		RefreshMoneyLabels();
		PlayerAchievementManager achievements = Object.FindObjectOfType<PlayerAchievementManager>();
		if (amount > 0 && achievements != null) achievements.CheckPrestigeAchievement(CryptoPlayerPrefs.GetInt("Enc_Prestige"));
	}

	public static bool isBankGoldCoinEnough(int price) {
		return CryptoPlayerPrefs.GetInt("Enc_GC") >= price;
	}

	public static bool isBankDollarEnough(int price) {
		return CryptoPlayerPrefs.GetInt("Enc_PlayersDollar") >= price;
	}

	public static void purchaseAssetWithGold(int price) {
		AddGoldCoinsToAccount(-price);
	}

	public static void purchaseAssetWithDollar(int price) {
		AddDollar(-price);
	}

	// the counters show the wallet only once a moneyGuiManager has woken
	static void RefreshMoneyLabels() {
		if (Object.FindObjectOfType(typeof(moneyGuiManager)) != null) {
			moneyGuiManager.ChangeMoneyLabels();
		}
	}
	#endregion

	#region Healer
	// the healer is active while an item sits in the health slot of the inventory
	public static bool isHealerActive {
		get { return PlayerPrefs.GetInt(healerSlotPrefsEntry) > 0; }
	}

	public static void ReadCacheHealerData() {
		healerCount = CryptoPlayerPrefs.GetInt(healerCountPrefsEntry);
	}

	public static void SaveHealerCount() {
		CryptoPlayerPrefs.SetInt(healerCountPrefsEntry, healerCount);
	}
	#endregion

	#region Inventory
	// an item is owned when its bought count, kept under its id (see buyAsset), is above 0
	public static void RefreshInventoryFromPrefs() {
		BoughtItemIdList = new List<int>();
		for (int id = 1000; id <= 3999; id++) {
			if (CryptoPlayerPrefs.HasKey(id.ToString()) && CryptoPlayerPrefs.GetInt(id.ToString()) > 0) {
				BoughtItemIdList.Add(id);
			}
		}
	}
	#endregion

	/// <summary>
	/// Sends the message to every active GameObject; objects without a receiver are skipped.
	/// </summary>
	public static void sendBroadcastAll(string message) {
		foreach (GameObject go in Object.FindObjectsOfType(typeof(GameObject))) {
			if (go != null && go.activeInHierarchy) {
				go.SendMessage(message, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public static float Remap(float value, float from1, float to1, float from2, float to2) {
		return (value - from1) / (to1 - from1) * (to2 - from2) + from2;
	}

	public static int Remap(int value, int from1, int to1, int from2, int to2) {
		return (value - from1) * (to2 - from2) / (to1 - from1) + from2;
	}
}
