/*
 * Grants a one-time reward when the player's prestige falls in one of ten fixed milestone windows.
 * The caller passes the current prestige. The method adds gold coins equal to the milestone, shows
 * a localized achievement popup, and records a persistent CryptoPlayerPrefs flag so the same
 * milestone cannot pay out twice. These flags are the only state involved.
 */
using UnityEngine;
using I2.Loc;

public class PlayerAchievementManager : MonoBehaviour {

	/// <summary>
	/// At most one milestone pays out per call, because the branches form an else-if chain. Each
	/// window covers the milestone and the nine values above it. Prestige 205 with no
	/// Achievement_Prestige200 flag adds 200 coins, shows ach_msg_002 and sets the flag. Prestige
	/// 210 or 150 matches no window and does nothing. A call must land inside a window for its
	/// milestone to fire, so a jump from 195 to 215 passes 200 without a reward.
	/// </summary>
	public void CheckPrestigeAchievement(int currentPrestige){

		// The flag test comes last, so a claimed milestone falls through to the later branches.
		// Those cannot match, because the windows never overlap, so the call has no effect.
		if (currentPrestige >= 100 && currentPrestige < 110 && !CryptoPlayerPrefs.HasKey("Achievement_Prestige100")) {
			GeneralTools.AddGoldCoinsToAccount (100);
			string toPopupAchivement = ScriptLocalization.Get ("ach_msg_001");
			GlobalPopup.SimplePopupInstanceAchievement (ScriptLocalization.Get ("ach_msg_title"), toPopupAchivement, 0, false, true);
			// The flag is set only after the coins and popup. Only the key's presence is ever
			// tested; the stored value 1 is not read.
			CryptoPlayerPrefs.SetInt ("Achievement_Prestige100", 1);
		} else if (currentPrestige >= 200 && currentPrestige < 210 && !CryptoPlayerPrefs.HasKey("Achievement_Prestige200")) {
			GeneralTools.AddGoldCoinsToAccount (200);
			string toPopupAchivement = ScriptLocalization.Get ("ach_msg_002");
			GlobalPopup.SimplePopupInstanceAchievement (ScriptLocalization.Get ("ach_msg_title"), toPopupAchivement, 0, false, true);
			CryptoPlayerPrefs.SetInt ("Achievement_Prestige200", 1);
		} else if (currentPrestige >= 300 && currentPrestige < 310 && !CryptoPlayerPrefs.HasKey("Achievement_Prestige300")) {
			GeneralTools.AddGoldCoinsToAccount (300);
			string toPopupAchivement = ScriptLocalization.Get ("ach_msg_003");
			GlobalPopup.SimplePopupInstanceAchievement (ScriptLocalization.Get ("ach_msg_title"), toPopupAchivement, 0, false, true);
			CryptoPlayerPrefs.SetInt ("Achievement_Prestige300", 1);
		} else if (currentPrestige >= 400 && currentPrestige < 410 && !CryptoPlayerPrefs.HasKey("Achievement_Prestige400")) {
			GeneralTools.AddGoldCoinsToAccount (400);
			string toPopupAchivement = ScriptLocalization.Get ("ach_msg_004");
			GlobalPopup.SimplePopupInstanceAchievement (ScriptLocalization.Get ("ach_msg_title"), toPopupAchivement, 0, false, true);
			
			CryptoPlayerPrefs.SetInt ("Achievement_Prestige400", 1);
		} else if (currentPrestige >= 500 && currentPrestige < 510 && !CryptoPlayerPrefs.HasKey("Achievement_Prestige500")) {
			GeneralTools.AddGoldCoinsToAccount (500);
			string toPopupAchivement = ScriptLocalization.Get ("ach_msg_005");
			GlobalPopup.SimplePopupInstanceAchievement (ScriptLocalization.Get ("ach_msg_title"), toPopupAchivement, 0, false, true);
			
			CryptoPlayerPrefs.SetInt ("Achievement_Prestige500", 1);
		} else if (currentPrestige >= 600 && currentPrestige < 610 && !CryptoPlayerPrefs.HasKey("Achievement_Prestige600")) {
			GeneralTools.AddGoldCoinsToAccount (600);
			string toPopupAchivement = ScriptLocalization.Get ("ach_msg_006");
			GlobalPopup.SimplePopupInstanceAchievement (ScriptLocalization.Get ("ach_msg_title"), toPopupAchivement, 0, false, true);
			
			CryptoPlayerPrefs.SetInt ("Achievement_Prestige600", 1);
		} else if (currentPrestige >= 700 && currentPrestige < 710 && !CryptoPlayerPrefs.HasKey("Achievement_Prestige700")) {
			GeneralTools.AddGoldCoinsToAccount (700);
			string toPopupAchivement = ScriptLocalization.Get ("ach_msg_007");
			GlobalPopup.SimplePopupInstanceAchievement (ScriptLocalization.Get ("ach_msg_title"), toPopupAchivement, 0, false, true);
			
			CryptoPlayerPrefs.SetInt ("Achievement_Prestige700", 1);
		} else if (currentPrestige >= 1000 && currentPrestige < 1010 && !CryptoPlayerPrefs.HasKey("Achievement_Prestige1000")) {
			GeneralTools.AddGoldCoinsToAccount (1000);
			string toPopupAchivement = ScriptLocalization.Get ("ach_msg_008");
			GlobalPopup.SimplePopupInstanceAchievement (ScriptLocalization.Get ("ach_msg_title"), toPopupAchivement, 0, false, true);
			
			CryptoPlayerPrefs.SetInt ("Achievement_Prestige1000", 1);
		} else if (currentPrestige >= 1500 && currentPrestige < 1510 && !CryptoPlayerPrefs.HasKey("Achievement_Prestige1500")) {
			GeneralTools.AddGoldCoinsToAccount (1500);
			string toPopupAchivement = ScriptLocalization.Get ("ach_msg_009");
			GlobalPopup.SimplePopupInstanceAchievement (ScriptLocalization.Get ("ach_msg_title"), toPopupAchivement, 0, false, true);
			
			CryptoPlayerPrefs.SetInt ("Achievement_Prestige1500", 1);
		} else if (currentPrestige >= 2000 && currentPrestige < 2010 && !CryptoPlayerPrefs.HasKey("Achievement_Prestige2000")) {
			GeneralTools.AddGoldCoinsToAccount (2000);
			string toPopupAchivement = ScriptLocalization.Get ("ach_msg_010");
			GlobalPopup.SimplePopupInstanceAchievement (ScriptLocalization.Get ("ach_msg_title"), toPopupAchivement, 0, false, true);
			
			CryptoPlayerPrefs.SetInt ("Achievement_Prestige2000", 1);
		}
	}

}
