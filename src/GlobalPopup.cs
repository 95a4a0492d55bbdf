/*
 * Creates popup windows under one shared parent object and hands their text and timing to the
 * GlobalPopupActual component on each new instance. Awake stores the object this script sits on as
 * that parent, so it must run before any static method is called; otherwise those methods pass a
 * null parent to NGUITools.AddChild. Each static method loads a prefab by name from Resources,
 * adds a copy under the parent, and calls the matching show method on it.
 */
using UnityEngine;
using System.Net.NetworkInformation;

public class GlobalPopup : MonoBehaviour {
	
	// Code for instnatiating a EMPTY POPUP ITEM // all the code for displaying it happens in the GlobalPopupActual.cs script // http://forum.unity3d.com/threads/159861-PopUp-windows?p=1096072&viewfull=1#post1096072
	// Modified the code a bit to suit my needs
	
	public static GameObject thisGameobject; // initialized from the eye bg script to be used for the tutorial in the level1 // so it stays open when the eye bg is closed 15 seconds after the player dies  
	
	/// <summary>
	/// Static, so it is shared by every caller; each Awake overwrites it.
	/// </summary>
	static GameObject popupParent;

	void Awake()
	{
		// If several GlobalPopup objects wake, the last one becomes the parent of all later
		// popups.
		popupParent = gameObject;
	}
	
	
	/// <summary>
	/// The only entry point that passes a rate-button flag on, using the large prefab.
	/// </summary>
	public static void SimplePopupInstance(string titleText, string descriptionText, bool isRateButtonActive, float popupDelaySecs, bool pauseGame, bool destroyOnNextSceneLoad)
	{
		GameObject popupGo = NGUITools.AddChild(popupParent, Resources.Load("POPUP_SIMPLE_ROOT") as GameObject);
		
		GlobalPopupActual globalPopupActualInstance = popupGo.GetComponent<GlobalPopupActual>();
		
		globalPopupActualInstance.ShowPopupInstance(titleText, descriptionText, isRateButtonActive, popupDelaySecs, pauseGame, destroyOnNextSceneLoad);
	}
	
	public static void SimplePopupInstanceSmall(string titleText, string descriptionText, float popupDelaySecs, bool pauseGame, bool destroyOnNextSceneLoad)
	{
		GameObject popupGo = NGUITools.AddChild(popupParent, Resources.Load("POPUP_SIMPLE_SMALL_ROOT") as GameObject);
		
		GlobalPopupActual globalPopupActualInstance = popupGo.GetComponent<GlobalPopupActual>();
		
		globalPopupActualInstance.ShowPopupInstanceSmall(titleText, descriptionText, popupDelaySecs, pauseGame, destroyOnNextSceneLoad);
	}
	
	/// <summary>
	/// Shows a small popup at most once per PlayerPrefs key; only the key's presence is checked,
	/// not its stored value.
	/// </summary>
	public static void SimplePopupInstanceSmallOneTime(string titleText, string descriptionText, float popupDelaySecs, bool pauseGame, string playerPrefsKey, bool destroyOnNextSceneLoad)
	{
		if(!PlayerPrefs.HasKey(playerPrefsKey))
		{
			GameObject popupGo = NGUITools.AddChild(popupParent, Resources.Load("POPUP_SIMPLE_SMALL_ROOT") as GameObject);
			
			GlobalPopupActual globalPopupActualInstance = popupGo.GetComponent<GlobalPopupActual>();
			
			globalPopupActualInstance.ShowPopupInstanceSmall(titleText, descriptionText, popupDelaySecs, pauseGame, destroyOnNextSceneLoad);
			
			// The key is written as soon as the popup is scheduled, so a delayed popup counts as
			// shown even if it never appears.
			PlayerPrefs.SetInt(playerPrefsKey, 1);
		}
	}
	
	/// <summary>
	/// Uses the achievement prefab but fills it through the small popup's show method.
	/// </summary>
	public static void SimplePopupInstanceAchievement(string titleText, string descriptionText, float popupDelaySecs, bool pauseGame, bool destroyOnNextSceneLoad)
	{
		GameObject popupGo = NGUITools.AddChild(popupParent, Resources.Load("POPUP_SIMPLE_ACHIEVEMENT") as GameObject);
		
		GlobalPopupActual globalPopupActualInstance = popupGo.GetComponent<GlobalPopupActual>();
		
		globalPopupActualInstance.ShowPopupInstanceSmall(titleText, descriptionText, popupDelaySecs, pauseGame, destroyOnNextSceneLoad);
	}
	
	
	/// <summary>
	/// Takes no delay or pause settings; those are left to GlobalPopupActual.SimpleLoadingPopup and
	/// the prefab.
	/// </summary>
	public static void SimpleLoadingPopup(string titleText, string descriptionText, bool isShow, bool destroyOnNextSceneLoad, bool isAutoDestroy)
	{
		GameObject popupGo = NGUITools.AddChild(popupParent, Resources.Load("POPUP_SIMPLE_LOADING") as GameObject);
		
		GlobalPopupActual globalPopupActualInstance = popupGo.GetComponent<GlobalPopupActual>();
		
		globalPopupActualInstance.SimpleLoadingPopup(titleText, descriptionText, isShow, destroyOnNextSceneLoad, isAutoDestroy);
	}

}
