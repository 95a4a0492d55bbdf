/*
 * Drives a pooled circle effect. Every spawn restores alpha, colour and scale and restarts the
 * rotation tween. When AnimateAtStart is set, it fades alpha after a delay, and when DespawnAtEnd
 * is set it returns itself to the "screenDrops" pool after 1.3 seconds. ChangeColor swaps to
 * endColor on demand.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;
public class circletAnimation : MonoBehaviour 
{
	public float endAlpha;
	
	public float startAlpha=1;

	public Color loadingColor;
	public Color endColor;
	
	public float speedToTransparency=0.3f;

	public bool AnimateAtStart=false;
	public float delayAnimation=1.0f;
	
	Vector3 startScale;
	
	public UIPlayTween tweenRotation;
	float currAlpha; 
	
	public bool DespawnAtEnd;
	
	/// <summary>
	/// A pooled object is reset on every spawn, and alpha, colour, scale and tween restart each time.
	/// </summary>
	void OnSpawned()
	{
		currAlpha = startAlpha;
		renderer.material.SetFloat("_alpha", currAlpha);
		if(AnimateAtStart)
			StartCoroutine("circletDisappear");

		renderer.material.SetColor("_Color", loadingColor);
		transform.localScale = Vector3.one;
		tweenRotation.Play(true);

		if(DespawnAtEnd)
			PoolManager.Pools["screenDrops"].Despawn(transform,1.3f);
	}
	
	public IEnumerator circletDisappear()
	{
		yield return new WaitForSeconds(delayAnimation);
		// With startAlpha 1, endAlpha 0 and speed 0.3, the fade takes about 3.3 seconds after the
		// delay. If startAlpha is not above endAlpha, the loop is skipped.
		while(endAlpha < currAlpha)
		{
			currAlpha -=Time.deltaTime*speedToTransparency;
			
			renderer.material.SetFloat("_alpha",currAlpha);
			yield return null;
		}
		if(Debug.isDebugBuild)
			Debug.Log("circletDisappear");
		
		yield break;
	}
	
	public void ChangeColor()
	{
		renderer.material.SetColor("_Color", endColor);
		
	}
}
