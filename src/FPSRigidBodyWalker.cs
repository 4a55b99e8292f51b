using UnityEngine;

/// <summary>
/// The player's movement state, read by CameraKick. The sniper stands in place, so it stays at rest.
/// </summary>
public class FPSRigidBodyWalker : MonoBehaviour
{
	public GameObject mainObj;

	[HideInInspector]
	public float leanPos;
	[HideInInspector]
	public float leanAmt;
	[HideInInspector]
	public float inputX;
	[HideInInspector]
	public float fallingDistance;
	[HideInInspector]
	public bool sprintActive;
	[HideInInspector]
	public bool jumping;
}
