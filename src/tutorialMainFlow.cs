/*
 * Runs a three-step pistol tutorial. Start waits one frame, then StartTutorials caches the pistol
 * components and launches tutorialFlow. tutorialFlow reads the shared tutorialStep to set which
 * pistol is visible and can fire, and which navigation buttons show, then starts that step's
 * coroutine. Each step coroutine slows Time.timeScale to 0.7, shows a localized title and dialogue
 * lines with timed tweens, plays the hand and tap animations, then restores time and shows the
 * navigation buttons again. GoNextStep, GoPrevStep and ShowMeAgain change or keep the step and
 * rerun tutorialFlow, which first stops any step still running.
 */
using UnityEngine;
using System.Collections;
using I2.Loc;

public class tutorialMainFlow : MonoBehaviour {

public Animation handPointer;
public Animation tapperCircle;
public Animation handPointerOffhand;
public Animation tapperCircleOffhand;

public UILabel tutorialStepName;
private UIPlayTween tutorialStepNameTween;
public UILabel dialogueLabel;
private UIPlayTween dialogueLabelAlphaTween;

public GameObject mainPistolRoot;
public GameObject offHandPistolRoot;

private SkinnedMeshRenderer mainPistolModelRenderer;
private SkinnedMeshRenderer offhandPistolModelRenderer;

private pistolHandlerRealtime mainPH;
private pistolHandlerRealtime offhandPH;
private pistolTrigger mainTrigger;
private pistolTrigger offhandTrigger;

private GameObject mainPistolModel;
private GameObject offhandPistolModel;

/// <summary>
/// Clips are played by name on the Animation components below, so each clip must also be added to
/// the matching component under the same name.
/// </summary>
public AnimationClip firstStepAnimationHand;
public AnimationClip firstStepAnimationTapper;
public AnimationClip secondStepAnimationHandMain;
public AnimationClip secondStepAnimationHandOffhand;
public AnimationClip secondStepAnimationTapper;
public AnimationClip thirdStepAnimationHandOffhand;
public AnimationClip thirdStepAnimationTapper;

/// <summary>
/// Kept in the range 1 to 3 by GoNextStep and GoPrevStep; tutorialFlow has no case for other values
/// and then only resets.
/// </summary>
public int tutorialStep = 1;

public GameObject navigateStepButtons;
public GameObject nextButton;
public GameObject prevButton;

IEnumerator Start () {
	// Waits a frame, so the practice controller has made the pistols read here.
	yield return null;
	StartTutorials();
}

/// <summary>
/// Must run before any other public method, since they all rely on the components cached here.
/// </summary>
public void StartTutorials () {
	dialogueLabelAlphaTween = dialogueLabel.GetComponent<UIPlayTween>();
	tutorialStepNameTween = tutorialStepName.GetComponent<UIPlayTween>();

	tutorialStep = 1;

	mainPH = mainPistolRoot.GetComponent<pistolHandlerRealtime>();
	offhandPH = offHandPistolRoot.GetComponent<pistolHandlerRealtime>();

	mainTrigger = mainPistolRoot.GetComponent<pistolTrigger>();
	offhandTrigger = offHandPistolRoot.GetComponent<pistolTrigger>();

	mainPistolModel = mainPH.pistolModel;
	offhandPistolModel = offhandPH.pistolModel;

	mainPistolModelRenderer = mainPistolModel.GetComponentInChildren<SkinnedMeshRenderer>();
	offhandPistolModelRenderer = offhandPistolModel.GetComponentInChildren<SkinnedMeshRenderer>();

	StartCoroutine(tutorialFlow());
}

/// <summary>
/// The step coroutines are started by string name so that these string-based StopCoroutine calls
/// can stop them; a step cut short would otherwise keep changing the labels and leave time slowed
/// to 0.7.
/// </summary>
void ResetSteps (){
	StopCoroutine("FirstStepShowMeActual");
	StopCoroutine("SecondStepShowMeActual");
	StopCoroutine("ThirdStepShowMeActual");

	dialogueLabel.text = string.Empty;
	handPointer.Stop();
	tapperCircle.Stop();
	handPointerOffhand.Stop();
	tapperCircleOffhand.Stop();

	Time.timeScale = 1f;
}

IEnumerator tutorialFlow (){
	ResetSteps();

	// Step 1 uses only the main pistol, step 2 uses both, and step 3 uses only the off-hand
	// pistol. The matching trigger is switched off wherever a pistol model is hidden.
	switch (tutorialStep) {
	case 1: nextButton.SetActive(true); prevButton.SetActive(false);
		mainPistolModelRenderer.enabled = true; 
		offhandPistolModelRenderer.enabled = false;

		mainTrigger.triggerActive = true;
		offhandTrigger.triggerActive = false;
		
		FirstStepShowMe();

	break;
	case 2:  nextButton.SetActive(true); prevButton.SetActive(true);
		mainPistolModelRenderer.enabled = true; 
		offhandPistolModelRenderer.enabled = true;

		mainTrigger.triggerActive = true;
		offhandTrigger.triggerActive = true;
		
		SecondStepShowMe();

	break;
	case 3: nextButton.SetActive(false); prevButton.SetActive(true);
		mainPistolModelRenderer.enabled = false; 
		offhandPistolModelRenderer.enabled = true;

		mainTrigger.triggerActive = false;
		offhandTrigger.triggerActive = true;

		ThirdStepShowMe();

	break;
	}

	yield break;
}

/// <summary>
/// These wrappers give buttons a parameterless entry point and keep the by-name start that
/// ResetSteps depends on.
/// </summary>
public void FirstStepShowMe(){
	StartCoroutine("FirstStepShowMeActual");
}

public void SecondStepShowMe(){
	StartCoroutine("SecondStepShowMeActual");
}

public void ThirdStepShowMe(){
	StartCoroutine("ThirdStepShowMeActual");
}

public IEnumerator FirstStepShowMeActual () {
	// The step buttons stay hidden until the step ends, so the player cannot move to another step
	// partway through.
	navigateStepButtons.SetActive(false);
	tutorialStepName.text = ScriptLocalization.Get("tut1001", false);
	tutorialStepNameTween.Play(true);
	Time.timeScale = 0.7f;
	// WaitForSeconds uses scaled time, so at 0.7 this 2.3 s wait lasts about 2.3 / 0.7 ≈ 3.3 s of
	// real time. Every later wait in the step is stretched by the same factor.
	yield return new WaitForSeconds(2.3f);
	tutorialStepNameTween.Play(false);

	dialogueLabelAlphaTween.Play(true);
	dialogueLabel.text = ScriptLocalization.Get("tut1002", false);
	yield return new WaitForSeconds(3f);
	dialogueLabelAlphaTween.Play(false);

	handPointer.Play(firstStepAnimationHand.name);
	tapperCircle.Play(firstStepAnimationTapper.name);

	yield return new WaitForSeconds(2f);

	dialogueLabelAlphaTween.Play(true);
	dialogueLabel.text = ScriptLocalization.Get("tut1003", false);
	yield return new WaitForSeconds(3f);

	dialogueLabelAlphaTween.Play(true);
	dialogueLabel.text = ScriptLocalization.Get("tut1004", false);
	yield return new WaitForSeconds(1.7f);

	dialogueLabelAlphaTween.Play(true);
	dialogueLabel.text = ScriptLocalization.Get("tut1005", false);
	yield return new WaitForSeconds(4f);

	dialogueLabel.text = string.Empty;
	// Restoring the time scale here ends the slow motion when the step finishes; ResetSteps does
	// the same when a step is cut short.
	Time.timeScale = 1f;
	navigateStepButtons.SetActive(true);
	yield break;
}

public IEnumerator SecondStepShowMeActual () {
	navigateStepButtons.SetActive(false);
	tutorialStepName.text = ScriptLocalization.Get("tut2001", false);
	tutorialStepNameTween.Play(true);
	Time.timeScale = 0.7f;
	yield return new WaitForSeconds(2.3f);
	tutorialStepNameTween.Play(false);

	dialogueLabelAlphaTween.Play(true);
	dialogueLabel.text = ScriptLocalization.Get("tut2002", false);
	yield return new WaitForSeconds(3f);
	dialogueLabelAlphaTween.Play(false);
	
	handPointer.Play(secondStepAnimationHandMain.name);
	tapperCircle.Play(secondStepAnimationTapper.name);

	// Both tap circles use the same tapper clip, while each hand has its own clip.
	handPointerOffhand.Play(secondStepAnimationHandOffhand.name);
	tapperCircleOffhand.Play(secondStepAnimationTapper.name);
	
	yield return new WaitForSeconds(2f);

	dialogueLabelAlphaTween.Play(true);
	dialogueLabel.text = ScriptLocalization.Get("tut2003", false);
	yield return new WaitForSeconds(3f);

	dialogueLabelAlphaTween.Play(true);
	dialogueLabel.text = ScriptLocalization.Get("tut2004", false);
	yield return new WaitForSeconds(1.7f);

	dialogueLabelAlphaTween.Play(true);
	dialogueLabel.text = ScriptLocalization.Get("tut2005", false);
	yield return new WaitForSeconds(4f);

	dialogueLabel.text = string.Empty;
	Time.timeScale = 1f;
	navigateStepButtons.SetActive(true);
	yield break;
}

public IEnumerator ThirdStepShowMeActual () {
	navigateStepButtons.SetActive(false);
	tutorialStepName.text = ScriptLocalization.Get("tut3001", false);
	tutorialStepNameTween.Play(true);
	Time.timeScale = 0.7f;
	yield return new WaitForSeconds(2.3f);
	tutorialStepNameTween.Play(false);

	dialogueLabelAlphaTween.Play(true);
	dialogueLabel.text = ScriptLocalization.Get("tut3002", false);
	yield return new WaitForSeconds(3f);
	dialogueLabelAlphaTween.Play(false);

	handPointerOffhand.Play(thirdStepAnimationHandOffhand.name);
	tapperCircleOffhand.Play(thirdStepAnimationTapper.name);
	
	yield return new WaitForSeconds(2f);

	dialogueLabelAlphaTween.Play(true);
	dialogueLabel.text = ScriptLocalization.Get("tut3003", false);
	yield return new WaitForSeconds(3f);

	dialogueLabelAlphaTween.Play(true);
	dialogueLabel.text = ScriptLocalization.Get("tut3004", false);
	// This wait is 1 s rather than the 1.7 s the other steps use. This step also shows one more
	// line (tut3006) before it ends.
	yield return new WaitForSeconds(1f);

	dialogueLabelAlphaTween.Play(true);
	dialogueLabel.text = ScriptLocalization.Get("tut3005", false);
	yield return new WaitForSeconds(4f);

	dialogueLabelAlphaTween.Play(true);
	dialogueLabel.text = ScriptLocalization.Get("tut3006", false);
	yield return new WaitForSeconds(4f);


	dialogueLabel.text = string.Empty;
	Time.timeScale = 1f;
	navigateStepButtons.SetActive(true);
	yield break;
}

public void GoNextStep () {
	// Only steps 1 and 2 can advance, so the step never goes above 3. For example, from step 3
	// this call does nothing.
	if(tutorialStep <= 2){
		tutorialStep ++;
		Time.timeScale = 1f;
		ShowMeAgain();
	}
}

public void GoPrevStep () {
	// Only steps 2 and 3 can go back, so the step never drops below 1.
	if(tutorialStep >=2){
		tutorialStep --;
		Time.timeScale = 1f;
		ShowMeAgain();
	}
}

/// <summary>
/// Resets the time scale before the flow restarts. The flow is started by reference, so ResetSteps
/// cannot stop it, but it finishes in the same frame anyway.
/// </summary>
public void ShowMeAgain () {
	Time.timeScale = 1f;
	StartCoroutine(tutorialFlow());
}

} // class
