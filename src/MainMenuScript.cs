/*
 * Drives the main menu: Google Play sign-in and achievements, the play and store buttons, the
 * first tutorial hint, currency labels and, on Android, a native exit dialog. Start wires the
 * buttons, tries to sign in at once, sets up the tutorial hint and the exit dialog, and subscribes
 * to the static sign-in event, which OnDestroy leaves. A successful sign-in swaps the sign-in
 * button for the achievements button. The store button records MainMenu as the store's return
 * screen. The play button's destination depends on whether the tutorial is on.
 */
using UnityEngine;

public class MainMenuScript : MonoBehaviour {
	public  DialogButton SignInButton;
	public 	DialogButton AchievementButton;
	public  DialogButton playButton;
	public  SceneSwitcher sceneSwitcher;
	public  TextMesh      total_cash;
	public  TextMesh      total_gold;

	private AudioSource buttonSound;
	public GameObject[] TutorialButtons;

	AndroidJavaClass exitClass;
	AndroidJavaObject  exitClassObject;

	// Use this for initialization

	void OnEnable(){
		// The currency refresh runs only when sceneSwitcher.totalcash tests true.
		if(sceneSwitcher.totalcash){
			sceneSwitcher.RefreshCurrency();
		}
	}
	
	void Start () {
		SignInButton.TouchDown_Click_Event +=SignInButton_OnClickListener;
		AchievementButton.TouchDown_Click_Event += AchievementButton_OnClickListener;
		// Calling the click handler directly starts sign-in at launch; off Android it does
		// nothing.
		SignInButton_OnClickListener(null);

		TutorialButtons[0].SetActive(false);
		TutorialButtons[1].SetActive(false);
		// Both hints start hidden. Only hint 0 is shown, and only while the tutorial is on with
		// TUTORIAL_TAG 1; it bobs up and down by 0.2 units in a loop that ignores the time scale,
		// so it keeps moving while the game is paused.
		GameConstants.IS_TUTORIAL_ENABLED=GameConstants.isTutorialEnabled();
		if(GameConstants.IS_TUTORIAL_ENABLED){
			if(GameConstants.TUTORIAL_TAG==1){
				TutorialButtons[0].SetActive(true);
				iTween.MoveTo (TutorialButtons[0],iTween.Hash("y",TutorialButtons[0].transform.position.y+0.2f, "speed",0.6f,"easetype",iTween.EaseType.linear,"looptype",iTween.LoopType.pingPong,"ignoretimescale",true));
			}
		}		
		sceneSwitcher.RefreshCurrency();
		sceneSwitcher.StoreButton.TouchDown_Click_Event += StoreButtonClickEventListener;
		playButton.TouchDown_Click_Event += PlayButtonClickListener;
		total_cash.text=PlayerPrefs.GetInt("totalcash",0)+string.Empty;
		total_gold.text=PlayerPrefs.GetInt("totalgold",0)+string.Empty;
		buttonSound=GameObject.Find("ButtonSoundObject").GetComponent<AudioSource>();
		

		if(Application.platform == RuntimePlatform.Android){
			// The exit dialog is created once here. Update relies on exitClassObject being set
			// before the first Escape press on Android.
			exitClass= new AndroidJavaClass("com.unity.exitdialog.MainActivity");
			exitClassObject=exitClass.CallStatic<AndroidJavaObject>("instance");
			exitClassObject.Call("CreateExitDialog");
		}

		// Checking Sign In or not either registring the Event SignInEventListener
		GooglePlayCenterWrapper.onSignInSucceededEvent += onSignInSucceededEventListener;
	}

	// The event is static: a destroyed menu must leave it.
	void OnDestroy(){
		GooglePlayCenterWrapper.onSignInSucceededEvent -= onSignInSucceededEventListener;
	}

	// Signed Into the Google Play Center OnListner
	
	public void onSignInSucceededEventListener(){	
		// Hides the sign-in button and shows the achievements button; also called from
		// SignInButton_OnClickListener when already signed in.
		sceneSwitcher.PlayButtonClickSound();
		SignInButton.SetActive (false);
		AchievementButton.SetActive (true);
	}

	// Button Clicks

	public void AchievementButton_OnClickListener(GameObject sender) {
		sceneSwitcher.PlayButtonClickSound();
		// If not signed in, the press starts sign-in instead of showing achievements.
		if (GooglePlayCenterWrapper.isSignedIn())
		{
			GooglePlayCenterWrapper.showAcievements();
			Debug.Log (" Unity *** showAchievements   ");
		}
		else
		{
			GooglePlayCenterWrapper.beginSignIn();
			Debug.Log ("Unity ***  Signing In ");
		}
	}	
	
	public void SignInButton_OnClickListener(GameObject sender) {
		// Off Android the button has no effect, not even the click sound.
		if(Application.platform == RuntimePlatform.Android)
		{
			sceneSwitcher.PlayButtonClickSound();
			if(!GooglePlayCenterWrapper.isSignedIn())
			{
				GooglePlayCenterWrapper.beginSignIn();
				Debug.Log (" Unity *** Signing in button Clicked   ");
			} 
			else 
			{
				onSignInSucceededEventListener();
				Debug.Log (" Unity *** Signed In  ");
			}
		}
		
	}
	
	
	/// <summary>
	/// If signed in, shows the kill leaderboard; otherwise starts sign-in.
	/// </summary>
	public void LeaderboardButton_OnClickListener(GameObject obj) {	
		Debug.Log ("#Unity   Signing in to Google Play Center ");
		sceneSwitcher.PlayButtonClickSound();
		if (GooglePlayCenterWrapper.isSignedIn()){
			GooglePlayCenterWrapper.showLeaderboard(GooglePlayCenterWrapper.leaderboard_kill_board);
			Debug.Log (" Unity *** showLeaderboard   ");
		}
		else{
			GooglePlayCenterWrapper.beginSignIn();
			Debug.Log ("Unity ***  Signing In ");
		}
	}
	

	void Update(){

		if(Input.GetKeyUp(KeyCode.Escape)){
			if(Application.platform == RuntimePlatform.Android){
				exitClassObject.Call("ShowExitDialog");
			}
		}
	}
	
	public void StoreButtonClickEventListener(GameObject sender){
		sceneSwitcher.PlayButtonClickSound();
		sceneSwitcher.LoadInAppGUI(sceneSwitcher.GetMainMenuGUI());
		// The return screen is set after the store GUI is loaded; the store's back button reads it
		// to return here.
		sceneSwitcher.GetInAppGUI().GetComponent<InAppSceneScript>().selectedScene=InAppSceneScript.SceneEnum.MainMenu;
	}
	
	public void PlayButtonClickListener(GameObject sender){
		buttonSound.Play();
		// With the tutorial on, play acts only while hint 0 is showing; it opens weapon type
		// selection and keeps TUTORIAL_TAG at 1. Otherwise the press plays only the sound. With
		// the tutorial off it opens weapon selection.
		if(GameConstants.IS_TUTORIAL_ENABLED){
			if(TutorialButtons[0].activeSelf){
			sceneSwitcher.LoadWeaponTypeSelectionGUI(sceneSwitcher.GetMainMenuGUI());
				GameConstants.TUTORIAL_TAG=1;
			}
		}else{
			sceneSwitcher.LoadWeaponSelectionMainGUI(sceneSwitcher.GetMainMenuGUI());
		}
	}

}
