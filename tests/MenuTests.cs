/*
 * Drives the example's menu scene with clicks, key presses, drags and waits, and checks what the
 * main menu, the scene switcher, the store and the weapon-type screen show and where each button
 * leads. Every test builds its scene through Menu, so PlayerPrefs written before that call are
 * what the new scene reads. Tests that need a different start, such as the tutorial turned off,
 * build a second scene in the same test. Achievements, leaderboards, purchases and interstitials
 * are checked by searching Log for the text they leave.
 */
using Soomla.Store;
using UnityEngine;
using Xunit;

/// <summary>
/// What the menu does, in the example's menu scene.
/// </summary>
public class MenuTests : GameTest
{
	/// <summary>
	/// Clears the engine host before building, so no object from an earlier scene is left over. It
	/// then runs two frames, so the scene has set itself up before a test reads or clicks it.
	/// </summary>
	static MenuScene Menu()
	{
		EngineHost.Clear();
		MenuScene scene = MenuScene.Build();
		Frames(2);
		return scene;
	}

	[Fact]
	public void MainMenuShowsSavedCurrencySignsInOpensTheStoreAndPlaysByTutorial()
	{
		// The totals are saved before the scene is built. The main menu and the switcher each show
		// both values, so the expected array lists the pair twice.
		PlayerPrefs.SetInt("totalcash", 1200);
		PlayerPrefs.SetInt("totalgold", 30);
		MenuScene scene = Menu();
		SceneSwitcher switcher = scene.Switcher;
		Assert.Equal(new[] { "1200", "30", "1200", "30" }, new[] { scene.MainMenu.total_cash.text, scene.MainMenu.total_gold.text, switcher.totalcash.text, switcher.totalgold.text });

		// After the first click SignInButton is hidden and AchievementButton stays shown. Only the
		// second click logs the unlock.
		Click(scene.MainMenu.AchievementButton);
		Assert.False(scene.MainMenu.SignInButton.GetActive());
		Assert.True(scene.MainMenu.AchievementButton.GetActive());
		Click(scene.MainMenu.AchievementButton);
		Assert.Contains("achievements unlocked", Log);
		// The leaderboard handler is called directly with a null sender. Its log entry names
		// leaderboard_kill_board.
		scene.MainMenu.LeaderboardButton_OnClickListener(null);
		Assert.Contains("leaderboard leaderboard_kill_board", Log);

		Click(switcher.StoreButton);
		Assert.True(switcher.InAppScreen.activeSelf && !switcher.MainMenuScreen.activeSelf);
		Click(switcher.Backbutton);
		Assert.True(switcher.MainMenuScreen.activeSelf);

		// The first tutorial pointer moves on its own: its height after a 0.2 s wait differs from
		// the height read before.
		GameObject pointer = scene.MainMenu.TutorialButtons[0];
		float y = pointer.transform.position.y;
		Wait(0.2f);
		Assert.NotEqual(y, pointer.transform.position.y);
		// With tutorialmode unset the tutorial is on, and Play leads to the weapon-type screen.
		Click(scene.MainMenu.playButton);
		Assert.True(switcher.WeaponTypeSelectionScreen.activeSelf && !switcher.MainMenuScreen.activeSelf);

		// A tutorialmode of -1 turns the tutorial off. In the rebuilt scene, Play goes straight to
		// the weapon selection main screen.
		PlayerPrefs.SetInt("tutorialmode", -1);
		scene = Menu();
		Click(scene.MainMenu.playButton);
		Assert.True(scene.Switcher.WeaponSelectionMainScreen.activeSelf);

		// A menu that is gone no longer answers a sign-in.
		Object.Destroy(scene.MainMenu);
		Frames(1);
		GooglePlayCenterWrapper.beginSignIn();
		// The button stays active because nothing hid it after the menu was destroyed.
		Assert.True(scene.MainMenu.SignInButton.GetActive());
	}

	[Fact]
	public void StoreBuysUnpaidCreditsAPaidPurchaseByPanelAndGoesBack()
	{
		MenuScene scene = Menu();
		SceneSwitcher switcher = scene.Switcher;
		InAppSceneScript store = scene.Store;
		Click(switcher.StoreButton);
		// One frame after opening the store lets it settle before GetBucksButton is clicked.
		Frames(1);
		Click(store.GetBucksButton);
		Assert.True(store.CashPriceObject.gameObject.activeSelf && !store.GetGoldButton.gameObject.activeSelf);
		// No purchase was paid for yet, so the first price logs unpaid and cash stays at 0.
		Click(store.CashPriceObject.GetChild(0).GetComponent<DialogButton>());
		Assert.Contains("unpaid", Log);
		Assert.Equal(0, PlayerPrefs.GetInt("totalcash"));

		// PayNextPurchase covers the next purchase only. The first click after it credits 10000
		// and updates the switcher's text, and a second click on the same price leaves the total
		// at 10000.
		StoreInventory.PayNextPurchase();
		Click(store.CashPriceObject.GetChild(1).GetComponent<DialogButton>());
		Assert.Equal(10000, PlayerPrefs.GetInt("totalcash"));
		Assert.Equal("10000", switcher.totalcash.text);
		Click(store.CashPriceObject.GetChild(1).GetComponent<DialogButton>());
		Assert.Equal(10000, PlayerPrefs.GetInt("totalcash"));

		// Back first closes the cash panel and returns to the two store buttons. A paid gold price
		// then adds 100 gold and leaves cash as it was.
		Click(switcher.Backbutton);
		Assert.True(store.GetGoldButton.gameObject.activeSelf && !store.CashPriceObject.gameObject.activeSelf);
		Click(store.GetGoldButton);
		StoreInventory.PayNextPurchase();
		Click(store.GoldPriceObject.GetChild(0).GetComponent<DialogButton>());
		Assert.Equal(100, PlayerPrefs.GetInt("totalgold"));
		Assert.Equal(10000, PlayerPrefs.GetInt("totalcash"));

		// The first Back closes the gold panel and the second leaves the store.
		Click(switcher.Backbutton);
		Click(switcher.Backbutton);
		Assert.True(switcher.MainMenuScreen.activeSelf && !switcher.InAppScreen.activeSelf);
	}

