/*
 * Make is the base every helper builds on: it parents, places and layers a new object. HudCamera
 * makes an orthographic camera on layer 14. HudObject, Button, Text and Pointer place objects by
 * screen pixel through the root of their parent, which in the scenes is a HUD camera. Clips and
 * sounds are blank ones.
 */
using UnityEngine;

/// <summary>
/// Builds the plain objects the scenes are made of: no art, blank sprites and clips, colliders
/// sized to the buttons. HUD points are given in pixels of the 960 x 640 screen.
/// </summary>
public static class SceneKit
{
	public const int HudLayer = 14;
	public const float HudDepth = 2f;

	public static GameObject Make(string name, Transform parent, Vector3 localPosition)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = localPosition;
		go.transform.localRotation = Quaternion.identity;
		if (parent != null)
		{
			// The layer is copied from the parent only at creation; HudCamera sets layer 14 after
			// Make, so only objects made under it afterwards get 14.
			go.layer = parent.gameObject.layer;
		}
		return go;
	}

	public static T Add<T>(string name, Transform parent, Vector3 localPosition) where T : Component
	{
		return Make(name, parent, localPosition).AddComponent<T>();
	}

	// The HUD camera: orthographic, 100 pixels a unit, on the HUD's own layer.
	public static Camera HudCamera(Vector3 position, Quaternion rotation)
	{
		Camera cam = Add<Camera>("HUDCamera", null, position);
		cam.transform.rotation = rotation;
		cam.orthographic = true;
		// Half the view height in units: 640 pixels / 2 / 100 = 3.2.
		cam.orthographicSize = 3.2f;
		cam.gameObject.tag = "HUDCamera";
		cam.gameObject.layer = HudLayer;
		return cam;
	}

	// An object of the HUD (under the HUD camera) at a screen point.
	public static GameObject HudObject(string name, Transform parent, float x, float y)
	{
		GameObject go = Make(name, parent, Vector3.zero);
		// Maps through parent.root, not parent, so nesting does not shift the point: (60, 590)
		// gives (-4.2, 2.7, 2) in the root's space.
		go.transform.position = parent.root.TransformPoint(new Vector3((x - 480f) / 100f, (y - 320f) / 100f, HudDepth));
		return go;
	}

	public static DialogButton Button(string name, Transform parent, float x, float y, float width, float height)
	{
		GameObject go = HudObject(name, parent, x, y);
		Texture2D blank = new Texture2D(1, 1);
		SpriteRenderer sprite = go.AddComponent<SpriteRenderer>();
		sprite.sprite = Sprite.Create(blank, new Rect(0f, 0f, width, height), new Vector2(0.5f, 0.5f));
		BoxCollider box = go.AddComponent<BoxCollider>();
		// Sized from pixels by /100, so a 200 by 80 button gets a 2 by 0.8 collider.
		box.size = new Vector3(width / 100f, height / 100f, 0.1f);
		DialogButton button = go.AddComponent<DialogButton>();
		button.hasTexture = true;
		button.texture1 = sprite.sprite;
		button.texture2 = Sprite.Create(blank, new Rect(0f, 0f, width, height), new Vector2(0.5f, 0.5f));
		return button;
	}

	public static TextMesh Text(string name, Transform parent, float x, float y, string text)
	{
		GameObject go = HudObject(name, parent, x, y);
		go.AddComponent<MeshRenderer>();
		TextMesh mesh = go.AddComponent<TextMesh>();
		mesh.text = text;
		return mesh;
	}

	public static GameObject Pointer(string name, Transform parent, float x, float y)
	{
		GameObject go = HudObject(name, parent, x, y);
		go.AddComponent<SpriteRenderer>();
		return go;
	}

	public static AudioClip BlankClip()
	{
		// 8000 samples, one channel, 8000 Hz: one second, not streamed.
		return AudioClip.Create("blank", 8000, 1, 8000, false, false);
	}

	public static AudioSource Sound(string name, Transform parent)
	{
		AudioSource source = Add<AudioSource>(name, parent, Vector3.zero);
		source.clip = BlankClip();
		source.playOnAwake = false;
		return source;
	}

	public static AnimationClip Clip(Animation animation, string name, float length, WrapMode wrapMode)
	{
		AnimationClip clip = new AnimationClip();
		clip.name = name;
		clip.length = length;
		clip.wrapMode = wrapMode;
		// Registered under the same name, so the clip can be played by name.
		animation.AddClip(clip, name);
		return clip;
	}
}
