using UnityEngine;

/// <summary>
/// The screen shown before a mission starts; its button starts the mission.
/// </summary>
public class BeginScreen : MonoBehaviour
{
	public DialogButton StartMissionButton;
}
