/*
 * Runs one enemy soldier on a NavMesh. Until alerted, it alternates between walking to free
 * walking spots in its Area and standing idle. Once the player comes within alertDistance, or
 * Alert is called, the stateChangeTimer drives a sequence of states taken from StatePreset: run
 * and hide, run and fire, or run out. Spots are claimed with Occupy and given back with Release.
 * Update detects arrival at a destination and acts on the current state. Hit lowers Health and
 * shrinks the health bar, and at zero or below it shuts the soldier down. CrossFadeAnimation
 * records the animation name and speed that Pause and Resume use.
 */
using System;
using UnityEngine;

public class EnemySoldier : MonoBehaviour
{
	public enum SoldierType
	{
		Sniper,
		Rifle
	}

	public enum EnemyState
	{
		WalkIdle,
		StandIdle,
		Run,
		RunAndHide,
		RunAndFire,
		RunOut
	}

	public enum EnemyDeathReason
	{
		NormalKill,
		PiercingKill,
		Headshot,
		Blast
	}

	public Area area;

	public float Health = 1f;

	private GameLevelManager gameManager;

	public EnemySoldier.SoldierType soldierType;

	private NavMeshAgent agent;

	private string lastAnimationName = string.Empty;

	public NavMeshPath path;

	protected Component[] components;

	protected Component[] colliders;

	public AnimationClip walkAnimation;

	public AnimationClip[] idleAnimations;

	public AnimationClip deathAnimation;

	public AnimationClip runAnimation;

	public AnimationClip shootAnimation;

	public AnimationClip shootAnimation2;

	public AnimationClip[] alertAnimations;

	public AnimationClip prevAnimation;

	/// <summary>
	/// Fraction of the health bar's x scale removed per point of damage, taken from Health at the
	/// last CalculateHealthOffset call.
	/// </summary>
	private float LifebarOffset;

	public float alertDistance = 30f;

	public bool isAlertEnabled = true;

	public bool isEscapableEnemy;

	public float stateChangeTime = 8f;

	public float alertActionTimeDelay;

	public float hideTime;

	public float walkSpeed;

	public float runSpeed;

	public float walkAnimationSpeed;

	public float runAnimationSpeed;

	private float lastAnimationSpeed;

	private float agentLastSpeed;

	public Spot curSpot;

	public Spot prevSpot;

	public GameObject PlayerObject;

	public Transform HealthBar;

	[HideInInspector]
	private bool isPathStarted;

	public bool isAlerted;

	[HideInInspector]
	public bool isDestroyed;

	[HideInInspector]
	public bool isDestroyEmmediately;

	private Timer hitTimer;

	private Timer stateChangeTimer;

	private StatePreset statePreset;

	public EnemySoldier.EnemyState enemyState;

	public EnemySoldier.EnemyDeathReason deathReason;

	private EnemyFireManager fireManager;

	public bool isPaused;

	private GamePlay gameplayComponent;

	private void Awake()
	{
		// Both timers are separate cloned objects owned by this soldier, and OnDestroy destroys
		// them.
		this.agent = base.gameObject.GetComponent<NavMeshAgent>();
		this.stateChangeTimer = this.CreateTimer(this.stateChangeTime);
		this.stateChangeTimer.transform.name = "StateChangeTimer(Clone)";
		this.hitTimer = this.CreateTimer(0.1f);
		this.hitTimer.transform.name = "hitTimer(Clone)";
		this.PlayerObject = GameObject.FindGameObjectWithTag("Player");
		this.gameManager = GameObject.Find("Game").GetComponent<GameLevelManager>();
		// Rigidbodies in the children are made kinematic so physics does not move them until
		// something else changes that.
		this.components = base.transform.GetComponentsInChildren<Rigidbody>();
		this.colliders = base.transform.GetComponentsInChildren<SphereCollider>();
		for (int i = 0; i < this.components.Length; i++)
		{
			this.components[i].rigidbody.isKinematic = true;
		}
		this.CalculateHealthOffset();
		this.agent.speed = this.walkSpeed;
		this.fireManager = (base.gameObject.GetComponent("EnemyFireManager") as EnemyFireManager);
		this.statePreset = (base.transform.GetComponent("StatePreset") as StatePreset);
		this.deathReason = EnemySoldier.EnemyDeathReason.NormalKill;
		base.animation[this.walkAnimation.name].speed = this.walkAnimationSpeed;
		base.animation[this.runAnimation.name].speed = this.runAnimationSpeed;
	}

