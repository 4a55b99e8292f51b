/*
 * Shows or hides the whole dialog. Each show call leaves exactly one caption active, cash or gold;
 * Hide deactivates the dialog object itself.
 */
using UnityEngine;

public class NotEnoughDialog : MonoBehaviour {

	public Transform CashCaptian;
	public Transform GoldCaptial;
	
	public DialogButton OkButton;
	// Use this for initialization
	void Start () {


	}

	public void ShowNotEnoughCash(){
		gameObject.SetActive(true);
		CashCaptian.gameObject.SetActive(true);
		GoldCaptial.gameObject.SetActive(false);
	}

	public void ShowNotEnoughGold(){
		gameObject.SetActive(true);
		CashCaptian.gameObject.SetActive(false);
		GoldCaptial.gameObject.SetActive(true);
	}


	public void Hide(){
		gameObject.SetActive(false);
	}
}
