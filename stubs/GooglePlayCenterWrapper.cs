// Stand-in for the Google Play games sign-in and achievements wrapper: only what this game uses,
// written from its callers. Sign-in always succeeds locally; achievements are only recorded.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class GooglePlayCenterWrapper
{
	public const string complete_10_missions = "complete_10_missions";
	public const string complete_3_supportMissions_without_killed = "complete_3_supportMissions_without_killed";
	public const string leaderboard_kill_board = "leaderboard_kill_board";

	public static event Action onSignInSucceededEvent;

	static bool signedIn;
	static readonly HashSet<string> unlocked = new HashSet<string>();

	/// <summary>A copy of the achievement ids unlocked so far.</summary>
	public static IEnumerable<string> UnlockedAchievements
	{
		get { return new List<string>(unlocked); }
	}

	public static void beginSignIn()
	{
		signedIn = true;
		Debug.Log("Google Play: local player signed in");
		if (onSignInSucceededEvent != null)
			onSignInSucceededEvent();
	}

	public static bool isSignedIn()
	{
		return signedIn;
	}

	public static void unlockAchievement(string id)
	{
		unlocked.Add(id);
		Debug.Log("Google Play: achievement unlocked " + id);
	}

	public static void showAcievements()
	{
		Debug.Log("Google Play: achievements unlocked: " + string.Join(", ", unlocked));
	}

	public static void showLeaderboard(string id)
	{
		Debug.Log("Google Play: leaderboard " + id + " (no scores recorded)");
	}

	// Clears sign-in, the recorded achievements and the event's subscribers.
	internal static void Reset()
	{
		signedIn = false;
		unlocked.Clear();
		onSignInSucceededEvent = null;
	}
}
