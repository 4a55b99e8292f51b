/*
 * Each frame, sets the main camera's field of view toward 20 while FPSPlayer reports zoomed and
 * toward 60 otherwise.
 */
using UnityEngine;

/// <summary>
/// Zooms the main camera while the player is zoomed, damped unless damping is turned off.
/// </summary>
public class Ironsights : MonoBehaviour
{
	public float zoomedFieldOfView = 20f;
	public float normalFieldOfView = 60f;
	public float zoomSpeed = 8f;

	[HideInInspector]
	public float sprintStrafeRoll = 2f;
	[HideInInspector]
	public float walkStrafeRoll = 1f;
	[HideInInspector]
	public float jumpAmt;

	private bool isZoomDampingEnabled = true;
	private FPSPlayer FPSPlayerComponent;

	private void Start()
	{
		FPSPlayerComponent = GetComponent<FPSPlayer>();
	}

	public void SetWeaponZoomDampingEnable(bool isEnabled)
	{
		isZoomDampingEnabled = isEnabled;
	}

	private void Update()
	{
		Camera mainCamera = Camera.main;
		float target = FPSPlayerComponent.zoomed ? zoomedFieldOfView : normalFieldOfView;
		// When damped, each frame moves deltaTime × 8 of the gap: at 0.02 s, 60 toward 20 becomes
		// 53.6; when undamped, it jumps straight to the target.
		mainCamera.fieldOfView = isZoomDampingEnabled ? Mathf.Lerp(mainCamera.fieldOfView, target, Time.deltaTime * zoomSpeed) : target;
	}
}
