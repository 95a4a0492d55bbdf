using UnityEngine;

/// <summary>
/// Adds purchasableGoldCoin to the encrypted coin total stored under Enc_GC.
/// </summary>
public class purchaseGoldCoin : MonoBehaviour 
	{
	RootGameDataSaveLoad RootGameDataController;
	public int purchasableGoldCoin = 100;
	public float realPrice = 0.99f;
	
	
	public void purchaseAssetActual ()
	{
		int oldCoinValue = CryptoPlayerPrefs.GetInt("Enc_GC");
		int newCoinValue = oldCoinValue + purchasableGoldCoin;
		CryptoPlayerPrefs.SetInt("Enc_GC", newCoinValue);
	}	
	}
