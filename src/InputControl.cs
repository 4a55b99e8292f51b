using UnityEngine;

/// <summary>
/// The player's zoom and fire inputs. Fire is on a key, so that clicks on the HUD's buttons do not
/// fire.
/// </summary>
public class InputControl : MonoBehaviour
{
	public KeyCode zoomKey = KeyCode.Z;
	public KeyCode fireKey = KeyCode.F;

	[HideInInspector]
	public bool zoomHold;

	public bool firePress
	{
		get { return Input.GetKeyDown(fireKey); }
	}

	private void Update()
	{
		if (Input.GetKeyDown(zoomKey))
		{
			zoomHold = !zoomHold;
		}
	}
}
