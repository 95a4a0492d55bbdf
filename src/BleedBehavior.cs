/*
 * Drives blood effects for a camera: BloodSplat maps a fatality level to a full-screen thump on
 * the overlay's animator and a viewport rectangle, then restarts GenerateDrop. GenerateDrop turns
 * one random point in that rectangle into a world position each frame until dropCount reaches
 * maxBleedDrops, then resets the count. Start caches the animator and camera these calls rely on.
 */
using UnityEngine;
using System.Collections;

public class BleedBehavior : MonoBehaviour {
	
	private Vector3 dropPosition = Vector3.zero;
	
	private Camera mainCam;
	
	public float dropMultiplier = 1;
	
	public float dropRandomSecMax = 3;
	
	public float dropRandomSecMin = 1;
	
	public int maxBleedDrops = 10;
	
	private Vector3[] pointList;
	
	private float randomX;
	private float randomY;
	private Transform instancedDrop;
	
	private bleedScreenAnimator bleedScrController;
	
	public GameObject scrBloodPrefab;
	
	private int dropCount;
	

	/// <summary>
	/// Viewport bounds in 0–1 units; Start sets all to -1, so early drops map to viewport (-1,-1).
	/// </summary>
	private float scrnXmin;
	private float scrnXmax;
	private float scrnYmin;
	private float scrnYmax;

	[HideInInspector]
	public bool isPresetRain;

	public void Awake(){
	}
	// Use this for initialization
	void Start () {	
		bleedScrController = scrBloodPrefab.GetComponent<bleedScreenAnimator>();
		scrBloodPrefab.SetActive(true);
		

		mainCam = GetComponentInParent<Camera>();
		if(mainCam == null)
			mainCam = Camera.main;
		
		dropCount = 0;
		scrBloodPrefab.SetActive(false);
		
		scrnXmin = -1;
		scrnXmax = -1;
		scrnYmin = -1;
		scrnYmax = -1;

		//start blood rain on birth
		StartCoroutine(GenerateDrop());
	}
	
	//As the name suggests, it's for full screen blood
	public void FullScreenBlood(float minScrBloodAlpha, float maxScrBloodAlpha, float thumpSecs) {
		scrBloodPrefab.SetActive(true);

		StartCoroutine(bleedScrController.ThumpBlood(minScrBloodAlpha, maxScrBloodAlpha, thumpSecs));
	}
	
	
	public void BloodSplat(int fatalityLevel) {
		
		// Levels outside 1–5 keep the previous rectangle, but drops still regenerate.
		switch (fatalityLevel){
		case 1:
			FullScreenBlood(0F, 0.3f, 2f);
			scrnXmin = 0;
			scrnXmax = 0.1f;
			scrnYmin = 0f;
			scrnYmax = 1;
			break;

		case 2:
			FullScreenBlood(0F, 0.3f, 2f);
			scrnXmin = 0.9f;
			scrnXmax = 1;
			scrnYmin = 0f;
			scrnYmax = 1;
			break;
			
		case 3:
			FullScreenBlood(0F, 0.3f, 3f);
			scrnXmin = 0;
			scrnXmax = 1f;
			scrnYmin = 0.3f;
			// Min exceeds max, but Random.Range still returns a value between them, spanning 0 to
			// 0.3.
			scrnYmax = 0;
			break;
				
		case 4:
			FullScreenBlood(-0.2F, 0.2f, 10f);
			scrnXmin = 0;
			scrnXmax = 1;
			scrnYmin = 0;
			scrnYmax = 1;
			break;
			
		case 5:
			FullScreenBlood(-0.2F, 0.2f, 10f);
			scrnXmin = 0;
			scrnXmax = 1f;
			scrnYmin = 0.8f;
			scrnYmax = 1;
			break;
		}	
		
		
		
		StartCoroutine(GenerateDrop());
		
		
	}
	
	//Picks drop positions at random screen coords
	private IEnumerator GenerateDrop() {
		while (maxBleedDrops > dropCount) {
			randomX = Random.Range(scrnXmin, scrnXmax);
			randomY = Random.Range(scrnYmin, scrnYmax);
			// Depth is 0.4 units past the near clip plane, so a 0.3 near plane gives 0.7.
			dropPosition = mainCam.ViewportToWorldPoint(new Vector3(randomX, randomY, mainCam.nearClipPlane + 0.4f));


			
			dropCount++;
			
			yield return null;
		}
		
		dropCount = 0;
	}
}
