/*
 * Central player controller, reached by other scripts through the static Instance set in Awake.
 * While ready, each frame it toggles between car and jet form on Jump and caps height at 41. It
 * refills fuel in car form, drains it in jet form and forces a switch back when fuel runs out. It
 * then reports fuel, health and distance to InGameGUI. SwitchMode coordinates the mesh morph, the
 * iTween animations of gun and wheels, the audio volumes, and which drive script is enabled.
 * Collisions play one throttled crash sound, and Die ends the run once.
 */
using UnityEngine;

public class PlayerTransformer : MonoBehaviour {
	static PlayerTransformer _instance;
	
	public static PlayerTransformer Instance{
		get{
			return _instance;
		}
	}
	
	public void Awake(){
		_instance = this;
	}
	
	public void OnApplicationQuit(){
		_instance = null;
	}
	
	/// <summary>
	/// Gates this Update and PlayerTurret's Update. Die clears it.
	/// </summary>
	public bool ready;
	
	public enum Mode{
		Car = 0,
		Jet = 1
	}
	
	public Mode mode;
	// meshtransformer for the mesh
	public MeshTransformer meshTransform;
	
	// wheels to be transformed
	public GameObject[] wheels;
	
	// gunbase to move up and down
	public GameObject gunBase;
	public GameObject gun;
	
	// scripts to turn on / off
	public JControlledCar carScript;
	public JetDrive planeScript;
	
	// The various particle effects
	public GameObject jetFX; // the jet exhaust.
	
	Health playerHealth;
	
	/// <summary>
	/// In car form it refills at 2 per second up to 100. In jet form it drains at 6 per second, so
	/// a full tank gives about 16.7 seconds of flight.
	/// </summary>
	float jetFuel;
	
	public Object gameOverGUI;
	bool dead;
	
	public AudioClip transformToCar;
	public AudioClip transformToJet;
	public AudioClip enterVehicle;
	
	public AudioSource jetEngine;
	
	bool impactSound;
	float impactTimer;
	public float impactDelay;
	
	// Use this for initialization
	void Start () {
		playerHealth = GetComponent<Health>();
		mode = Mode.Car;
	}
	
	// Update is called once per frame
	void Update () {
		if(!ready) return;
		
		if(Input.GetButtonDown("Jump")){
			SwitchMode();
		}
		
		// Upward velocity is zeroed along with the position so the body does not keep pressing
		// past the ceiling.
		if(transform.position.y > 41f){
			Vector3 pos = transform.position;
			Vector3 vel = rigidbody.velocity;
			vel.y = 0f;
			rigidbody.velocity = vel;
			pos.y = 41f;
			transform.position = pos;
		}
		
		if(mode == Mode.Car){
			jetFuel = Mathf.Clamp(jetFuel + (Time.deltaTime * 2f), 0f, 100f);			
		}
		else{
			jetFuel -= Time.deltaTime * 6f;
			if(jetFuel <= 0f){
				// transform back to car
				jetFuel = 0f;
				// Forced so the switch happens even if the morph is still running.
				SwitchMode(true);
			}
		}
		
		// Past z 10 enemies are allowed. The flag is set again every frame after that.
		if(transform.position.z > 10f){
			EnemyDirector.Instance.allowEnemies = true;
		}
		
		// Until impactTimer reaches impactDelay, OnCollisionEnter ignores every collision.
		if(impactSound){
			impactTimer += Time.deltaTime;
			if(impactTimer >= impactDelay){
				impactSound = false;
			}
		}
		
		InGameGUI.Instance.UpdateFuel(jetFuel);
		InGameGUI.Instance.UpdateHealth(playerHealth.health);
		InGameGUI.Instance.UpdateDistance(transform.position.z);
	}
	
