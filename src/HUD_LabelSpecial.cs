/*
 * Slides a label upward on request: Awake caches the transform and tween components, and
 * StartTextTweeen rebuilds the position tween from the label's current local position to 80 units
 * higher, then plays it forward.
 */
using UnityEngine;

public class HUD_LabelSpecial : MonoBehaviour
{
    private Transform _myTrns;
    public UIPlayTween playTween;
    private TweenPosition uiTweenPos;
	// Use this for initialization
	void Awake ()
    {
        _myTrns = this.transform;
       playTween = this.GetComponent<UIPlayTween>();
        uiTweenPos = this.GetComponent<TweenPosition>();
	}
	
    public void StartTextTweeen()
    {
        uiTweenPos.value = _myTrns.localPosition;
        uiTweenPos.SetStartToCurrentValue();
        uiTweenPos.value = new UnityEngine.Vector3(_myTrns.localPosition.x, _myTrns.localPosition.y + 80f, _myTrns.localPosition.z);
        uiTweenPos.SetEndToCurrentValue();
        playTween.Play(true);


    }
}
