using UnityEngine;
using I2.Loc;

/// <summary>
/// The LAN duel end screen (GAME_END_LAN). finalLevel is above 0 for a win, below 0 for a loss and
/// 0 for a draw; finalHB is the fatality level (1 to 5) of the deciding shot.
/// </summary>
public class EndGameVisualManager : MonoBehaviour {

	public GameObject wonVisual;
	public GameObject lostVisual;
	public GameObject drawVisual;

	public UILabel flickTimeLabel;
	public UILabel hitLabel;
	public UILabel moneyLabel;
	public UILabel prestigeLabel;

	// the damage terms that playerCameraController shows for each fatality level
	string[] hitTerms = {"", "playerDamage_001", "playerDamage_002", "playerDamage_003", "playerDamage_005", "playerDamage_004"};

	public void UpdateGameEndData(int finalLevel, float finalFF, int finalHB, int money, int prestige) {
		wonVisual.SetActive(finalLevel > 0);
		lostVisual.SetActive(finalLevel < 0);
		drawVisual.SetActive(finalLevel == 0);

		flickTimeLabel.text = finalFF.ToString("0.000");
		if (finalHB >= 1 && finalHB <= 5) {
			hitLabel.text = ScriptLocalization.Get(hitTerms[finalHB]);
		} else {
			hitLabel.text = string.Empty;
		}
		moneyLabel.text = money.ToString();
		prestigeLabel.text = "+" + prestige + ScriptLocalization.Get("PRESTIGE");
	}

	// also reached by GeneralTools.sendBroadcastAll when the player leaves or rematches
	public void DestroyVisualDataInstance() {
		Destroy(gameObject);
	}
}
