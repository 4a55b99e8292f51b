/*
 * Runs one shooting mission. Start loads the level's kill targets, escape allowance and countdown
 * from RegionSelectionScript tables, or fixed values for support missions, and the start button or
 * tutorial step 7 calls NextClickEventListener to begin play. ObjectHit gets each weapon hit on an
 * enemy and lowers the remaining targets; when they all reach zero it launches the finishing
 * bullet and MissionComplete. Update counts the time down, PlayerEscapeCallback and
 * EnemyOnDestroyCallback watch escapes, and these end in MissionFailed. The shared statics
 * GameConstants.isGameStarted and isGameOver gate Update and stop the timeout from being handled
 * again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GamePlay : MonoBehaviour
{
	private PlayerGUI PlayerGUIComponent;
	private WeaponBehavior WeaponBehaviourComponent;
	private GameLevelManager GameLevelManagerComponent;

	[HideInInspector]
	public GameObject BulletPrefab;

	/// <summary>
	/// Remaining kill targets for the current level, loaded in Start and counted down in ObjectHit;
	/// the mission is won when the four kill counters sum to zero or less.
	/// </summary>
	private int normalRifleKills;
	private int normalSniperKills;
	private int headshotKill;
	private int headshotsKillInRow;
	private int minutesTokill;
	private int secondsTokill;
	private int soldiersEscaped;
	private int totalKillsToMake;
	/// <summary>
	/// Escapes still allowed. PlayerEscapeCallback lowers it and fails the mission at zero, and
	/// EnemyOnDestroyCallback compares it with the level table to tell whether any escape has
	/// happened.
	/// </summary>
	private int totalEscapeCount;
	private int currentCash;
	private GameObject Controllers;

	[HideInInspector]
	public AudioSource BulletSound;
	[HideInInspector]
	public AudioSource BulletMoveSound;
	[HideInInspector]
	public AudioSource MissionSuccessSoundObj;
	[HideInInspector]
	public AudioSource MissionFailedSoundObj;
	[HideInInspector]
	public AudioSource MissionFailedSoundObj2;

	private GameObject prefab_unscaledTimer;

	public BeginScreen beginScreen;

	private bool isTutorialEnabled;
	public GameObject[] TutorialButtons;

	/// <summary>
	/// On phone builds this ends the analytics session when the app goes to the background and
	/// starts a new one when it returns; other platforms do nothing.
	/// </summary>
	private void OnApplicationPause(bool pauseStatus)
	{
		Debug.Log (" OnApplicationPause() " + pauseStatus);
		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
		{
			if(pauseStatus)
			{
				FlurryAgent.Instance.onEndSession();
			}
			else
			{
				FlurryAgent.Instance.onStartSession(AdNetworkID_Android.FLURRY_ID);
			}
		}
	}

	private void OnApplicationQuit()
	{
		Debug.Log (" OnApplicationQuit() ");
		if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
		{
			FlurryAgent.Instance.onEndSession();
		}
	}

	private void Start()
	{
		Achievements.Reset ();
		isTutorialEnabled = GameConstants.IS_TUTORIAL_ENABLED;
		GameConstants.isGameStarted = false;
		// Play begins only when this button is pressed, except in tutorial step 7, which calls the
		// listener directly below.
		beginScreen.StartMissionButton.TouchDown_Click_Event += NextClickEventListener;

		prefab_unscaledTimer = GameObject.FindGameObjectWithTag("UnscaledTimer");
		missionOverTimer = CreateUnscaledTimer(4f);

		PlayerGUIComponent = GetComponent<PlayerGUI>();
		GameLevelManagerComponent = GameObject.Find("Game").GetComponent<GameLevelManager>();

		// The tables are read at LEVEL_NO - 1, so LEVEL_NO is one-based: level 1 uses the first
		// entry of each table.
		normalRifleKills = RegionSelectionScript.normalRifleKill[GameConstants.LEVEL_NO - 1];
		normalSniperKills = RegionSelectionScript.normalSniperKill[GameConstants.LEVEL_NO - 1];
		headshotKill = RegionSelectionScript.headshotKill[GameConstants.LEVEL_NO - 1];
		headshotsKillInRow = RegionSelectionScript.headshotRowKill[GameConstants.LEVEL_NO - 1];
		minutesTokill = RegionSelectionScript.minutesToKill[GameConstants.LEVEL_NO - 1];
		secondsTokill = RegionSelectionScript.secondsToKill[GameConstants.LEVEL_NO - 1];
		totalEscapeCount = RegionSelectionScript.escapeCount[GameConstants.LEVEL_NO - 1];

		MissionSuccessSoundObj = GameObject.Find("missioncompeltesound").audio;
		MissionFailedSoundObj = GameObject.Find("missionfailedsound").audio;
		MissionFailedSoundObj2 = GameObject.Find("missionfailedsound2").audio;
		Controllers = GameObject.Find("Controllers");

		// Support missions replace the level targets with fixed ones: only rifle kills count, no
		// headshot goals, and no escape limit (an allowance that never runs out).
		if (GameConstants.SELECTED_MISSION_TYPE == GameConstants.MISSION_TYPE.SUPPORT_ZONE) {
			normalRifleKills = RegionSelectionScript.Support_normal_kill;
			headshotKill = 0;
			headshotsKillInRow = 0;
			minutesTokill = 1;
			secondsTokill = 30;
			totalEscapeCount = int.MaxValue;
		}

		soldiersEscaped = 0;
		BulletSound = GameObject.Find("bulletslowmotion").GetComponent<AudioSource>();
		BulletMoveSound = GameObject.Find("bulletslowmotionmovement").GetComponent<AudioSource>();

		PlayerGUIComponent.GamePlayTimeText.gameObject.SetActive(true);

		TutorialButtons[0].SetActive(false);
		TutorialButtons[1].SetActive(false);
		TutorialButtons[2].SetActive(false);

		// In tutorial step 7 the mission starts at once, with the countdown and controls hidden;
		// other tutorial steps start nothing here. ss and mm are loaded only outside the tutorial,
		// which is also the only case in which Update reads them.
		if (isTutorialEnabled) {
			if (GameConstants.TUTORIAL_TAG == 7) {
				NextClickEventListener (beginScreen.StartMissionButton.gameObject);
				PlayerGUIComponent.GamePlayTimeText.gameObject.SetActive (false);
				PlayerGUIComponent.SetControlsActive (false);

				TutorialButtons [0].SetActive (true);
			}
		}
		else
		{
			Destroy (TutorialButtons [0]);
			Destroy (TutorialButtons [1]);
			Destroy (TutorialButtons [2]);

			// Countdown start for this level, for example 1 minute 30 seconds stored as mm = 1 and
			// ss = 30.
			ss = RegionSelectionScript.GameTimeSeconds[GameConstants.LEVEL_NO - 1];
			mm = RegionSelectionScript.GameTimeMinutes[GameConstants.LEVEL_NO - 1];
		}

	}

	/// <summary>
	/// Starts play. The timer is created and started before isGameStarted is set, so Update never
	/// calls CalculateTime without a timer.
	/// </summary>
	public void NextClickEventListener(GameObject sender)
	{

		PlayerGUIComponent.buttonSoundObject.Play ();
		Time.timeScale = 1f;
		gameTimer = CreateTimer (3f);
		gameTimer.StartTimer();
		beginScreen.gameObject.SetActive(false);
		Controllers.SetActive (true);
		GameLevelManagerComponent.StartGameLevels ();
		GameConstants.isGameStarted = true;
		GetComponent<FPSPlayer>().WeaponBehaviorComponent.StartWeapon ();
	}

	private void Update()
	{		
		if(!GameConstants.isGameStarted)
		{
			return;
		}

		// Runs only while the pause button is shown, so the countdown stops whenever that button
		// is hidden. Once isGameOver is set nothing below runs again, so a timeout fails the
		// mission only once.
		if(!GameConstants.isGameOver && PlayerGUIComponent.pauseButton.gameObject.activeSelf)
		{
			PlayerGUIComponent.MoveRightButton.gameObject.SetActive(true);
			PlayerGUIComponent.MoveLeftButton.gameObject.SetActive(true);
			if (!isTutorialEnabled) {
				CalculateTime();
				// The seconds are padded to two digits, so 1 minute and 5 seconds left shows as
				// "1:05".
				PlayerGUIComponent.GamePlayTimeText.text = mm + ":" + (ss - seconds).ToString("00");
				// With mm = 0 and ss = 30 this becomes true once 30 seconds have elapsed. While
				// minutes remain it is reached only after CalculateTime has moved them into ss.
				if (mm + (ss - seconds) <= 0) {
					Controllers.SetActive(false);
					GameConstants.isGameOver = true;
					StartCoroutine (MissionFailed (0.5f));
					PlayerGUIComponent.gameoverDialog.headshotCashText.text = "0";
					PlayerGUIComponent.gameoverDialog.objectiveCashText.text = "0";
					PlayerGUIComponent.gameoverDialog.otherBonusCashText.text = "0";
				}
			}
		}
	}

	/// <summary>
	/// Countdown state: mm and ss are the minutes and seconds left as of the last rollover, and
	/// seconds is gameTimer's elapsed time as an int, so ss - seconds is what remains of the
	/// current minute.
	/// </summary>
	int ss;
	int mm;
	int seconds;

	/// <summary>
	/// Borrows a minute when the seconds left hit exactly zero. With mm = 1 and ss = 30, at 30
	/// elapsed seconds ss becomes 90 and mm becomes 0, so the countdown runs 60 more seconds. With
	/// no minutes left it changes nothing, and Update's timeout check takes over.
	/// </summary>
	public void CalculateTime ()
	{
		seconds = gameTimer.GetElapsedTime ();
		if (ss - seconds == 0) {
			if (mm != 0) {
				ss = ss + 60;
				mm--;
			} else
				return;
		}
	}

	/// <summary>
	/// Handles one weapon hit, and only hits whose root object is tagged EnemySoldier do anything.
	/// The weapon is stored for the bullet callbacks below. A collider tagged Head doubles the
	/// damage, so 40 becomes 80, and that value is used both to test for a kill and to hit the
	/// enemy.
	/// </summary>
	public void ObjectHit(WeaponBehavior weaponBehaviour_, RaycastHit hit,  GameObject BulletPrefab, GameObject scopeSprite)
	{
		WeaponBehaviourComponent = weaponBehaviour_;
		Transform hitRoot = hit.collider.transform.root;
		Debug.Log("Hit: " + hit.collider.transform.name);

		if(hitRoot.tag == "EnemySoldier")
		{
			bool isHeadShot = false;			
			EnemySoldier EnemyReference = hit.collider.transform.root.GetComponent<EnemySoldier>();
			float hitDamage = weaponBehaviour_.damage;
			isHeadShot = hit.collider.tag == "Head";
			if(isHeadShot)
			{
				hitDamage *= 2f;
			}
			// A killing hit. Each kill lowers both the rifle and sniper counters, whatever weapon
			// fired. The headshot counter drops only on a headshot. While the in-a-row counter is
			// above zero, a headshot lowers it and a body-shot kill fails the mission after 2
			// seconds.
			if(EnemyReference.CanDie(hitDamage))
			{
				if (isHeadShot) {
					EnemyReference.deathReason = EnemySoldier.EnemyDeathReason.Headshot;
					if(GameConstants.SELECTED_MISSION_TYPE == GameConstants.MISSION_TYPE.KILL_ZONE )
					{
					// Headshot pay is added to the GUI's running total for the score screen;
					// mission types other than these two add nothing.
					PlayerGUIComponent.headshotCashValue += RegionSelectionScript.headshotPrice[GameConstants.LEVEL_NO-1];
					}
					else if(GameConstants.SELECTED_MISSION_TYPE == GameConstants.MISSION_TYPE.SUPPORT_ZONE )// support mission
					{
						PlayerGUIComponent.headshotCashValue += (int)RegionSelectionScript.Support_headshotPrice;
					}	
					Debug.Log((int)RegionSelectionScript.Support_headshotPrice + "  Total: " + PlayerGUIComponent.headshotCashValue);
					GameConstants.TOTAL_HEADSHOTS++;
				}
				if (normalRifleKills > 0) {
					normalRifleKills--;
				}
				if (normalSniperKills > 0) {
					normalSniperKills--;
				}
				if (headshotKill > 0 && isHeadShot) {
					EnemyReference.deathReason = EnemySoldier.EnemyDeathReason.Headshot;
					GameConstants.wasHeadShot = true;
					headshotKill--;
				}
				if (headshotsKillInRow > 0) {
					if (isHeadShot) {
						EnemyReference.deathReason = EnemySoldier.EnemyDeathReason.Headshot;
						GameConstants.wasHeadShot = true;
						headshotsKillInRow--;
					} 
					else {
						StartCoroutine (MissionFailed (2f));
					}
				}
				
				// Example: with a rifle target of 2 and the rest 0, the first kill leaves 1 and
				// just hits the enemy, and the second leaves 0 and plays the finishing shot.
				int totalMissionKills = normalRifleKills + normalSniperKills + headshotKill + headshotsKillInRow;
				
				if (totalMissionKills <= 0)// Mission Success
				{
					// The finishing kill does not call Hit on the enemy. Instead every enemy, the
					// target included, is paused, and a cloned bullet is aimed at the hit point
					// while the controls and crosshair are hidden.
					BulletSound.Play();
					BulletMoveSound.PlayDelayed(2.5f);
					scopeSprite.SetActive (false);// Hide Scope Sprite

					PlayerGUIComponent.HealthBar.gameObject.SetActive(false);
					// Zoom damping is turned off for the finishing shot and turned back on 4
					// seconds later by the coroutine below.
					transform.GetComponent<Ironsights> ().SetWeaponZoomDampingEnable(false);
					WeaponBehaviourComponent.DisableWeaponIdleSway ();
					WeaponBehaviourComponent.SetRendererActive (true);

					WeaponBehaviourComponent.enabled = false;
					WeaponBehaviourComponent.GetInputComponent().zoomHold = false;
					WeaponBehaviourComponent.GetFPSPlayerComponent().zoomed = false;

					weaponBehaviour_.ScopeZoomHandlerObject.gameObject.SetActive(false);

					StartCoroutine (SetIronSightWeaponZoomDampingActive (4f, true));

					// The parameter BulletPrefab hides the field of the same name. The clone has
					// no parent, so setting its localScale to the template's lossyScale gives it
					// the template's world size.
					GameObject bulletgameObject = (GameObject) Instantiate(BulletPrefab, BulletPrefab.transform.position, BulletPrefab.transform.rotation);			
					bulletgameObject.SetActive(true);
					bulletgameObject.transform.localScale = BulletPrefab.transform.lossyScale;
					Bullet bullet = bulletgameObject.GetComponent<Bullet>();
					
					bullet.SetControllers(Controllers.gameObject);
					// These events route back through OnBulletDestroy_Event and
					// OnBulletAnimationCompleteEvent, which use the weapon stored at the top of
					// this method.
					bullet.OnBulletDestroy_Event += OnBulletDestroy_Event;
					bullet.AnimationCompleteEvent += OnBulletAnimationCompleteEvent;
					bullet.setTargetObject(hit);
					bullet.showCamera();			
					Controllers.SetActive (false);

					GetComponent<FPSPlayer>().crosshairEnabled = false;

					GameObject[] ListEnemy = GameObject.FindGameObjectsWithTag("EnemySoldier");
					for(int j = 0, enemyCount = ListEnemy.Length ; j < enemyCount ; j++)
					{
						if(ListEnemy[j].transform != hitRoot)
						{
							ListEnemy[j].GetComponent<EnemySoldier>().Pause();
						}
					}
					
					hitRoot.GetComponent<EnemySoldier>().Pause();


					// MissionComplete records progress at once; the 10 seconds delay only the
					// success screen and sound.
					StartCoroutine(MissionComplete(10f));
				} 
				else {
					if(!isHeadShot)
					{
						EnemyReference.Hit(hitDamage);
					}
					else
					{
						EnemyReference.Hit(hitDamage);

						// Headshot popup: a copy of the GUI's template text under the same parent.
						// It starts at three times the template's scale, shrinks to 0.8 times in
						// 0.2 seconds, shakes, rises, fades from 2 seconds on and is destroyed
						// after 3.
						GameObject text_HeadShot = (GameObject)Instantiate(PlayerGUIComponent.text_headshot.gameObject);
						text_HeadShot.transform.parent = PlayerGUIComponent.text_headshot.transform.parent;
						text_HeadShot.transform.localScale = PlayerGUIComponent.text_headshot.transform.localScale * 3;
						
						text_HeadShot.transform.localPosition = Vector3.zero;
						text_HeadShot.SetActive(true);
						Destroy ( text_HeadShot, 3f);

						iTween.ScaleTo(text_HeadShot, iTween.Hash("scale", PlayerGUIComponent.text_headshot.transform.localScale * 0.8f, "time", 0.2f, "easetype", iTween.EaseType.easeInExpo));
						iTween.PunchRotation(text_HeadShot,iTween.Hash("z",10,"time",1, "easetype", iTween.EaseType.easeInExpo));									
						iTween.MoveTo(text_HeadShot,iTween.Hash("y",8f,"islocal",true,"delay",.30f,"time",2f));								
						iTween.FadeTo(text_HeadShot, iTween.Hash("amount", 0,"delay",2f,"time",1f));
					}
				}
			}
			else
			{
				// Non-lethal hit: after the damage, every tagged enemy is alerted.
				EnemyReference.Hit(hitDamage);

				// Alert other soldiers
				GameObject[] ListEnemy = GameObject.FindGameObjectsWithTag("EnemySoldier");
				for(int j = 0, enemyCount = ListEnemy.Length ; j < enemyCount ; j++)
				{
					if (ListEnemy [j] != null) {
						ListEnemy [j].GetComponent<EnemySoldier> ().Alert ();
					}
				}
			}
			// Impact effects play for every enemy hit, lethal or not.
			WeaponBehaviourComponent.GetWeaponEffectsComponent().ImpactEffects(hit);			
		}
	}

	/// <summary>
	/// WaitForSeconds counts scaled time, so the re-enable waits on Time.timeScale.
	/// </summary>
	private IEnumerator SetIronSightWeaponZoomDampingActive(float time, bool isActive)
	{
		yield return new WaitForSeconds( time );
		transform.GetComponent<Ironsights> ().SetWeaponZoomDampingEnable(isActive);
	}
	
	/// <summary>
	/// Returns true when no tagged enemy is still active, meaning each one has isDestroyed or
	/// isDestroyEmmediately set. It also returns true when there are no tagged enemies at all.
	/// </summary>
	public bool CheckSpecialCase()
	{
		bool noneLeft = true;
		GameObject[] ListEnemy = GameObject.FindGameObjectsWithTag("EnemySoldier");
		for(int j = 0 ; j < ListEnemy.Length ; j++)
		{
			if(ListEnemy[j] != null )
			{
				if (ListEnemy [j].GetComponent<EnemySoldier> ().isDestroyed == false) {
					if (ListEnemy [j].GetComponent<EnemySoldier> ().isDestroyEmmediately == false) {
						noneLeft = false;
					}
				}
			}
		}
		return noneLeft;
	}
	
	public void EnemyOnDestroyCallback()
	{

		// totalEscapeCount is lowered when soldiers escape, so this runs only after at least one
		// escape, and fails the mission once one or no soldier is left; never in a support
		// mission, whose allowance is above the table's.
		if (totalEscapeCount < RegionSelectionScript.escapeCount[GameConstants.LEVEL_NO - 1])
		{
			Debug.Log( "EnemyDestroyCallBack: " + GameObject.FindGameObjectsWithTag("EnemySoldier").Length);
			
			if (GameObject.FindGameObjectsWithTag("EnemySoldier").Length <= 1)
			{
				StartCoroutine (MissionFailed (1f));
				Debug.Log ("EnemyOnDestroy GameOver");
			}
		}
	}
	
	/// <summary>
	/// Called once per escape. With an allowance of 3 the third escape fails the mission; before
	/// that the mission fails only when no active enemy is left, the same test CheckSpecialCase
	/// makes. Setting isGameOver also stops Update's countdown.
	/// </summary>
	public void PlayerEscapeCallback()
	{		
		totalEscapeCount--;		
		Debug.Log( "Escape: " + totalEscapeCount);
		
		if(totalEscapeCount <= 0)
		{
			GameConstants.isGameOver = true;
			
			StartCoroutine (MissionFailed (1f));
			Debug.Log(" Mission Failed 1" );
		}
		else
		{
			bool anyLeft = false;
			GameObject[] ListEnemy = GameObject.FindGameObjectsWithTag("EnemySoldier");
			for(int j = 0 ; j < ListEnemy.Length ; j++)
			{
				if(ListEnemy[j] != null )
				{
					EnemySoldier enemyScript = ListEnemy[j].GetComponent<EnemySoldier>();
					if(enemyScript.isDestroyed == false && enemyScript.isDestroyEmmediately == false)
					{
						anyLeft = true;
					}
				}
			}
			
			if(anyLeft == false)
			{
				GameConstants.isGameOver = true;

				StartCoroutine (MissionFailed (1f));
				Debug.Log(" Mission Failed 2" );
			}
		}
	}

	/// <summary>
	/// Does the progress and reward work before its wait, and shows the success screen after it.
	/// LEVEL_NO is raised for both mission types but clamped and saved only for kill-zone missions,
	/// and it is already raised when CalculateScoreOnGameComplete runs.
	/// </summary>
	private IEnumerator MissionComplete (float time)
	{
		GameConstants.LEVEL_NO++;

		if (GameConstants.SELECTED_MISSION_TYPE == GameConstants.MISSION_TYPE.KILL_ZONE) {
			// Finishing the last kill-zone mission raises LEVEL_NO one past
			// TOTAL_KILLZONE_MISSIONS, and the clamp brings it back to that count before it is
			// saved.
			GameConstants.LEVEL_NO = Mathf.Clamp (GameConstants.LEVEL_NO, 0, GameConstants.TOTAL_KILLZONE_MISSIONS);
			PlayerPrefs.SetInt ("completed_killzone_missions", GameConstants.LEVEL_NO);
			PlayerPrefs.Save ();

			// The saved value is the next level's number, so 11 means ten missions done.
			if (PlayerPrefs.GetInt ("completed_killzone_missions") == 11) {
				GooglePlayCenterWrapper.unlockAchievement (GooglePlayCenterWrapper.complete_10_missions.Trim());
					Debug.Log ("*** Achievement ***  complete_10_missions   Unlocked");
				GameConstants.GOLD_BAR_REWARD_COUNT = 3;
			}
		} 
		else if (GameConstants.SELECTED_MISSION_TYPE == GameConstants.MISSION_TYPE.SUPPORT_ZONE) {
			// Support win streak. MissionFailed resets it to 0, so the achievement at 3 needs
			// three wins with no failure between them; it is not reset here, so later wins go past
			// 3.
			PlayerPrefs.SetInt ("3_support_mission_in_a_row", PlayerPrefs.GetInt ("3_support_mission_in_a_row", 0) + 1);
			
			if (PlayerPrefs.GetInt ("3_support_mission_in_a_row", 0) == 3) {
				GooglePlayCenterWrapper.unlockAchievement (GooglePlayCenterWrapper.complete_3_supportMissions_without_killed.Trim());
				GameConstants.GOLD_BAR_REWARD_COUNT = 1;
					Debug.Log ("*** Achievement ***\tcomplete_3_supportMissions_without_killed     -Unlocked");

			}
				PlayerPrefs.SetInt ("completed_support_missions", PlayerPrefs.GetInt ("completed_support_missions", 0) + 1);
			// Difficulty rises with wins: damage goes up every 3rd win, kills and pay every 4th,
			// and health every 5th. Random.Range with ints leaves out the upper bound, so damage
			// rises by 1 or 2 and health by 2 to 4.
			if (PlayerPrefs.GetInt ("completed_support_missions", 0) % 3 == 0) {
				RegionSelectionScript.Support_DamageRequired += Random.Range (1, 3);
			}
			if (PlayerPrefs.GetInt ("completed_support_missions", 0) % 4 == 0) {
				RegionSelectionScript.Support_normal_kill += 1;
					RegionSelectionScript.Support_missionSuccessPrice += 2;
			}			
			if (PlayerPrefs.GetInt ("completed_support_missions", 0) % 5   == 0 ) {
				RegionSelectionScript.Support_enemyHealth += Random.Range (2, 5);
			}
	
			// Headshot pay rises by 2 on every win; this mission's pay was already added in
			// ObjectHit at the old price.
			RegionSelectionScript.Support_headshotPrice += 2;
			
			// The support tuning values are written back so the raised difficulty lasts beyond
			// this session; the failure price is saved unchanged.
			PlayerPrefs.SetInt ("Support_normal_kill", RegionSelectionScript.Support_normal_kill);
			PlayerPrefs.SetFloat ("Support_DamageRequired", RegionSelectionScript.Support_DamageRequired);
			PlayerPrefs.SetFloat ("Support_missionSuccessPrice", RegionSelectionScript.Support_missionSuccessPrice);
			PlayerPrefs.SetFloat ("Support_missionFailurePrice", RegionSelectionScript.Support_missionFailurePrice);
			PlayerPrefs.SetFloat ("Support_headshotPrice", RegionSelectionScript.Support_headshotPrice);
			PlayerPrefs.SetFloat ("Support_enemyHealth", RegionSelectionScript.Support_enemyHealth);

			Debug.Log (PlayerPrefs.GetInt ("completed_support_missions", 0) + "-:-"+ " " + RegionSelectionScript.Support_normal_kill + " : " + RegionSelectionScript.Support_DamageRequired + " : " +
						RegionSelectionScript.Support_missionSuccessPrice + " : " + RegionSelectionScript.Support_missionFailurePrice + " : " + RegionSelectionScript.Support_headshotPrice + " : "+ RegionSelectionScript.Support_enemyHealth); 

			PlayerPrefs.Save ();

		}
		PlayerGUIComponent.SetControlsActive(false);
		PlayerGUIComponent.CalculateScoreOnGameComplete();

		GameConstants.isMissionCompleted = true;



		GameLevelManagerComponent.StopAreas ();

		yield return new WaitForSeconds(time);
		
		PlayerGUIComponent.MissionComplete ();

		MissionSuccessSoundObj.Play ();
	}

	/// <summary>
	/// Shared end for every failure path. It clears the support streak and gold reward, marks the
	/// mission not completed, stops the areas and pauses all enemies at once, and shows the failure
	/// screen only after the wait.
	/// </summary>
	public IEnumerator MissionFailed (float time)
	{
		PlayerPrefs.SetInt ("3_support_mission_in_a_row", 0);
		GameConstants.GOLD_BAR_REWARD_COUNT = 0;
		GameConstants.isMissionCompleted = false;
		MissionFailedSoundObj.PlayDelayed (2);
		MissionFailedSoundObj2.PlayDelayed (2.5f);

		GameLevelManagerComponent.StopAreas ();

		GameObject[] enemies = GameObject.FindGameObjectsWithTag ("EnemySoldier");
		int length = enemies.Length;
		for(int i = 0; i < length; i++)
		{
			enemies[i].GetComponent<EnemySoldier> ().Pause ();
		}

		PlayerGUIComponent.SetControlsActive (false);

		yield return new WaitForSeconds(time);
		PlayerGUIComponent.MissionFailed ();
	}
	
	public void OnBulletAnimationCompleteEvent()
	{
		WeaponBehaviourComponent.OnBulletAnimationCompleteEvent ();
	}

	/// <summary>
	/// Once the bullet is gone, every tagged enemy is resumed and alerted, undoing the pause from
	/// the finishing shot.
	/// </summary>
	public void OnBulletDestroy_Event()
	{		
		WeaponBehaviourComponent.OnBulletDestroy_Event ();			

		GameObject[] ListEnemy = GameObject.FindGameObjectsWithTag("EnemySoldier");
		for(int j = 0, enemyCount = ListEnemy.Length ; j < enemyCount ; j++)
		{
			ListEnemy[j].GetComponent<EnemySoldier>().Resume();
			ListEnemy[j].GetComponent<EnemySoldier>().Alert();
		}
	}

	private Timer gameTimer;

	/// <summary>
	/// Finds the object tagged Timer as a template on each call and clones it. The clone's tag is
	/// cleared so that the clone cannot be returned by that lookup next time.
	/// </summary>
	private Timer CreateTimer(float delay_)
	{
		GameObject prefab = GameObject.FindGameObjectWithTag("Timer");
		GameObject clone = (GameObject)Instantiate(prefab, Vector3.zero, Quaternion.identity);
		clone.tag = string.Empty;
		Timer timer = (Timer)clone.GetComponent("Timer");
		timer.SetTimeDuration(delay_);
		return timer;
	}

	private UnscaledTimer missionOverTimer;

	/// <summary>
	/// Clones the template found in Start and parents the copy under this object.
	/// </summary>
	private UnscaledTimer CreateUnscaledTimer(float delay_)
	{
		GameObject obj = (GameObject)Instantiate(prefab_unscaledTimer, Vector3.zero, Quaternion.identity);
		obj.transform.parent = transform;
		UnscaledTimer timer = (UnscaledTimer)obj.GetComponent("UnscaledTimer");
		timer.SetTimeDuration(delay_);
		return timer;
	}
}