	private void OnDestroy()
	{
		if (this.curSpot)
		{
			this.curSpot.Release();
		}
		// After a run-out, prevSpot is still the hiding or firing spot held before it.
		if (this.prevSpot)
		{
			this.prevSpot.Release();
		}
		UnityEngine.Object.Destroy(this.stateChangeTimer.gameObject);
		UnityEngine.Object.Destroy(this.hitTimer.gameObject);
	}

	private void Start()
	{
		// Alerting is turned off during the tutorial, because Alert returns early while
		// isAlertEnabled is false.
		this.isAlertEnabled = !GameConstants.IS_TUTORIAL_ENABLED;
		// A soldier placed already alerted runs the same sequence as Alert, but with a fixed 3
		// second delay before its first preset state.
		if (this.isAlerted)
		{
			this.CrossFadeAnimation(this.alertAnimations[0].name, 0.5f);
			this.agent.speed = 0f;
			this.isAlerted = true;
			this.stateChangeTimer.ResetTimer();
			this.stateChangeTimer.SetTimeDuration(3f);
			this.stateChangeTimer.StartTimer();
		}
	}

	public void CalculateHealthOffset()
	{
		// For example, Health 4 gives 0.25, so a hit of 2 takes 0.5 off a full bar.
		this.LifebarOffset = 1f / this.Health;
	}

	public void SetHealth(float h)
	{
		this.Health = h;
		this.CalculateHealthOffset();
	}

	public void SetArea(Area area_)
	{
		this.area = area_;
	}

	public Area GetArea()
	{
		return this.area;
	}

	public void CheckSpotAvailability()
	{
		// The spot picked just before this call becomes prevSpot. That spot is released first if
		// still held, so a soldier keeps at most the current spot plus the one it just left.
		if (this.prevSpot && this.prevSpot.IsOccupied())
		{
			this.prevSpot.Release();
		}
		this.prevSpot = this.curSpot;
	}

	public void Idle(float t)
	{
		this.enemyState = EnemySoldier.EnemyState.StandIdle;
		this.agent.speed = 0f;
		// Random.Range with ints excludes its upper bound, so any idle clip can be chosen, and the
		// idle lasts 7 to 14 seconds.
		this.CrossFadeAnimation(this.idleAnimations[UnityEngine.Random.Range(0, this.idleAnimations.Length)].name, t);
		this.stateChangeTimer.SetTimeDuration(UnityEngine.Random.Range(7, 15));
		this.stateChangeTimer.StartTimer();
	}

	public void Walk()
	{
		this.enemyState = EnemySoldier.EnemyState.WalkIdle;
		this.agent.speed = 0f;
		// Up to 15 random picks look for a spot that differs from prevSpot and is free. If none
		// qualifies, curSpot is the last pick, which is not occupied here, and the agent still
		// heads there.
		for (int i = 0; i < 15; i++)
		{
			this.curSpot = this.area.enemyWalkingSpots[UnityEngine.Random.Range(0, this.area.enemyWalkingSpots.Length)].GetComponent<Spot>();
			if (this.curSpot != this.prevSpot)
			{
				if (!this.curSpot.IsOccupied())
				{
					this.curSpot.Occupy();
					break;
				}
			}
		}
		this.CheckSpotAvailability();
		this.CrossFadeAnimation(this.walkAnimation.name, 0.2f);
		this.agent.SetDestination(this.curSpot.transform.position);
		this.agent.speed = this.walkSpeed;
		// A walk lasts 15 to 19 seconds before the timer fires.
		this.stateChangeTimer.SetTimeDuration(UnityEngine.Random.Range(15, 20));
		this.stateChangeTimer.StartTimer();
	}

