/*
 * Checks the rules the game rests on, often by calling the scripts' methods directly instead of
 * playing. It covers which kills complete a mission, the clock's minute borrow, the escape
 * allowance, how support difficulty grows, soldier health and death, the two timers, and
 * DialogButton input and scaling. Tests that need several fresh scenes rebuild through Started,
 * which clears the engine host first.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the game rests on: kill accounting, the clock, escapes, support difficulty, soldiers'
/// health, timers and buttons.
/// </summary>
public class RuleTests : GameTest
{
	const GameConstants.MISSION_TYPE KillZone = GameConstants.MISSION_TYPE.KILL_ZONE;

	/// <summary>
	/// A time scale below 1 means the kill shot has begun, which only happens once a kill completes
	/// the objective.
	/// </summary>
	static bool KillShotStarted { get { return Time.timeScale < 1f; } }

	static MissionScene Started(int level)
	{
		EngineHost.Clear();
		return Mission(level, KillZone, true);
	}

	[Fact]
	public void EveryKillCountsForRifleAndSniperHeadshotsForHeadshotTargetsAndRunsMustNotBreak()
	{
		// On level 3 the first body shot leaves the soldier alive, and the second, at 5 + 5
		// against 8 health, kills him and completes the mission.
		MissionScene scene = Started(3);
		Shoot(scene, Body(scene.Soldiers[0]));
		Assert.False(KillShotStarted);
		Shoot(scene, Body(scene.Soldiers[0]));
		Assert.True(KillShotStarted);

		// On level 10 a body kill does not complete the mission, and a headshot does, counting one
		// headshot.
		scene = Started(10);
		Shoot(scene, Body(scene.Soldiers[0]));
		Shoot(scene, Body(scene.Soldiers[0]));
		Assert.True(scene.Soldiers[0].isDestroyed);
		Assert.False(KillShotStarted);
		Shoot(scene, Head(scene.Soldiers[2]));
		Assert.True(KillShotStarted);
		Assert.Equal(1, GameConstants.TOTAL_HEADSHOTS);

		// On level 5 one headshot kill is not enough, and a second completes the mission with a
		// Headshot death reason.
		scene = Started(5);
		Shoot(scene, Head(scene.Soldiers[0]));
		Assert.False(KillShotStarted);
		Shoot(scene, Head(scene.Soldiers[2]));
		Assert.True(KillShotStarted);
		Assert.Equal(EnemySoldier.EnemyDeathReason.Headshot, scene.Soldiers[2].deathReason);
	}

	[Fact]
	public void ClockBorrowsAMinuteWhenTheSecondsRunOut()
	{
		MissionScene scene = Mission(1, KillZone, true);
		// From 1:30, after 29.5 s the clock shows 1:01. After 31.5 s it shows 0:59: the seconds
		// wrapped past 0 by taking a minute, and the game is not over.
		Wait(29.5f);
		Assert.Equal("1:01", scene.PlayerGUI.GamePlayTimeText.text);
		Wait(2f);
		Assert.Equal("0:59", scene.PlayerGUI.GamePlayTimeText.text);
		Assert.False(GameConstants.isGameOver);
	}

	[Fact]
	public void EscapesCountDownTheAllowanceAndFailWhenNoSoldierCanBeKilled()
	{
		MissionScene scene = Started(1);
		// With the default allowance, the first escape is tolerated and the second ends the game.
		scene.GamePlay.PlayerEscapeCallback();
		Assert.False(GameConstants.isGameOver);
		scene.GamePlay.PlayerEscapeCallback();
		Assert.True(GameConstants.isGameOver);

		RegionSelectionScript.escapeCount[0] = 3;
		scene = Started(1);
		// With an allowance of 3 and two soldiers dead, an escape still leaves soldier 0 to kill.
		// Marking him to be destroyed immediately leaves none, so the next escape ends the game.
		scene.Soldiers[1].Hit(100f);
		scene.Soldiers[2].Hit(100f);
		scene.GamePlay.PlayerEscapeCallback();
		Assert.False(GameConstants.isGameOver);
		scene.Soldiers[0].isDestroyEmmediately = true;
		scene.GamePlay.PlayerEscapeCallback();
		Assert.True(GameConstants.isGameOver);

		// After an escape, the mission fails once one soldier or none is left.
		scene = Started(1);
		scene.GamePlay.PlayerEscapeCallback();
		scene.GamePlay.EnemyOnDestroyCallback();
		scene.Soldiers[1].gameObject.SetActive(false);
		Wait(1.5f);
		Assert.False(scene.PlayerGUI.gameoverDialog.gameObject.activeSelf);
		scene.Soldiers[2].gameObject.SetActive(false);
		scene.GamePlay.EnemyOnDestroyCallback();
		Wait(1.5f);
		Assert.True(scene.PlayerGUI.gameoverDialog.FailedBg.activeInHierarchy);

		// A support mission has no escape limit: two of its three soldiers run out and it goes on.
		EngineHost.Clear();
		scene = Mission(1, GameConstants.MISSION_TYPE.SUPPORT_ZONE, true);
		for (int i = 0; i < 2; i++)
		{
			scene.Soldiers[i].isDestroyEmmediately = true;
			scene.Soldiers[i].GetArea().EnemyEscapeCallback();
		}
		Wait(1.5f);
		Assert.False(GameConstants.isGameOver || scene.PlayerGUI.gameoverDialog.gameObject.activeSelf);
	}

	[Fact]
	public void SupportWinsRaiseDamageEveryThirdAndHealthOnlyEveryFifth()
	{
		// Two support wins are saved, so this win is the third.
		PlayerPrefs.SetInt("completed_support_missions", 2);
		MissionScene scene = Mission(1, GameConstants.MISSION_TYPE.SUPPORT_ZONE, true);
		Shoot(scene, Head(scene.Soldiers[0]));
		Shoot(scene, Head(scene.Soldiers[2]));
		Wait(80f);
		Assert.True(scene.PlayerGUI.gameoverDialog.SuccessBg.activeInHierarchy);
		// The third win raises the damage required to between 6 and 7. Soldier health stays at 10,
		// normal kills at 2 and the price at 500.
		Assert.InRange(PlayerPrefs.GetFloat("Support_DamageRequired"), 6f, 7f);
		Assert.Equal(10f, PlayerPrefs.GetFloat("Support_enemyHealth"));
		Assert.Equal(2, PlayerPrefs.GetInt("Support_normal_kill"));
		Assert.Equal(500f, PlayerPrefs.GetFloat("Support_missionSuccessPrice"));
		// The streak goes from 0 to 1, so no achievement and no gold are paid.
		Assert.Equal(1, PlayerPrefs.GetInt("3_support_mission_in_a_row"));
		Assert.Empty(GooglePlayCenterWrapper.UnlockedAchievements);
		Assert.Equal(0, PlayerPrefs.GetInt("totalgold"));
	}

	[Fact]
	public void SoldierHitsShrinkTheBarAndALethalHitKillsOnce()
	{
		MissionScene scene = Mission(1, KillZone, true);
		EnemySoldier soldier = scene.Soldiers[0];
		Spot spot = soldier.curSpot;
		// Health is 8, so a hit of 7.9 cannot kill and a hit of 8 can.
		Assert.False(soldier.CanDie(7.9f));
		Assert.True(soldier.CanDie(8f));
		soldier.Hit(2f);
		// A hit of 2 leaves 6, and 6 / 8 = 0.75 of the bar.
		Assert.Equal(0.75f, BarWidth(soldier.HealthBar), 3);
		soldier.Hit(100f);
		Assert.Equal(0f, BarWidth(soldier.HealthBar));
		Assert.True(soldier.isDestroyed);
		// Death hides the bar, stops the NavMeshAgent and frees the soldier's spot.
		Assert.False(soldier.HealthBar.gameObject.activeSelf || soldier.GetComponent<NavMeshAgent>().enabled || spot.IsOccupied());
		Assert.False(soldier.CanDie(100f));
		soldier.Hit(1f);
		// 6 - 100 = -94. Once the soldier is dead, CanDie is false and the further hit of 1
		// changes nothing.
		Assert.Equal(-94f, soldier.Health);
		scene.Soldiers[1].HeadHit(10f);
		Assert.Equal(new[] { 1, 2 }, new[] { Achievements.headshots, Achievements.normalKills });
	}

	[Fact]
	public void TimersTogglePerPeriodPauseAndKeepRealTimeWhenUnscaled()
	{
		Timer timer = SceneKit.Add<Timer>("Timer", null, Vector3.zero);
		UnscaledTimer unscaled = SceneKit.Add<UnscaledTimer>("UnscaledTimer", null, Vector3.zero);
		Frames(1);
		timer.SetTimeDuration(1f);
		timer.StartTimer();
		unscaled.SetTimeDuration(1f);
		unscaled.StartTimer();
		int toggles = 0;
		// Over 210 frames, a 1 s timer toggles exactly three times and reports 3 elapsed.
		for (int i = 0; i < 210; i++)
		{
			Frames(1);
			toggles += timer.Toggle() ? 1 : 0;
		}
		Assert.Equal(3, toggles);
		Assert.Equal(3, timer.GetElapsedTime());
		// While paused, elapsed time stays at 3. After resuming, one more second brings it to 4.
		timer.pause();
		Wait(2f);
		Assert.Equal(3, timer.GetElapsedTime());
		timer.resume();
		Wait(1f);
		Assert.Equal(4, timer.GetElapsedTime());

		// At a time scale of 0.05, only the unscaled timer completes a period in 1.1 s. A stopped
		// timer never toggles, even 30 s later.
		Time.timeScale = 0.05f;
		unscaled.StartTimer();
		timer.StartTimer();
		Wait(1.1f);
		Assert.True(unscaled.Toggle());
		Assert.False(timer.Toggle());
		timer.Stop();
		Wait(30f);
		Assert.False(timer.Toggle());
	}

	[Fact]
	public void ButtonsClickOnReleaseOverThemAnimateUnlessDisabledAndScaleToTheScreen()
	{
		Transform hud = Hud();
		DialogButton button = SceneKit.Button("Button", hud, 480f, 320f, 200f, 100f);
		int clicks = 0;
		button.TouchDown_Click_Event += sender => clicks++;
		Frames(1);
		SpriteRenderer sprite = button.GetComponent<SpriteRenderer>();
		// Pressing swaps to texture2 and shrinks the scale below px.
		EngineHost.Mouse(480f, 320f, true);
		Frames(10);
		Assert.Equal(button.texture2, sprite.sprite);
		Assert.True(button.transform.localScale.x < button.px);
		// Moving off the button and releasing there gives no click, and it goes back to texture1
		// and the px scale.
		EngineHost.Mouse(100f, 100f, true);
		Frames(1);
		EngineHost.Mouse(100f, 100f, false);
		Frames(30);
		Assert.Equal(0, clicks);
		Assert.Equal(button.texture1, sprite.sprite);
		Assert.Equal(button.px, button.transform.localScale.x, 3);
		Click(button);
		Assert.Equal(1, clicks);

		Frames(30);
		// A disabled button shows no press look, but releasing over it still raises the click.
		button.SetDisable(true);
		EngineHost.Mouse(480f, 320f, true);
		Frames(10);
		Assert.Equal(button.texture1, sprite.sprite);
		Assert.Equal(button.px, button.transform.localScale.x, 3);
		EngineHost.Mouse(480f, 320f, false);
		Frames(1);
		Assert.Equal(2, clicks);
		// An inactive button takes no clicks.
		button.SetActive(false);
		Click(button);
		Assert.Equal(2, clicks);

		button.SetActive(true);
		// On Android, a touch that begins and ends over the button clicks it.
		EngineHost.SetPlatform(RuntimePlatform.Android);
		EngineHost.Touches(new Touch { position = new Vector2(480f, 320f), phase = TouchPhase.Began });
		Frames(1);
		EngineHost.Touches(new Touch { position = new Vector2(480f, 320f), phase = TouchPhase.Ended });
		Frames(1);
		Assert.Equal(3, clicks);

		// On a 1136-wide screen, scale and local x grow by 1136 / 960. Screen x 600 becomes a
		// local x of 1.2 * 1136 / 960.
		EngineHost.SetScreen(1136, 640);
		DialogButton wide = SceneKit.Button("Wide", hud, 600f, 320f, 200f, 100f);
		Assert.Equal(1136f / 960f, wide.transform.localScale.x, 3);
		Assert.Equal(1.2f * 1136f / 960f, wide.transform.localPosition.x, 3);
		// With maintainAspectRation set, the y scale follows the same ratio as x.
		wide.maintainAspectRation = true;
		wide.makeMultiresolution(true, false);
		Assert.Equal(1136f / 960f, wide.transform.localScale.y, 3);
	}
}
