using UnityEngine;

/// <summary>
/// Instance to generate when clicking on Banner
/// </summary>
public class BankManager : MonoBehaviour {
		
	private UIPlayTween tweener;

	private void Start(){

		tweener = GetComponent<UIPlayTween>();
	}

	public void DestroyBankInstance(){

		// Play(false) runs the attached tweens backward to close the popup.
		tweener.Play(false);
		Destroy(gameObject, 0.35f);

		gameObject.SetActive(false);

	}
}
