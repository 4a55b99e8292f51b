using UnityEngine;

/// <summary>
/// Sprite button for a HUD camera that reacts to touch on Android and to the left mouse button
/// elsewhere, shrinking while pressed and raising TouchDown_Click_Event on release.
/// </summary>
public class DialogButton : MonoBehaviour {
	
	public Sprite texture1;
	public Sprite texture2;
	bool isTouchDown = false;
	public bool hasTexture = false;
	public bool disabled = false;
	public float px;
	public float py;
	public float pz;
	SpriteRenderer render;
	public Camera cam;
	Transform selected;
	Vector3 oldPosition;
	Vector3 oldScale;
	
	public float offsetX = 0.5f;
	public float offsetY = 0.5f;
	public int Tagging;
	public bool isActive = true;
	
	public bool maintainAspectRation = false;
	public bool MultiresPosition = true;
	public bool MultiresScale = true;
	
	public int DefaultScreenHeight = 640;
	public int DefaultScreenWidth = 960;

	//events and delegates.
	public event System.Action<GameObject> TouchDown_Click_Event;

	
	void Awake () {
		
		// if camera is null, find hud camera and assign.
		if(cam == null){
			cam = GameObject.FindGameObjectWithTag("HUDCamera").GetComponent<Camera>();
		}
		
		if(MultiresScale && MultiresPosition){
			// Runs before px, py and oldScale are stored, so the pressed and released sizes and
			// Reset all use the adjusted scale.
			makeMultiresolution( true, true);
		}else if(MultiresPosition){
			makeMultiresolution( false, true);
		}else if(MultiresScale){
			makeMultiresolution( true, false);
		}
		
		// assigning texture position, scale.
		px = transform.localScale.x;
		py = transform.localScale.y;
		pz = transform.localScale.z;
		oldPosition = transform.position;
		oldScale = transform.localScale;
	}
	
	void Start(){
		
		// importing sprite renderer component (which contains, sprite1 and sprite2).
		render = gameObject.GetComponent<SpriteRenderer>();
	}
	
	// reset to old position.
	public void Reset(){
		transform.position = oldPosition;
		transform.localScale = oldScale;
	}
	
	// assigning button to active or unactive.
	public void SetActive(bool s){
		isActive = s;
	}

	public bool GetActive(){
		
		return isActive;
	}
	
	//	for disable, cancel button.
	public void SetDisable(bool s){
		disabled = s;
	}
	public bool isDisabled(){
		return disabled;
	}
	
	//	normal color changing according to the state of dialog button.
	public void Normal(){
		//Changes dialog button to normal state if it has texture attached.
		if(hasTexture){
			render.sprite = texture1;
		}
	}
	
	public void Selected(){
		//Changes dialog button to selected state if it has texture attached.
		if(hasTexture){
			render.sprite = texture2;
		}
	}

