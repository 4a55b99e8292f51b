/*
 * Keeps a camera trailing a target tagged "Car", easing its yaw and height toward the target's
 * each LateUpdate and then aiming at it. Start records the starting tuning values so Reset can
 * restore them later.
 */
using UnityEngine;

[AddComponentMenu("Camera-Control/Smooth Follow")]
public class SmoothFollowCSharp : MonoBehaviour {

	public Transform target;
	public float distance = 10.0f;
	public float height = 5.0f;
	public float heightDamping = 2.0f;
	public float rotationDamping = 3.0f;
	private Vector3 velocity = Vector3.zero;
	private float time = 0.5f;
	public float rotationOffset;
	public float heightOffset;
	private float cVel;
	public float oldRotationOffset;
	public float oldHeightOffset;
	public float oldHeight;
	public float oldDistance;
	public float oldRotationDamping;
	public float oldHeightDamping;

	void Start(){
		// Needs an object tagged "Car" to exist when Start runs.
		target = GameObject.FindGameObjectWithTag("Car").transform;
		oldRotationOffset = rotationOffset;
		oldHeightOffset = heightOffset;
		oldHeight = height;
		oldDistance = distance;
		oldRotationDamping = rotationDamping;
		oldHeightDamping = heightDamping;
	}

	public void Reset(){
		rotationOffset = oldRotationOffset;
		heightOffset = oldHeightOffset;
		height = oldHeight;
		distance = oldDistance;
		rotationDamping = oldRotationDamping;
		heightDamping = oldHeightDamping;
	}

	void LateUpdate () {
		if (!target)
			return;
		float wantedRotationAngle = target.eulerAngles.y + rotationOffset;
		float wantedHeight = target.position.y + height;
		float currentRotationAngle = transform.eulerAngles.y;
		float currentHeight = transform.position.y;
		// cVel carries the angular velocity between frames, so the yaw eases over about half a
		// second.
		currentRotationAngle = Mathf.SmoothDampAngle(transform.eulerAngles.y, wantedRotationAngle, ref cVel, time);
		// Closes a fraction of the height gap each frame; with damping 2 and a 0.02s frame, 4
		// percent.
		currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);
		Quaternion currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);
		transform.position = target.position;
		// Steps back from the target along the smoothed yaw by distance.
		transform.position = transform.position - currentRotation*Vector3.forward*distance;
		// The height is set apart from the yaw, and LookAt then supplies the pitch.
		transform.position = new Vector3(transform.position.x, currentHeight, transform.position.z);
		transform.LookAt (target);
	}
}
