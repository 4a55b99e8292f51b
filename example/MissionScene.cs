/*
 * Builds the mission in order: tagged timer objects, a PlayerPosition marker and the player at eye
 * height 1.6, named sounds under Sounds, then the player's scripts, a camera rig carrying the
 * weapon and its bullet, the HUD, and the Game object holding one Area and three soldiers. The
 * player carries FPSPlayer, PlayerGUI, GamePlay, Ironsights and InputControl together because
 * FPSPlayer and Ironsights fetch the others with GetComponent on their own object. Soldiers face
 * the player's origin from 34 to 38 units down +z.
 */
using UnityEngine;

/// <summary>
/// Builds the mission scene: the player and its camera rig and weapon, the HUD, and one area of
/// soldiers in front of the player beyond their alert distance. Every object, name and tag the
/// mission scripts look up is here.
/// </summary>
public class MissionScene
{
	public GameObject Player;
	public GamePlay GamePlay;
	public PlayerGUI PlayerGUI;
	public FPSPlayer FPSPlayer;
	public Camera MainCamera;
	public Camera HudCamera;
	public WeaponBehavior Weapon;
	public DialogButton StartButton;
	public Area Area;
	public EnemySoldier[] Soldiers;

	public static MissionScene Build()
	{
		MissionScene scene = new MissionScene();
		SceneKit.Add<Timer>("Timer", null, Vector3.zero).gameObject.tag = "Timer";
		SceneKit.Add<UnscaledTimer>("UnscaledTimer", null, Vector3.zero).gameObject.tag = "UnscaledTimer";
		Vector3 start = new Vector3(0f, 1.6f, 0f);
		SceneKit.Make("PlayerPosition", null, start);
		SceneKit.Add<ParticleSystem>("!FleshSlowImpact", null, new Vector3(0f, -100f, 0f));
		Transform sounds = SceneKit.Make("Sounds", null, Vector3.zero).transform;
		// Each name becomes an AudioSource child of Sounds with a blank clip; the returned sources
		// are dropped, so the names are kept exactly as written.
		foreach (string name in new string[] { "missioncompeltesound", "missionfailedsound", "missionfailedsound2", "bulletslowmotion", "bulletslowmotionmovement", "bullethitsound", "bulletfleshhitsound" })
		{
			SceneKit.Sound(name, sounds);
		}

		GameObject player = scene.Player = SceneKit.Make("Player", null, start);
		// Area.EnemyEscapeCallback finds the player by this tag and takes its GamePlay.
		player.tag = "Player";
		scene.GamePlay = player.AddComponent<GamePlay>();
		PlayerGUI gui = scene.PlayerGUI = player.AddComponent<PlayerGUI>();
		// FPSPlayer.ApplyDamage takes PlayerGUI and GamePlay from this object and its Start takes
		// InputControl, so all of them stay on the player.
		scene.FPSPlayer = player.AddComponent<FPSPlayer>();
		// Ironsights reads FPSPlayer.zoomed and sets the field of view of Camera.main, the camera
		// tagged below.
		player.AddComponent<Ironsights>();
		player.AddComponent<FPSRigidBodyWalker>();
		player.AddComponent<WorldRecenter>();
		player.AddComponent<InputControl>();

		// The camera rig: CameraKick keeps it on the player, GunMovement turns the view.
		GameObject kick = SceneKit.Make("CameraKick", SceneKit.Make("CameraRoot", null, Vector3.zero).transform, Vector3.zero);
		kick.AddComponent<Animation>();
		kick.AddComponent<CameraKick>().playerObj = player;
		Camera main = scene.MainCamera = SceneKit.Add<Camera>("Main Camera", kick.transform, Vector3.zero);
		// Camera.main resolves by this tag; Ironsights and Program.Show both depend on it.
		main.gameObject.tag = "MainCamera";
		main.gameObject.AddComponent<GunMovement>().target = main.transform;

		GameObject weaponObject = SceneKit.Make("Weapon", main.transform, new Vector3(0.3f, -0.3f, 0.8f));
		weaponObject.AddComponent<MeshRenderer>();
		WeaponBehavior weapon = scene.Weapon = weaponObject.AddComponent<WeaponBehavior>();
		weaponObject.AddComponent<WeaponEffects>();
		weapon.playerObj = player;
		weapon.scopeSprite = SceneKit.Make("ScopeSprite", weaponObject.transform, Vector3.zero);
		weapon.ScopeZoomHandlerObject = SceneKit.Make("ScopeZoomHandler", weaponObject.transform, Vector3.zero);
		weapon.bulletPrefab = BuildBullet(weaponObject.transform);
		scene.FPSPlayer.WeaponBehaviorComponent = weapon;

		// Run after the player exists, as the HUD camera is placed at the player's position.
		BuildHud(scene, gui);

		GameObject game = SceneKit.Make("Game", null, Vector3.zero);
		Area area = scene.Area = SceneKit.Add<Area>("Area", game.transform, Vector3.zero);
		// The level manager's only area; StartGameLevels sets support health on its soldiers when
		// the mission type is SUPPORT_ZONE and then starts it.
		game.AddComponent<GameLevelManager>().areas = new Area[] { area };
		// Spots are local to the area, which sits at the world origin: firing spots at z 32 lie
		// nearer the player than the soldiers, while hiding spots at 45 and run-out spots at 50
		// and x ±25 lie farther.
		area.enemyWalkingSpots = Spots("WalkingSpot", area, new Vector3(-8f, 0f, 36f), new Vector3(-3f, 0f, 37f), new Vector3(3f, 0f, 37f), new Vector3(8f, 0f, 36f));
		area.enemyHidingSpots = Spots("HidingSpot", area, new Vector3(-12f, 0f, 45f), new Vector3(12f, 0f, 45f));
		area.enemyFiringSpots = Spots("FiringSpot", area, new Vector3(-5f, 0f, 32f), new Vector3(5f, 0f, 32f));
		area.enemyRunoutSpots = Spots("RunoutSpot", area, new Vector3(-25f, 0f, 50f), new Vector3(25f, 0f, 50f));
		EnemySoldier.EnemyState hide = EnemySoldier.EnemyState.RunAndHide, fire = EnemySoldier.EnemyState.RunAndFire;
		// Each soldier's states and times pair by index and have the same length here: Soldier1
		// hides for 4, fires for 14, then runs out for 5; only it has a RunOut state.
		scene.Soldiers = area.enemySoldiers = new EnemySoldier[]
		{
			Soldier("Soldier1", new Vector3(-6f, 0f, 34f), EnemySoldier.SoldierType.Rifle, new EnemySoldier.EnemyState[] { hide, fire, EnemySoldier.EnemyState.RunOut }, new float[] { 4f, 14f, 5f }),
			Soldier("Soldier2", new Vector3(0f, 0f, 38f), EnemySoldier.SoldierType.Sniper, new EnemySoldier.EnemyState[] { fire, hide }, new float[] { 14f, 4f }),
			Soldier("Soldier3", new Vector3(6f, 0f, 34f), EnemySoldier.SoldierType.Rifle, new EnemySoldier.EnemyState[] { hide, fire }, new float[] { 5f, 14f })
		};
		return scene;
	}