	public void RunOut()
	{
		this.enemyState = EnemySoldier.EnemyState.RunOut;
		this.isAlerted = true;
		// Unlike the other moves, the chosen run-out spot is not occupied.
		for (int i = 0; i < 15; i++)
		{
			this.curSpot = this.area.enemyRunoutSpots[UnityEngine.Random.Range(0, this.area.enemyRunoutSpots.Length)].GetComponent<Spot>();
			if (this.curSpot != this.prevSpot)
			{
				if (!this.curSpot.IsOccupied())
				{
					break;
				}
			}
		}
		this.CrossFadeAnimation(this.runAnimation.name, 0.2f);
		this.agent.SetDestination(this.curSpot.transform.position);
		this.agent.speed = this.runSpeed;
		// Firing stops as the soldier starts to flee.
		this.fireManager.StopFire();
	}

	public void RunAndHide()
	{
		UnityEngine.Debug.Log("RunAndHide(" + this.area.enemyHidingSpots.Length + ")");
		this.isAlerted = true;
		this.agent.speed = this.runSpeed;
		this.enemyState = EnemySoldier.EnemyState.RunAndHide;
		for (int i = 0; i < 15; i++)
		{
			this.curSpot = this.area.enemyHidingSpots[UnityEngine.Random.Range(0, this.area.enemyHidingSpots.Length)].GetComponent<Spot>();
			if (this.curSpot != this.prevSpot)
			{
				if (!this.curSpot.IsOccupied())
				{
					this.curSpot.Occupy();
					break;
				}
			}
		}
		this.CheckSpotAvailability();
		this.CrossFadeAnimation(this.runAnimation.name, 0.2f);
		this.agent.SetDestination(this.curSpot.transform.position);
		this.agent.speed = this.runSpeed;
	}

	public void RunAndFire()
	{
		this.isAlerted = true;
		this.agent.speed = this.runSpeed;
		this.enemyState = EnemySoldier.EnemyState.RunAndFire;
		// Both held spots are released before choosing, so the search treats them as free. Only
		// the identity check against prevSpot still skips the last one.
		if (this.curSpot)
		{
			this.curSpot.Release();
		}
		if (this.prevSpot)
		{
			this.prevSpot.Release();
		}
		// This search allows 25 tries, compared with 15 for the other states.
		for (int i = 0; i < 25; i++)
		{
			this.curSpot = this.area.enemyFiringSpots[UnityEngine.Random.Range(0, this.area.enemyFiringSpots.Length)].GetComponent<Spot>();
			if (this.curSpot != this.prevSpot)
			{
				if (!this.curSpot.IsOccupied())
				{
					break;
				}
			}
		}
		if (this.prevSpot)
		{
			this.prevSpot.Release();
		}
		// The firing spot becomes both prevSpot and curSpot, so the next firing move avoids it.
		this.prevSpot = this.curSpot;
		this.curSpot.Occupy();
		this.CrossFadeAnimation(this.runAnimation.name, 0.2f);
		this.agent.SetDestination(this.curSpot.transform.position);
		this.agent.speed = this.runSpeed;
	}

