/*
 * Creates a HUD camera at z -10 and builds under it a scene switcher, the shared top-row controls
 * and seven screen objects, of which only MainMenu starts active. The main menu, store and weapon
 * type scripts are then added onto their own screen objects. Each is given the same switcher and
 * the buttons, texts and pointers placed on that screen, so they show and hide with it. The
 * background scroller is a separate root object that holds the HUD camera. Build returns the
 * instance whose fields point at these components.
 */
using UnityEngine;

/// <summary>
/// Builds the menu scene: the scene switcher with a panel for each screen, the shared Back and
/// Store buttons and currency texts, the main menu, the store, weapon type selection, and the
/// background scroller.
/// </summary>
public class MenuScene
{
	public SceneSwitcher Switcher;
	public MainMenuScript MainMenu;
	public InAppSceneScript Store;
	public WeaponTypeSelectionGUI WeaponTypes;
	public WeaponSelection WeaponSelection;
	public MainMenuBackgroundScroller Scroller;

	public static MenuScene Build()
	{
		MenuScene scene = new MenuScene();
		// Every HUD point below is placed in this camera's space, as each parent here leads up to
		// it: the Store button at (900, 590) lands at local (4.2, 2.7, 2), world (4.2, 2.7, -8).
		Camera hud = SceneKit.HudCamera(new Vector3(0f, 0f, -10f), Quaternion.identity);
		Transform t = hud.transform;
		// Made at the root with a blank clip; the returned source is not kept.
		SceneKit.Sound("ButtonSoundObject", null);

		SceneSwitcher switcher = scene.Switcher = SceneKit.Add<SceneSwitcher>("SceneSwitcher", t, Vector3.zero);
		switcher.buttonClickSound = SceneKit.Sound("ClickSound", switcher.transform);
		switcher.Backbutton = SceneKit.Button("BackButton", t, 60f, 590f, 100f, 80f);
		switcher.StoreButton = SceneKit.Button("StoreButton", t, 900f, 590f, 100f, 80f);
		switcher.totalcash = SceneKit.Text("TotalCash", t, 650f, 610f, "");
		switcher.totalgold = SceneKit.Text("TotalGold", t, 780f, 610f, "");
		// Screens made inactive keep their children hidden, and components added to them do not
		// get Awake until the screen is activated.
		switcher.MainMenuScreen = Screen("MainMenu", t, true);
		switcher.InAppScreen = Screen("InApp", t, false);
		switcher.RegionSelectionScreen = Screen("RegionSelection", t, false);
		switcher.WeaponSelectionMainScreen = Screen("WeaponSelectionMain", t, false);
		switcher.WeaponTypeSelectionScreen = Screen("WeaponTypeSelection", t, false);
		switcher.WeaponSelectionScreen = Screen("WeaponSelection", t, false);
		switcher.WeaponUpgradeScreen = Screen("WeaponUpgrade", t, false);

		Transform m = switcher.MainMenuScreen.transform;
		MainMenuScript menu = scene.MainMenu = m.gameObject.AddComponent<MainMenuScript>();
		menu.sceneSwitcher = switcher;
		menu.SignInButton = SceneKit.Button("SignInButton", m, 150f, 480f, 200f, 80f);
		menu.AchievementButton = SceneKit.Button("AchievementButton", m, 150f, 380f, 200f, 80f);
		menu.playButton = SceneKit.Button("PlayButton", m, 480f, 320f, 200f, 100f);
		menu.total_cash = SceneKit.Text("MenuCash", m, 480f, 200f, "");
		menu.total_gold = SceneKit.Text("MenuGold", m, 480f, 160f, "");
		// Each pointer sits just off its target: the play pointer 80 pixels above the play button,
		// the store pointer 90 below the Store button.
		menu.TutorialButtons = new GameObject[] { SceneKit.Pointer("PlayPointer", m, 480f, 400f), SceneKit.Pointer("StorePointer", m, 900f, 500f) };

		Transform s = switcher.InAppScreen.transform;
		InAppSceneScript store = scene.Store = s.gameObject.AddComponent<InAppSceneScript>();
		store.sceneSwitcher = switcher;
		store.GetBucksButton = SceneKit.Button("GetBucksButton", s, 330f, 320f, 200f, 100f);
		store.GetGoldButton = SceneKit.Button("GetGoldButton", s, 630f, 320f, 200f, 100f);
		store.GetFreeGoldButton = SceneKit.Button("GetFreeGoldButton", s, 480f, 180f, 200f, 80f);
		store.TutorialLabel = SceneKit.Text("TutorialLabel", s, 480f, 500f, "Buy bucks or gold").gameObject;
		store.CashPriceObject = PricePanel("CashPrice", "cashprice", s);
		store.GoldPriceObject = PricePanel("GoldPrice", "goldprice", s);

		Transform w = switcher.WeaponTypeSelectionScreen.transform;
		WeaponTypeSelectionGUI types = scene.WeaponTypes = w.gameObject.AddComponent<WeaponTypeSelectionGUI>();
		types.sceneSwitcher = switcher;
		types.SniperButton = SceneKit.Button("SniperButton", w, 330f, 320f, 200f, 100f);
		types.AssaultRifleButton = SceneKit.Button("AssaultRifleButton", w, 630f, 320f, 200f, 100f);
		types.TutorialButtons = new GameObject[] { SceneKit.Pointer("SniperPointer", w, 330f, 420f), SceneKit.Pointer("RiflePointer", w, 630f, 420f) };
		// The same WeaponSelection component is both stored on the scene and handed to the type
		// screen; it gets no buttons here.
		types.weaponSelectionCategory = scene.WeaponSelection = switcher.WeaponSelectionScreen.AddComponent<WeaponSelection>();

		// The background: a scanner dragged over the map, kept at its distance from its target.
		MainMenuBackgroundScroller scroller = scene.Scroller = SceneKit.Add<MainMenuBackgroundScroller>("MenuBackground", null, new Vector3(0f, 0f, 20f));
		scroller.HudCamera = hud;
		MenuAnimationEventHandler scanner = SceneKit.Add<MenuAnimationEventHandler>("Scanner", scroller.transform, Vector3.zero);
		// The target sits 30 units beyond the scanner along z, both under the scroller.
		scanner.target = SceneKit.Make("ScannerTarget", scroller.transform, new Vector3(0f, 0f, 30f)).transform;
		return scene;
	}

	static GameObject Screen(string name, Transform parent, bool active)
	{
		GameObject screen = SceneKit.Make(name, parent, Vector3.zero);
		screen.SetActive(active);
		return screen;
	}

	// Six buy buttons, named as the store's products end.
	static Transform PricePanel(string name, string product, Transform parent)
	{
		GameObject panel = SceneKit.Make(name, parent, Vector3.zero);
		// Buttons fill a 3 by 2 grid, with i % 3 picking the column and i / 3 the row: i = 4 gives
		// cashprice5 at (480, 220).
		for (int i = 0; i < 6; i++)
		{
			SceneKit.Button(product + (i + 1), panel.transform, 230f + i % 3 * 250f, 400f - i / 3 * 180f, 200f, 120f);
		}
		// Hidden only after its buttons are built, so they start hidden with it.
		panel.SetActive(false);
		return panel.transform;
	}
}
