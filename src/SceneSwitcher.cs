using UnityEngine;

/// <summary>
/// The menu's screens, one shown at a time, with the shared Back and Store buttons and the cash
/// and gold shown at the top.
/// </summary>
public class SceneSwitcher : MonoBehaviour
{
	public GameObject MainMenuScreen;
	public GameObject InAppScreen;
	public GameObject RegionSelectionScreen;
	public GameObject WeaponSelectionMainScreen;
	public GameObject WeaponTypeSelectionScreen;
	public GameObject WeaponSelectionScreen;
	public GameObject WeaponUpgradeScreen;

	public DialogButton Backbutton;
	public DialogButton StoreButton;
	public TextMesh totalcash;
	public TextMesh totalgold;
	public AudioSource buttonClickSound;

	private void Show(GameObject from, GameObject screen)
	{
		from.SetActive(false);
		screen.SetActive(true);
	}

	public void LoadMainMenuScene(GameObject from)
	{
		Show(from, MainMenuScreen);
	}

	public void LoadInAppGUI(GameObject from)
	{
		Show(from, InAppScreen);
	}

	public void LoadRegionSelectionGUI(GameObject from)
	{
		Show(from, RegionSelectionScreen);
	}

	public void LoadWeaponSelectionMainGUI(GameObject from)
	{
		Show(from, WeaponSelectionMainScreen);
	}

	public void LoadWeaponTypeSelectionGUI(GameObject from)
	{
		Show(from, WeaponTypeSelectionScreen);
	}

	public void LoadWeaponSelectionScene(GameObject from)
	{
		Show(from, WeaponSelectionScreen);
	}

	public void LoadWeaponUpgradeGUI(GameObject from)
	{
		Show(from, WeaponUpgradeScreen);
	}

	public GameObject GetMainMenuGUI()
	{
		return MainMenuScreen;
	}

	public GameObject GetInAppGUI()
	{
		return InAppScreen;
	}

	public GameObject GetWeaponTypeSelectionGUI()
	{
		return WeaponTypeSelectionScreen;
	}

	public void RefreshCurrency()
	{
		totalcash.text = PlayerPrefs.GetInt("totalcash", 0).ToString();
		totalgold.text = PlayerPrefs.GetInt("totalgold", 0).ToString();
	}

	public void PlayButtonClickSound()
	{
		buttonClickSound.Play();
	}
}
