/*
 * Drives an enemy soldier's firing cycle with three cloned timers. Begin starts fireStartTimer,
 * and when that fires the soldier starts facing the player. The burst and fire timers also start
 * then. fireTimer then alternates firing and resting periods, keeping the area's
 * firingSoldiersCount in step. During a firing period each burstTimer tick flashes the muzzle,
 * plays the shot and may damage the player. Update does nothing while the soldier is destroyed,
 * the game is paused or the game is over.
 */
using UnityEngine;

public class EnemyFireManager : MonoBehaviour {

	public Timer fireStartTimer;
	public Timer burstTimer;
	public Timer fireTimer;

	public float fireStartTimerDelay = 3.0f;
	public float burstTimerDelay = 0.1f;	
	public float fireTimerDelay = 1.0f;
	public float fireTimeDuration = 2.0f;
	public float warningTime = 3.0f;

	public AudioClip fire_audioclip;
	private AudioSource audio_source;
	
	bool isFiring = false;
	bool lookAtPlayer = false;
	bool isReady = false;
	bool isStartedFiring = false;
	
	public GameObject muzzleFlash;
	public GameObject muzzleLight;
	Color muzzleFlashTintColor;
	public GameObject PlayerObject;
	private EnemySoldier soldier;
	
	GameObject muzzlePosition;

	void Start () {
		fireStartTimer = CreateTimer(fireStartTimerDelay);
		burstTimer = CreateTimer(burstTimerDelay);
		fireTimer = CreateTimer(fireStartTimerDelay);
		
	soldier = transform.GetComponent<EnemySoldier>();
		PlayerObject = GameObject.FindGameObjectWithTag("Player");
		audio_source = gameObject.AddComponent<AudioSource>();
		audio_source.clip = fire_audioclip;
		audio_source.maxDistance = 1000.0f;
		audio_source.loop = false;
		audio_source.playOnAwake = false;
		audio_source.Stop();
		
		muzzleFlashTintColor = new Color(1, 1, 1, 0);
		muzzleFlash.renderer.material.color = muzzleFlashTintColor;
		muzzleFlash.transform.localScale = new Vector3(muzzleFlash.transform.localScale.x * 3, 
		                                               muzzleFlash.transform.localScale.y * 3, 
		                                               muzzleFlash.transform.localScale.z);
	}

	/// <summary>
	/// The timers are unparented clones, so they must be destroyed explicitly with this soldier.
	/// </summary>
	void OnDestroy(){
		Destroy(fireStartTimer.gameObject);
		Destroy(burstTimer.gameObject);
		Destroy(fireTimer.gameObject);
	}

	public void Begin(){
		fireStartTimer.StartTimer();
		transform.GetComponent<EnemySoldier>().CrossFadeAnimation(soldier.shootAnimation.name, 0.3f);
		lookAtPlayer = true;
		muzzleLight.SetActive(true);
		muzzleFlash.SetActive(true);
	}
	public void Resume(){
		Begin();
	}
	public void StopFire(){
		StopTimers();
		Hide();
		lookAtPlayer = false;
	}
	
	void Update () {
		if(soldier.isDestroyed || GameConstants.isGameOver || GameConstants.isGamePaused){
			return;
		}
		// set default all
		muzzleFlash.renderer.material.SetColor("_TintColor", muzzleFlashTintColor);
		muzzleLight.GetComponent<Light>().enabled = false;
		
		// enemy is looking to the player only when is ready
		if(isReady && lookAtPlayer){
			transform.LookAt(PlayerObject.transform);
		}
		if(muzzleFlashTintColor.a > 0){
			// Alpha drops by 0.05 each frame, so a full flash at alpha 1 fades out in 20 frames.
			muzzleFlashTintColor = new Color(1,1,1, muzzleFlash.renderer.material.color.a - 0.05f);
		}else{
			muzzleFlashTintColor = new Color(1,1,1, 0);
		}
		muzzleFlash.renderer.material.color = muzzleFlashTintColor;
			
		if(fireStartTimer.Toggle())
		{
			fireStartTimer.Stop();
			burstTimer.StartTimer();
			fireTimer.StartTimer();
			isReady = true;
		}
		if(fireTimer.Toggle())
		{
			// Each fireTimer tick flips the phase: firing lasts fireTimeDuration (2 s by default),
			// then resting lasts fireTimerDelay (1 s by default).
			isStartedFiring = !isStartedFiring;
			if(isStartedFiring){
				soldier.GetArea().firingSoldiersCount++;
				fireTimer.SetTimeDuration(fireTimeDuration);
				// The burst restarts with each firing period; a single-shot soldier stops it.
				burstTimer.StartTimer();
			}else{
				soldier.GetArea().firingSoldiersCount--;
				fireTimer.SetTimeDuration(fireTimerDelay);
			}
			// Clamping keeps the shared count from going negative when a resting tick has no
			// matching firing tick.
			if(soldier.GetArea().firingSoldiersCount < 0){
				soldier.GetArea().firingSoldiersCount = 0;
			}
		}
		if(isStartedFiring && burstTimer.Toggle()){
			// start firing bullets.
			muzzleFlashTintColor = new Color(1, 1, 1, 1);
			// The integer overload gives 0 to 359 degrees, so each flash looks different.
			muzzleFlash.transform.Rotate(0, 0, Random.Range(0, 360));
			muzzleLight.GetComponent<Light>().enabled = true;
			// The integer overload yields intensity 6 or 7.
			muzzleLight.GetComponent<Light>().intensity = Random.Range(6, 8);
			audio_source.PlayOneShot(fire_audioclip);
			// The integer roll is 0 to 9, so only 8 or 9 hit, a 20% chance per shot for 2 damage.
			if(Random.Range(0, 10) > 7){
				GameObject.FindGameObjectWithTag("Player").GetComponent<FPSPlayer>().ApplyDamage(2);
			}
			// this soldier type fires a single shot per firing period.
			if(soldier.soldierType == EnemySoldier.SoldierType.Sniper){
				// A sniper stops its burst after this one shot and restarts fireTimer.
				burstTimer.Stop();
				fireTimer.ResetTimer();
				fireTimer.StartTimer();
			}
		}
	}
	
	public void PauseTimers(){
		fireStartTimer.pause();
		fireTimer.pause();
		
		burstTimer.pause();
	}

	public void ResumeTimers()
	{
		fireStartTimer.resume();
		fireTimer.resume();
		
		burstTimer.resume();	
	}

	public void StopTimers()
	{
		fireStartTimer.Stop();
		fireTimer.Stop();
		
		burstTimer.Stop();	
	}
	public void Hide(){
		muzzleLight.SetActive(false);
		muzzleFlash.SetActive(false);
	}
	Timer CreateTimer(float delay_)
	{
		GameObject obj = GameObject.FindGameObjectWithTag("Timer");
		GameObject clone = (GameObject)Object.Instantiate(obj, Vector3.zero, Quaternion.identity);
		// Clearing the tag keeps clones from being returned by later searches for the Timer
		// template.
		clone.tag = string.Empty;
		Timer timer = (Timer) clone.GetComponent("Timer");
		timer.SetTimeDuration(delay_);
		return timer;
	}
						
}
