/*
 * Holds the game's audio clips and plays them from this object. playFX fires one-shot effects,
 * which can overlap. playFxLoop and stopFxLoop control a single looping source that is added the
 * first time it is needed.
 */
using UnityEngine;

public class soundController : MonoBehaviour
{

    public AudioClip shoot;
    public AudioClip hitWood;
    public AudioClip hitMetal;    
    public AudioClip trigger;    
    public AudioClip holsterOut;    
    public AudioClip holsterIn;    
    public AudioClip hitGround;
    public AudioClip pistolTwirling;
    public AudioClip ticTocClock;
    public AudioClip gongClock;    
    public AudioClip ready;
    public AudioClip steady;
    public AudioClip fire;
    public AudioClip notYet;

    AudioSource looperSource;

    public bool playFX(AudioClip FxName)
    {
        // Plays through the AudioSource already on this object; the method always returns true.
        audio.PlayOneShot(FxName);
        return true;
    }

    public bool playFxLoop(AudioClip FxName)
    {
        // Adds the looping AudioSource on the first call; later calls reuse it, so stopFxLoop
        // stops the one loop that plays.
        if (looperSource == null)
            looperSource = gameObject.AddComponent("AudioSource") as AudioSource;  
        looperSource.loop = true;  
        looperSource.clip = FxName;   
        looperSource.Play();
        return true;
    }

    public bool stopFxLoop()
    {
        // playFxLoop must have run first, because that is where looperSource is created.
        looperSource.Stop();
        return true;
    }

}
