/*
 * Chooses the mission or the menu from the first argument, setting the mission's globals before
 * building, and returns 1 with a usage line for anything else. After one frame it reads standard
 * input line by line until it ends, echoing each command and turning it into mouse, key or time
 * input for EngineHost. Click, drag and key each spread a press and a release over separate
 * frames. Show prints texts, buttons and soldiers with their screen points.
 */
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The host: builds a scene as Unity would load it, then reads commands from standard input and
/// runs frames between them (see the README).
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		string mode = args.Length > 0 ? args[0] : "";
		EngineHost.Clear();
		if (mode == "mission")
		{
			// What the mission selection screen sets before it loads the mission.
			GameConstants.LEVEL_NO = args.Length > 1 ? int.Parse(args[1]) : 1;
			// Only a third argument of support picks SUPPORT_ZONE: "mission 3 tutorial" gives
			// level 3 and KILL_ZONE, with the tutorial on.
			GameConstants.SELECTED_MISSION_TYPE = args.Length > 2 && args[2] == "support" ? GameConstants.MISSION_TYPE.SUPPORT_ZONE : GameConstants.MISSION_TYPE.KILL_ZONE;
			if (args.Length > 2 && args[2] == "tutorial")
			{
				// What the main menu and the tutorial's screens set before the tutorial's mission.
				GameConstants.IS_TUTORIAL_ENABLED = true;
				GameConstants.TUTORIAL_TAG = 7;
			}
			MissionScene.Build();
		}
		else if (mode == "menu")
		{
			MenuScene.Build();
		}
		else
		{
			Console.WriteLine("usage: example mission [LEVEL] [support|tutorial] | example menu   (commands on standard input)");
			return 1;
		}
		EngineHost.Frame();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			// Splits on spaces only, dropping empty words, so repeated spaces are fine; lines that
			// are blank or start with # are skipped before the echo.
			string[] w = line.Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0 || w[0].StartsWith("#"))
			{
				continue;
			}
			Console.WriteLine("> " + line.Trim());
			// A command with too few words throws IndexOutOfRangeException, which nothing here
			// catches.
			switch (w[0])
			{
			case "click":
				Click(F(w[1]), F(w[2]));
				break;
			case "drag":
				Drag(F(w[1]), F(w[2]), F(w[3]), F(w[4]));
				break;
			case "key":
				// Parsed ignoring case, so "f" gives KeyCode.F, the default fire key of
				// InputControl.
				KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), w[1], true);
				EngineHost.Key(key, true);
				EngineHost.Frame();
				EngineHost.Key(key, false);
				EngineHost.Frame();
				break;
			case "wait":
				EngineHost.Seconds(F(w[1]));
				break;
			case "show":
				Show();
				break;
			default:
				Console.WriteLine("unknown command: " + w[0]);
				break;
			}
		}
		return 0;
	}

	/// <summary>
	/// Invariant culture, so 0.5 parses the same under any locale.
	/// </summary>
	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	public static void Click(float x, float y)
	{
		EngineHost.Mouse(x, y, true);
		EngineHost.Frame();
		EngineHost.Mouse(x, y, false);
		EngineHost.Frame();
	}

	public static void Drag(float x1, float y1, float x2, float y2)
	{
		EngineHost.Mouse(x1, y1, true);
		EngineHost.Frame();
		EngineHost.Mouse(x2, y2, true);
		EngineHost.Frame();
		EngineHost.Mouse(x2, y2, false);
		EngineHost.Frame();
	}

	// What the screen holds, as text.
	static void Show()
	{
		// The crosshair is the screen center by integer division: 960 wide gives 480.
		Console.WriteLine("time " + Time.time.ToString("F2", CultureInfo.InvariantCulture) + "  crosshair (" + Screen.width / 2 + ", " + Screen.height / 2 + ")");
		foreach (TextMesh text in UnityEngine.Object.FindObjectsOfType(typeof(TextMesh)))
		{
			Console.WriteLine("  text " + text.name + ": " + text.text.Replace("\n", " "));
		}
		foreach (DialogButton button in UnityEngine.Object.FindObjectsOfType(typeof(DialogButton)))
		{
			Console.WriteLine("  button " + button.name + " at " + Point(button.cam, button.transform.position) + (button.GetActive() ? "" : " (off)"));
		}
		Camera main = Camera.main;
		foreach (EnemySoldier soldier in UnityEngine.Object.FindObjectsOfType(typeof(EnemySoldier)))
		{
			// FindChild returns null if Head is missing or renamed, so the child's name must stay
			// as built.
			Console.WriteLine("  soldier " + soldier.name + " body " + Point(main, soldier.transform.TransformPoint(new Vector3(0f, 0.75f, 0f)))
				+ " head " + Point(main, soldier.transform.FindChild("Head").position) + " health " + soldier.Health
				+ " " + (soldier.isDestroyed ? "dead" : soldier.enemyState + (soldier.isAlerted ? " alerted" : "")));
		}
	}

	static string Point(Camera cam, Vector3 world)
	{
		if (cam == null)
		{
			return "-";
		}
		Vector3 p = cam.WorldToScreenPoint(world);
		// A point with z at or below zero is behind the camera; others print as rounded pixels.
		return p.z <= 0f ? "(behind)" : "(" + p.x.ToString("F0", CultureInfo.InvariantCulture) + ", " + p.y.ToString("F0", CultureInfo.InvariantCulture) + ")";
	}
}
