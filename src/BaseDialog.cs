using UnityEngine;

/// <summary>
/// Base of the mission dialogs: the weapon does not fire while a dialog is open.
/// </summary>
public class BaseDialog : MonoBehaviour
{
	protected void OnEnable()
	{
		GameConstants.isFireEnabled = false;
	}

	protected void OnDisable()
	{
		GameConstants.isFireEnabled = true;
	}
}
