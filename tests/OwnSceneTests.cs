/*
 * Builds small scenes by hand with SceneKit and checks each script on its own: dialogs, a
 * joystick, path movement, a follow camera, objectives, an XML parser, screen scaling, fades,
 * decals and the GameConstants rules. Each test first creates the objects its script looks for,
 * such as named children, colliders, paths and tagged objects. Only then does it add the script
 * and run a frame, so the script's start-up lookups find them. Some tests instead assign the
 * references straight to the script's fields. Assertions then call the script's public methods and
 * read positions, scales, active flags and colours.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The scripts that no scene of the game holds, each started in a small scene of its own.
/// </summary>
public class OwnSceneTests : GameTest
{
	/// <summary>
	/// Places one button per name in a row under the parent, at screen x = 200 + 150 * i and y =
	/// 200, each 120 by 60. For three names that puts them at x 200, 350 and 500.
	/// </summary>
	static DialogButton[] Buttons(Transform parent, params string[] names)
	{
		DialogButton[] buttons = new DialogButton[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			buttons[i] = SceneKit.Button(names[i], parent, 200f + 150f * i, 200f, 120f, 60f);
		}
		return buttons;
	}

	[Fact]
	public void PauseDialogFindsItsButtonsAndShowsAndHides()
	{
		GameObject dialog = SceneKit.Make("PauseDialog", Hud(), Vector3.zero);
		DialogButton[] buttons = Buttons(dialog.transform, "ResumeButton", "HomeButton", "RestartButton");
		PauseDialog pause = dialog.AddComponent<PauseDialog>();
		// After one frame the dialog has found its three buttons by name, and being shown has
		// turned firing off.
		Frames(1);
		Assert.Equal(buttons, new[] { pause.ResumeButton, pause.HomeButton, pause.RestartButton });
		Assert.False(GameConstants.isFireEnabled);
		pause.SetActive(false);
		Assert.False(dialog.activeSelf);
		// Hiding turns firing back on, and SetActive(true) shows the dialog again.
		Assert.True(GameConstants.isFireEnabled);
		pause.SetActive(true);
		Assert.True(dialog.activeSelf);
	}

	[Fact]
	public void ObjectiveDialogFindsItsButtonAndTextSetsTheTextAndShowsAndHides()
	{
		Transform hud = Hud();
		GameObject dialog = SceneKit.Make("ObjectiveDialog", hud, Vector3.zero);
		DialogButton cross = Buttons(dialog.transform, "CrossButton")[0];
		// The text sits under the HUD, not under the dialog, and ObjectiveDialog still finds it by
		// name.
		TextMesh text = SceneKit.Text("text_objective", hud, 480f, 400f, "");
		ObjectiveDialog objective = dialog.AddComponent<ObjectiveDialog>();
		Frames(1);
		Assert.Equal(cross, objective.CrossButton);
		objective.SetText("Kill 2 armed men");
		Assert.Equal("Kill 2 armed men", text.text);
		objective.SetActive(false);
		Assert.False(dialog.activeSelf);
	}

	[Fact]
	public void NotEnoughDialogShowsTheCashOrTheGoldCaption()
	{
		GameObject dialog = SceneKit.Make("NotEnough", null, Vector3.zero);
		NotEnoughDialog notEnough = dialog.AddComponent<NotEnoughDialog>();
		notEnough.CashCaptian = SceneKit.Make("Cash", dialog.transform, Vector3.zero).transform;
		notEnough.GoldCaptial = SceneKit.Make("Gold", dialog.transform, Vector3.zero).transform;
		// The dialog starts inactive. Each Show call activates it and shows only its own caption.
		dialog.SetActive(false);
		Frames(1);
		notEnough.ShowNotEnoughGold();
		Assert.True(dialog.activeSelf && notEnough.GoldCaptial.gameObject.activeSelf && !notEnough.CashCaptian.gameObject.activeSelf);
		notEnough.ShowNotEnoughCash();
		Assert.True(notEnough.CashCaptian.gameObject.activeSelf && !notEnough.GoldCaptial.gameObject.activeSelf);
		notEnough.Hide();
		Assert.False(dialog.activeSelf);
	}

	[Fact]
	public void RateUsDialogStartsCollapsedGrowsWhenShownAndCollapsesWhenHidden()
	{
		GameObject dialog = SceneKit.Make("RateUs", Hud(), Vector3.zero);
		DialogButton[] buttons = Buttons(dialog.transform, "RateNowButton", "RateLaterButton");
		Transform bg = SceneKit.Make("Bg", dialog.transform, Vector3.zero).transform;
		RateUsDialog rate = dialog.AddComponent<RateUsDialog>();
		Frames(1);
		// On start, the background is scaled to 0 in x and the buttons to 0 in y.
		Assert.Equal(0f, bg.localScale.x);
		Assert.Equal(0f, buttons[0].transform.localScale.y);
		rate.SetActive(true);
		Wait(3f);
		// Once shown, the background grows within 3 s to getMultiObjectValueX(1) and the buttons
		// to their py scale.
		Assert.Equal(Utils.getMultiObjectValueX(1f), bg.localScale.x, 3);
		Assert.Equal(buttons[1].py, buttons[1].transform.localScale.y, 3);
		// Showing and then hiding within two frames leaves no iTween on the button and a y scale
		// of 0.
		rate.SetActive(true);
		Frames(1);
		rate.SetActive(false);
		Frames(1);
		Assert.Empty(buttons[0].GetComponents<iTween>());
		Assert.Equal(0f, buttons[0].transform.localScale.y);
		// Disable and Enable switch both buttons together.
		rate.Disable();
		Assert.False(buttons[0].GetActive() || buttons[1].GetActive());
		rate.Enable();
		Assert.True(buttons[0].GetActive() && buttons[1].GetActive());
	}

	[Fact]
	public void WeaponUpgradeRequiredDialogHidesAfterStartAndShowsTheBriefForItsType()
	{
		GameObject dialog = SceneKit.Make("UpgradeRequired", Hud(), Vector3.zero);
		DialogButton[] buttons = Buttons(dialog.transform, "Dismiss", "Continue", "UpgradeNow");
		WeaponUpgradeRequiredDialog upgrade = dialog.AddComponent<WeaponUpgradeRequiredDialog>();
		upgrade.DismissButton = buttons[0];
		upgrade.ContinueButton = buttons[1];
		upgrade.UpgradeNowButton = buttons[2];
		upgrade.text = SceneKit.Text("Text", dialog.transform, 480f, 400f, "");
		upgrade.BriefTextSpriteArray = new Transform[4];
		for (int i = 0; i < 4; i++)
		{
			upgrade.BriefTextSpriteArray[i] = SceneKit.Make("Brief" + i, dialog.transform, Vector3.zero).transform;
		}
		Vector3 continueAt = buttons[1].transform.localPosition, upgradeAt = buttons[2].transform.localPosition;
		Frames(1);
		// The dialog hides itself after its first frame, even though it was created active.
		Assert.False(dialog.activeSelf);
		// Zoom shows only the fourth brief. Passing false hides Continue and moves UpgradeNow into
		// Continue's place.
		upgrade.Show(WeaponUpgradeRequiredDialog.BriefTypeEnum.Zoom, "Upgrade the zoom", false);
		Assert.True(dialog.activeSelf);
		Assert.Equal("Upgrade the zoom", upgrade.text.text);
		Assert.Equal(new[] { false, false, false, true }, System.Array.ConvertAll(upgrade.BriefTextSpriteArray, b => b.gameObject.activeSelf));
		Assert.False(buttons[1].GetActive());
		Assert.Equal(continueAt, buttons[2].transform.localPosition);
		// Damage shows only the first brief. Passing true puts UpgradeNow back at its own place.
		upgrade.Show(WeaponUpgradeRequiredDialog.BriefTypeEnum.Damage, "Upgrade the damage", true);
		Assert.Equal(new[] { true, false, false, false }, System.Array.ConvertAll(upgrade.BriefTextSpriteArray, b => b.gameObject.activeSelf));
		Assert.Equal(upgradeAt, buttons[2].transform.localPosition);
	}

	[Fact]
	public void JoystickKnobFollowsTheDragWithinItsRadiusAndRecentres()
	{
		Transform hud = Hud();
		GameObject knob = SceneKit.HudObject("Knob", hud, 200f, 200f);
		knob.AddComponent<BoxCollider>().size = new Vector3(1.5f, 1.5f, 0.1f);
		JoyStick stick = knob.AddComponent<JoyStick>();
		stick.cameraObject = hud.gameObject;
		Vector3 start = knob.transform.position;
		Frames(1);
		// The mouse is held down and moved 400 pixels right in 50-pixel steps, one frame per step.
		for (int x = 200; x <= 600; x += 50)
		{
			EngineHost.Mouse(x, 200f, true);
			Frames(1);
		}
		// The knob stops 3 units from its start, and GetPosition reports that as length 1.
		Assert.Equal(3f, Vector3.Distance(start, knob.transform.position), 3);
		Assert.Equal(1f, stick.GetPosition().magnitude, 3);
		// Releasing the mouse puts the knob back at its start.
		EngineHost.Mouse(600f, 200f, false);
		Frames(1);
		Assert.Equal(start, knob.transform.position);
	}

	[Fact]
	public void PlayerMovesAlongItsPathOnlyWhileMovingAndNotPaused()
	{
		iTweenPath path = SceneKit.Add<iTweenPath>("PlayerMovementPath", null, Vector3.zero);
		path.pathName = "PlayerPath";
		path.nodes = new List<Vector3> { new Vector3(0f, 0f, 0f), new Vector3(10f, 0f, 0f), new Vector3(20f, 0f, 0f) };
		path.speed = 0.01f;
		ItweenMoveTest mover = SceneKit.Add<ItweenMoveTest>("Player", null, new Vector3(0f, 5f, 0f));
		Frames(1);
		// On its first frame the mover jumps to the path's middle node at x 10 and keeps its own y
		// of 5.
		Assert.Equal(new Vector3(10f, 5f, 0f), mover.transform.position);
		Frames(10);
		// The mover stays at x 10 until move is set.
		Assert.Equal(10f, mover.transform.position.x);
		mover.move = true;
		Frames(10);
		// With move set, 10 frames at path speed 0.01 take x past 10, into 11 to 12.
		Assert.InRange(mover.transform.position.x, 11f, 12f);
		GameConstants.isGamePaused = true;
		float x = mover.transform.position.x;
		Frames(10);
		// While isGamePaused is set, the mover does not move.
		Assert.Equal(x, mover.transform.position.x);
	}

	[Fact]
	public void SmoothFollowCameraSettlesBehindTheCarAndResetRestoresItsSettings()
	{
		GameObject car = SceneKit.Make("Car", null, new Vector3(3f, 0f, 0f));
		car.tag = "Car";
		SmoothFollowCSharp follow = SceneKit.Add<SmoothFollowCSharp>("Camera", null, Vector3.zero);
		Wait(4f);
		Vector3 p = follow.transform.position;
		// After 4 s the camera has settled 10 behind the car in z, at up to 5 above it, and looks
		// straight at it.
		Assert.Equal(new Vector3(3f, 0f, -10f), new Vector3(p.x, 0f, p.z));
		Assert.InRange(p.y, 4.9f, 5f);
		Assert.Equal(car.transform.position, follow.transform.position + follow.transform.forward * Vector3.Distance(p, car.transform.position));
		follow.distance = 3f;
		follow.height = 1f;
		// Reset restores the distance of 10 and the height of 5.
		follow.Reset();
		Assert.Equal(10f, follow.distance);
		Assert.Equal(5f, follow.height);
	}

	[Fact]
	public void ObjectivesShowTheLevelsChildTitleAndStepsAndNextLevelHidesIt()
	{
		Objectives objectives = SceneKit.Add<Objectives>("Objectives", null, Vector3.zero);
		// Fifteen inactive children stand for the levels. LEVEL_NO 2 activates child 2, so the
		// child index equals the level number.
		for (int i = 0; i < 15; i++)
		{
			SceneKit.Make("Level" + i, objectives.transform, Vector3.zero).SetActive(false);
		}
		GameConstants.LEVEL_NO = 2;
		Frames(1);
		GameObject level = objectives.transform.GetChild(2).gameObject;
		Assert.True(level.activeSelf);
		Assert.StartsWith("Pick up the passenger refuel the taxi", objectives.GetObjectiveTitle());
		Assert.Equal(new[] { 1, 3, 2 }, objectives.GetMissionValues());
		objectives.NextLevel();
		Assert.False(level.activeSelf);
		GameConstants.LEVEL_NO = 7;
		// GetMissionValues reads LEVEL_NO when it is called, so changing the level alone changes
		// the result without another frame.
		Assert.Equal(new[] { 1, 5, 3, 2 }, objectives.GetMissionValues());
	}

	[Fact]
	public void XmlParserLogsTheFirstLevelOfTheProductResource()
	{
		SceneKit.Add<XMLParser>("Parser", null, Vector3.zero);
		Frames(1);
		// Carriage returns are removed from Log before the search, so the check holds with either
		// kind of line ending.
		Assert.Contains("-5\n-90\n-500\n", Log.Replace("\r", ""));
	}

	[Fact]
	public void MultiresolutionObjectScalesItsInsetToTheScreen()
	{
		EngineHost.SetScreen(1920, 1280);
		GUITexture texture = SceneKit.Add<GUITexture>("Logo", null, Vector3.zero);
		texture.pixelInset = new Rect(10f, 20f, 100f, 50f);
		texture.gameObject.AddComponent<MultiresolutionObject>();
		Frames(1);
		// At a 1920 by 1280 screen, each inset value doubles: (10, 20, 100, 50) becomes (20, 40,
		// 200, 100).
		Assert.Equal(new Rect(20f, 40f, 200f, 100f), texture.pixelInset);
	}

	[Fact]
	public void PainFadeFadesOutAndGoesAndDecalsFadeAfterTheirTimeAndGoWithTheirMesh()
	{
		GameObject pain = new GameObject("Pain");
		PainFade fade = pain.AddComponent<PainFade>();
		fade.painFadeObj = pain;
		Frames(1);
		fade.FadeIn(new Color(1f, 0f, 0f, 0.8f), new Texture2D(1, 1), 1f);
		Wait(0.5f);
		// The fade from 0.8 alpha over 1 s is at about 0.4 halfway through. By 1.1 s the object
		// has been destroyed.
		Assert.Equal(0.4f, pain.guiTexture.color.a, 1);
		Wait(0.6f);
		Assert.False(pain);

		MeshRenderer hitMesh = SceneKit.Add<MeshRenderer>("Wall", null, Vector3.zero);
		GameObject holder = SceneKit.Make("Holder", hitMesh.transform, Vector3.zero);
		FadeOutDecals decal = SceneKit.Add<FadeOutDecals>("Mark", holder.transform, Vector3.zero);
		decal.gameObject.AddComponent<MeshRenderer>();
		decal.markDuration = 1;
		decal.hitMesh = hitMesh;
		// A decal with markDuration 1 is still opaque at 0.9 s and partly faded by 1.5 s.
		Wait(0.9f);
		Assert.Equal(1f, decal.renderer.material.color.a);
		Wait(0.6f);
		Assert.InRange(decal.renderer.material.color.a, 0.3f, 0.99f);
		// Disabling the hit mesh destroys the decal's holder, and the decal with it.
		hitMesh.enabled = false;
		Frames(1);
		Assert.False(holder);
	}

	[Fact]
	public void TutorialRuleResetAndMissionLevels()
	{
		// The tutorial is on with tutorialmode unset or at 0, and off at -1.
		Assert.True(GameConstants.isTutorialEnabled());
		PlayerPrefs.SetInt("tutorialmode", 0);
		Assert.True(GameConstants.isTutorialEnabled());
		PlayerPrefs.SetInt("tutorialmode", -1);
		Assert.False(GameConstants.isTutorialEnabled());

		GameConstants.isGameOver = GameConstants.isMissionCompleted = GameConstants.isAlerted = true;
		GameConstants.GOLD_BAR_REWARD_COUNT = 3;
		GameConstants.LEVEL_NO = 7;
		// Reset clears the game-over, completion and alert flags and the gold reward count.
		// LEVEL_NO stays as it was.
		GameConstants.Reset();
		Assert.False(GameConstants.isGameOver || GameConstants.isMissionCompleted || GameConstants.isAlerted);
		Assert.Equal(0, GameConstants.GOLD_BAR_REWARD_COUNT);
		Assert.Equal(7, GameConstants.LEVEL_NO);

		MissionLevels levels = new MissionLevels();
		// GetLevelValue returns -1 when no values are set, and otherwise returns the value at the
		// given index.
		Assert.Equal(-1, levels.GetLevelValue(0));
		levels.levelValues = new[] { 4, 5 };
		Assert.Equal(5, levels.GetLevelValue(1));
	}
}
