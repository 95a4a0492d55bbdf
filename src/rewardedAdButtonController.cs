/*
 * Drives the rewarded-ad button owned by globalAdsController, which calls StartButton once and
 * then toggles the button from its polling loop. A click shows gold particles and a loading popup,
 * blocks further clicks for two seconds and asks the controller to play an ad.
 */
using UnityEngine;
using System.Collections;

public class rewardedAdButtonController : MonoBehaviour {

	GameObject thisButtonGo;
	public UIButton thisButton;
	
	[HideInInspector]
	public globalAdsController globalAdControl;
	public GameObject loadingPopup;
	public GameObject goldParticles;
	public UIPlayTween tweener;
	
	/// <summary>
	/// Must run first: HideButton and ShowButton rely on thisButtonGo, which is set only here.
	/// </summary>
	public void StartButton()
	{
		thisButtonGo=this.gameObject;
		thisButton=thisButtonGo.GetComponent<UIButton>();
	}
	
	public void EnableButton()
	{
		tweener.Play(true);
		EnableButtonVisual(true);
		
	}
	
	public void DisableButton()
	{	
		EnableButtonVisual(false);
	}
	
	public void HideButton()
	{
		
		HideShowAllVisual(false);
	}
	
	/// <summary>
	/// Shows again all sprites and textures that HideButton hid.
	/// </summary>
	public void ShowButton()
	{
		HideShowAllVisual(true);
		tweener.Play(true);
	}
	
	
	void EnableButtonVisual(bool isEnabled)
	{
		thisButton.isEnabled=isEnabled;
	}
	
	void HideShowAllVisual(bool isShow)
	{
		foreach (UISprite sprite in thisButtonGo.GetComponentsInChildren<UISprite>() ) {
			sprite.enabled=isShow;
		}
		foreach (UITexture texture in thisButtonGo.GetComponentsInChildren<UITexture>() ) {
			texture.enabled=isShow;
		}
	}
	
	public void OnClick()
	{
		goldParticles.SetActive(true);
		
				StartCoroutine( AutomaticLoadingPopup() );
		
		
		EnableButtonVisual(false);
		// Disabling the collider as well as the button blocks repeat clicks until the popup
		// coroutine restores both.
		collider.enabled=false;
		
		tweener.Play(true);
		
		globalAdControl.PlayerWantsAd();
	}
	
		IEnumerator AutomaticLoadingPopup()
	{
		loadingPopup.SetActive(true);
		yield return new WaitForSeconds(2);
		// Re-enables after two seconds whatever the ad state; the next poll disables it again if
		// no platform is ready.
		EnableButtonVisual(true);
		collider.enabled=true;
		goldParticles.SetActive(false);
			loadingPopup.SetActive(false);
		
	}
}
