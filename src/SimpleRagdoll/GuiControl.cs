using UnityEngine;

namespace SimpleRagdoll {
public class GuiControl : MonoBehaviour {
	private	BallTest2_SR ballTest2;
	private	SpawnRagdoll spawnRagdoll;
	private	ToggleSlomo_SR toggleSlomo;
	private	Limbshot_SR limbshot;
	private	GameObject spawnControl;
	public Transform camera1;
	public Transform cannonBall;
	public Transform calf;
	public Transform thigh;
	public Transform hips;
	public Transform chest;
	public Transform head;
	public Transform arm;
	public	float ballVelocity = 20;
	public	float massOfBall = 30;
	public	float headshotForce = 4000;
	void Awake () {
		// play at 100 fps to make ragdoll less jittery
		Time.fixedDeltaTime = 0.01f;
		ballTest2 = cannonBall.GetComponent<BallTest2_SR>();
		// Needs a scene object named exactly SpawnControl that carries both SpawnRagdoll and
		// ToggleSlomo_SR.
		spawnControl = GameObject.Find("SpawnControl");
		spawnRagdoll = spawnControl.GetComponent<SpawnRagdoll>();
		toggleSlomo = spawnControl.GetComponent<ToggleSlomo_SR>();
		// The head transform must carry Limbshot_SR.
		limbshot = head.GetComponent<Limbshot_SR>();
	}
	void OnGUI() {
		// Holding Caps Lock hides every button, so mouse clicks reach the head shots in Update
		// instead of the buttons.
		if (!Input.GetKey(KeyCode.CapsLock)){
		GUI.Box (new Rect (81,1,108,179), "Respawn\nragdoll");
		GUI.Box (new Rect (1,1,78,299), "Launch\ncannonball\ntowards");
		GUI.Box (new Rect (1,301,158,179), "Headshot\nfrom");
		// Respawn Kinematic Skeleton and Simple Ragdoll
		if(GUI.Button(new Rect(85, 55, 100, 40), "Respawn = R")) {
			spawnRagdoll.Respawn();
		}
		// Toggle Slomo
		if(GUI.Button(new Rect(85, 95, 100, 40), "Slomo = N")) {
			toggleSlomo.DoToggleSlomo();
		}
		// Make Simple Ragdoll transform into Ragdoll
		if(GUI.Button(new Rect(85, 135, 100, 40), "Ragdoll = G")) {
			// BroadcastMessage reaches only this object and its children, so the ragdoll script
			// must sit below this object.
			BroadcastMessage("GoRagdoll");
		}
		// Let calf take a hit from cannonball
		if(GUI.Button(new Rect(5, 55, 70, 40), "Calf = 1")) {
			ballTest2.LaunchBall(ballVelocity, massOfBall, calf);
		}
		// Let thigh take a hit from cannonball
		if(GUI.Button(new Rect(5, 95, 70, 40), "Thigh = 2")) {
			ballTest2.LaunchBall(ballVelocity, massOfBall, thigh);
		}
		// Let hips take a hit from cannonball
		if(GUI.Button(new Rect(5, 135, 70, 40), "Hips = 3")) {
			ballTest2.LaunchBall(ballVelocity, massOfBall, hips);
		}
		// Let chest take a hit from cannonball
		if(GUI.Button(new Rect(5, 175, 70, 40), "Chest = 4")) {
			ballTest2.LaunchBall(ballVelocity, massOfBall, chest);
		}
		// Let head take a hit from cannonball
		if(GUI.Button(new Rect(5, 215, 70, 40), "Head = 5")) {
			ballTest2.LaunchBall(ballVelocity, massOfBall, head);
		}
		// Let arm take a hit from cannonball
		if(GUI.Button(new Rect(5, 255, 70, 40), "Arm = 6")) {
			ballTest2.LaunchBall(ballVelocity, massOfBall, arm);
		}
		// Shoot at head from the camera
		if(GUI.Button(new Rect(5, 355, 150, 40), "View = Caps + M0")) {
			// The aim point is 0.1 above the head. The direction is normalized before scaling, so
			// the force is always headshotForce whatever the camera distance.
			limbshot.ShootInHead((head.position + Vector3.up * 0.1f - camera1.position).normalized * headshotForce);
		}
		// Shoot at head from behind
		if(GUI.Button(new Rect(5, 395, 150, 40), "Behind = Caps + M1")) {
			// Uses the head bone's own axes, so the actual direction depends on how that bone is
			// oriented in the rig.
			limbshot.ShootInHead(head.up * headshotForce);
		}
		// Shoot at head from left to right
		if(GUI.Button(new Rect(5, 435, 150, 40), "Left = Caps + M2")) {
			limbshot.ShootInHead(-head.forward * headshotForce);
		}
		}
	}
	void Update() {
		// OnKey commands emulate GUI buttons above
		// respawn
		if(Input.GetKeyDown(KeyCode.R)) {
			spawnRagdoll.Respawn();
		}
		// launch cannonball
		if(Input.GetKeyDown(KeyCode.Alpha1)) {
			ballTest2.LaunchBall(ballVelocity, massOfBall, calf);
		}
		if(Input.GetKeyDown(KeyCode.Alpha2)) {
			ballTest2.LaunchBall(ballVelocity, massOfBall, thigh);
		}
		if(Input.GetKeyDown(KeyCode.Alpha3)) {
			ballTest2.LaunchBall(ballVelocity, massOfBall, hips);
		}
		if(Input.GetKeyDown(KeyCode.Alpha4)) {
			ballTest2.LaunchBall(ballVelocity, massOfBall, chest);
		}
		if(Input.GetKeyDown(KeyCode.Alpha5)) {
			ballTest2.LaunchBall(ballVelocity, massOfBall, head);
		}
		if(Input.GetKeyDown(KeyCode.Alpha6)) {
			ballTest2.LaunchBall(ballVelocity, massOfBall, arm);
		}
		// Caps Lock + mouse buttons shoot at head
		if(Input.GetKey(KeyCode.CapsLock)) {
			if(Input.GetMouseButtonDown(0)) {
				limbshot.ShootInHead((head.position + Vector3.up * 0.1f - camera1.position).normalized * headshotForce);
			}
			if(Input.GetMouseButtonDown(1)) {
				limbshot.ShootInHead(head.up * headshotForce);
			}
			if(Input.GetMouseButtonDown(2)) {
				limbshot.ShootInHead(-head.forward * headshotForce);
			}
		}
	}
}
}
