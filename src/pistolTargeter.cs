/*
 * Turns this object every frame to face the transform tagged targetPointer, which is found once in
 * Start.
 */
using UnityEngine;

public class pistolTargeter : MonoBehaviour {

	private Transform _myTransform;

	//for debug
	private Ray touchRay;
	private Vector3 touchPosition;
	private GameObject mainPistol;
	public LayerMask shootDirLayer;
	private RaycastHit hit;
	public Transform targetPoint;

	private GameObject mainControl;
	private Ray bulletRay;
	private Transform bulletOrigin;

	private void Start () {
	
		_myTransform=transform;
		// If no object carries this tag, FindWithTag returns null and reading transform throws.
		targetPoint=GameObject.FindWithTag("targetPointer").transform;
	}

	private void Update () {
		_myTransform.LookAt(targetPoint);
	}
}
