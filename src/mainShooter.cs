/*
 * An empty component; attaching it adds no behaviour.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class mainShooter : MonoBehaviour {
		
}
