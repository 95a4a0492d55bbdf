using UnityEngine;

public class prereqChecker : MonoBehaviour {
	
	/// <summary>
	/// this script checks if player meets the prereqs and closes or opens collider and displays message 
	/// 
	/// </summary>
	
	public GameObject prestigeWarningGo;
	/// <summary>
	/// Compared with the encrypted "Enc_Prestige" value, which reads 0 when missing, so any prereq
	/// above 0 locks a new player.
	/// </summary>
	public int minPrestigePrereq;
	private UILabel warningLabel;
	
	private Collider _myCol;

	// Use this for initialization
	void Start () {
		
		_myCol=GetComponent<Collider>();
		
		int playerPrestigeLvl = CryptoPlayerPrefs.GetInt("Enc_Prestige");
		
		warningLabel=prestigeWarningGo.GetComponentInChildren<UILabel>(); 
		
		// A player below the required prestige loses the collider, so the entry cannot be clicked,
		// and sees e.g. "min. 3" over "Prestige".
		if (minPrestigePrereq > playerPrestigeLvl) 
		{
			_myCol.enabled=false;
			prestigeWarningGo.SetActive(true);
			warningLabel.text= "min. "+ minPrestigePrereq +"\n"+"Prestige";
		}
		else
		{
			_myCol.enabled=true;
			prestigeWarningGo.SetActive(false);
		}
	}

}
