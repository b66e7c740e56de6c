/*
 * Aims the turret at the point under the mouse and fires only in car form. Each frame it raycasts
 * from the mouse through the main camera onto mouseCatchLayer. It moves a helper transform to the
 * hit point, looks at it and limits downward pitch. On Fire1 it spawns a bullet at bulletSource
 * that ignores collisions with the ignore collider.
 */
using UnityEngine;

public class PlayerTurret : MonoBehaviour {
	
	public LayerMask mouseCatchLayer;
	public Transform bulletSource;
	
	Transform dummyMouseTransform;
	
	public Object bulletObject;
	public Collider ignore;
	
	// Use this for initialization
	void Start () {
		dummyMouseTransform = new GameObject("Dummy Mouse Transform").transform;
	}
	
	// Update is called once per frame
	void Update () {
		if(!PlayerTransformer.Instance.ready) return;
		// Skips aiming and firing while the game is paused.
		if(Time.timeScale == 0f) return;
		
		RaycastHit hit;
		
		// With no hit the helper keeps the last point, and the turret its aim.
		if(Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, 500f, mouseCatchLayer))
			dummyMouseTransform.position = hit.point;
		transform.LookAt(dummyMouseTransform);
		
		// Clamp
		if(transform.localEulerAngles.x < 180){
			if(transform.localEulerAngles.x > 20){
				transform.localEulerAngles = new Vector3(20, transform.localEulerAngles.y, transform.localEulerAngles.z);
			}
		}
		
		
		if(Input.GetButtonDown("Fire1") && PlayerTransformer.Instance.mode == PlayerTransformer.Mode.Car){
			audio.Play();
			GameObject bullet = (GameObject) Instantiate(bulletObject, bulletSource.position, bulletSource.rotation);
			
			Physics.IgnoreCollision(bullet.collider, ignore);
		}
	}
}
