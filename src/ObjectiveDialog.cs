/*
 * Start overwrites both inspector references: the cross button comes from a child named
 * CrossButton, and the text from any scene object named text_objective. SetText before Start
 * writes to the inspector reference.
 */
using UnityEngine;

public class ObjectiveDialog : MonoBehaviour {
	
	public DialogButton CrossButton;
	public TextMesh     text_objective;
	// Use this for initialization
	void Start () {
		CrossButton	   =transform.FindChild("CrossButton").GetComponent<DialogButton>();
		text_objective=GameObject.Find("text_objective").GetComponent<TextMesh>();
	}		
	
	public void SetActive(bool isactive){
		transform.gameObject.SetActive(isactive);
	}
	public void SetText(string text){
		text_objective.text=text;
	}
}