	// The kill shot's bullet, kept inactive under the weapon: mesh, camera and muzzle flash are
	// children 0, 1 and 2, and its clip tells it when it leaves the barrel.
	static GameObject BuildBullet(Transform weapon)
	{
		// Made 0.5 ahead of the weapon and deactivated before its parts are added, so their Awake
		// waits until the bullet is activated.
		GameObject bullet = SceneKit.Make("Bullet", weapon, new Vector3(0f, 0f, 0.5f));
		bullet.SetActive(false);
		SceneKit.Add<MeshRenderer>("BulletMesh", bullet.transform, Vector3.zero);
		SceneKit.Add<Camera>("BulletCamera", bullet.transform, new Vector3(0f, 0.2f, 0.6f));
		ParticleSystem flash = SceneKit.Add<ParticleSystem>("MuzzleFlash", bullet.transform, Vector3.zero);
		GameObject tail = SceneKit.Make("Tail", bullet.transform, new Vector3(0f, 0f, 0.3f));
		tail.SetActive(false);
		bullet.AddComponent<Rigidbody>();
		bullet.AddComponent<BoxCollider>().size = new Vector3(0.1f, 0.1f, 0.3f);
		Animation animation = bullet.AddComponent<Animation>();
		// A 0.1 length puts the first event at its midpoint, 0.05, and the second at its end; both
		// call OnAnimationCompleteEvent, told apart by intParameter 0 and 1.
		animation.clip = SceneKit.Clip(animation, "BulletFire", 0.1f, WrapMode.Once);
		animation.clip.AddEvent(new AnimationEvent { functionName = "OnAnimationCompleteEvent", intParameter = 0, time = 0.05f });
		animation.clip.AddEvent(new AnimationEvent { functionName = "OnAnimationCompleteEvent", intParameter = 1, time = 0.1f });
		Bullet script = bullet.AddComponent<Bullet>();
		script.bulletTailObject = tail;
		script.MuzzleFlash = flash;
		script.muzzleFlashPlaybackSpeed = 0.05f;
		return bullet;
	}

