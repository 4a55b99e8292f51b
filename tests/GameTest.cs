using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a clean world: the engine cleared, the game's statics set back, saved
/// preferences in a folder of its own, and the log captured. It ends with no script exception.
/// </summary>
public abstract class GameTest : IDisposable
{
	readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N"));
	readonly StringWriter log = new StringWriter();
	readonly TextWriter console = Console.Out;

	protected GameTest()
	{
		Console.SetOut(log);
		EngineHost.Clear();
		EngineHost.SetPrefsFolder(prefs);
		if (initial.Count == 0)
		{
			foreach (Type type in new Type[] { typeof(GameConstants), typeof(RegionSelectionScript), typeof(Achievements), typeof(InAppSceneScript), typeof(IStoreImplementation) })
			{
				foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (!f.IsLiteral && !f.IsInitOnly)
					{
						initial[f] = Copy(f.GetValue(null));
					}
				}
			}
		}
		foreach (KeyValuePair<FieldInfo, object> pair in initial)
		{
			pair.Key.SetValue(null, Copy(pair.Value));
		}
		RegionSelectionScript.LoadSupportValues();
	}

	// The game's statics as they were before any test ran.
	static readonly Dictionary<FieldInfo, object> initial = new Dictionary<FieldInfo, object>();

	static object Copy(object value)
	{
		return value is Array ? ((Array)value).Clone() : value is ArrayList ? new ArrayList((ArrayList)value) : value;
	}

	public void Dispose()
	{
		Console.SetOut(console);
		if (Directory.Exists(prefs))
		{
			Directory.Delete(prefs, true);
		}
		Assert.True(EngineHost.Errors.Count == 0, string.Join("\n", EngineHost.Errors));
	}

	protected string Log { get { return log.ToString(); } }

	protected static void Frames(int count) { EngineHost.Frames(count); }

	protected static void Wait(float seconds) { EngineHost.Seconds(seconds); }

	protected static void Click(DialogButton button)
	{
		Vector3 p = button.cam.WorldToScreenPoint(button.transform.position);
		Program.Click(p.x, p.y);
	}

	protected static void Press(KeyCode key)
	{
		EngineHost.Key(key, true);
		EngineHost.Frame();
		EngineHost.Key(key, false);
		EngineHost.Frame();
	}


	protected static Transform Hud()
	{
		return SceneKit.HudCamera(new Vector3(0f, 0f, -10f), Quaternion.identity).transform;
	}

	protected static MissionScene Mission(int level, GameConstants.MISSION_TYPE type, bool start)
	{
		GameConstants.LEVEL_NO = level;
		GameConstants.SELECTED_MISSION_TYPE = type;
		MissionScene scene = MissionScene.Build();
		EngineHost.Frame();
		if (start)
		{
			Click(scene.StartButton);
		}
		return scene;
	}

	// Turns the view with drags, as a player would, until the crosshair is on the point. A drag
	// turns 1 degree per 7 pixels, and its release flings the view on by 100 degrees a second of
	// drag, one frame here.
	protected static void Aim(Vector3 point)
	{
		Transform cam = Camera.main.transform;
		Vector3 d = point - cam.position;
		float turn = Mathf.DeltaAngle(cam.localEulerAngles.y, Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg);
		float tilt = Mathf.DeltaAngle(cam.localEulerAngles.x, -Mathf.Atan2(d.y, Mathf.Sqrt(d.x * d.x + d.z * d.z)) * Mathf.Rad2Deg);
		if (Mathf.Abs(turn) < 2f)
		{
			Turn(5f, 0f);
			turn -= 5f;
		}
		Turn(turn, tilt);
	}

	static void Turn(float degrees, float tilt)
	{
		float fling = 100f * EngineHost.FrameTime * Mathf.Sign(degrees);
		Program.Drag(200f, 450f, 200f - 7f * (degrees - fling), 450f + 7f * tilt);
		Wait(1.5f);
	}

	protected static Vector3 Body(EnemySoldier soldier) { return soldier.transform.TransformPoint(new Vector3(0f, 0.75f, 0f)); }

	protected static Vector3 Head(EnemySoldier soldier) { return soldier.transform.FindChild("Head").position; }

	// The hit the weapon's ray would give on that point, for calling GamePlay as the weapon does.
	protected static RaycastHit HitAt(Vector3 point)
	{
		RaycastHit hit;
		Vector3 from = Camera.main.transform.position;
		Assert.True(Physics.Raycast(new Ray(from, point - from), out hit));
		return hit;
	}

	protected static void Shoot(MissionScene scene, Vector3 point)
	{
		scene.GamePlay.ObjectHit(scene.Weapon, HitAt(point), scene.Weapon.bulletPrefab, scene.Weapon.scopeSprite);
	}

	protected static float BarWidth(Transform bar) { return bar.GetChild(0).localScale.x; }
}
