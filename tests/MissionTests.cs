/*
 * Plays the example's mission scene through aiming, clicks, key presses and waits, and checks the
 * soldiers, the weapon, the clock, the result dialog and the PlayerPrefs saved at the end. Mission
 * builds a scene for a level and a mission type. Tests that pass false click StartButton
 * themselves, while tests that pass true go on without it. F fires at the point last aimed at and
 * Z zooms. Static settings such as RegionSelectionScript's time and escape arrays, and
 * PlayerPrefs, are written before Mission is called so the scene reads them. All collects every
 * active component of a type across the scene, so counts of bullets, decals and labels cover
 * everything spawned.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// What a mission does, played in the example's mission scene with clicks, drags and keys.
/// </summary>
public class MissionTests : GameTest
{
	const GameConstants.MISSION_TYPE KillZone = GameConstants.MISSION_TYPE.KILL_ZONE;

	/// <summary>
	/// FindObjectsOfType returns only active loaded objects, so anything destroyed or deactivated
	/// drops out of the result.
	/// </summary>
	static T[] All<T>() where T : Component { return Object.FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }

	// Aims before the start (the soldiers stand still until then), starts, and fires.
	static void StartAndFire(MissionScene scene, Vector3 point)
	{
		Aim(point);
		Click(scene.StartButton);
		Press(KeyCode.F);
	}

	// Fires the last kill needed at the soldier's head and waits out the kill shot.
	static void KillShot(MissionScene scene, EnemySoldier target)
	{
		StartAndFire(scene, Head(target));
		// The 80 s wait equals the 5 + 20 + 55 s that the last-kill test needs before the target
		// is dead, the bullet gone and the time scale back to 1.
		Wait(80f);
	}

	[Fact]
	public void StartButtonStartsTheAreasTheWeaponAndTheClock()
	{
		MissionScene scene = Mission(1, KillZone, false);
		// Before Start, the first soldier stays where it is for a whole second.
		Vector3 before = scene.Soldiers[0].transform.position;
		Wait(1f);
		Assert.Equal(before, scene.Soldiers[0].transform.position);
		Click(scene.StartButton);
		Frames(1);
		Assert.False(scene.GamePlay.beginScreen.gameObject.activeSelf);
		Assert.True(scene.PlayerGUI.MoveLeftButton.gameObject.activeSelf);
		// After Start, the level 1 weapon deals 5, and the clock begins at 1:30.
		Assert.Equal(5f, scene.Weapon.damage);
		Assert.Equal("1:30", scene.PlayerGUI.GamePlayTimeText.text);
		// After 10.5 s the clock shows 1:20: the extra half second has not yet taken another
		// second off.
		Wait(10.5f);
		Assert.Equal("1:20", scene.PlayerGUI.GamePlayTimeText.text);
		Assert.NotEqual(before, scene.Soldiers[0].transform.position);
	}

	[Fact]
	public void TimeUpFailsWithZeroResultsAndEndsTheSupportStreak()
	{
		// The level's time is cut to 0:03. The support streak is set to 2, so its reset to 0 on
		// failure is visible.
		RegionSelectionScript.GameTimeMinutes[0] = 0;
		RegionSelectionScript.GameTimeSeconds[0] = 3;
		PlayerPrefs.SetInt("3_support_mission_in_a_row", 2);
		MissionScene scene = Mission(1, KillZone, true);
		// At 3.4 s the clock is at 0:00 and the pause button is gone, but the dialog is not yet
		// up. It shows with the failed background within another 0.6 s, with all cash at 0, time
		// stopped and the failure sound playing.
		Wait(3.4f);
		GameOverDialog dialog = scene.PlayerGUI.gameoverDialog;
		Assert.Equal("0:00", scene.PlayerGUI.GamePlayTimeText.text);
		Assert.False(scene.PlayerGUI.pauseButton.gameObject.activeInHierarchy);
		Assert.False(dialog.gameObject.activeSelf);
		Wait(0.6f);
		Assert.True(dialog.FailedBg.activeInHierarchy);
		Assert.False(dialog.SuccessBg.activeSelf);
		Assert.Equal(new[] { "0", "0", "0" }, new[] { dialog.objectiveCashText.text, dialog.headshotCashText.text, dialog.otherBonusCashText.text });
		Assert.Equal(0f, Time.timeScale);
		Assert.True(GameObject.Find("missionfailedsound2").audio.isPlaying);
		Assert.Equal(0, PlayerPrefs.GetInt("3_support_mission_in_a_row"));
	}

	[Fact]
	public void ShotsHurtAlertAndMarkAndHeadshotsDoubleDamageWithCashAndLabel()
	{
		MissionScene scene = Mission(2, KillZone, false);
		EnemySoldier first = scene.Soldiers[1], second = scene.Soldiers[0];
		StartAndFire(scene, Head(first));
		// Full health is 8 here, since the body shot below leaves 3 and 3/8 = 0.375. The headshot
		// doubles the 5 damage to 10, which leaves 8 - 10 = -2.
		Assert.Equal(-2f, first.Health);
		Assert.True(first.isDestroyed);
		Assert.Equal(100, scene.PlayerGUI.headshotCashValue);
		Assert.Single(All<TextMesh>(), t => t.text == "HEADSHOT");
		// The headshot pays 100 cash and puts up exactly one HEADSHOT label. It alerts no one.
		Assert.DoesNotContain(scene.Soldiers, s => s.isAlerted);

		Wait(3f);
		Aim(Body(second));
		Press(KeyCode.F);
		Assert.Equal(3f, second.Health);
		Assert.Equal(0.375f, BarWidth(second.HealthBar), 3);
		// A body shot that does not kill alerts every soldier still alive.
		Assert.All(scene.Soldiers.Where(s => !s.isDestroyed), s => Assert.True(s.isAlerted));
		FadeOutDecals[] marks = All<FadeOutDecals>();
		// There is one decal per shot. The second one sits two levels below the soldier it hit.
		Assert.Equal(2, marks.Length);
		Assert.Equal(second.transform, marks[1].transform.parent.parent);
		Wait(11f);
		// After 11 s the decal has started to fade.
		Assert.True(marks[1].renderer.material.color.a < 1f);
	}

	[Fact]
	public void LastKillFliesTheBulletInSlowMotionAndCompletesTheMission()
	{
		MissionScene scene = Mission(1, KillZone, false);
		EnemySoldier target = scene.Soldiers[1];
		StartAndFire(scene, Head(target));
		// Level 1 needs this one kill, so firing drops the time scale to 0.05 for the kill shot.
		Assert.Equal(0.05f, Time.timeScale);
		Wait(5f);
		// Mid-flight there is a single bullet, the weapon is hidden and the other soldier is
		// paused. 20 s later the bullet is nearer the target.
		Bullet bullet = All<Bullet>().Single();
		Assert.False(scene.Weapon.renderer.enabled);
		Assert.True(scene.Soldiers[0].isPaused);
		float distance = Vector3.Distance(bullet.transform.position, target.transform.position);
		Wait(20f);
		Assert.True(Vector3.Distance(bullet.transform.position, target.transform.position) < distance);
		Wait(55f);
		Assert.True(target.isDestroyed);
		Assert.Empty(All<Bullet>());
		Assert.True(scene.Weapon.renderer.enabled);
		Assert.Equal(1f, Time.timeScale);
		// Completion advances LEVEL_NO to 2, raises the completed count, pays 100 cash and shows
		// the success dialog with Next.
		Assert.Equal(2, GameConstants.LEVEL_NO);
		Assert.Equal(2, PlayerPrefs.GetInt("completed_killzone_missions"));
		Assert.Equal(100, PlayerPrefs.GetInt("totalcash"));
		GameOverDialog dialog = scene.PlayerGUI.gameoverDialog;
		Assert.True(dialog.SuccessBg.activeInHierarchy);
		Assert.True(dialog.NextButton.gameObject.activeSelf);
		Assert.Equal("100", dialog.objectiveTotalMissionCashText.text);
	}

	[Fact]
	public void BodyKillFailsAHeadshotsInARowMission()
	{
		MissionScene scene = Mission(5, KillZone, false);
		EnemySoldier target = scene.Soldiers[1];
		// Two body shots of 5 take the 8 health past 0 and destroy the target. Because the kill
		// was not a headshot, the level 5 mission still fails within 2.5 s.
		StartAndFire(scene, Body(target));
		Press(KeyCode.F);
		Assert.True(target.isDestroyed);
		Wait(2.5f);
		Assert.True(scene.PlayerGUI.gameoverDialog.FailedBg.activeInHierarchy);
	}

	[Fact]
	public void AlertedSoldiersFollowTheirPresetAndAnEscapeUsesUpTheAllowance()
	{
		// One escape is allowed, so the runner's escape alone ends the mission.
		RegionSelectionScript.escapeCount[0] = 1;
		MissionScene scene = Mission(1, KillZone, true);
		EnemySoldier runner = scene.Soldiers[0];
		Shoot(scene, Body(runner));
		List<EnemySoldier.EnemyState> states = new List<EnemySoldier.EnemyState>();
		// The runner in the condition uses Unity's destroyed-object check, so the loop ends once
		// the soldier is gone. Otherwise it runs for at most 35 * 60 frames and records each
		// change of state.
		for (int i = 0; i < 35 * 60 && runner; i++)
		{
			if (states.Count == 0 || states[states.Count - 1] != runner.enemyState)
			{
				states.Add(runner.enemyState);
			}
			Frames(1);
		}
		Assert.Equal(new[] { EnemySoldier.EnemyState.RunAndHide, EnemySoldier.EnemyState.RunAndFire, EnemySoldier.EnemyState.RunOut }, states.Skip(states.Count - 3));
		Assert.False(runner);
		Assert.True(GameConstants.isGameOver);
		Wait(1f);
		Assert.True(scene.PlayerGUI.gameoverDialog.FailedBg.activeInHierarchy);
	}

	[Fact]
	public void SupportWinRaisesAndSavesTheDifficultyAndTheThirdInARowPaysGold()
	{
		// The streak is at 2 with three support wins saved, so this win is the third in a row.
		PlayerPrefs.SetInt("3_support_mission_in_a_row", 2);
		PlayerPrefs.SetInt("completed_support_missions", 3);
		MissionScene scene = Mission(1, GameConstants.MISSION_TYPE.SUPPORT_ZONE, false);
		Aim(Head(scene.Soldiers[0]));
		Click(scene.StartButton);
		// Every support soldier starts at 10 health.
		Assert.All(scene.Soldiers, s => Assert.Equal(10f, s.Health));
		Press(KeyCode.F);
		Assert.True(scene.Soldiers[0].isDestroyed);
		Wait(3f);
		KillShot(scene, scene.Soldiers[2]);
		Assert.True(scene.PlayerGUI.gameoverDialog.SuccessBg.activeInHierarchy);
		Assert.Contains(GooglePlayCenterWrapper.complete_3_supportMissions_without_killed, GooglePlayCenterWrapper.UnlockedAchievements);
		Assert.Equal(1, PlayerPrefs.GetInt("totalgold"));
		// The 502 is the mission success price saved for this run, the one LoadSupportValues reads
		// back below. The extra 100 comes on top of it.
		Assert.Equal(502 + 100, PlayerPrefs.GetInt("totalcash"));
		Assert.Equal(3, PlayerPrefs.GetInt("Support_normal_kill"));
		Assert.Equal(52f, PlayerPrefs.GetFloat("Support_headshotPrice"));

		// The next run starts from the saved values.
		RegionSelectionScript.Support_normal_kill = 0;
		// LoadSupportValues reads the saved PlayerPrefs back, overwriting the 0 set just above.
		RegionSelectionScript.LoadSupportValues();
		Assert.Equal(3, RegionSelectionScript.Support_normal_kill);
		Assert.Equal(502f, RegionSelectionScript.Support_missionSuccessPrice);
	}

	[Fact]
	public void TenthCompletedMissionUnlocksItsAchievementAndThreeGoldBars()
	{
		MissionScene scene = Mission(10, KillZone, false);
		KillShot(scene, scene.Soldiers[1]);
		// Completing level 10 raises the count to 11, unlocks the ten-missions achievement and
		// pays 3 gold, shown as 3 in the other-bonus line.
		Assert.Equal(11, PlayerPrefs.GetInt("completed_killzone_missions"));
		Assert.Contains(GooglePlayCenterWrapper.complete_10_missions, GooglePlayCenterWrapper.UnlockedAchievements);
		Assert.Equal(3, PlayerPrefs.GetInt("totalgold"));
		Assert.Equal("3", scene.PlayerGUI.gameoverDialog.otherBonusCashText.text);
	}

	[Fact]
	public void TheTutorialsMissionStartsAtOnceWithNoClockAndNoAlert()
	{
		GameConstants.IS_TUTORIAL_ENABLED = true;
		// Tutorial tag 7 makes the mission start without a click.
		GameConstants.TUTORIAL_TAG = 7;
		MissionScene scene = Mission(1, KillZone, false);
		Vector3 before = scene.Soldiers[0].transform.position;
		string clock = scene.PlayerGUI.GamePlayTimeText.text;
		Assert.False(scene.GamePlay.beginScreen.gameObject.activeSelf);
		Assert.False(scene.PlayerGUI.GamePlayTimeText.gameObject.activeSelf);
		Assert.False(scene.PlayerGUI.pauseButton.gameObject.activeInHierarchy);
		Assert.True(scene.GamePlay.TutorialButtons[0].activeSelf);
		// The body shot takes 5 from 8, but no soldier is alerted, the first soldier keeps moving,
		// and the hidden clock does not change.
		Shoot(scene, Body(scene.Soldiers[1]));
		Assert.Equal(3f, scene.Soldiers[1].Health);
		Wait(5f);
		Assert.DoesNotContain(scene.Soldiers, s => s.isAlerted);
		Assert.NotEqual(before, scene.Soldiers[0].transform.position);
		Assert.Equal(clock, scene.PlayerGUI.GamePlayTimeText.text);
	}

	[Fact]
	public void SoldiersPatrolAlertByDistanceAndPauseAndResume()
	{
		MissionScene scene = Mission(1, KillZone, true);
		EnemySoldier soldier = scene.Soldiers[0];
		List<EnemySoldier.EnemyState> states = new List<EnemySoldier.EnemyState>();
		// The loop runs 20 * 60 frames and checks each frame spent in StandIdle for any movement.
		// It also records each change of state, which must start WalkIdle then StandIdle.
		for (int i = 0; i < 20 * 60; i++)
		{
			Vector3 before = soldier.transform.position;
			Frames(1);
			if (soldier.enemyState == EnemySoldier.EnemyState.StandIdle)
			{
				Assert.Equal(before, soldier.transform.position);
			}
			if (states.Count == 0 || states[states.Count - 1] != soldier.enemyState)
			{
				states.Add(soldier.enemyState);
			}
		}
		Assert.Equal(new[] { EnemySoldier.EnemyState.WalkIdle, EnemySoldier.EnemyState.StandIdle }, states.Take(2));
		Assert.False(soldier.isAlerted);

		// Raising alertDistance to 100 alerts the soldier within one frame.
		soldier.alertDistance = 100f;
		Frames(1);
		Assert.True(soldier.isAlerted);

		NavMeshAgent agent = soldier.GetComponent<NavMeshAgent>();
		float speed = agent.speed;
		// Pause slows the agent to 0.2, and Resume restores the speed read before the pause.
		soldier.Pause();
		Assert.Equal(0.2f, agent.speed);
		soldier.Resume();
		Assert.Equal(speed, agent.speed);
	}

	[Fact]
	public void EnemyFireHurtsThePlayerWithAPainFadeAndHisDeathFailsTheMission()
	{
		MissionScene scene = Mission(1, KillZone, true);
		Shoot(scene, Body(scene.Soldiers[1]));
		bool flashed = false, painFaded = false;
		// After the body shot alerts them, the loop runs until the player drops to 90 or below, or
		// until 30 * 60 frames pass. Along the way it notes whether any muzzle light came on and
		// whether a PainFade appeared.
		for (int i = 0; i < 30 * 60 && scene.FPSPlayer.hitPoints > 90f; i++)
		{
			Frames(1);
			flashed |= scene.Soldiers.Any(s => s.GetComponent<EnemyFireManager>().muzzleLight.GetComponent<Light>().enabled);
			painFaded |= All<PainFade>().Length > 0;
		}
		Assert.True(flashed && painFaded);
		// The health bar's width is hitPoints / 100, read to three places.
		Assert.Equal(scene.FPSPlayer.hitPoints / 100f, BarWidth(scene.PlayerGUI.HealthBar), 3);

		// The sniper fires one shot a firing period, period after period.
		Light sniper = scene.Soldiers[1].GetComponent<EnemyFireManager>().muzzleLight.GetComponent<Light>();
		// This counts frames with the sniper's light on over 20 * 60 frames. More than one means
		// it kept firing.
		int shots = 0;
		for (int i = 0; i < 20 * 60; i++)
		{
			Frames(1);
			shots += sniper.enabled ? 1 : 0;
		}
		Assert.True(shots > 1);

		// At 1 hit point the next enemy hit ends the game, and the loop waits up to 30 * 60 frames
		// for it.
		scene.FPSPlayer.hitPoints = 1f;
		for (int i = 0; i < 30 * 60 && !GameConstants.isGameOver; i++)
		{
			Frames(1);
		}
		Assert.True(scene.FPSPlayer.hitPoints <= 0f);
		Wait(1.5f);
		Assert.True(scene.PlayerGUI.gameoverDialog.FailedBg.activeInHierarchy);
	}

	[Fact]
	public void CameraFollowsThePlayerTurnsWithDragsAndZooms()
	{
		MissionScene scene = Mission(1, KillZone, false);
		float dip = 0f;
		for (int i = 0; i < 20; i++)
		{
			Frames(1);
			// Over the first 20 frames, the Ironsights jumpAmt dips below zero at least once.
			dip = Mathf.Min(dip, scene.Player.GetComponent<Ironsights>().jumpAmt);
		}
		Assert.True(dip < 0f);
		scene.Player.transform.position += new Vector3(1f, 0f, 0f);
		Frames(1);
		// The HUD camera follows the player within the same frame, while the main camera lags and
		// catches up within a second.
		Assert.Equal(scene.Player.transform.position, scene.HudCamera.transform.position);
		Assert.NotEqual(scene.Player.transform.position, scene.MainCamera.transform.position);
		Wait(1f);
		Assert.Equal(scene.Player.transform.position, scene.MainCamera.transform.position);

		Program.Drag(480f, 320f, 410f, 320f);
		Wait(1.5f);
		// The expected yaw after the 70-pixel drag is 10 + 100 / 60, about 11.67 degrees, read to
		// two places.
		Assert.Equal(10f + 100f / 60f, scene.MainCamera.transform.localEulerAngles.y, 2);

		Press(KeyCode.Z);
		Wait(1f);
		Assert.Equal(20f, scene.MainCamera.fieldOfView, 1);

		// A second finger on the screen does not turn the view: 7 pixels of the first turn 1 degree.
		float yaw = scene.MainCamera.transform.localEulerAngles.y;
		EngineHost.Touches(new Touch { fingerId = 0, position = new Vector2(200f, 300f), phase = TouchPhase.Began }, new Touch { fingerId = 1, position = new Vector2(700f, 300f), phase = TouchPhase.Began });
		Frames(1);
		EngineHost.Touches(new Touch { fingerId = 0, position = new Vector2(207f, 300f), phase = TouchPhase.Moved }, new Touch { fingerId = 1, position = new Vector2(700f, 300f), phase = TouchPhase.Stationary });
		Frames(1);
		// DeltaAngle measures the turn across the 0/360 wrap, so a turn from 0 to 359 reads as -1.
		Assert.Equal(-1f, Mathf.DeltaAngle(yaw, scene.MainCamera.transform.localEulerAngles.y), 2);
	}

	[Fact]
	public void ResultDialogShowsTimeUpSuccessAndFailureAndEnablesItsButtons()
	{
		MissionScene scene = Mission(1, KillZone, false);
		GameOverDialog dialog = scene.PlayerGUI.gameoverDialog;
		Vector3 next = dialog.NextButton.transform.position;
		// A failure with 1 first shows the time-up object while the dialog stays hidden. After 3 s
		// that object's scale has shrunk to 0.
		dialog.ShowLevelFailed(1);
		Assert.True(dialog.timeupObject.activeSelf);
		Assert.False(dialog.gameObject.activeSelf);
		Wait(3f);
		Assert.Equal(0f, dialog.timeupObject.transform.localScale.x, 3);
		// timeoncomplete then shows the failed dialog. Next is hidden, Restart moves into Next's
		// place, and firing is off while the dialog is up.
		dialog.timeoncomplete();
		Assert.True(dialog.FailedBg.activeInHierarchy);
		Assert.False(dialog.NextButton.gameObject.activeSelf);
		Assert.Equal(next, dialog.RestartButton.transform.position);
		Assert.False(GameConstants.isFireEnabled);
		dialog.Disable();
		Assert.False(dialog.HomeButton.GetActive() || dialog.RestartButton.GetActive() || dialog.NextButton.GetActive());
		dialog.Enable();
		Assert.True(dialog.HomeButton.GetActive() && dialog.RestartButton.GetActive() && dialog.NextButton.GetActive());

		// On the last kill-zone level, success hides Next.
		GameConstants.LEVEL_NO = GameConstants.TOTAL_KILLZONE_MISSIONS;
		dialog.ShowLevelSuccess();
		Assert.True(dialog.SuccessBg.activeSelf && !dialog.FailedBg.activeSelf);
		Assert.False(dialog.NextButton.gameObject.activeSelf);
		dialog.ShowLevelFailed(0);
		Assert.Equal(0f, Time.timeScale);
		// Hiding the dialog turns firing back on.
		dialog.SetActive(false);
		Assert.True(GameConstants.isFireEnabled);
	}
}
