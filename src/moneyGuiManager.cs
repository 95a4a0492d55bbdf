using UnityEngine;


/// <summary>
/// Labels and cache are static so other classes can refresh the counters without a reference; they
/// hold the last instance that ran Awake.
/// </summary>
public class moneyGuiManager : MonoBehaviour {

	public GameObject goldCoinsLabel;
	public GameObject dollarLabel;
	public GameObject prestigeLabel;

	public GameObject healerRoot;

	private static UILabel goldLabelActual;
	private static UILabel dollarLabelActual;
	private static UILabel prestigeLabelActual;
	private static UILabel healerLabelActual;	

	private static UIPlayTween goldLabelTween;
	private static UIPlayTween dollarLabelTween;
	private static UIPlayTween prestigeLabelTween;
	private static UIPlayTween healerLabelTween;

	private static UISprite healerSprite;

	/// <summary>
	/// Starting at -1, and set back to it by each Awake, makes the first refresh always write and
	/// animate every label of the new instance, because stored values are compared against it.
	/// </summary>
	private static int oldDollar = -1;
	private static int oldGold = -1;
	private static int oldPrestige = -1;
	private static int oldHealer = -1;

	public static bool isHealerSelected = true;
	public static bool isHealerHidden = true;

	void Awake () {
		if (Debug.isDebugBuild)Debug.Log("money controller started" );

		// These reads only make sure the keys exist; the results are unused.
		CryptoPlayerPrefs.GetInt("Enc_GC"); //if encrypted player prefs doesnt have this key, it generates one with default value which is here set to jest the same value as non encrypted variation
		CryptoPlayerPrefs.GetInt("Enc_PlayersDollar");
		CryptoPlayerPrefs.GetInt("Enc_Prestige");

		goldLabelActual = goldCoinsLabel.GetComponent<UILabel>();
		dollarLabelActual = dollarLabel.GetComponent<UILabel>();
		prestigeLabelActual= prestigeLabel.GetComponent<UILabel>();
		healerLabelActual= healerRoot.GetComponentInChildren<UILabel>();

		goldLabelTween = goldCoinsLabel.GetComponent<UIPlayTween>();
		dollarLabelTween = dollarLabel.GetComponent<UIPlayTween>();
		prestigeLabelTween = prestigeLabel.GetComponent<UIPlayTween>();
		healerLabelTween = healerRoot.GetComponentInChildren<UIPlayTween>();

		healerSprite = healerRoot.GetComponent<UISprite>();        

		oldDollar = oldGold = oldPrestige = oldHealer = -1;
		ChangeMoneyLabels();
		ChangeHealthLabel();
	}

	public static void ChangeMoneyLabels (){
		int gc = CryptoPlayerPrefs.GetInt("Enc_GC");
		int dlr = CryptoPlayerPrefs.GetInt("Enc_PlayersDollar");
		int prestige = CryptoPlayerPrefs.GetInt("Enc_Prestige");

		// A counter's tween plays only when its value changes, so repeated refreshes do not
		// retrigger the animation.
		if (gc != oldGold) {
			goldLabelActual.text = gc.ToString();
			goldLabelTween.Play(true);
			oldGold = gc;
		}

		if (dlr != oldDollar) {
			dollarLabelActual.text = dlr.ToString();
			dollarLabelTween.Play(true);
			oldDollar = dlr;
		}

		if (prestige != oldPrestige) {
			prestigeLabelActual.text = prestige.ToString();
			prestigeLabelTween.Play(true);
			oldPrestige = prestige;
		}
	}

	public static void ChangeHealthLabel (){
		int hlr = GeneralTools.healerCount;
		// The healer icon shows only with a positive count, healer selected and not hidden;
		// otherwise it is made invisible and the cached count is left untouched.
		if (hlr > 0  && isHealerSelected == true && !isHealerHidden) {
			healerSprite.alpha = 0.8f;
			if (hlr != oldHealer) {
				healerLabelActual.text = hlr.ToString();
				healerLabelTween.Play(true);
				oldHealer = hlr;
			}			
		} else {
			healerSprite.alpha = 0;
		}
	}

}
