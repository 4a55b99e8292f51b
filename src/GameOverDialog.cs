/*
 * Shows the end-of-level dialog. On success or failure, it swaps the background, plays a matching
 * sound loaded in Start and picks which of the Next and Restart buttons appear. Start must run
 * before either Show method, or the audio clip it assigns is null. A time-up failure first
 * animates a banner and leaves the dialog for timeoncomplete to activate. Other failures show it
 * at once and freeze game time.
 */
using UnityEngine;

public class GameOverDialog : BaseDialog
{
	public DialogButton HomeButton;

	public DialogButton RestartButton;

	public DialogButton NextButton;

	public TextMesh objectiveCashText;

	public TextMesh headshotCashText;

	public TextMesh otherBonusCashText;

	public TextMesh objectiveTotalMissionCashText;

	public GameObject timeupObject;

	public GameObject SuccessBg;

	public GameObject FailedBg;

	private bool isEnabled;

	private AudioClip sound_clip_success;

	private AudioClip sound_clip_failed;

	private void OnEnable()
	{
		base.OnEnable();
		this.AnimateButtons();
		this.isEnabled = true;
	}

	private void OnDisable()
	{
		base.OnDisable();
		this.isEnabled = false;
	}

	private void Start()
	{
		this.sound_clip_success = (AudioClip)Resources.Load("Sounds/Complete", typeof(AudioClip));
		this.sound_clip_failed = (AudioClip)Resources.Load("Sounds/Fail", typeof(AudioClip));
	}

	public void Disable()
	{
		// Each button is null-checked, so a dialog without a Next button still works here, unlike
		// in the Show methods.
		if (this.HomeButton)
		{
			this.HomeButton.SetActive(false);
		}
		if (this.RestartButton)
		{
			this.RestartButton.SetActive(false);
		}
		if (this.NextButton)
		{
			this.NextButton.SetActive(false);
		}
	}

	public void Enable()
	{
		if (this.HomeButton)
		{
			this.HomeButton.SetActive(true);
		}
		if (this.RestartButton)
		{
			this.RestartButton.SetActive(true);
		}
		if (this.NextButton)
		{
			this.NextButton.SetActive(true);
		}
	}

	public void SetActive(bool isActive)
	{
		base.transform.gameObject.SetActive(isActive);
	}

	public void ShowLevelSuccess()
	{
		this.audio.clip = this.sound_clip_success;
		this.audio.Play();
		this.FailedBg.SetActive(false);
		this.SuccessBg.SetActive(true);
		base.transform.gameObject.SetActive(true);
		this.NextButton.gameObject.SetActive(true);
		this.RestartButton.Reset();
		this.FailedBg.SetActive(false);
		this.SuccessBg.SetActive(true);
		Debug.Log(GameConstants.LEVEL_NO);
		// On the last kill-zone mission, for example LEVEL_NO 20 with 20 missions, Next is hidden
		// and Restart takes its place.
		if (GameConstants.LEVEL_NO >= GameConstants.TOTAL_KILLZONE_MISSIONS)
		{
			this.NextButton.gameObject.SetActive(false);
			this.RestartButton.transform.position = this.NextButton.transform.position;
			this.RestartButton.gameObject.SetActive(true);
		}
	}

	public void ShowLevelFailed(int state)
	{
		this.FailedBg.SetActive(true);
		this.SuccessBg.SetActive(false);
		this.audio.clip = this.sound_clip_failed;
		this.audio.Play();
		// State 1 is the time-up case. The banner is punched to its own scale, then shrunk to zero
		// over 0.6 seconds after a 2 second delay.
		if (state == 1)
		{
			this.timeupObject.SetActive(true);
			Vector3 localScale = this.timeupObject.transform.localScale;
			this.timeupObject.transform.eulerAngles = Vector3.zero;
			iTween.PunchScale(this.timeupObject, iTween.Hash("x", localScale.x, "y", localScale.y, "z", 1, "time", 1f));
			iTween.ScaleTo(this.timeupObject, iTween.Hash("x", 0, "y", 0, "z", 1, "time", 0.6f, "delay", 2, "easetype", iTween.EaseType.easeInBack));
		}
		else
		{
			this.SetActive(true);
			// Setting timeScale to 0 freezes time-based updates until something sets it back.
			Time.timeScale = 0f;
		}
		this.NextButton.gameObject.SetActive(false);
		// After any failure, Restart moves to Next's position, since Next is hidden.
		this.RestartButton.transform.position = this.NextButton.transform.position;
		this.RestartButton.gameObject.SetActive(true);
	}

	public void timeoncomplete()
	{
		// Activates the dialog object, which the time-up branch of ShowLevelFailed does not do
		// itself.
		base.transform.gameObject.SetActive(true);
	}

	private void AnimateButtons()
	{
	}
}
