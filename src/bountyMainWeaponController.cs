/*
 * Exposes holster and in-hand placeholder transforms for a pistol.
 */
using UnityEngine;

public class bountyMainWeaponController : MonoBehaviour {
	
	public Transform pistolHolsterPlaceholder;
	public Transform pistolAtHandPlaceholder;
	
}
