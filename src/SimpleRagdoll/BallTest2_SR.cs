/*
 * Homes a ball on a target: LaunchBall stores speed, mass and target and turns gravity off, and
 * gravity stays off only while the ball is homing.
 */
using UnityEngine;
// This script will move the ball towards hitTransform which is set by GuiControl.cs
namespace SimpleRagdoll {
public class BallTest2_SR : MonoBehaviour {
	private Transform hitTransform2;
	private	float ballVelocity2 = 20;
	void Awake() {
		rigidbody.useGravity = true;
		rigidbody.isKinematic = false;
	}
	void Update() {
		// Gravity being off doubles as the in-flight flag; any collision turns it back on, which
		// stops the steering.
		if(!rigidbody.useGravity) {
			rigidbody.velocity = (hitTransform2.position - transform.position).normalized * ballVelocity2;
		}
	}
	public void LaunchBall(float ballVelocity, float massOfBall, Transform hitTransform) {
		ballVelocity2 = ballVelocity;
		rigidbody.mass = massOfBall;
		hitTransform2 = hitTransform;
		rigidbody.useGravity = false;
	}
	void OnCollisionEnter(Collision collision) {
		rigidbody.useGravity = true;
	}
}
}
