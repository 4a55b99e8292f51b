/*
 * Moves its GameObject along the iTween path named "PlayerPath", starting halfway along it. While
 * move is set and the game is neither paused, over nor completed, each frame places the object at
 * the current fraction of the path and then advances that fraction by finalSpeed.
 */
using UnityEngine;

public class ItweenMoveTest : MonoBehaviour {
	Vector3[] path;
	public float			finalSpeed;
	private float			percentage	= 0.5f;
	
	public float			speed		= 0.00004f;
	
	public bool              move	;
	
	public Transform         PlayerMovementPathObject;
	// Use this for initialization
	void Start () {
		path			= iTweenPath.GetPath("PlayerPath");
		PlayerMovementPathObject= GameObject.Find("PlayerMovementPath").transform;
		// The speed from the PlayerMovementPath component replaces the inspector value.
		speed			= PlayerMovementPathObject.GetComponent<iTweenPath>().speed;
		finalSpeed		= speed;
		iTween.PutOnPath (gameObject, path, percentage,iTween.RestrictAxis.Y);
	}
	
	public float GetPercentage(){
		return percentage;
	}
	
	public void SetSpeed(float speed_){
		speed=speed_;
		finalSpeed=speed;
	}
	// Update is called once per frame
	void Update () { 
		if(!move){
			return;
		}
		if(!GameConstants.isGamePaused && !GameConstants.isGameOver && !GameConstants.isMissionCompleted){
			// The step is per frame, not scaled by time. The clamp keeps the placement within the
			// path's ends, so at 1 the object stays at the end while the fraction rises to at most
			// 1 + finalSpeed.
			percentage=Mathf.Clamp01(percentage);
			
			iTween.PutOnPath (gameObject, path, percentage,iTween.RestrictAxis.Y);
			
			percentage+=finalSpeed;
		}
	}
}
