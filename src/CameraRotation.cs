using UnityEngine;

/// <summary>
/// Camera behaviour with no logic.
/// </summary>
public class CameraRotation : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
