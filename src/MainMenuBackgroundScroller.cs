/*
 * Lets the user drag this object's first child within fixed local bounds, using either a touch
 * that begins on that child's collider or the mouse on platforms other than Android. Each drag
 * step also calls the child's MenuAnimationEventHandler to pull it back toward its set distance
 * from its target.
 */
using UnityEngine;

public class MainMenuBackgroundScroller : MonoBehaviour {
	public Camera		HudCamera;
	
	public float		leverMinY;
	
	public float		leverMaxY;
	
	private Vector3		LeverScreenPosition;
	
	private float		oldPoint;
	
	private	float		dragIncrement;
	
	private MenuAnimationEventHandler menuAnimationEventHandler;
	
	Ray ray;
	RaycastHit hit;
	Vector3 startingPoint;
	Vector3 screenPoint;
	Vector3 offset;
	Vector3 scanPos;
	int		fingerIndex =-1;
	// Use this for initialization
	void OnEnable () {
	}
	
	void Start(){
		LeverScreenPosition			= HudCamera.WorldToScreenPoint(new Vector3(transform.position.x,transform.position.y,transform.position.z));
		menuAnimationEventHandler 	= transform.GetChild(0).GetComponent<MenuAnimationEventHandler>();
	}
	
	// Update is called once per frame
	
	void Update () {
		// A touch that begins on child 0's collider claims the finger; only that finger's moves
		// drive the drag, and its end or cancel releases it. Both handlers read
		// Input.mousePosition, not the touch position.
		for(int i=0, l=Input.touchCount; i<l; i++)
		{
			Touch touch=Input.GetTouch(i);
			ray		=  HudCamera.ScreenPointToRay(new Vector3(touch.position.x,touch.position.y,transform.position.z));
			if(touch.phase==TouchPhase.Began){
				if(Physics.Raycast(ray, out hit)){
					Debug.Log(hit.collider.name);
					if(hit.collider.transform==transform.GetChild(0)){
						fingerIndex=touch.fingerId;
						OnMouseDown();
					}
				}
			}
			
			if(touch.phase==TouchPhase.Moved){
				if(fingerIndex==touch.fingerId){
					OnMouseDrag();
				}
			}
			if(touch.phase==TouchPhase.Ended || touch.phase == TouchPhase.Canceled){
				if(fingerIndex==touch.fingerId){
					OnTouchUp();
					fingerIndex=-1;
				}
			}		
		}
		
		// On platforms other than Android, every frame with the left button held calls
		// OnMouseDrag, and the press frame calls OnMouseDown, whether or not the cursor is over
		// the child.
		if(Application.platform!=RuntimePlatform.Android){
			ray	=  HudCamera.ScreenPointToRay(Input.mousePosition);
			if(Input.GetMouseButtonDown(0)){
				OnMouseDown();
			}
			else if (Input.GetMouseButton(0)){
				OnMouseDrag();
			}
			else{
				OnTouchUp();
			}
		}
	}
	
	void OnMouseDown()
	{	
		scanPos		 = transform.GetChild(0).localPosition;
		screenPoint	 = HudCamera.WorldToScreenPoint(scanPos);
		// The offset between the child and the pointer's world point at the child's screen depth
		// keeps the grab point under the cursor instead of snapping the child's centre to it.
		offset		 = scanPos - HudCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y, screenPoint.z));
		oldPoint	 = Input.mousePosition.x;
	}
	
	void OnMouseDrag()
	{
		Vector3 curScreenPoint = new Vector3(Input.mousePosition.x,Input.mousePosition.y, screenPoint.z);
		Vector3 curPosition = HudCamera.ScreenToWorldPoint(curScreenPoint) + offset;
		// Local x is clamped to -120..125 and y to -2.8..4.6. z follows the pointer.
		transform.GetChild(0).localPosition = new Vector3(Mathf.Clamp(curPosition.x,-120f,125f),Mathf.Clamp(curPosition.y,-2.8f,4.6f),curPosition.z );
		menuAnimationEventHandler.AdjustRestrictedPosition();
		// Re-running OnMouseDown takes a new offset from the position just set, so each frame's
		// move is measured from the last one.
		OnMouseDown();
	}	
	
	bool isInBounds(Rect rect, Vector2 position){
		// Rect space has its origin at the top left while screen input starts at the bottom left,
		// so y is flipped: on a 1080-high screen, y 100 becomes 980.
		Vector2 rectSpacePos= new Vector2(position.x, Screen.height - position.y);
		return rect.Contains(rectSpacePos);
	}
	
	void OnTouchUp(){
	
	}
}