	private void Update()
	{
		if (this.PlayerObject != null)
		{
			// The health bar turns toward the player every frame, even while the soldier is
			// paused, destroyed or stopped.
			this.HealthBar.transform.LookAt(this.PlayerObject.transform);
		}
		if (this.isDestroyed || GameConstants.isGameOver || GameConstants.isGamePaused || this.isPaused || this.area.isStopped())
		{
			return;
		}
		if (this.fireManager == null)
		{
			this.fireManager = (base.gameObject.GetComponent("EnemyFireManager") as EnemyFireManager);
		}
		float sqrMagnitude = this.agent.velocity.sqrMagnitude;
		if (sqrMagnitude > 0f)
		{
			this.isPathStarted = true;
		}
		// Arrival means movement has started, the path is complete and velocity is now zero.
		// isPathStarted is cleared so each arrival is handled once.
		if (this.isPathStarted && this.agent.pathStatus == NavMeshPathStatus.PathComplete && sqrMagnitude <= 0f)
		{
			this.isPathStarted = false;
			if (!this.isAlerted && (this.enemyState == EnemySoldier.EnemyState.WalkIdle || this.enemyState == EnemySoldier.EnemyState.StandIdle))
			{
				// Range(0, 10) < 4 is true for 0 to 3, a 40% chance to keep walking. This happens
				// only in tutorial mode; otherwise the soldier idles.
				if (UnityEngine.Random.Range(0, 10) < 4 && GameConstants.IS_TUTORIAL_ENABLED)
				{
					this.Walk();
				}
				else
				{
					this.Idle(0.4f);
				}
			}
			else if (this.enemyState == EnemySoldier.EnemyState.RunAndHide)
			{
				// At a hiding or firing spot, the soldier faces the player, starts firing and
				// halts the agent.
				base.transform.LookAt(this.PlayerObject.transform);
				this.fireManager.Begin();
				this.agent.speed = 0f;
			}
			else if (this.enemyState == EnemySoldier.EnemyState.RunAndFire)
			{
				base.transform.LookAt(this.PlayerObject.transform);
				this.fireManager.Begin();
				this.agent.speed = 0f;
			}
			else if (this.enemyState == EnemySoldier.EnemyState.RunOut)
			{
				UnityEngine.Debug.Log("RUN OUT");
				this.stateChangeTimer.Stop();
				// Reaching a run-out spot marks the soldier for immediate removal and notifies its
				// Area that it escaped.
				this.isDestroyEmmediately = true;
				this.area.EnemyEscapeCallback();
			}
		}
		if (this.isAlerted)
		{
			if (this.stateChangeTimer.Toggle())
			{
				// Each time the timer fires, the preset supplies the next state and how long it
				// lasts. RunOut stops the timer, so no further state follows it.
				EnemySoldier.EnemyState nextState = this.statePreset.GetNextState();
				this.fireManager.StopFire();
				if (nextState == EnemySoldier.EnemyState.RunAndHide)
				{
					this.RunAndHide();
				}
				else if (nextState == EnemySoldier.EnemyState.RunAndFire)
				{
					this.RunAndFire();
				}
				else if (nextState == EnemySoldier.EnemyState.RunOut)
				{
					this.RunOut();
					this.stateChangeTimer.Stop();
				}
				this.stateChangeTimer.SetTimeDuration(this.statePreset.GetStateTime());
			}
		}
		else if (this.PlayerObject != null && !this.isDestroyed)
		{
			// The alert distance is measured in straight-line world units, not along the NavMesh.
			if (Vector3.Distance(this.PlayerObject.transform.position, base.transform.position) < this.alertDistance)
			{
				this.isAlerted = true;
				this.Idle(0.5f);
				this.stateChangeTimer.StartTimer();
			}
			else if (this.stateChangeTimer.Toggle() && this.enemyState == EnemySoldier.EnemyState.StandIdle)
			{
				// Values 0 to 4 give a 50% chance to walk. This is checked only while standing
				// idle, so an ongoing walk is not cut short.
				if (UnityEngine.Random.Range(0, 10) < 5)
				{
					this.Walk();
				}
				else
				{
					this.Idle(0.4f);
				}
			}
		}
		// When hitTimer fires, it is stopped and the soldier returns to idle. The death clip's
		// speed is set back to 1.
		if (this.hitTimer.Toggle())
		{
			this.hitTimer.Stop();
			this.Idle(1f);
			base.animation[this.deathAnimation.name].speed = 1f;
		}
	}

	public void Alert()
	{
		// Repeated alerts, or alerts during the tutorial, are ignored.
		if (this.isAlerted || !this.isAlertEnabled)
		{
			return;
		}
		this.CrossFadeAnimation(this.alertAnimations[0].name, 0.5f);
		this.agent.speed = 0f;
		this.isAlerted = true;
		this.stateChangeTimer.ResetTimer();
		this.stateChangeTimer.SetTimeDuration(this.alertActionTimeDelay);
		this.stateChangeTimer.StartTimer();
	}

	public void HeadHit(float damageValue)
	{
		this.deathReason = EnemySoldier.EnemyDeathReason.Headshot;
		this.Hit(damageValue);
	}