	//	function is called once per frame
	void Update () {
		if(isActive){
			Ray ray = cam.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			
			//Condition for android app
			if(Application.platform == RuntimePlatform.Android){
				// Every touch is checked, so a release by any finger ends the selection if one is
				// held.
				for(int i = 0; i < Input.touchCount; i++){
					Touch touch = Input.GetTouch(i);
					ray = cam.ScreenPointToRay(touch.position);
					
					// if this finger touch at this button
					if(touch.phase == TouchPhase.Began){
						// A press counts only when the 100-unit ray hits this object's own
						// collider.
						if(Physics.Raycast(ray, out hit, 100.0f) && hit.collider.transform == transform){
							selected = transform;
							isTouchDown = true;
							//If the button is enabled animate and change texture.
							if( !disabled ){
								
								//Changes against texture2 if it has texture attached.
								if(hasTexture){
									render.sprite = texture2;
								}
								//Animate the scale.
								iTween.ScaleTo(transform.gameObject,iTween.Hash("x", px-offsetX, "y", py-offsetY, "time", 0.4f, 
								               "easetype", iTween.EaseType.easeOutElastic));
							}
						}
					}else if (touch.phase == TouchPhase.Moved && selected && !disabled ){
						// While the finger stays on the button it is kept in the pressed size;
						// isTouchDown is false only after a release, giving the normal size.
						if(Physics.Raycast(ray, out hit, 100.0f) && selected == hit.collider.transform ){
							
							if(isTouchDown){
								//Changes against texture2 if it has texture attached.
								if(hasTexture){
									render.sprite = texture2;
								}							
								iTween.ScaleTo(transform.gameObject,iTween.Hash("x", px-offsetX, "y", py-offsetY, "time", 0.4f, 
								               "easetype", iTween.EaseType.easeOutElastic));
							}else{
								iTween.ScaleTo(transform.gameObject,iTween.Hash("x", px, "y", py, "time", 0.4f,
								                        "easetype", iTween.EaseType.easeOutElastic));
							}
						}
						
					}else if(touch.phase == TouchPhase.Ended && selected){
						
						if(isTouchDown){
							
							isTouchDown = false;
							//Changes the button to normal texture if it has texture attached.
							//Animate the scale.
							if(!disabled){
								iTween.ScaleTo(transform.gameObject,iTween.Hash("x", px, "y", py, "time", 0.4f, "easetype", 
								                       iTween.EaseType.easeOutElastic));
								
								
								if(hasTexture){
									render.sprite = texture1;
								}
							}
						}
						
						//Sends message for this button.
						if(Physics.Raycast(ray, out hit, 100.0f) && TouchDown_Click_Event != null && selected == hit.collider.transform){
							TouchDown_Click_Event(transform.gameObject);
						}
						selected = null;
					}
				}
			}else{

				// when left mouse button is down, condition used for desktop testing
				if (Input.GetMouseButtonDown(0)) {
					if (Physics.Raycast(ray, out hit, 100.0f) && hit.collider.transform == transform) {
						selected = transform;
						isTouchDown = true;
						//If the button is enabled animate the scale and change texture.
						if (!disabled) {
							
							//Changes against texture2 if it has texture attached.
							if (hasTexture) {
								render.sprite = texture2;
							}
							//Animate the scale.
							iTween.ScaleTo(transform.gameObject, iTween.Hash("x", px - offsetX, "y", py - offsetY,
								                               "time", 0.4f, "easetype", iTween.EaseType.easeOutElastic));
						}
					}
				}
				// Held-button handling; GetMouseButton is also true on the press frame, so the
				// shrink tween is restarted that frame.
				if (Input.GetMouseButton(0) && selected && !disabled) {
					if (Physics.Raycast(ray, out hit, 100.0f) && selected == hit.collider.transform) {
						if (isTouchDown) {
							//Changes against texture2 if it has texture attached.
							if (hasTexture) {
								render.sprite = texture2;
							}							
							iTween.ScaleTo(transform.gameObject, iTween.Hash("x", px - offsetX, "y", py - offsetY,
								                               "time", 0.4f, "easetype", iTween.EaseType.easeOutElastic));
						}else{
							iTween.ScaleTo(transform.gameObject, iTween.Hash("x", px, "y", py, "time", 0.4f, 
								                        "easetype", iTween.EaseType.easeOutElastic));
						}
					}
				} else if (Input.GetMouseButtonUp(0) && selected) {
					if (isTouchDown) {
						isTouchDown = false;
						//Changes the button to normal texture if it has texture attached.
						//Animate the scale.
						if(!disabled){
							iTween.ScaleTo(transform.gameObject, iTween.Hash("x", px, "y", py, "time", 0.4f, 
								                               "easetype", iTween.EaseType.easeOutElastic));
							
							
							if(hasTexture){
								render.sprite = texture1;
							}
						}
					}
					//Sends message for this button.
					if (Physics.Raycast(ray, out hit, 100.0f) && TouchDown_Click_Event != null && selected == hit.collider.transform){
						TouchDown_Click_Event(transform.gameObject);
					}
					selected = null;
				}
			}
		}
	}

	// screen rectangle of the sprite.
	Rect createRect(){
		
		// The offset uses rect size but the width and height use textureRect size, which differ
		// for trimmed sprites.
		return new Rect( cam.WorldToScreenPoint(transform.position).x - Utils.getX( render.sprite.rect.width) / 2.0f,
		                Screen.height - cam.WorldToScreenPoint(transform.position).y - Utils.getY(render.sprite.rect.height) / 2.0f,
		                 Utils.getX(render.sprite.textureRect.width),
		                                   Utils.getY(render.sprite.textureRect.height));
	}
	
	// scale and position changing according to the screen resolution.
	public void makeMultiresolution( bool MultiresScale,bool MultiresPosition){
		//Create local variables for the screen width, screen height, local scale x and local scale y
		float screenWidth = Screen.width;
		float screenHeight = Screen.height;
		float localScaleX = transform.localScale.x;
		float localScaleY = transform.localScale.y;
		float newScaleXforImage = ((localScaleX * DefaultScreenHeight) / DefaultScreenWidth) * screenWidth / screenHeight;
		float newScaleYforImage = ((localScaleY * DefaultScreenHeight) / DefaultScreenWidth) * screenWidth / screenHeight;
		
		//Checks if the button needs to be resized
		if(MultiresScale){
			//Checks if the button needs to maintain it's aspect ratio
			if(!maintainAspectRation){
				//Sets the new scale without maintaining it's aspect ratio
				transform.localScale = new Vector3(newScaleXforImage,transform.localScale.y,transform.localScale.z);
			}else{
				//Sets the new scale while maintaining it's aspect ratio
				transform.localScale = new Vector3(newScaleXforImage,newScaleYforImage,transform.localScale.z);
			}
		}
		
		//Checks if the button needs to be repositioned
		if (MultiresPosition){
			//Create local variable for the x position
			float newXposition = (transform.localPosition.x * DefaultScreenHeight / DefaultScreenWidth) * screenWidth / screenHeight;
			
			//Sets the new position
			transform.localPosition = new Vector3(newXposition,transform.localPosition.y,transform.localPosition.z);
			
		}
	}
}
