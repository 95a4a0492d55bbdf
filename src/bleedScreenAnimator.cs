using UnityEngine;
using System.Collections;

/// <summary>
/// Full screen blood. ThumpBlood raises the blood's "_alpha" from minAlpha to maxAlpha and back
/// over thumpSecs, then hides the object. Values below 0 are shown as fully clear.
/// </summary>
public class bleedScreenAnimator : MonoBehaviour {

	public IEnumerator ThumpBlood(float minAlpha, float maxAlpha, float thumpSecs) {
		float elapsed = 0;
		while (elapsed < thumpSecs) {
			elapsed += Time.deltaTime;
			float beat = Mathf.Sin(Mathf.PI * Mathf.Clamp01(elapsed / thumpSecs));
			renderer.material.SetFloat("_alpha", Mathf.Clamp01(Mathf.Lerp(minAlpha, maxAlpha, beat)));
			yield return null;
		}
		renderer.material.SetFloat("_alpha", 0);
		gameObject.SetActive(false);
	}
}
