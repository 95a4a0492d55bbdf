using UnityEngine;

/// <summary>
/// Per weapon settings and assets read by the handler; it is looked up among the handler's
/// children.
/// </summary>
public class pistolSpecialData : MonoBehaviour {

	//if player has the pistol locked or not
	public bool pistolLocked=true;
	
	//pistol power to determine leverage when hitting zombies
	public float pistolPower=1;
	
	//shoot power
	public float pistolSpeed=1000;
	public int pistolAmmoCount=2;

	//if is a puncher shot or not. This determines slower gestures for the player
	public bool isKnife;
	public bool isRifle;
	public bool isPunchingPistol;
	public bool isMultiShootPistol;

	//weaponSounds
	public AudioClip shootSound;
	public AudioClip triggerSound;
	public AudioClip holsterSound;

	//shoot dir assets
	public Transform bulletOrigin;
	public GameObject bullet;
	public GameObject muzzleFlash;
}
