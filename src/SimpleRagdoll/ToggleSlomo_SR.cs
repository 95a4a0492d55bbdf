using UnityEngine;

namespace SimpleRagdoll {
public class ToggleSlomo_SR : MonoBehaviour {
	private	bool slomo;
	public float slomoOnKeyN = 0.3f; 
	void Update() {
		// Toggle slomo by pressing N key
		if(Input.GetKeyDown(KeyCode.N) && !slomo) {
			// timeScale 0.3 runs game time at 30%; fixedDeltaTime is unchanged, so physics steps
			// less often in real time.
			Time.timeScale = slomoOnKeyN;
			slomo = true;
		} else if(slomo && Input.GetKeyDown(KeyCode.N)) {
			Time.timeScale = 1.0f;
			slomo = false;
		} 
	}
	// Called from GuiControl() slomo button
	public void DoToggleSlomo () {
		if(!slomo) {
			Time.timeScale = slomoOnKeyN;
			slomo = true;
		} else {
			Time.timeScale = 1.0f;
			slomo = false;
		}
	}
}
}
