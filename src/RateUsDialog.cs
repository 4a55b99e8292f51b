/*
 * Shows a dialog of two buttons over a background by tweening their scales open, and hides it by
 * collapsing them. Start finds the parts by child name and collapses them. SetActive first strips
 * running iTween components from each part, then collapses them again or grows the background and
 * then each button in turn. Enable and Disable switch only the buttons.
 */
using UnityEngine;

public class RateUsDialog : MonoBehaviour {
    public DialogButton RateUsButton;
    public DialogButton RateLaterButton;
	public GameObject Background;

    private void Start() {
        RateUsButton = transform.FindChild("RateNowButton").GetComponent<DialogButton>();
        RateLaterButton = transform.FindChild("RateLaterButton").GetComponent<DialogButton>();
        Background = transform.FindChild("Bg").gameObject;

        // Height zero keeps each button flat until SetActive(true) tweens it up to its py.
        RateUsButton.transform.localScale = new Vector3(RateUsButton.px, 0, RateUsButton.pz);
        RateLaterButton.transform.localScale = new Vector3(RateLaterButton.px, 0, RateLaterButton.pz);
        Background.transform.localScale = new Vector3(0, 1, 1);
    }

    public void Disable() {
        if(RateUsButton)
            RateUsButton.SetActive(false);
        if(RateLaterButton)
            RateLaterButton.SetActive(false);
    }

    public void Enable() {
        if(RateUsButton)
            RateUsButton.SetActive (true);
        if(RateLaterButton)
            RateLaterButton.SetActive (true);
    }

    public void SetActive(bool isActive) {
        transform.gameObject.SetActive(isActive);

        // Clearing tweens first stops one left from an earlier call from overriding the scale set
        // next.
        RemoveComponents(RateUsButton.gameObject);
        RemoveComponents(RateLaterButton.gameObject);
        RemoveComponents(Background.gameObject);

        if(!isActive){ 
			
	  		RateUsButton.transform.localScale = new Vector3(RateUsButton.px, 0, RateUsButton.pz);
			RateLaterButton.transform.localScale = new Vector3(RateLaterButton.px, 0, RateLaterButton.pz);
			Background.transform.localScale = new Vector3 (0, 1, 1);
		
		} else {
			
			iTween.ScaleTo(Background.gameObject, iTween.Hash("x", Utils.getMultiObjectValueX(1f), "time", 1.5f, "easetype", iTween.EaseType.easeOutElastic));
			// Delays of 0.8 and 1.2 seconds start the buttons after the background, one after the
			// other.
			iTween.ScaleTo(RateUsButton.gameObject, iTween.Hash("name", "n1", "y", RateUsButton.py, "delay", 0.8f, "time", 1.5f, "easetype", iTween.EaseType.easeOutElastic));
			iTween.ScaleTo(RateLaterButton.gameObject, iTween.Hash("name", "n2", "y", RateLaterButton.py, "delay", 1.2f, "time", 1.5f, "easetype", iTween.EaseType.easeOutElastic));
	
		}
    }
    
    public void RemoveComponents(GameObject sender) {
        // Destroy takes effect later in the frame, so the array length stays steady across the
        // loop.
        for (int i = 0; i < sender.GetComponents<iTween>().Length; i++) {
			if (sender.GetComponents<iTween> () [i])
				Destroy (sender.GetComponents<iTween>()[i]);
        }
    }
}