	public void Hit(float weaponPower)
	{
		if (this.isDestroyed)
		{
			return;
		}
		// Health can go below zero. The bar is clamped to 0..1 and assumes it started at 1. For
		// example, Health 4 and a bar of 1 hit for 1.5 gives 1 - 0.25 * 1.5 = 0.625.
		this.Health -= weaponPower;
		this.HealthBar.transform.GetChild(0).transform.localScale = new Vector3(Mathf.Clamp01(this.HealthBar.transform.GetChild(0).transform.localScale.x - this.LifebarOffset * weaponPower), this.HealthBar.transform.GetChild(0).transform.localScale.y, this.HealthBar.transform.GetChild(0).transform.localScale.z);
		if (this.Health <= 0f)
		{
			// Headshot is recorded only when HeadHit set it before the killing blow. Every kill
			// also counts as a normal kill.
			if (this.deathReason == EnemySoldier.EnemyDeathReason.Headshot)
			{
				Achievements.SetHeadshots();
			}
			Achievements.SetNormalKills();
			// On death, the soldier stops navigation and hides the bar. It sets isDestroyed so
			// later hits, Update and CanDie ignore it, gives back both spots and silences all
			// timers and firing.
			this.agent.enabled = false;
			this.HealthBar.gameObject.SetActive(false);
			this.isDestroyed = true;
			if (this.curSpot)
			{
				this.curSpot.Release();
			}
			if (this.prevSpot)
			{
				this.prevSpot.Release();
			}
			this.hitTimer.Stop();
			this.stateChangeTimer.Stop();
			this.fireManager.StopTimers();
			this.fireManager.enabled = false;
			this.fireManager.muzzleFlash.SetActive(false);
			this.CrossFadeAnimation(this.deathAnimation.name, 0.4f);
		}
	}

	public bool CanDie(float weaponPower)
	{
		// Predicts whether weaponPower would kill, without applying it. Already destroyed soldiers
		// give false.
		if (!this.isDestroyed)
		{
			if (this.Health - weaponPower <= 0f)
			{
				return true;
			}
		}
		return false;
	}

	public void Stop()
	{
		this.fireManager.StopFire();
		this.hitTimer.Stop();
		this.stateChangeTimer.Stop();
		// The animation is left alone after death so the death clip keeps playing.
		if (!this.isDestroyed)
		{
			base.animation.Stop();
		}
		this.agent.speed = 0f;
	}

	private Timer CreateTimer(float delay_)
	{
		// Clones the object tagged "Timer" and clears the clone's tag, so later tag lookups still
		// return the original template.
		GameObject original = GameObject.FindGameObjectWithTag("Timer");
		GameObject clone = (GameObject)UnityEngine.Object.Instantiate(original, Vector3.zero, Quaternion.identity);
		clone.tag = string.Empty;
		Timer timer = clone.GetComponent("Timer") as Timer;
		timer.SetTimeDuration(delay_);
		return timer;
	}

	public void Pause()
	{
		// Pausing slows the animation and agent rather than freezing them. The agent's speed is
		// saved so Resume can restore it, which means Pause must come before Resume.
		base.animation[this.lastAnimationName].speed = 0.1f;
		this.agentLastSpeed = this.agent.speed;
		this.agent.speed = 0.2f;
		this.fireManager.PauseTimers();
		this.hitTimer.pause();
		this.stateChangeTimer.pause();
		this.isPaused = true;
	}

	public void Resume()
	{
		// Restores the speed CrossFadeAnimation captured for the last clip, not the speed in
		// effect when Pause was called.
		base.animation[this.lastAnimationName].speed = this.lastAnimationSpeed;
		this.agent.speed = this.agentLastSpeed;
		this.fireManager.ResumeTimers();
		this.hitTimer.resume();
		this.stateChangeTimer.resume();
		this.isPaused = false;
	}

	public void CrossFadeAnimation(string name, float time)
	{
		// Cross-fades are skipped while paused, except after death, so the death clip can still
		// start.
		if (this.isPaused && !this.isDestroyed)
		{
			return;
		}
		base.animation.CrossFade(name, time);
		this.lastAnimationName = name;
		// If any state is playing, lastAnimationSpeed becomes the speed of the newly requested
		// clip. The loop reads that clip whichever state matched.
		foreach (AnimationState animationState in base.animation)
		{
			if (base.animation.IsPlaying(animationState.name))
			{
				this.lastAnimationSpeed = base.animation[this.lastAnimationName].speed;
			}
		}
	}
}
