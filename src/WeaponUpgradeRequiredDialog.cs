/*
 * Shows an upgrade prompt with a text value, one brief sprite picked by the brief type, and
 * buttons. Start saves the editor positions of the two buttons and hides the dialog, so Show needs
 * Start to have run first. When continue is disabled, Upgrade Now moves into the continue slot.
 */
using System;
using UnityEngine;


[Serializable]
public class Price
{
	public int cash;
	public int gold;
}
public class WeaponUpgradeRequiredDialog : MonoBehaviour {
	
	public enum BriefTypeEnum {Damage, Accuracy, Clipsize, Zoom};
	public DialogButton DismissButton;
	public DialogButton ContinueButton;
	public DialogButton UpgradeNowButton;
	public TextMesh text;
	/// <summary>
	/// Indexed in BriefTypeEnum order: Damage 0, Accuracy 1, Clipsize 2, Zoom 3, so it needs at
	/// least four entries.
	/// </summary>
	public Transform[] BriefTextSpriteArray;

	/// <summary>
	/// Saved in Start so Show can put the buttons back or swap their slots.
	/// </summary>
	Vector3 ContinueButtonPosition;
	Vector3 UpgradeButtonPosition;
	
	void Awake(){
		for(int i=0;i<BriefTextSpriteArray.Length;i++){
			BriefTextSpriteArray[i].gameObject.SetActive(false);
		}
		// Raises the text's sorting order so it draws above sprites with a lower order.
		text.renderer.sortingOrder = 5;
	}
	// Use this for initialization
	void Start ()
	{
		ContinueButtonPosition = ContinueButton.transform.localPosition;
		UpgradeButtonPosition = UpgradeNowButton.transform.localPosition;
		transform.gameObject.SetActive(false);
	}
	
	public void Show(BriefTypeEnum briefType, string value, bool isContinueButtonEnabled)
	{
		transform.gameObject.SetActive(true);
		// Hides any sprite left on by an earlier Show, so only one is visible.
		for(int i=0;i<BriefTextSpriteArray.Length;i++){
			BriefTextSpriteArray[i].gameObject.SetActive(false);
		}
		text.text = value;
		ContinueButton.gameObject.SetActive(true);
		if(isContinueButtonEnabled)
		{
			ContinueButton.transform.localPosition = ContinueButtonPosition;
			UpgradeNowButton.transform.localPosition = UpgradeButtonPosition;	
		}	
		else
		{
			ContinueButton.SetActive(false);
			// Upgrade Now takes the continue slot instead of leaving a gap.
			UpgradeNowButton.transform.localPosition = ContinueButtonPosition;
		}	
		switch(briefType)
		{
		case BriefTypeEnum.Damage:
			BriefTextSpriteArray[0].gameObject.SetActive(true);
			break;
		case BriefTypeEnum.Accuracy:
			BriefTextSpriteArray[1].gameObject.SetActive(true);
			break;
		case BriefTypeEnum.Clipsize:
			BriefTextSpriteArray[2].gameObject.SetActive(true);
			break;
		case BriefTypeEnum.Zoom:
			BriefTextSpriteArray[3].gameObject.SetActive(true);
			break;
		default:
			break;
		}
	}
}
