/*
 * Runs one slow-motion shot from launch to kill. setTargetObject has to run first: it stores the
 * raycast hit and target and drops Time.timeScale to 0.05. An animation event with state 1 then
 * arms the collider and starts the ramping flight in FixedUpdate. Hitting an enemy soldier
 * switches to a kinematic orbit around it and damages the soldier. It also spawns blood and tweens
 * the global time scale down and back to 1. Hitting anything else destroys the bullet at once.
 * Every destroy path raises OnBulletDestroy_Event.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Slow-motion bullet that flies to the enemy picked by setTargetObject, then kills it, spawns
/// blood and restores time scale through iTween calls to SetTimeScale.
/// </summary>
public class Bullet : MonoBehaviour {
	public UnityEngine.GameObject targetEnemy;
	private Camera cam;
	private bool isDestroyMe = false;
	private float speed = 0;
	private GameObject headHit;
	private Quaternion bulletPreviousRotation;
	private Component[] components;
	int totalComponents;
	public GameObject player;
	bool startBulletMovement = false;
	bool startBulletScale = false;

	public GameObject bulletMesh;
	GameObject prefab_unscaledTimer;
	UnscaledTimer camTimer;
	public GameObject bulletTailObject;
	public ParticleSystem MuzzleFlash;
	public float muzzleFlashPlaybackSpeed;

	GameObject prefab_blood;
	GameObject Controllers;
	public ParticleSystem bloodParticle;
	Vector3 scale;
	
	public GameObject hitSound;
	public GameObject hitFleshSound;

	public float time = 1.0f;
	
	// delegates and events
	public event System.Action OnBulletCollision_Event;
	public event System.Action OnBulletDestroy_Event;

	// RaycastHit hit
	RaycastHit hit;

	public event System.Action AnimationCompleteEvent;

	void Awake(){
		// The collider starts disabled so the bullet cannot hit anything while idling before
		// launch; OnAnimationCompleteEvent re-enables it.
		if(transform.GetComponent<BoxCollider>()){
			transform.GetComponent<BoxCollider>().enabled = false;
		}
	}
	// Use this for initialization
	void Start () {
		// Child order matters: child 0 is the bullet mesh, child 1 the follow camera, child 2 an
		// object destroyed three seconds after a hit.
		cam = transform.GetChild(1).GetComponent<Camera>();
		cam.transform.localPosition = new Vector3(cam.transform.localPosition.x, 0 , cam.transform.localPosition.z);
		cam.nearClipPlane = 0.04f;
		bulletMesh = transform.GetChild(0).gameObject;
		prefab_unscaledTimer = GameObject.FindGameObjectWithTag("UnscaledTimer");
		camTimer = CreateUnscaledTimer(2);
		// IgnoreLayerCollision is a global physics setting, so this affects every object on these
		// two layers, not only the bullet.
		Physics.IgnoreLayerCollision(11, 26);

		scale = transform.GetChild(0).localScale;
		hitSound = GameObject.Find("bullethitsound");
		hitFleshSound = GameObject.Find("bulletfleshhitsound");
		prefab_blood = GameObject.Find("!FleshSlowImpact");
	}
	public void SetControllers(GameObject controllers_)
	{
		Controllers = controllers_;
	}
	// Update is called once per frame
	void Update () {
		// After a hit the rigidbody is kinematic, so Translate and Rotate move the bullet
		// directly, circling slowly while its camera keeps facing the enemy.
		if(isDestroyMe){
			cam.transform.LookAt(targetEnemy.transform.position);
			transform.Translate(0.005f, 0, 0);
			transform.Rotate(0, 0.1f, 0);
		}
	}

	void FixedUpdate () {
		if(camTimer.Toggle())
		{
		}
		if(!isDestroyMe){
			// Looking at the point mirrored through the bullet turns +Z away from the enemy, so
			// local -Z points at it. With the bullet at (0,0,0) and the target at (0,0,10), it
			// looks at (0,0,-10), and local -Z is world +Z.
			transform.LookAt(2 * transform.position - targetEnemy.transform.position);
			transform.GetChild(0).Rotate(0, 0, 2);
			
			// Returning here also skips the speed increments, so a paused bullet resumes at the
			// same speed.
			if(GameConstants.isGamePaused || GameConstants.isGameOver){
				transform.rigidbody.velocity = transform.TransformDirection (new Vector3(0, 0, 0));
				return;
			}
			if(startBulletMovement){
				rigidbody.velocity = transform.TransformDirection (new Vector3(0, 0, -speed));

				// Pulls the camera back 0.05 per step until it trails the bullet by five units.
				if ( Vector3.Distance (cam.transform.position, transform.position) < 5 )
					cam.transform.Translate(0, 0, -0.05f);

				bulletTailObject.SetActive(true);
				// Acceleration per fixed step is 0.05 below 2, 0.15 from 2 to 6, 0.25 from 6 to
				// 22, and 0.15 beyond. Starting at 0, about 40 steps reach 2.
				speed += 0.05f;
				if ( speed > 2 ){
					speed += 0.1f;
				}
				if ( speed > 6 && speed < 22 ){
					speed += 0.1f;
				}
			}else {
				rigidbody.velocity = transform.TransformDirection (new Vector3(0, 0, -0.1f));
			}
		}
	}

	public void showCamera(){
		bulletPreviousRotation = transform.rotation;
	}
	
	//Sets the current game object which will be taken as target while colliding.
	public void setTargetObject(RaycastHit hit_){
		// The stored hit supplies the surface normal and parent collider used for the blood effect
		// in TargetHit.
		hit = hit_;
		targetEnemy = hit.collider.gameObject;
		player = GameObject.FindGameObjectWithTag("Player");
		Time.timeScale = 0.05f;
		MuzzleFlash.playbackSpeed = muzzleFlashPlaybackSpeed;
	}

	void OnCollisionEnter(Collision collision) {
		Debug.Log("Bullet Collided: " + collision.collider.transform.name);
		// isDestroyMe blocks a second hit being processed once the bullet is already orbiting a
		// killed enemy.
		if(!isDestroyMe && collision.collider.transform.root.tag == "EnemySoldier"){
			TargetHit(collision.collider);
		}else if(!isDestroyMe){
			Destroy(transform.gameObject);
		}
	}

	void OnTriggerEnter(Collider other) {
		if(!isDestroyMe && other.transform.root.tag == "EnemySoldier"){
			TargetHit(other);
		}else if(!isDestroyMe){
			if (OnBulletCollision_Event != null)
				OnBulletCollision_Event();

			Destroy(transform.gameObject);
		}
	}
	
	// Mark as a target hit.
	public void TargetHit(Collider collider){
		hitSound.audio.Play();
		hitFleshSound.audio.Play();
		
		isDestroyMe = true;
		// Kinematic stops physics from moving the bullet so Update's manual motion takes over.
		transform.rigidbody.isKinematic = true;
		
		if(bulletTailObject != null){
			bulletTailObject.SetActive(false);
		}	
		
		EnemySoldier enemySoldier = null;
		if (targetEnemy) {
			animation.Stop();
			camTimer.StartTimer(); //control speed time
			
			enemySoldier = targetEnemy.transform.root.GetComponent<EnemySoldier>();
			// A large damage value is used so this hit kills the soldier.
			enemySoldier.Hit(1000.0f);
			
			components = targetEnemy.transform.root.GetComponentsInChildren<Rigidbody>();
			totalComponents = components.Length;
			
			bulletMesh.SetActive(false);

			if (OnBulletCollision_Event != null)
				OnBulletCollision_Event();

			StartCoroutine(EnableFiring(4.0f));
			
			GameObject blood = (GameObject)Object.Instantiate(prefab_blood, targetEnemy.transform.position, Quaternion.identity);
			blood.transform.LookAt(Camera.main.transform);
			// The blood ends up at the bullet mesh, oriented along the hit normal and parented to
			// the hit collider so it moves with the body.
			blood.transform.position = bulletMesh.transform.position;
			blood.transform.rotation = Quaternion.FromToRotation(Vector3.forward, hit.normal);
			Destroy(blood, 4.0f);
			blood.transform.parent = hit.collider.transform;
		}	
		Destroy(transform.GetChild(2).gameObject, 3.0f);
		MeshRenderer[] meshRenderers = transform.GetComponentsInChildren<MeshRenderer>();
		for(int i = 0; i < meshRenderers.Length; ++i){
			Destroy(meshRenderers[i].gameObject, 3.0f);
		}
		// First tween eases time scale from its current value (0.05 after targeting) to 0.01 over
		// 0.3 s of real time. The second waits 1.4 s, then goes from 0.3 to 1 in 0.05 s. iTween
		// calls SetTimeScale by name, so that method must keep its name.
		iTween.ValueTo(transform.gameObject, iTween.Hash("from", Time.timeScale, "to", 0.01f, "time", 0.3f,
		                                                 "onupdate", "SetTimeScale", "ignoretimescale", true));
		iTween.ValueTo(transform.gameObject, iTween.Hash("from", 0.3f, "to", 1, "delay", 1.4f, "time", 0.05f,
		                                                 "onupdate", "SetTimeScale", "ignoretimescale", true));
		
		Debug.Log("Death Reason " + enemySoldier.deathReason);
		// The headshot text is a clone of a template: it appears at three times the template's
		// scale and shrinks to 0.8 times that scale in 0.2 s. It rises to local y 8 after 0.3 s
		// and fades from 2 s.
		if(enemySoldier.deathReason == EnemySoldier.EnemyDeathReason.Headshot){
			TextMesh textMesh = GameObject.Find("HeadshotTextObject").transform.GetChild(0).GetComponent<TextMesh>();
			GameObject clone = (GameObject)Object.Instantiate(textMesh.gameObject);
			clone.transform.parent = textMesh.transform.parent;
			clone.transform.localScale = textMesh.transform.localScale * 3;
			clone.transform.localPosition = Vector3.zero;
			clone.SetActive(true);
			Destroy(clone, 3);
			iTween.ScaleTo(clone, iTween.Hash("scale", textMesh.transform.localScale * 0.8f, "time", 0.2f,
				                    "easetype", iTween.EaseType.easeInExpo));
			iTween.PunchRotation(clone, iTween.Hash("z", 10, "time", 1, "easetype", iTween.EaseType.easeInExpo));
			iTween.MoveTo(clone, iTween.Hash("y", 8.0f, "islocal", true, "delay", 0.3f, "time", 2.0f));
			iTween.FadeTo(clone, iTween.Hash("amount", 0, "delay", 2.0f, "time", 1.0f));
		}
	}

	// iTween's onupdate callback for the time-scale tweens
	public void SetTimeScale(float value){
		// Time.timeScale is global, so this slows or restores every object in the scene.
		Time.timeScale = value;
	}

	public void OnAnimationCompleteEvent(int state){
		// Only state 1 launches the bullet, aiming it, arming its collider and raising
		// AnimationCompleteEvent. Any other state only sets startBulletScale.
		if(state == 1){
			startBulletMovement = true;
			transform.LookAt(2 * transform.position - targetEnemy.transform.position);
			
			if(transform.GetComponent<BoxCollider>()){
				transform.GetComponent<BoxCollider>().enabled = true;
			}
			if(AnimationCompleteEvent != null){
				AnimationCompleteEvent();
			}
			
		}else{
			startBulletScale = true;
		}
	}
	// wait, then lower the head hit marker and destroy the bullet
	public IEnumerator EnableFiring(float time) {
		// WaitForSeconds counts scaled time, so the slow-motion window stretches this wait in real
		// time.
		yield return new WaitForSeconds(time);
		if(headHit){
			headHit.transform.position = new Vector3(headHit.transform.position.x, headHit.transform.position.y - 1, headHit.transform.position.z);
		}
		Destroy(transform.gameObject);
	}
	void OnDestroy() {
		// Raised for every destroy path, including a miss and the delayed destroy after a kill.
		if (OnBulletDestroy_Event != null)
			OnBulletDestroy_Event();
	}

	UnscaledTimer CreateUnscaledTimer(float delay_)
	{
		// The timer is parented to the bullet so it is destroyed along with it.
		GameObject obj = (GameObject)Object.Instantiate(prefab_unscaledTimer, Vector3.zero, Quaternion.identity);
		obj.transform.parent = transform;
		UnscaledTimer timer = (UnscaledTimer) obj.GetComponent("UnscaledTimer");
		timer.SetTimeDuration(delay_);
		return timer;
	}				
}
