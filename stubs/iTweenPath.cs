// Stand-in for iTween's iTweenPath component: only what this game uses, written from its callers.
using System.Collections.Generic;
using UnityEngine;

/// <summary>A named path of nodes placed in the scene; enabled paths can be looked up by name.</summary>
public class iTweenPath : MonoBehaviour
{
	static readonly Dictionary<string, iTweenPath> enabledPaths = new Dictionary<string, iTweenPath>();

	public string pathName = "";
	public List<Vector3> nodes = new List<Vector3>();
	public float speed;

	void OnEnable()
	{
		if (pathName != null)
			enabledPaths[pathName] = this;
	}

	void OnDisable()
	{
		iTweenPath path;
		if (pathName != null && enabledPaths.TryGetValue(pathName, out path) && ReferenceEquals(path, this))
			enabledPaths.Remove(pathName);
	}

	/// <summary>The nodes of the enabled path with that name, or null if there is none.</summary>
	public static Vector3[] GetPath(string requestedName)
	{
		iTweenPath path;
		if (requestedName == null || !enabledPaths.TryGetValue(requestedName, out path))
			return null;
		return path.nodes.ToArray();
	}

	// Called by the engine host when it clears the world.
	internal static void Reset()
	{
		enabledPaths.Clear();
	}
}
