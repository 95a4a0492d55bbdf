/*
 * Fades a pooled object's shader "_alpha" value down after a delay, then despawns it into the
 * "screenDrops" pool. Alpha and colour are reset on each despawn so the next spawn starts from
 * startAlpha.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;

public class alphaAnimation : MonoBehaviour {
	public float startAlpha = 1;
	public float endAlpha  ;
	public float speedToTransparency = 0.3f ;
	public float delayAnimation = 1 ;
	public bool changeColor ;
	public Color startColor ;
	public Color endColor ;
	public bool AnimateAtStart ;
	Vector3 startScale;
	
	float currAlpha;
	
	void OnSpawned() {
		currAlpha = startAlpha;
		if (AnimateAtStart) {
			StartCoroutine("GoTransparent");
		}
	}
	
	public void ReticleDeactivate() {
		StartCoroutine("GoTransparent");
	}
	
	public IEnumerator GoTransparent() {
		
		yield return new WaitForSeconds(delayAnimation);
		
		// Alpha falls by speedToTransparency per second, so a fade from 1 to 0 at 0.3 takes about
		// 3.3 seconds after the delay.
		while(endAlpha < currAlpha) {
			
			currAlpha -= Time.deltaTime * speedToTransparency;
			renderer.material.SetFloat("_alpha" , currAlpha);
			
			yield return null;
		}
		
		PoolManager.Pools["screenDrops"].Despawn(transform , 0.3f);
		
		yield break;
	}
	
	void OnDespawned() {
		currAlpha = startAlpha;
		renderer.material.SetFloat("_alpha" , currAlpha);
		if (changeColor) {
			renderer.material.SetColor("_Color" , startColor);
		}
		
	}
	
	public void ChangeColor() {
		if (changeColor) {
			renderer.material.SetColor("_Color" , endColor);
		}
	}
}
