/*
 * Flight physics for the jet form. While enabled it turns gravity off and adds angular drag. Each
 * physics step it applies steering torque and forward thrust from input, then rescales velocity
 * down to maxSpeed.
 */
using UnityEngine;

public class JetDrive : MonoBehaviour {
	public float speed;
	public float rotationSpeed;
	public float maxSpeed;

	// Use this for initialization
	void Start () {
	}
	
	public void OnEnable(){
		rigidbody.useGravity = false;
		rigidbody.angularDrag = 10f;
	}
	
	public void OnDisable(){
		rigidbody.useGravity = true;
		rigidbody.angularDrag = 0f;
	}
	
	void FixedUpdate () {
		float mag = rigidbody.velocity.magnitude;
		
		rigidbody.AddTorque(Input.GetAxis("Horizontal") * rotationSpeed, 0f, 0f);
		rigidbody.AddForce(transform.forward.normalized * Input.GetAxis("Vertical") * speed);
		if(mag > maxSpeed){
			rigidbody.velocity = rigidbody.velocity.normalized * maxSpeed;
		}
	}
}
