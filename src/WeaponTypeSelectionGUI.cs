/*
 * Runs the weapon-category screen. Choosing sniper or assault rifle stores the category on
 * weaponSelectionCategory and asks the shared SceneSwitcher to load the weapon selection screen.
 * Back or Escape returns to the weapon selection main screen, and Store opens the in-app screen.
 * Back and Store handlers sit on the SceneSwitcher's shared buttons, so they are attached while
 * this screen is enabled and detached when it is disabled. During the tutorial only the current
 * step's button is shown, with a bobbing pointer, and pressing it advances the tutorial step.
 */
using UnityEngine;
using ChartboostSDK;

public class WeaponTypeSelectionGUI : MonoBehaviour {
	
	public DialogButton SniperButton, AssaultRifleButton, ShotgunButton, BackButton; 
	
	public SceneSwitcher sceneSwitcher;
	
	public WeaponSelection weaponSelectionCategory;
	
	public GameObject [] TutorialButtons;
	
	/// <summary>
	/// Unity calls OnEnable before Start, so on the first enable sceneSwitcher must already be
	/// assigned in the inspector.
	/// </summary>
	void OnEnable ()
	{		
		if(sceneSwitcher.totalcash)
		{
			sceneSwitcher.RefreshCurrency();
		}
		// Removing these handlers in OnDisable keeps repeated enables from stacking duplicate
		// handlers on the shared buttons.
		sceneSwitcher.Backbutton.TouchDown_Click_Event += BackButton_ClickListener;
        sceneSwitcher.StoreButton.TouchDown_Click_Event += StoreButtonClickEventListener;

        CBExternal.showInterstitial(CBLocation.Default);
	}
	
	void OnDisable ()
	{
		sceneSwitcher.Backbutton.TouchDown_Click_Event -= BackButton_ClickListener;
        sceneSwitcher.StoreButton.TouchDown_Click_Event -= StoreButtonClickEventListener;
		
	}
	// Use this for initialization
	void Start () 
	{
		
		// Start runs once per object, so these buttons are subscribed once and never removed.
		SniperButton.TouchDown_Click_Event += SniperButtonClickListener;
		AssaultRifleButton.TouchDown_Click_Event += AssaultRifleButtonClickListener;

        sceneSwitcher = GameObject.Find("SceneSwitcher").GetComponent<SceneSwitcher>();
        sceneSwitcher.RefreshCurrency();


        TutorialButtons[0].gameObject.SetActive(false);
        TutorialButtons[1].gameObject.SetActive(false);
		// Tutorial step 1 shows only the sniper button, and step 2 shows only the assault rifle
		// button.
		if(GameConstants.isTutorialEnabled())
		{
			sceneSwitcher.Backbutton.SetActive(false);
			SniperButton.SetActive(false);
			AssaultRifleButton.SetActive(false);
			
			if(GameConstants.TUTORIAL_TAG==1)
			{
				TutorialButtons[0].SetActive(true);
				SniperButton.SetActive(true);
				
				// The pointer moves 0.2 units down and back in a loop at speed 0.6. It ignores the
				// time scale, so it keeps moving even when time is scaled to zero.
				iTween.MoveTo(TutorialButtons[0],iTween.Hash("y",TutorialButtons[0].transform.position.y-0.2f,"speed",0.6f,"easetype",iTween.EaseType.linear,"looptype",iTween.LoopType.pingPong,"ignoretimescale",true));

			}
			else if(GameConstants.TUTORIAL_TAG==2)
			{
				TutorialButtons[1].SetActive(true);
				AssaultRifleButton.SetActive(true);
				
				iTween.MoveTo(TutorialButtons[1],iTween.Hash("y",TutorialButtons[1].transform.position.y-0.2f,"speed",0.6f,"easetype",iTween.EaseType.linear,"looptype",iTween.LoopType.pingPong,"ignoretimescale",true));

			}
		}
		else
		{
			sceneSwitcher.Backbutton.SetActive(true);
			SniperButton.SetActive(true);
			AssaultRifleButton.SetActive(true);
		}
		
	}
	
	public void StoreButtonClickEventListener(GameObject sender)
    {
        sceneSwitcher.PlayButtonClickSound();
        sceneSwitcher.LoadInAppGUI(sceneSwitcher.GetWeaponTypeSelectionGUI());
        sceneSwitcher.GetInAppGUI().GetComponent<InAppSceneScript>().selectedScene = InAppSceneScript.SceneEnum.WeaponSelectionTypeSelection;
        
    }
	
	public void SniperButtonClickListener(GameObject sender)
	{
		// Pressing the sniper button at tutorial step 1 moves the tutorial to step 3.
		if(GameConstants.IS_TUTORIAL_ENABLED && GameConstants.TUTORIAL_TAG==1)
		{
			GameConstants.TUTORIAL_TAG=3;
		}
		
		sceneSwitcher.PlayButtonClickSound();
		weaponSelectionCategory.SelectedCategory=WeaponBehavior.WeaponTypeEnum.Sniper;
		sceneSwitcher.LoadWeaponSelectionScene(sceneSwitcher.GetWeaponTypeSelectionGUI());
		
	}
	
	public void AssaultRifleButtonClickListener(GameObject sender)
	{
		// Pressing the assault rifle button at tutorial step 2 moves the tutorial to step 4.
		if(GameConstants.IS_TUTORIAL_ENABLED && GameConstants.TUTORIAL_TAG==2)
		{
			GameConstants.TUTORIAL_TAG=4;
		}	
		sceneSwitcher.PlayButtonClickSound();
		weaponSelectionCategory.SelectedCategory=WeaponBehavior.WeaponTypeEnum.AssaultRifle;
		sceneSwitcher.LoadWeaponSelectionScene(sceneSwitcher.GetWeaponTypeSelectionGUI());
		
	}
	
	public void ShotgunButtonClickListener(GameObject sender)
	{
		sceneSwitcher.PlayButtonClickSound();
		weaponSelectionCategory.SelectedCategory=WeaponBehavior.WeaponTypeEnum.Sniper;
		sceneSwitcher.LoadWeaponSelectionScene(sceneSwitcher.GetWeaponTypeSelectionGUI());
	}
			
	public void BackButton_ClickListener(GameObject sender)
	{
		sceneSwitcher.PlayButtonClickSound();
		sceneSwitcher.LoadWeaponSelectionMainGUI(sceneSwitcher.GetWeaponTypeSelectionGUI());
	}
	// Update is called once per frame
	 
	void Update() {

        // The Escape key acts like Back but is ignored during the tutorial, when the back button
        // is hidden.
        if (Input.GetKeyUp(KeyCode.Escape) && !GameConstants.IS_TUTORIAL_ENABLED) {
            BackButton_ClickListener(null);
        }
	}
}
