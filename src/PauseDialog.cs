/*
 * Pause dialog that finds its resume, home and restart buttons by child name and shows or hides
 * its own game object.
 */
using UnityEngine;

public class PauseDialog : BaseDialog
{
	public DialogButton ResumeButton;
	public DialogButton HomeButton;
	public DialogButton RestartButton;

	void Start ()
	{
		// A missing child makes FindChild return null, so GetComponent throws.
		this.ResumeButton   = this.transform.FindChild ("ResumeButton").GetComponent<DialogButton>();
		this.HomeButton     = this.transform.FindChild ("HomeButton").GetComponent<DialogButton>();
		this.RestartButton  = this.transform.FindChild ("RestartButton").GetComponent<DialogButton>();
	}

	public void SetActive (bool isActive)
	{
		this.transform.gameObject.SetActive (isActive);
	}
}
