// Stand-in for the Unity engine (UnityEngine): the one world of objects and its frame loop, and
// EngineHost, the small host-facing class (not a Unity API) that the example and the tests drive:
// clear the world, run frames, set the input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		public const float FrameTime = 1f / 60f;

		// Exceptions thrown by scripts; Unity logs them and goes on, and so does this host.
		public static readonly List<string> Errors = new List<string>();

		// Empties the world and sets time, input, screen, platform and the stand-ins back. The
		// objects made until the next frame form the scene: they wake together on that frame.
		public static void Clear()
		{
			foreach (GameObject go in World.objects.ToArray())
			{
				go.destroyed = true;
			}
			World.objects.Clear();
			World.coroutines.Clear();
			World.destroyQueue.Clear();
			World.contacts.Clear();
			World.ignoredLayers.Clear();
			World.loading = true;
			World.frame = 0;
			World.time = World.realTime = World.fixedTime = 0;
			World.deltaTime = 0f;
			Time.timeScale = 1f;
			Input.Reset();
			Screen.width = 960;
			Screen.height = 640;
			Application.platform = RuntimePlatform.LinuxPlayer;
			Random.seed = 1;
			Errors.Clear();
			iTweenPath.Reset();
			Soomla.Store.StoreInventory.Reset();
			GooglePlayCenterWrapper.Reset();
		}

		public static void Frame() { World.Step(); }

		public static void Frames(int count)
		{
			for (int i = 0; i < count; i++)
			{
				World.Step();
			}
		}

		// Runs frames for that many seconds of real time.
		public static void Seconds(float seconds) { Frames((int)Math.Round(seconds / FrameTime)); }

		// The mouse from the next frame on.
		public static void Mouse(float x, float y, bool pressed)
		{
			Input.pendingMouse = new Vector3(x, y, 0f);
			Input.pendingButton = pressed;
		}

		public static void Key(KeyCode key, bool down)
		{
			if (down)
			{
				Input.pendingKeys.Add(key);
			}
			else
			{
				Input.pendingKeys.Remove(key);
			}
		}

		// Touches for the next frame only.
		public static void Touches(params Touch[] touches) { Input.pendingTouches = touches; }

		public static void SetScreen(int width, int height)
		{
			Screen.width = width;
			Screen.height = height;
		}

		public static void SetPlatform(RuntimePlatform platform) { Application.platform = platform; }

		// PlayerPrefs are kept in a file in this folder (by default the program's own folder).
		public static void SetPrefsFolder(string folder) { PlayerPrefs.SetFolder(folder); }
	}

	internal static class World
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
		internal static readonly HashSet<long> contacts = new HashSet<long>();
		internal static readonly HashSet<int> ignoredLayers = new HashSet<int>();
		internal static bool loading = true;
		internal static bool inFixedStep;
		internal static int frame;
		internal static double time, realTime, fixedTime;
		internal static float deltaTime;
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		internal static void Step()
		{
			if (loading)
			{
				loading = false;
				foreach (GameObject go in objects.ToArray())
				{
					if (go.transform.parent == null && go.activeInHierarchy)
					{
						ActiveChanged(go, true);
					}
				}
			}
			frame++;
			realTime += EngineHost.FrameTime;
			deltaTime = EngineHost.FrameTime * Time.timeScale;
			time += deltaTime;
			Input.NextFrame();
			RunStarts();
			while (time - fixedTime >= Time.fixedDeltaTime - 1e-7)
			{
				fixedTime += Time.fixedDeltaTime;
				inFixedStep = true;
				CallAll("FixedUpdate");
				Physics.Step();
				inFixedStep = false;
			}
			CallAll("Update");
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (coroutines.Contains(co) && frame >= co.resumeFrame && time >= co.resumeAt)
				{
					Advance(co);
				}
			}
			foreach (Component c in Live())
			{
				Behaviour b = c as Behaviour;
				if (b == null || b.enabled)
				{
					c.Tick();
				}
			}
			CallAll("LateUpdate");
			foreach (KeyValuePair<Object, double> entry in destroyQueue.ToArray())
			{
				if (entry.Value <= time)
				{
					destroyQueue.Remove(entry);
					DestroyNow(entry.Key);
				}
			}
		}

		// Components on active objects, in the order the objects were made.
		static List<Component> Live()
		{
			List<Component> live = new List<Component>();
			foreach (GameObject go in objects.ToArray())
			{
				if (go.activeInHierarchy)
				{
					live.AddRange(go.components);
				}
			}
			return live;
		}

		static void RunStarts()
		{
			foreach (Component c in Live())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.started && mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy)
				{
					mb.started = true;
					Call(mb, "Start", null, false);
				}
			}
		}

		static void CallAll(string method)
		{
			foreach (Component c in Live())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb.started && mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy)
				{
					Call(mb, method, null, false);
				}
			}
		}

		// Calls a method of the script by name, private ones too, the most derived first.
		internal static void Call(Component target, string method, object value, bool withValue)
		{
			string key = target.GetType().FullName + ":" + method;
			MethodInfo m;
			if (!methods.TryGetValue(key, out m))
			{
				for (Type t = target.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (candidate.Name == method && candidate.GetParameters().Length <= 1)
						{
							m = candidate;
							break;
						}
					}
				}
				methods[key] = m;
			}
			if (m == null)
			{
				return;
			}
			ParameterInfo[] ps = m.GetParameters();
			object[] args = null;
			if (ps.Length == 1)
			{
				args = new object[] { withValue && value is IConvertible ? Convert.ChangeType(value, ps[0].ParameterType) : value };
			}
			try
			{
				object result = m.Invoke(target, args);
				if (result is IEnumerator && target is MonoBehaviour)
				{
					((MonoBehaviour)target).StartCoroutine((IEnumerator)result);
				}
			}
			catch (TargetInvocationException e)
			{
				LogException(e.InnerException);
			}
		}

		static void LogException(Exception e)
		{
			EngineHost.Errors.Add(e.ToString());
			Console.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		internal static void Advance(Coroutine co)
		{
			bool more;
			try
			{
				more = co.routine.MoveNext();
			}
			catch (Exception e)
			{
				LogException(e);
				more = false;
			}
			if (!more)
			{
				coroutines.Remove(co);
				return;
			}
			WaitForSeconds wait = co.routine.Current as WaitForSeconds;
			co.resumeFrame = frame + 1;
			co.resumeAt = wait != null ? time + wait.seconds : 0;
		}

		// Calls the activation messages down the part of the hierarchy whose state changed.
		internal static void ActiveChanged(GameObject go, bool nowActive)
		{
			if (loading)
			{
				return;
			}
			foreach (Component c in go.components.ToArray())
			{
				if (nowActive)
				{
					if (go.activeInHierarchy)
					{
						Activate(c);
					}
				}
				else
				{
					if (c is MonoBehaviour && ((MonoBehaviour)c).awoken && ((MonoBehaviour)c).enabled)
					{
						Call(c, "OnDisable", null, false);
					}
					coroutines.RemoveAll(co => co.owner == c);
				}
			}
			foreach (Transform child in go.transform.children.ToArray())
			{
				if (child.gameObject.activeSelf)
				{
					ActiveChanged(child.gameObject, nowActive);
				}
			}
		}

		internal static void Activate(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null)
			{
				c.OnActivated();
				return;
			}
			if (!mb.awoken)
			{
				mb.awoken = true;
				Call(mb, "Awake", null, false);
			}
			if (mb.enabled && mb.gameObject.activeInHierarchy && !mb.destroyed)
			{
				Call(mb, "OnEnable", null, false);
			}
		}

		static void DestroyNow(Object obj)
		{
			if (!obj)
			{
				return;
			}
			GameObject go = obj as GameObject;
			if (go == null)
			{
				Component c = (Component)obj;
				if (c is Transform)
				{
					return;
				}
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb.awoken)
				{
					if (mb.enabled && mb.gameObject.activeInHierarchy)
					{
						Call(mb, "OnDisable", null, false);
					}
					Call(mb, "OnDestroy", null, false);
				}
				c.gameObject.components.Remove(c);
				coroutines.RemoveAll(co => co.owner == c);
				c.destroyed = true;
				return;
			}
			if (go.activeInHierarchy)
			{
				ActiveChanged(go, false);
			}
			List<GameObject> tree = new List<GameObject>();
			Collect(go, tree);
			foreach (GameObject g in tree)
			{
				foreach (Component c in g.components.ToArray())
				{
					if (c is MonoBehaviour && ((MonoBehaviour)c).awoken)
					{
						Call(c, "OnDestroy", null, false);
					}
				}
			}
			go.transform.SetParentRaw(null);
			foreach (GameObject g in tree)
			{
				g.destroyed = true;
				foreach (Component c in g.components)
				{
					c.destroyed = true;
				}
				objects.Remove(g);
				coroutines.RemoveAll(co => co.owner != null && co.owner.gameObject == g);
			}
		}

		static void Collect(GameObject go, List<GameObject> tree)
		{
			tree.Add(go);
			foreach (Transform child in go.transform.children)
			{
				Collect(child.gameObject, tree);
			}
		}

		// Clones the whole hierarchy; references inside the copy point at the copy.
		internal static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<KeyValuePair<GameObject, bool>> made = new List<KeyValuePair<GameObject, bool>>();
			GameObject copy = CloneTree(original, null, map, made);
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Component && !(pair.Key is Transform))
				{
					CopyFields(pair.Key, pair.Value, map);
				}
			}
			copy.name = original.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (KeyValuePair<GameObject, bool> pair in made)
			{
				pair.Key.activeFlag = pair.Value;
			}
			if (copy.activeInHierarchy)
			{
				ActiveChanged(copy, true);
			}
			return copy;
		}

		static GameObject CloneTree(GameObject original, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<GameObject, bool>> made)
		{
			GameObject copy = new GameObject(original.name);
			copy.activeFlag = false;
			made.Add(new KeyValuePair<GameObject, bool>(copy, original.activeFlag));
			copy.tag = original.tag;
			copy.layer = original.layer;
			map[original] = copy;
			map[original.transform] = copy.transform;
			copy.transform.SetParentRaw(parent);
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localRotation = original.transform.localRotation;
			copy.transform.localScale = original.transform.localScale;
			foreach (Component c in original.components)
			{
				if (!(c is Transform))
				{
					Component n = (Component)Activator.CreateInstance(c.GetType(), true);
					n.owner = copy;
					copy.components.Add(n);
					map[c] = n;
				}
			}
			foreach (Transform child in original.transform.children)
			{
				CloneTree(child.gameObject, copy.transform, map, made);
			}
			return copy;
		}

		// The game's scripts keep what Unity serializes (public fields and arrays or lists of
		// them); the engine's own components keep all but their [NonSerialized] running state.
		static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(World).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || typeof(Delegate).IsAssignableFrom(f.FieldType) || !(engine || f.IsPublic))
					{
						continue;
					}
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
			}
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			if (o != null)
			{
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			Array array = value as Array;
			if (array != null && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
			{
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; i++)
				{
					copy.SetValue(Remap(copy.GetValue(i), map), i);
				}
				return copy;
			}
			IList list = value as IList;
			if (list != null && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list)
				{
					copy.Add(Remap(item, map));
				}
				return copy;
			}
			return value;
		}
	}
}