	public void OnCollisionEnter(Collision collision){
		if(impactSound) return;
		float impactForce = collision.impactForceSum.magnitude;
		if(impactForce < 15) return; // anything lower is ignored
		
		impactSound = true;
		impactTimer = 0f;
		
		// Volume scales with force and is capped at 1. Force 50 plays a high crash at 0.4. Force
		// 35 gives 1.75 for a low crash, clamped to 1. Force 20 gives 2.0 for an impact, clamped
		// to 1.
		if(impactForce > 40){
			// high impact crash
			audio.PlayOneShot(SoundManager.Instance.hiCrashes[Random.Range(0, SoundManager.Instance.hiCrashes.Length)], Mathf.Min(1f, impactForce * 0.008f));
		}
		else if(impactForce > 30){
			audio.PlayOneShot(SoundManager.Instance.loCrashes[Random.Range(0, SoundManager.Instance.loCrashes.Length)], Mathf.Min(1f, impactForce * 0.05f));
		}
		else{
			audio.PlayOneShot(SoundManager.Instance.impacts[Random.Range(0, SoundManager.Instance.impacts.Length)], Mathf.Min(1f, impactForce * 0.1f));
		}
	}
	
	public void Die(){
		// The dead flag keeps repeat calls from spawning more game-over screens. The distance
		// reached is handed to that screen before the in-game GUI is destroyed.
		if(!dead){
			
			// detach camera
			Camera.main.GetComponent<CamFollow>().target = null;
			
			ready = false;
			
			GameObject go = (GameObject) Instantiate(gameOverGUI);
			go.GetComponent<GameOverGUI>().distance = transform.position.z;
			
			Destroy(InGameGUI.Instance.gameObject);
			
			dead = true;
		}
	}
	
	void SwitchMode(bool forceChange = false){
		// mode switching
		if(!forceChange){
			if(meshTransform.GetMode() != MeshTransformer.Mode.Done){
				return;
			}
		}
		
		if(mode == Mode.Car){
			// The mesh
			jetFX.SetActiveRecursively(true);
			meshTransform.Transform(2f);
			
			audio.PlayOneShot(transformToJet);
			
			jetEngine.volume = 1f;
			carScript.engine.volume = 0f;
			carScript.tireScrunch.volume = 0f;
			
			// Over half a second the gun base lowers, the gun flattens to zero depth and each
			// wheel turns 90 degrees about z. The car branch undoes each of these.
			iTween.MoveTo(gunBase, iTween.Hash("y", 0.06557363f, "islocal", true,
				"time", .5f, "easetype", iTween.EaseType.easeOutCirc));
			iTween.ScaleTo(gun, iTween.Hash("z", 0, "islocal", true,
				"easetype", iTween.EaseType.easeOutCirc, "time", .5f));
			
			foreach(GameObject go in wheels){
				iTween.RotateTo(go, iTween.Hash("rotation", new Vector3(0f, 0f, 90f),
					"islocal", true, "time", .5f, "easetype", iTween.EaseType.easeOutCirc));
			}
			// Toggling these also runs JetDrive's OnEnable or OnDisable, which switch gravity and
			// angular drag.
			carScript.enabled = false;
			
			planeScript.enabled = true;
			
			mode = Mode.Jet;
		}
		else{
			jetFX.SetActiveRecursively(false);
			
			
			meshTransform.Revert(2f);
			
			iTween.MoveTo(gunBase, iTween.Hash("y", .648f, "islocal", true,
				"time", .5f, "easetype", iTween.EaseType.easeOutCirc));
			
			iTween.ScaleTo(gun, iTween.Hash("z", 1, "islocal", true,
				"easetype", iTween.EaseType.easeOutCirc, "time", .5f));
			
			foreach(GameObject go in wheels){
				iTween.RotateTo(go, iTween.Hash("rotation", new Vector3(0f, 0f, 0f),
					"islocal", true, "time", .5f, "easetype", iTween.EaseType.easeOutCirc));
			}
			carScript.enabled = true;
			
			planeScript.enabled = false;
			
			audio.PlayOneShot(transformToCar);
			jetEngine.volume = 0f;
			carScript.engine.volume = 1f;
			carScript.tireScrunch.volume = 1f;
			
			mode = Mode.Car;
		}
	}
	
}
