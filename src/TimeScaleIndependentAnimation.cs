/*
 * Plays one Animation state at a time by advancing its normalizedTime by hand with the inherited
 * deltaTime instead of the Animation's own clock. Play resets and enables the state, and Update
 * drives it each frame, restarting looping states and calling the optional completion handler for
 * other states.
 */
using UnityEngine;

public class TimeScaleIndependentAnimation : TimeScaleIndependentUpdate {
	public bool                  playOnStart;
	public string                playOnStartStateName;
	
	AnimationState           currentState;
	System.Action            currentCompletionHandler; // Use C# delegate for callback function outside this script
	float                    elapsedTime;
	bool                     playing;
	
	void Start() {
		if ( playOnStart ) {
			Play( playOnStartStateName );
		}
	}
	
	protected override void Update() {
		// Runs the inherited update before its deltaTime is added to the elapsed time.
		base.Update();
		if ( playing ) {
			elapsedTime += deltaTime;
			// Example: a length of 2 with 1.5 elapsed gives normalizedTime 0.75.
			currentState.normalizedTime = elapsedTime / currentState.length;
			if ( elapsedTime >= currentState.length ) {
				playing = false;
				if ( currentState.wrapMode == WrapMode.Loop ) {
					// The restart passes no handler, so a looping state's completion handler is
					// cleared after the first cycle.
					Play( currentState.name );
				} else {
					if ( currentCompletionHandler != null ) currentCompletionHandler();
				}
			}
		}
	}
	
	public void Play( string stateName, System.Action completionHandler = null ) {
		elapsedTime = 0;
		currentState                 = animation[ stateName ];
		currentState.normalizedTime  = 0;
		currentState.enabled         = true;
		currentState.weight          = 1;
		currentCompletionHandler     = completionHandler;
		playing                      = true;
	}
}
