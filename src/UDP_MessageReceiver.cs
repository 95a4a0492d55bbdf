using UnityEngine;

/// <summary>
/// 
/// UDP_MessageReceiver
/// Receives incoming messages either scan results or even broadcasts
/// 
/// </summary>
public class UDP_MessageReceiver : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
