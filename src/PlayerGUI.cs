using UnityEngine;

/// <summary>
/// The mission HUD: clock, controls, health bar, headshot label and the result dialog, with the
/// reward counted at the end of a won mission.
/// </summary>
public class PlayerGUI : MonoBehaviour
{
	public TextMesh GamePlayTimeText;
	public DialogButton pauseButton;
	public DialogButton MoveRightButton;
	public DialogButton MoveLeftButton;
	public GameOverDialog gameoverDialog;
	public Transform HealthBar;
	public TextMesh text_headshot;
	public AudioSource buttonSoundObject;

	[HideInInspector]
	public int headshotCashValue;

	public void SetControlsActive(bool isActive)
	{
		pauseButton.gameObject.SetActive(isActive);
		MoveRightButton.gameObject.SetActive(isActive);
		MoveLeftButton.gameObject.SetActive(isActive);
	}

	/// <summary>
	/// Fills the result texts and adds the mission's cash and gold bars to the saved totals.
	/// </summary>
	public void CalculateScoreOnGameComplete()
	{
		int objectiveCash = GameConstants.currentObjectiveSuccessCash;
		if (GameConstants.SELECTED_MISSION_TYPE == GameConstants.MISSION_TYPE.SUPPORT_ZONE)
		{
			objectiveCash = (int)RegionSelectionScript.Support_missionSuccessPrice;
		}
		int totalCash = objectiveCash + headshotCashValue;
		gameoverDialog.objectiveCashText.text = objectiveCash.ToString();
		gameoverDialog.headshotCashText.text = headshotCashValue.ToString();
		gameoverDialog.otherBonusCashText.text = GameConstants.GOLD_BAR_REWARD_COUNT.ToString();
		gameoverDialog.objectiveTotalMissionCashText.text = totalCash.ToString();
		PlayerPrefs.SetInt("totalcash", PlayerPrefs.GetInt("totalcash", 0) + totalCash);
		PlayerPrefs.SetInt("totalgold", PlayerPrefs.GetInt("totalgold", 0) + GameConstants.GOLD_BAR_REWARD_COUNT);
		PlayerPrefs.Save();
	}

	public void MissionComplete()
	{
		gameoverDialog.ShowLevelSuccess();
	}

	public void MissionFailed()
	{
		gameoverDialog.ShowLevelFailed(0);
	}
}
