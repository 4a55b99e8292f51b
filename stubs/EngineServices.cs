// Stand-in for the Unity engine (UnityEngine): time, input, screen, platform, log, random numbers,
// saved preferences and resources, written from the game's scripts. Time and input move only when
// the host (EngineHost) runs a frame.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;

		public static float time { get { return (float)(World.inFixedStep ? World.fixedTime : World.time); } }
		public static float deltaTime { get { return World.inFixedStep ? fixedDeltaTime : World.deltaTime; } }
		/// <summary>
		/// Equal to time in this stub, while Unity counts this from the last scene load.
		/// </summary>
		public static float timeSinceLevelLoad { get { return time; } }
		public static float realtimeSinceStartup { get { return (float)World.realTime; } }
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode
	{
		None, Backspace, Tab, Return, Escape, Space, LeftShift, RightShift, LeftControl,
		UpArrow, DownArrow, LeftArrow, RightArrow,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
	}

	public static class Input
	{
		internal static Vector3 pendingMouse;
		internal static bool pendingButton;
		internal static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
		internal static Touch[] pendingTouches = new Touch[0];
		static Vector3 mouse;
		static bool buttonNow, buttonBefore;
		static HashSet<KeyCode> keysNow = new HashSet<KeyCode>(), keysBefore = new HashSet<KeyCode>();
		static Touch[] touchesNow = new Touch[0];

		internal static void Reset()
		{
			pendingMouse = mouse = Vector3.zero;
			pendingButton = buttonNow = buttonBefore = false;
			pendingKeys.Clear();
			keysNow.Clear();
			keysBefore.Clear();
			pendingTouches = touchesNow = new Touch[0];
		}

		internal static void NextFrame()
		{
			mouse = pendingMouse;
			buttonBefore = buttonNow;
			buttonNow = pendingButton;
			keysBefore = keysNow;
			keysNow = new HashSet<KeyCode>(pendingKeys);
			touchesNow = pendingTouches;
			pendingTouches = new Touch[0];
		}

		public static Vector3 mousePosition { get { return mouse; } }
		/// <summary>
		/// Only button 0 is tracked, so any other button always reports false, while Unity also
		/// reads the right and middle buttons as 1 and 2.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && buttonNow && !buttonBefore; }
		public static bool GetMouseButton(int button) { return button == 0 && buttonNow; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !buttonNow && buttonBefore; }
		public static bool GetKey(KeyCode key) { return keysNow.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return keysNow.Contains(key) && !keysBefore.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return !keysNow.Contains(key) && keysBefore.Contains(key); }
		public static int touchCount { get { return touchesNow.Length; } }
		public static Touch GetTouch(int index) { return touchesNow[index]; }
	}

	public static class Screen
	{
		public static int width { get; internal set; }
		public static int height { get; internal set; }
	}

	public enum RuntimePlatform
	{
		OSXEditor,
		WindowsEditor,
		LinuxPlayer,
		IPhonePlayer,
		Android
	}

	public static class Application
	{
		public static RuntimePlatform platform { get; internal set; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Random
	{
		/// <summary>
		/// Seeded with 1, so every run draws the same numbers unless seed is set, while Unity seeds
		/// its generator differently on each start.
		/// </summary>
		static System.Random generator = new System.Random(1);
		static int seedValue = 1;

		public static int seed
		{
			get { return seedValue; }
			set
			{
				seedValue = value;
				generator = new System.Random(value);
			}
		}

		// The upper bound is left out for ints and kept for floats, as in Unity.
		public static int Range(int min, int max) { return min >= max ? min : generator.Next(min, max); }
		public static float Range(float min, float max) { return min + (float)generator.NextDouble() * (max - min); }
	}

	// Kept in memory and written by Save to a file that the next run reads back.
	public static class PlayerPrefs
	{
		static string folder = AppContext.BaseDirectory;
		static Dictionary<string, object> values;

		internal static void SetFolder(string path)
		{
			folder = path;
			values = null;
		}

		static string FilePath { get { return Path.Combine(folder, "PlayerPrefs.txt"); } }

		static Dictionary<string, object> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, object>();
					if (File.Exists(FilePath))
					{
						foreach (string line in File.ReadAllLines(FilePath))
						{
							string[] parts = line.Split('\t');
							values[parts[1]] = parts[0] == "i" ? int.Parse(parts[2], CultureInfo.InvariantCulture) : (object)float.Parse(parts[2], CultureInfo.InvariantCulture);
						}
					}
				}
				return values;
			}
		}

		static T Get<T>(string key, T defaultValue)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
		}

		public static int GetInt(string key) { return Get(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetFloat(string key, float value) { Values[key] = value; }

		/// <summary>
		/// Only this call writes the file, while Unity also saves preferences when the application
		/// quits.
		/// </summary>
		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> pair in Values)
			{
				lines.Add((pair.Value is int ? "i" : "f") + "\t" + pair.Key + "\t" + Convert.ToString(pair.Value, CultureInfo.InvariantCulture));
			}
			Directory.CreateDirectory(folder);
			File.WriteAllLines(FilePath, lines);
		}
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	// Loads from the Resources folder beside the build: text files as TextAsset, .wav as AudioClip.
	public static class Resources
	{
		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static Object Load(string path, Type type)
		{
			string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			string dir = Path.GetDirectoryName(full);
			if (!Directory.Exists(dir))
			{
				return null;
			}
			foreach (string file in Directory.GetFiles(dir, Path.GetFileName(full) + ".*"))
			{
				Object found;
				if (file.EndsWith(".wav", StringComparison.OrdinalIgnoreCase))
				{
					found = AudioClip.FromWav(File.ReadAllBytes(file));
				}
				else
				{
					TextAsset asset = new TextAsset();
					asset.text = File.ReadAllText(file);
					found = asset;
				}
				found.name = Path.GetFileNameWithoutExtension(file);
				if (type.IsInstanceOfType(found))
				{
					return found;
				}
			}
			return null;
		}
	}

	// Android's Java bridge: only reached on Android; logged, doing nothing.
	public class AndroidJavaObject
	{
		protected readonly string className;

		public AndroidJavaObject(string className) { this.className = className; }

		public void Call(string methodName, params object[] args) { Debug.Log("AndroidJavaObject " + className + "." + methodName + " (no Android here)"); }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }

		public T CallStatic<T>(string methodName, params object[] args)
		{
			Debug.Log("AndroidJavaClass " + className + "." + methodName + " (no Android here)");
			return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(className) : default(T);
		}
	}
}
