/*
 * Picks the right and left weapon IDs, either at random or from stored preferences, when
 * StartActual is called; Start only frees unused assets.
 */
using UnityEngine;
using System;

public class pistolResourceManager : MonoBehaviour {

	public string[] playerPistolsNames;
	
	//random selector
	public int rightPistolID=1;
	public int leftPistolID;
	public bool randomPistols;
	
	private Camera mainCam;
	private Vector3 behindCam;

	private void Start () {

		//remove unused resources
		Resources.UnloadUnusedAssets();
		GC.Collect();
	}
	
	//waits for request to start
	public void StartActual () {
		
		//data init
		mainCam=Camera.main;
		behindCam=-(mainCam.transform.forward*20);
		behindCam=new Vector3(behindCam.x,-20,behindCam.z);
		
		if (randomPistols){
			//randomizer	
			rightPistolID=UnityEngine.Random.Range(1,playerPistolsNames.Length);
			leftPistolID=UnityEngine.Random.Range(1,playerPistolsNames.Length);
		}else{
			//defined 
			rightPistolID=PlayerPrefs.GetInt("Acc_PistolRight")-1000;
			leftPistolID=PlayerPrefs.GetInt("Acc_PistolLeft")-1000;
			if(Debug.isDebugBuild){
				Debug.Log ("rightPistolID "+rightPistolID+"   leftPistolID "+leftPistolID);
			}
		}
		
	}
	
	public void InstancePistolsToScene () {

	}
}
