using UnityEngine;

/// <summary>
/// When the world was last moved back around the player, and whether the player then has no
/// parent object; read by CameraKick. This player's world is never moved.
/// </summary>
public class WorldRecenter : MonoBehaviour
{
	public bool removePrefabRoot = true;

	[HideInInspector]
	public float worldRecenterTime;
}