	static void BuildHud(MissionScene scene, PlayerGUI gui)
	{
		// Yawed 180 degrees, so the HUD's depth of 2 points toward world -z, behind the player who
		// faces the soldiers: the start button at (480, 320) lands at the player's position plus
		// (0, 0, -2).
		Camera hud = scene.HudCamera = SceneKit.HudCamera(scene.Player.transform.position, Quaternion.Euler(0f, 180f, 0f));
		hud.gameObject.AddComponent<HudCameraPositioning>().player = scene.Player;
		Transform t = hud.transform;

		BeginScreen begin = SceneKit.Add<BeginScreen>("BeginScreen", t, Vector3.zero);
		begin.StartMissionButton = scene.StartButton = SceneKit.Button("StartButton", begin.transform, 480f, 320f, 200f, 80f);
		scene.GamePlay.beginScreen = begin;
		gui.GamePlayTimeText = SceneKit.Text("Clock", t, 480f, 600f, "");
		gui.buttonSoundObject = SceneKit.Sound("ButtonSound", t);

		// Found by name when the mission starts, so it stays active; the move buttons show once
		// the mission runs.
		Transform controllers = SceneKit.Make("Controllers", t, Vector3.zero).transform;
		gui.pauseButton = SceneKit.Button("PauseButton", controllers, 900f, 590f, 80f, 80f);
		gui.MoveLeftButton = SceneKit.Button("MoveLeftButton", controllers, 80f, 80f, 100f, 100f);
		gui.MoveRightButton = SceneKit.Button("MoveRightButton", controllers, 880f, 80f, 100f, 100f);
		// Built inside Controllers, then hidden; PlayerGUI.SetControlsActive shows or hides them
		// together with the pause button.
		gui.MoveLeftButton.gameObject.SetActive(false);
		gui.MoveRightButton.gameObject.SetActive(false);

		// FPSPlayer.ApplyDamage scales this bar's first child on x by hit points over maximum,
		// clamped to 0..1, so Bar must stay child 0: 100 hit points less 25 damage gives 0.75.
		gui.HealthBar = SceneKit.HudObject("HealthBar", t, 120f, 600f).transform;
		SceneKit.Add<SpriteRenderer>("Bar", gui.HealthBar, Vector3.zero);
		// Both the holder and the text are placed at (480, 420) from the root, so the text sits on
		// its holder rather than being offset twice.
		gui.text_headshot = SceneKit.Text("text_headshot", SceneKit.HudObject("HeadshotTextObject", t, 480f, 420f).transform, 480f, 420f, "HEADSHOT");
		gui.text_headshot.gameObject.SetActive(false);

		GameObject dialogObject = SceneKit.Make("GameOverDialog", t, Vector3.zero);
		dialogObject.SetActive(false);
		dialogObject.AddComponent<AudioSource>().playOnAwake = false;
		GameOverDialog dialog = gui.gameoverDialog = dialogObject.AddComponent<GameOverDialog>();
		Transform d = dialogObject.transform;
		dialog.HomeButton = SceneKit.Button("HomeButton", d, 330f, 150f, 120f, 80f);
		dialog.RestartButton = SceneKit.Button("RestartButton", d, 480f, 150f, 120f, 80f);
		dialog.NextButton = SceneKit.Button("NextButton", d, 630f, 150f, 120f, 80f);
		// PlayerGUI.CalculateScoreOnGameComplete fills these four: objective cash, headshot cash,
		// the gold bar count, and their cash total, such as 500 plus 100 giving 600.
		dialog.objectiveCashText = SceneKit.Text("ObjectiveCash", d, 600f, 440f, "");
		dialog.headshotCashText = SceneKit.Text("HeadshotCash", d, 600f, 400f, "");
		dialog.otherBonusCashText = SceneKit.Text("GoldBars", d, 600f, 360f, "");
		dialog.objectiveTotalMissionCashText = SceneKit.Text("TotalCash", d, 600f, 320f, "");
		// Parented to the HUD rather than the dialog, so its own active flag alone decides whether
		// it shows.
		dialog.timeupObject = SceneKit.Pointer("TimeUp", t, 480f, 500f);
		dialog.timeupObject.SetActive(false);
		dialog.SuccessBg = SceneKit.Text("SuccessBg", d, 480f, 540f, "MISSION COMPLETE").gameObject;
		dialog.FailedBg = SceneKit.Text("FailedBg", d, 480f, 540f, "MISSION FAILED").gameObject;

		// Pointers sit 100 pixels above the move buttons at x 880 and 80, and one below screen
		// center.
		scene.GamePlay.TutorialButtons = new GameObject[]
		{
			SceneKit.Pointer("TutorialPointer1", t, 480f, 250f), SceneKit.Pointer("TutorialPointer2", t, 880f, 180f), SceneKit.Pointer("TutorialPointer3", t, 80f, 180f)
		};
	}

