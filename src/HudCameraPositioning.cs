using UnityEngine;

public class HudCameraPositioning : MonoBehaviour {

	public GameObject player ;
	void Start () {

		
	}
	
	// Update is called once per frame
	void Update () {
		// Position only is copied every frame; the rotation of this camera is left as it is.
		transform.position = player.transform.position;
		
	}
}
