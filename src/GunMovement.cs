/*
 * Turns the target transform by dragging. One tracked finger sets yaw and pitch directly while
 * held; builds other than iPhone also accept the left mouse button or Space. On release, the time
 * spent dragging sideways sets a yaw goal ahead of the current angle, and Update eases toward it
 * when no drag is active, so a flick keeps turning.
 */
using UnityEngine;

public class GunMovement : MonoBehaviour {
	
	public Transform target;
	public float smooth = 3.0F;
	public float distance = 5.0f;
	
	private float yVelocity = 0.0F;
	private float targetAngleY = 0.0F;
	private float targetAngleX = 0.0F;
	
	private bool isTouchDown;
	private float sx,sy;
	// The finger that turns the gun; other fingers are left out until it lifts.
	private int fingerId = -1;

	float rotationX,rotationY;

	RaycastHit hit;
	Ray ray;

	private float tStart;
	private float tFinal;
	private int direction;
	
	void Start () 
	{

	
	}
	
	// Update is called once per frame
	void Update () 
	{
				
				int count = Input.touchCount;			
				// Handle touch input is there are any, just one at a time.
				ray = Camera.main.ViewportPointToRay (new Vector3 (0.5F, 0.5F, 0));
		
				// The first finger to begin claims fingerId; other fingers are skipped until it
				// ends or is cancelled.
				for (int i = 0; i < count; i++) {
						Touch touch = Input.GetTouch (i);
						if (touch.phase == TouchPhase.Began && fingerId < 0) {
								fingerId = touch.fingerId;
						}
						if (touch.fingerId != fingerId) {
								continue;
						}
			
						if (touch.phase == TouchPhase.Began) {
								OnTouchDown (touch.position);
						}
			
						if (touch.phase == TouchPhase.Moved) {
								OnTouchMoved (touch.position);
						} else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
								OnTouchUp (touch.position);
								fingerId = -1;
						}
				}
				
				if (Application.platform != RuntimePlatform.IPhonePlayer) { // edit platform to test on PC/mac
						
						// Holding Space calls OnTouchDown every frame, resetting the start point
						// and time.
						if (Input.GetMouseButtonDown (0) || Input.GetKey (KeyCode.Space)) {
								OnTouchDown (new Vector2 (Input.mousePosition.x, Input.mousePosition.y));
						} else if (Input.GetMouseButton (0)) {
								OnTouchMoved (new Vector2 (Input.mousePosition.x, Input.mousePosition.y));
						} else if (Input.GetMouseButtonUp (0)) {
								OnTouchUp (new Vector2 (Input.mousePosition.x, Input.mousePosition.y));
						}
				}
		
				// SmoothDampAngle takes the short way across 0/360 and eases with a 0.15-second
				// smoothing time.
				if (!isTouchDown) {
						float angleY = Mathf.SmoothDampAngle (target.localEulerAngles.y, targetAngleY, ref yVelocity, 0.15F);
						target.localEulerAngles = new Vector3 (target.localEulerAngles.x, angleY, 0);
				}
		}
	
	private void OnTouchDown(Vector2 touch){		
			isTouchDown = true;
			sx = touch.x;
			sy = touch.y;
			tStart = Time.time;
	}
	/// <summary>
	/// sx and sy hold the last position, so they first become the movement since the last call. A
	/// 70-pixel drag to the right lowers yaw by 10 degrees, and upward motion adds to the pitch
	/// total in rotationY. direction is +1 for a leftward drag and -1 for a rightward one.
	/// </summary>
	private void OnTouchMoved(Vector2 touch){		
		sx = touch.x - sx;
		sy = touch.y - sy;	
		float moveWeight = 7f;
		rotationX = target.localEulerAngles.y - sx / moveWeight; 
		rotationY += sy / moveWeight;  
		
		target.localEulerAngles = new Vector3 (rotationY,rotationX, 0); 

		if(sx < 0){
			direction = 1;
		} else if(sx > 0) {
			direction = -1;
		}
		
		if(sx != 0){
			tFinal = Time.time;
		}

		sx = touch.x;
		sy = touch.y;
	}
	
	/// <summary>
	/// Flips y, because touch positions count from the bottom of the screen while the rect counts
	/// from the top.
	/// </summary>
	bool isInBounds(Rect rect, Vector2 position){
		Vector2 reference = new Vector2(position.x, Screen.height - position.y);
		
		return rect.Contains(reference);
	}
    /// <summary>
    /// dt is the time from press to the last sideways move; with dt = 0.5 and direction 1, the yaw
    /// goal is 50 degrees past the current yaw. With no sideways move, dt is not positive and the
    /// early return leaves isTouchDown set, so Update does not ease.
    /// </summary>
    private void OnTouchUp(Vector2 touch){
		float dt = (tFinal - tStart);		
		
		if(dt <= 0){
			return;
		}
		
		Debug.Log( "Time " + dt);
		targetAngleY = target.localEulerAngles.y + dt * 100 * direction;
		targetAngleX = target.localEulerAngles.x + dt * 100 * direction ;
		
		isTouchDown = false;
		tFinal = sx = sy = 0;
		tStart = 0;
	}
}