	[Fact]
	public void TutorialWeaponTypeStepsEnableOnlyTheStepsButtonAndAdvance()
	{
		MenuScene scene = Menu();
		WeaponTypeSelectionGUI types = scene.WeaponTypes;
		// With the tutorial on, Play shows an interstitial, and only the current step's button is
		// usable: Back and the assault rifle are hidden and the first pointer is shown.
		Click(scene.MainMenu.playButton);
		Frames(1);
		Assert.Contains("interstitial", Log);
		Assert.False(scene.Switcher.Backbutton.GetActive() || types.AssaultRifleButton.GetActive());
		Assert.True(types.TutorialButtons[0].activeSelf);
		// The hidden assault rifle does nothing. Sniper advances TUTORIAL_TAG to 3, selects the
		// sniper category and opens weapon selection.
		Click(types.AssaultRifleButton);
		Assert.True(scene.Switcher.WeaponTypeSelectionScreen.activeSelf);
		Click(types.SniperButton);
		Assert.Equal(3, GameConstants.TUTORIAL_TAG);
		Assert.Equal(WeaponBehavior.WeaponTypeEnum.Sniper, scene.WeaponSelection.SelectedCategory);
		Assert.True(scene.Switcher.WeaponSelectionScreen.activeSelf);

		scene = Menu();
		// At tag 2 the screen is loaded directly. Here Sniper is hidden, and the assault rifle
		// advances the tag to 4.
		GameConstants.TUTORIAL_TAG = 2;
		scene.Switcher.LoadWeaponTypeSelectionGUI(scene.Switcher.MainMenuScreen);
		Frames(1);
		Assert.False(scene.WeaponTypes.SniperButton.GetActive());
		Click(scene.WeaponTypes.AssaultRifleButton);
		Assert.Equal(4, GameConstants.TUTORIAL_TAG);
		Assert.Equal(WeaponBehavior.WeaponTypeEnum.AssaultRifle, scene.WeaponSelection.SelectedCategory);
	}

	[Fact]
	public void WeaponTypeSelectionGoesBackByButtonOrEscapeAndOpensTheStore()
	{
		PlayerPrefs.SetInt("tutorialmode", -1);
		MenuScene scene = Menu();
		SceneSwitcher switcher = scene.Switcher;
		Click(scene.MainMenu.playButton);
		// The weapon-type screen is loaded with the main selection screen as the one that Back
		// returns to.
		switcher.LoadWeaponTypeSelectionGUI(switcher.WeaponSelectionMainScreen);
		Frames(1);
		Click(switcher.Backbutton);
		Assert.True(switcher.WeaponSelectionMainScreen.activeSelf && !switcher.WeaponTypeSelectionScreen.activeSelf);

		switcher.LoadWeaponTypeSelectionGUI(switcher.WeaponSelectionMainScreen);
		// Escape returns to the same screen that Back does.
		Press(KeyCode.Escape);
		Assert.True(switcher.WeaponSelectionMainScreen.activeSelf);

		switcher.LoadWeaponTypeSelectionGUI(switcher.WeaponSelectionMainScreen);
		Click(switcher.StoreButton);
		// The store records the weapon-type screen as its return scene, so Back from the store
		// lands there.
		Assert.Equal(InAppSceneScript.SceneEnum.WeaponSelectionTypeSelection, scene.Store.selectedScene);
		Click(switcher.Backbutton);
		Assert.True(switcher.WeaponTypeSelectionScreen.activeSelf && !switcher.InAppScreen.activeSelf);
	}

	[Fact]
	public void DraggingMovesTheScannerWithinBoundsAtItsDistanceFacingItsTarget()
	{
		MenuScene scene = Menu();
		Transform scanner = scene.Scroller.transform.GetChild(0);
		Transform target = scanner.GetComponent<MenuAnimationEventHandler>().target;
		// The drag moves the scroller's first child. The asserts check that its height stays in
		// -2.8 to 4.6, that it keeps about 29 to 30 units from its target, and that it faces that
		// target.
		Program.Drag(100f, 100f, 900f, 600f);
		Assert.NotEqual(Vector3.zero, scanner.localPosition);
		Assert.InRange(scanner.localPosition.y, -2.8f, 4.6f);
		Assert.InRange(Vector3.Distance(scanner.position, target.position), 29f, 30.01f);
		Assert.Equal((target.position - scanner.position).normalized, scanner.forward);
	}
}
