/*
 * Holds global static state shared across scenes and scripts. This includes the flags EnemySoldier
 * polls every frame (isGameOver, isGamePaused, IS_TUTORIAL_ENABLED), level and mission counters,
 * weapon selection and currency totals. Nothing here is saved. Values reset only when code assigns
 * them or calls Reset.
 */
using System;
using UnityEngine;

public static class GameConstants
{
	public enum MISSION_TYPE
	{
		KILL_ZONE,
		SUPPORT_ZONE
	}

	public static bool IS_GAME_ALIVE;

	public static int TOTAL_HEADSHOTS;

	public static int mm;

	public static bool isGameOver;

	public static bool isGamePaused;

	public static bool isMissionCompleted;

	public static bool isAlerted;

	public static bool isGameStarted;

	public static int TOTAL_CASH;

	public static int TOTAL_GOLD;

	public static int GOLD_BAR_REWARD_COUNT;

	public static int Action;

	public static int TOTAL_SOLDIERS_KILL;

	public static int TOTAL_POINTS;

	public static int WEAPON_POWER;

	public static int lastLevelIndex;

	public static int SELECTED_WEAPON_INDEX;

	public static bool IS_TUTORIAL_ENABLED;

	public static int currentObjectiveSuccessCash;

	public static int currentObjectiveFailureCash;

	public static bool isAdsEnabled;

	public static bool isWeaponCameraMovementEnabled;

	public static int ss = 20;

	public static int rank = 1;

	public static int LEVEL_NO = 1;

	public static int PW = 9;

	public static int SW = 1;

	public static int TOTAL_KILLZONE_MISSIONS = 20;

	public static int TOTAL_SURVIVOR_MISSIONS = 3;

	public static int TUTORIAL_TAG = 1;

	public static int SelectedWeaponPoints = 1;

	public static int SelectedWeaponKillPower = 5;

	public static int selectedPrice = 200;

	public static bool isFireEnabled = true;

	public static string currentObjectiveText = "Kill 1 armed man";

	public static bool wasHeadShot;

	public static GameConstants.MISSION_TYPE SELECTED_MISSION_TYPE;

	public static void Reset()
	{
		// Reset clears only the per-round flags, headshot count and gold bar rewards. Cash, gold,
		// level and weapon values carry over.
		GameConstants.isGameOver = false;
		GameConstants.isGamePaused = false;
		GameConstants.isMissionCompleted = false;
		GameConstants.TOTAL_HEADSHOTS = 0;
		GameConstants.isAlerted = false;
		GameConstants.GOLD_BAR_REWARD_COUNT = 0;
	}

	public static bool isTutorialEnabled()
	{
		// A missing "tutorialmode" key defaults to 0, so the tutorial counts as enabled unless the
		// stored value is exactly -1. This method does not set IS_TUTORIAL_ENABLED.
		return PlayerPrefs.GetInt("tutorialmode", 0) != -1;
	}
}
