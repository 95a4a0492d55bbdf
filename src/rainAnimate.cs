/*
 * Flipbook rain: swaps the main texture through the frames at framesPerSecond while on is set.
 */
using UnityEngine;

public class rainAnimate : MonoBehaviour {
	
	// The texture's array containing the animation frames
	public Texture2D[] frames;
	public bool on;	
	// The animation speed, number of frames per seconds
	public float framesPerSecond=16;
	// Use this for initialization
	void Start () {
	}
 
	// Update is called once per frame
	void Update () {
		if (on)
			{
			// Calculate current frame index.  The modulo operator (%) is used to make
			// it loop back to zero after reaching the end of our sequence.
			int index = Mathf.RoundToInt (Time.time * framesPerSecond);
			// At 16 fps and 2.03 s the index rounds to 32; with 10 frames it wraps to 2. An empty
			// frames array would make this divide by zero.
			index = index % frames.Length;
			renderer.material.SetTexture("_MainTex", frames[index]);
			}
	}
}
