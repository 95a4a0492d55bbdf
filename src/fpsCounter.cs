/*
 * Measures frame rate in an endless coroutine started from Start. Each pass counts the frames
 * rendered while waiting frequency seconds, divides by the real time that passed, rounds the
 * result into FramesPerSec and shows it in the GUIText when one is assigned.
 */
using UnityEngine;
using System.Collections;

public class fpsCounter : MonoBehaviour {
	
	private float frameCount = 0;
	private float dt = 0.0f;
	private float fps = 0.0f;
	private float updateRate = 4.0f;
	public float frequency = 0.5F;
	public int FramesPerSec { get; protected set; }
	public GUIText text;
	// Use this for initialization
	
	void Start(){
		
		StartCoroutine(FPS());
	}
	
	private IEnumerator FPS(){
		for(;;){
			// Capture frame-per-second
			int lastFrameCount = Time.frameCount;
			float lastTime = Time.realtimeSinceStartup;
			yield return new WaitForSeconds(frequency);
			float timeSpan = Time.realtimeSinceStartup - lastTime;
			// For example, 30 frames over 0.5 seconds gives FramesPerSec = 60.
			int frameCount = Time.frameCount - lastFrameCount;
			
			// Display it
			FramesPerSec = Mathf.RoundToInt (frameCount / timeSpan);
			if(text!=null){
				text.text = FramesPerSec.ToString() + " fps";
			}
		}
	}
	

}
