/*
 * A virtual joystick: the knob can be dragged within radius of its starting position and snaps
 * back when released. Update turns touch or mouse input into down, drag and up calls. Down fixes a
 * drag plane through the knob facing the camera and records the grab offset. Drag moves the knob
 * to the pointer plus that offset, clamped to radius. GetPosition reports the displacement scaled
 * to a length of at most 1.
 */
using UnityEngine;

public class JoyStick : MonoBehaviour {
	
	public float radius = 3;
	Vector3 oldPosition;
	
	/// <summary>
	/// Id of the touch that grabbed the knob, or -1 when no finger holds it. Other fingers' moves
	/// and ends are ignored.
	/// </summary>
	int fingerId = -1;
	
	public GameObject      cameraObject;
	
	private Camera         _camera;
	// Use this for initialization
	void Start () {
		oldPosition = transform.position;
		_camera    = cameraObject.GetComponent<Camera>();
	}
	
	// Update is called once per frame
	void Update () {
		if( Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			for (int i=0; i<Input.touchCount; i++)
			{

				// On touch platforms a touch counts as a grab only if it begins on this object's
				// own collider; later moves and ends are matched by finger id alone, so the finger
				// can leave the collider while dragging.
				ray	= _camera.ScreenPointToRay (Input.GetTouch(i).position);
				if(Input.GetTouch(i).phase==TouchPhase.Began){
					if( Physics.Raycast (ray,out hit))
					{
						if(hit.collider!=null){
							if(hit.collider.transform==transform){
								fingerId=Input.GetTouch(i).fingerId;
								OnMouseDownEvent(Input.GetTouch(i).position);
							}
						}
					}
				}
				
				if(Input.GetTouch(i).phase==TouchPhase.Moved){
					if(Input.GetTouch(i).fingerId==fingerId){
						OnMouseDragEvent(Input.GetTouch(i).position);
					}
				}
				
				if(Input.GetTouch(i).phase==TouchPhase.Ended || Input.GetTouch(i).phase==TouchPhase.Canceled){
					if(Input.GetTouch(i).fingerId==fingerId){
						OnMouseUpEvent(Input.GetTouch(i).position);						
						fingerId = -1;
					}
				}
			}
		}
		else{
			ray	= _camera.ScreenPointToRay (Input.mousePosition);
			
			if(Input.GetMouseButtonDown(0)){
				if( Physics.Raycast (ray,out hit))
				{
					if(hit.collider!=null){
						if(hit.collider.transform==transform)
							OnMouseDownEvent(new Vector2(Input.mousePosition.x, Input.mousePosition.y));
						
					}
				}
			}
			
			// With the mouse, a drag is applied only while the cursor ray still hits the knob's
			// collider. A button release anywhere recentres the knob.
			if(Input.GetMouseButton(0)){
				if( Physics.Raycast (ray,out hit))
				{
					if(hit.collider!=null){
						if(hit.collider.transform==transform)
							OnMouseDragEvent(new Vector2(Input.mousePosition.x, Input.mousePosition.y));
						
					}
				}
			}
			if(Input.GetMouseButtonUp(0)){
				OnMouseUpEvent (new Vector2 (Input.mousePosition.x, Input.mousePosition.y));
			}
			
		}
	}

	public Vector3 GetPosition() {
		// With radius 3, a knob 1.5 units to the right of its rest position returns (0.5, 0, 0);
		// the clamp in OnMouseDragEvent keeps the length at or below 1.
		return (transform.position - oldPosition) / radius ;
	}
	
	float				dist;
	Vector3				v3Offset;
	Plane				plane;
	float				distanceOffset;
	Ray					ray;
	RaycastHit			hit;
	
	private void OnMouseDownEvent (Vector2 touch) {
		
		// The plane faces the camera and passes through the knob, so later pointer positions can
		// be projected to world points at the knob's depth.
		plane.SetNormalAndPosition(_camera.transform.forward, transform.position);
		Ray ray = _camera.ScreenPointToRay(touch);
		float distance;
		plane.Raycast(ray, out distance);
        v3Offset 	=	transform.position - ray.GetPoint (distance);
	}
	
	private void OnMouseDragEvent (Vector2 touch) {
		Ray ray 			=	_camera.ScreenPointToRay(touch);
		
		float distance;
		plane.Raycast(ray, out distance);
		Vector3 v3Pos 		=	ray.GetPoint(distance) + v3Offset ;
		
		Vector3 V3Direction =	v3Pos - oldPosition;

		// Vector3.ClampMagnitude limits the offset from the rest position: with radius 3, a
		// pointer 5 units away puts the knob 3 units away in the same direction.
		transform.position 	=	oldPosition+ Vector3.ClampMagnitude(V3Direction,radius);
		
	}
	
	private void OnMouseUpEvent (Vector2 touch) {
		transform.position 	=	oldPosition;
	}
}
