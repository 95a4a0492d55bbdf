/*
 * Shows its panel and plays its UIPlayTween forward, or plays it backward on request or when
 * Escape is released.
 */
using UnityEngine;

public class panelEnableAndTween : MonoBehaviour {

	public void EnableSelfAndTween()
	{
		this.gameObject.SetActive(true);
		
		this.GetComponent<UIPlayTween>().Play(true);
	}

	public void TweenThis()
	{
		this.GetComponent<UIPlayTween>().Play(false);
	}

	public void DisableSelf()
	{
		TweenThis();

		this.gameObject.SetActive(true);
	}


	void LateUpdate () {
		if(Input.GetKeyUp(KeyCode.Escape))
		{
			DisableSelf();
		}
	}
}