	static Transform[] Spots(string name, Area area, params Vector3[] positions)
	{
		Transform[] spots = new Transform[positions.Length];
		for (int i = 0; i < positions.Length; i++)
		{
			// Names count from 1, such as WalkingSpot1 to WalkingSpot4, and each spot is placed
			// relative to the area.
			spots[i] = SceneKit.Add<Spot>(name + (i + 1), area.transform, positions[i]).transform;
		}
		return spots;
	}

	// A soldier facing the player: body and head colliders, health bar, clips, agent, fire
	// manager with muzzle flash and light, and the preset it follows once alerted.
	static EnemySoldier Soldier(string name, Vector3 position, EnemySoldier.SoldierType type, EnemySoldier.EnemyState[] states, float[] times)
	{
		GameObject go = SceneKit.Make(name, null, position);
		go.tag = "EnemySoldier";
		// Turned 180 degrees about y to face -z, toward the player at the origin.
		go.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
		go.AddComponent<MeshRenderer>();
		// The body box spans height 0 to 1.5 and the head sphere 1.5 to 2.0, so they meet without
		// overlap; Program.Show reads the body at its 0.75 center and the head by the name Head.
		BoxCollider body = go.AddComponent<BoxCollider>();
		body.center = new Vector3(0f, 0.75f, 0f);
		body.size = new Vector3(0.8f, 1.5f, 0.8f);
		GameObject head = SceneKit.Make("Head", go.transform, new Vector3(0f, 1.75f, 0f));
		head.tag = "Head";
		head.AddComponent<SphereCollider>().radius = 0.25f;
		head.AddComponent<MeshRenderer>();
		Transform healthBar = SceneKit.Make("HealthBar", go.transform, new Vector3(0f, 2.3f, 0f)).transform;
		SceneKit.Add<SpriteRenderer>("Bar", healthBar, Vector3.zero);

		// Added before the clips, as SceneKit.Clip registers each clip with this Animation by
		// name.
		Animation animation = go.AddComponent<Animation>();
		EnemySoldier soldier = go.AddComponent<EnemySoldier>();
		soldier.walkAnimation = SceneKit.Clip(animation, "walk", 1f, WrapMode.Loop);
		soldier.idleAnimations = new AnimationClip[] { SceneKit.Clip(animation, "idle", 2f, WrapMode.Loop), SceneKit.Clip(animation, "idle2", 3f, WrapMode.Loop) };
		soldier.deathAnimation = SceneKit.Clip(animation, "death", 1f, WrapMode.ClampForever);
		soldier.runAnimation = SceneKit.Clip(animation, "run", 0.8f, WrapMode.Loop);
		soldier.shootAnimation = SceneKit.Clip(animation, "shoot", 1f, WrapMode.Loop);
		soldier.shootAnimation2 = SceneKit.Clip(animation, "shoot2", 1f, WrapMode.Loop);
		soldier.alertAnimations = new AnimationClip[] { SceneKit.Clip(animation, "alert", 1f, WrapMode.Once) };
		soldier.soldierType = type;
		soldier.Health = 8f;
		soldier.HealthBar = healthBar;
		soldier.alertActionTimeDelay = 1.5f;
		soldier.walkSpeed = 1.5f;
		soldier.runSpeed = 4f;
		soldier.walkAnimationSpeed = 1f;
		soldier.runAnimationSpeed = 1.5f;
		go.AddComponent<NavMeshAgent>();

		StatePreset preset = go.AddComponent<StatePreset>();
		preset.states = states;
		preset.stateTimes = times;
		EnemyFireManager fireManager = go.AddComponent<EnemyFireManager>();
		// One second of silence: 8000 mono samples at 8000 Hz.
		fireManager.fire_audioclip = SceneKit.BlankClip();
		fireManager.muzzleFlash = SceneKit.Make("MuzzleFlash", go.transform, new Vector3(0.2f, 1.3f, 0.6f));
		fireManager.muzzleFlash.AddComponent<MeshRenderer>();
		fireManager.muzzleFlash.SetActive(false);
		fireManager.muzzleLight = SceneKit.Make("MuzzleLight", go.transform, new Vector3(0.2f, 1.3f, 0.7f));
		fireManager.muzzleLight.AddComponent<Light>();
		fireManager.muzzleLight.SetActive(false);
		return soldier;
	}
}
