/*
 * Its Start and Update are empty, so attaching it changes nothing.
 */
using UnityEngine;
using DarkTonic.MasterAudio;
public class mainSoundLevels : MonoBehaviour
{
	void Start()
	{
	}
	
	void Update () {
		
	}
}
