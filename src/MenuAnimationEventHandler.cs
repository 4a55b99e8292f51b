/*
 * Keeps this object facing target after each frame's movement, and on request pulls it back to a
 * fixed distance from the target.
 */
using UnityEngine;

public class MenuAnimationEventHandler : MonoBehaviour {

	bool			animationCompleted;

	public Transform target;
	public Animation animationClip;
	
	void LateUpdate(){
		if(target){
			transform.LookAt(target);
		}
	}

	private float radius =30f;
	public void AdjustRestrictedPosition(){
		// Acts only when more than 10 local units from the target and the world distance is
		// outside 29..30. It moves along the line to the target by distance minus 30: from 40 away
		// it moves 10 closer, and from 20 away it moves 10 farther. Slerp with t 1 returns the end
		// point.
		if(Vector3.Distance(transform.localPosition, target.localPosition)>10f)
		{
			float distance =Vector3.Distance(target.transform.position,transform.position);
			if(distance>radius || distance<radius-1f){
				Vector3 v3 = (target.transform.position-transform.position).normalized;
				v3*=(distance-radius);
				transform.position=Vector3.Slerp(transform.position, transform.position+v3, 1f);
			}
		}
	}

	public void OnMenuAnimationComplete(){
		animationCompleted=true;
	}
}
