// Stand-in for the Unity engine (UnityEngine): cameras, animation, navigation, audio and the plain
// rendering holders, written from the game's scripts. Nothing is drawn or heard.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public float nearClipPlane = 0.3f;

		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
				{
					Camera cam = go.GetComponent<Camera>();
					if (cam && cam.enabled)
					{
						return cam;
					}
				}
				return null;
			}
		}

		float Aspect { get { return (float)Screen.width / Screen.height; } }
		float TanHalfFov { get { return (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

		// A point in the camera's own space (no scale) at depth z for a screen point.
		Vector3 ScreenToLocal(Vector3 p, float z)
		{
			float nx = p.x / Screen.width * 2f - 1f, ny = p.y / Screen.height * 2f - 1f;
			return orthographic ? new Vector3(nx * orthographicSize * Aspect, ny * orthographicSize, z)
				: new Vector3(nx * TanHalfFov * Aspect * z, ny * TanHalfFov * z, z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 near = transform.position + transform.rotation * ScreenToLocal(position, nearClipPlane);
			return new Ray(near, orthographic ? transform.forward : near - transform.position);
		}

		public Ray ViewportPointToRay(Vector3 position) { return ScreenPointToRay(new Vector3(position.x * Screen.width, position.y * Screen.height, position.z)); }

		public Vector3 ScreenToWorldPoint(Vector3 position) { return transform.position + transform.rotation * ScreenToLocal(position, position.z); }

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float halfW = orthographic ? orthographicSize * Aspect : l.z * TanHalfFov * Aspect;
			float halfH = orthographic ? orthographicSize : l.z * TanHalfFov;
			return new Vector3((l.x / halfW + 1f) * 0.5f * Screen.width, (l.y / halfH + 1f) * 0.5f * Screen.height, l.z);
		}
	}

	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Loop = 2,
		ClampForever = 8
	}

	public sealed class AnimationEvent
	{
		public string functionName { get; set; }
		public int intParameter { get; set; }
		public float time { get; set; }
	}

	public sealed class AnimationClip : Object
	{
		internal readonly List<AnimationEvent> events = new List<AnimationEvent>();

		// Set by the host: there are no curves here to give a clip its length.
		public float length { get; set; }
		public WrapMode wrapMode { get; set; }

		public void AddEvent(AnimationEvent evt) { events.Add(evt); }
	}

	public sealed class AnimationState
	{
		internal AnimationClip clip;
		internal bool playing;

		public string name { get; internal set; }
		public float speed { get; set; }
		public float time { get; set; }
		public float length { get { return clip.length; } }
	}

	public class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip;
		public bool playAutomatically = true;
		readonly List<AnimationClip> clips = new List<AnimationClip>();
		readonly List<string> clipNames = new List<string>();
		[NonSerialized] Dictionary<string, AnimationState> states;

		Dictionary<string, AnimationState> States
		{
			get
			{
				if (states == null)
				{
					states = new Dictionary<string, AnimationState>();
					for (int i = 0; i < clips.Count; i++)
					{
						AnimationState s = new AnimationState();
						s.name = clipNames[i];
						s.clip = clips[i];
						s.speed = 1f;
						states[s.name] = s;
					}
				}
				return states;
			}
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			clips.Add(clip);
			clipNames.Add(newName);
			states = null;
		}

		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				return States.TryGetValue(name, out s) ? s : null;
			}
		}

		public bool Play() { return clip != null && Play(clip.name); }

		public bool Play(string name)
		{
			AnimationState state = this[name];
			if (state == null)
			{
				return false;
			}
			Stop();
			state.playing = true;
			return true;
		}

		// No blending here: the clip takes over at once, going on if it already plays.
		public void CrossFade(string name, float fadeLength)
		{
			if (!IsPlaying(name))
			{
				Play(name);
			}
		}

		public void Stop()
		{
			foreach (AnimationState s in States.Values)
			{
				s.playing = false;
				s.time = 0f;
			}
		}

		public bool IsPlaying(string name)
		{
			AnimationState s = this[name];
			return s != null && s.playing;
		}

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState s in States.Values)
				{
					if (s.playing)
					{
						return true;
					}
				}
				return false;
			}
		}

		public IEnumerator GetEnumerator() { return new List<AnimationState>(States.Values).GetEnumerator(); }

		internal override void OnActivated()
		{
			if (playAutomatically && clip != null && !isPlaying)
			{
				Play();
			}
		}

		// Moves the playing clip on and sends the events it passes to the object's scripts.
		internal override void Tick()
		{
			foreach (AnimationState s in new List<AnimationState>(States.Values))
			{
				if (!s.playing)
				{
					continue;
				}
				float before = s.time;
				s.time += Time.deltaTime * s.speed;
				foreach (AnimationEvent e in s.clip.events.ToArray())
				{
					if (s.playing && (e.time > before || (before == 0f && e.time == 0f)) && e.time <= s.time)
					{
						gameObject.SendMessage(e.functionName, e.intParameter);
					}
				}
				if (s.playing && s.clip.length > 0f && s.time >= s.clip.length)
				{
					if (s.clip.wrapMode == WrapMode.Loop)
					{
						s.time = Mathf.Repeat(s.time, s.clip.length);
					}
					else if (s.clip.wrapMode == WrapMode.ClampForever)
					{
						s.time = s.clip.length;
					}
					else
					{
						s.playing = false;
						s.time = 0f;
					}
				}
			}
		}
	}

	public enum NavMeshPathStatus
	{
		PathComplete,
		PathPartial,
		PathInvalid
	}

	public class NavMeshPath
	{
	}

	// Moves straight to its destination at its speed (scaled time), facing the way it goes.
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		[NonSerialized] Vector3 target;
		[NonSerialized] bool moving;
		[NonSerialized] Vector3 currentVelocity;

		public Vector3 velocity { get { return currentVelocity; } }
		public NavMeshPathStatus pathStatus { get { return NavMeshPathStatus.PathComplete; } }
		public Vector3 destination { get { return target; } }

		public bool SetDestination(Vector3 target)
		{
			this.target = target;
			moving = true;
			return true;
		}

		internal override void Tick()
		{
			Vector3 toTarget = target - transform.position;
			float step = speed * Time.deltaTime;
			if (!moving || toTarget.magnitude <= Mathf.Max(step, 1e-4f))
			{
				if (moving)
				{
					transform.position = target;
				}
				moving = false;
				currentVelocity = Vector3.zero;
				return;
			}
			currentVelocity = toTarget.normalized * speed;
			transform.position += toTarget.normalized * step;
			if (speed > 0f)
			{
				transform.rotation = Quaternion.LookRotation(new Vector3(toTarget.x, 0f, toTarget.z));
			}
		}
	}

	public sealed class AudioClip : Object
	{
		public float length { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip.length = (float)lengthSamples / frequency;
			return clip;
		}

		// The length from a PCM wave file's header.
		internal static AudioClip FromWav(byte[] wav)
		{
			AudioClip clip = new AudioClip();
			int byteRate = BitConverter.ToInt32(wav, 28);
			for (int i = 12; i + 8 <= wav.Length; i += 8 + BitConverter.ToInt32(wav, i + 4))
			{
				if (wav[i] == 'd' && wav[i + 1] == 'a' && wav[i + 2] == 't' && wav[i + 3] == 'a')
				{
					clip.length = byteRate > 0 ? (float)BitConverter.ToInt32(wav, i + 4) / byteRate : 0f;
				}
			}
			return clip;
		}
	}

	// Plays nothing aloud: it keeps the clip and whether, and since when, it plays (real time).
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool playOnAwake = true;
		public float maxDistance = 500f;
		[NonSerialized] bool playing;
		[NonSerialized] double startTime;

		public bool isPlaying { get { return playing && clip != null && (loop || World.realTime < startTime + clip.length); } }

		public void Play() { PlayDelayed(0f); }

		public void PlayDelayed(float delay)
		{
			playing = true;
			startTime = World.realTime + delay;
		}

		public void PlayOneShot(AudioClip clip) { }

		public void Stop() { playing = false; }

		internal override void OnActivated()
		{
			if (playOnAwake && clip != null && !playing)
			{
				Play();
			}
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

		internal Material() { }

		public Material(Material source) { colors = new Dictionary<string, Color>(source.colors); }

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

		public Color GetColor(string propertyName)
		{
			Color c;
			return colors.TryGetValue(propertyName, out c) ? c : (propertyName == "_Color" ? Color.white : new Color(0f, 0f, 0f, 0f));
		}

		public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
		Material shared;
		[NonSerialized] bool ownMaterial;

		// Each renderer gets its own copy of the material on first use, as in Unity.
		public Material material
		{
			get
			{
				if (!ownMaterial)
				{
					shared = shared == null ? new Material() : new Material(shared);
					ownMaterial = true;
				}
				return shared;
			}
			set
			{
				shared = value;
				ownMaterial = true;
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
		readonly Color[] pixels;
		readonly int w;

		public Texture2D(int width, int height)
		{
			w = width;
			pixels = new Color[width * height];
		}

		public void SetPixel(int x, int y, Color color) { pixels[y * w + x] = color; }
		public void Apply() { }
	}

	public sealed class Sprite : Object
	{
		public Rect rect { get; private set; }
		public Rect textureRect { get { return rect; } }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			Sprite sprite = new Sprite();
			sprite.rect = rect;
			return sprite;
		}
	}

	public class TextMesh : Component
	{
		public string text = string.Empty;
	}

	public class GUITexture : Behaviour
	{
		public Rect pixelInset;
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
	}

	public class Light : Behaviour
	{
		public float intensity = 1f;
	}

	public class ParticleSystem : Component
	{
		public float playbackSpeed = 1f;
	}
}
