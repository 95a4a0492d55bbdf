using UnityEngine;

public class creditsScroller : MonoBehaviour {

	private UIScrollView scrollView;
	private UIPanel _myPanel;
	public Transform textLabel;
	public float textMaxOffset = 3500;
	public float scrollSpeed = 1;

	void OnEnable () {

	}
	// Update is called once per frame
	void Update () {
		// With the default positive speed, Translate moves the label up.
		textLabel.Translate(Vector3.up *Time.deltaTime * scrollSpeed);
		// Once the label passes textMaxOffset it jumps back to y = -1900 and the scroll loops.
		if(textLabel.localPosition.y> textMaxOffset)
			textLabel.localPosition = new Vector3(0,-1900,0);
	}
}
