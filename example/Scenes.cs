/*
 * Builds in code the object trees of the title scene, the main_roi play scene and the prefabs they
 * use, and registers each builder with Host under its scene name. Make parents and places every
 * object. Buttons carry a target object and a method name, and private serialized fields are
 * filled by reflection. MainRoi builds its prefabs first, then the camera, controller, UI windows
 * and backgrounds, and last the eight levels, each with a boss whose state machine comes from
 * bossActions.
 */
using System;
using System.Reflection;
using HutongGames.PlayMaker;
using UnityEngine;

/// <summary>
/// Builds the two scenes, "title" (0) and "main_roi" (1), and the prefabs they use, as the Unity
/// editor would have saved them. Blank art: only the components the scripts look up.
/// </summary>
public static class Scenes
{
	/// <summary>UI objects sit far above the play field, out of reach of beams and triggers.</summary>
	const float UiHeight = 1000f;

	/// <summary>
	/// This array is indexed by level minus one. Each entry adds that level's boss controller
	/// subclass to the given object and returns it as the base type, so Boss can fill the shared
	/// fields. Boss is called with n from 1 to 8, one call for each of the eight entries.
	/// </summary>
	static readonly Func<GameObject, BossWeaponController>[] bossControllers = {
		go => go.AddComponent<BossWeaponController_roi1> (),
		go => go.AddComponent<BossWeaponController_roi2> (),
		go => go.AddComponent<BossWeaponController_roi3> (),
		go => go.AddComponent<BossWeaponController_roi4> (),
		go => go.AddComponent<BossWeaponController_roi5> (),
		go => go.AddComponent<BossWeaponController_roi6> (),
		go => go.AddComponent<BossWeaponController_roi7> (),
		go => go.AddComponent<BossWeaponController_roi8> (),
	};

	/// <summary>Long enough for two beams held on the last boss to take its 3900 hp (600 hp a second each).</summary>
	public const float QuietSeconds = 5f;

	/// <summary>Each boss's FSM: a quiet first state (moveMode 0, no action) for QuietSeconds, then
	/// a state per action, moveMode 1 (one full sway) and 2 in turn.</summary>
	static readonly string[][] bossActions = {
		new[] { "FireAndSpawn", "Fire1" },
		new[] { "FireCross", "FireCrossRand" },
		new[] { "FireDown", "FireDown1" },
		new[] { "Fire0Rand", "Fire1Rand" },
		new[] { "FireVelocityFluct", "FireDown3" },
		new[] { "FireRotateDown1", "FireSpawnRotate1" },
		new[] { "FireSpawnRotate4", "Fire0" },
		new[] { "HandMove0", "Fire0Rand", "HandMove1", "Fire1Rand", "HandMove2", "FireDown1", "ReturnRightHand",
			"FireSpawnRotate4", "ReturnLeftHand", "FireDown3", "UpdateHand", "FireCross" },
	};

	public static void Register ()
	{
		Host.RegisterScene ("title", Title);
		Host.RegisterScene ("main_roi", MainRoi);
		// LaserController reads the rays the players submit in the same frame, and each Laser draws
		// what it was given; tweens move their targets after the scripts have.
		Host.SetExecutionOrder (typeof (LaserController), 100);
		Host.SetExecutionOrder (typeof (Laser), 150);
		Host.SetExecutionOrder (typeof (Holoville.HOTween.Core.TweenRunner), 200);
	}

	public static GameObject Make (string name, GameObject parent = null, Vector3 position = default (Vector3), string tag = null)
	{
		GameObject go = new GameObject (name);
		if (parent != null) go.transform.parent = parent.transform;
		// This is set after parenting, so the position is relative to the parent, or is the world
		// position when there is no parent. For example, Make ("Buttons", ui) with the default
		// position ends up at the UI root's (0, 1000, 0).
		go.transform.localPosition = position;
		if (tag != null) go.tag = tag;
		return go;
	}

	static GameObject Button (string name, GameObject parent, GameObject target, string method)
	{
		GameObject go = Make (name, parent);
		UIButton button = go.AddComponent<UIButton> ();
		// UIButton sends this method name to this target when it gets OnClick, so the input line
		// "click StartButton" reaches TitleController as StartClicked.
		button.target = target;
		button.method = method;
		return go;
	}

	static UILabel Label (string name, GameObject parent)
	{
		return Make (name, parent).AddComponent<UILabel> ();
	}

	/// <summary>Sets a [SerializeField] private field, as the scene file does.</summary>
	static void SetField (object target, string field, object value)
	{
		// GetField looks only for a non-public instance field with exactly this name. If none is
		// found it returns null and SetValue throws, so every name passed here must match the
		// component's field.
		target.GetType ().GetField (field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue (target, value);
	}

	static void ProgressBar (GameObject parent)
	{
		GameObject bar = Make ("ProgressBar", parent);
		bar.AddComponent<UILevelProgressBar> ();
		GameObject dots = Make ("Dots", bar);
		// Eight dots, one per level. Each has the UISprite that UIProgressBarTweenColor colours,
		// and every dot starts inactive.
		for (int i = 1; i <= 8; i++) {
			GameObject dot = Make ("Dot" + i, dots);
			dot.AddComponent<UISprite> ();
			dot.AddComponent<UIProgressBarTweenColor> ();
			dot.SetActive (false);
		}
	}

	static void Title ()
	{
		Console.WriteLine ("Scene: title");
		// One object holds the sign-in, sharing and ad components. The leaderboards, achievements
		// and sign-out buttons target it rather than the title controller.
		GameObject social = Make ("SocialController");
		social.AddComponent<GPGTool> ();
		social.AddComponent<SocialShare> ();
		social.AddComponent<Admob> ();

		GameObject controller = Make ("TitleController");
		TitleController title = controller.AddComponent<TitleController> ();
		GameObject ui = Make ("UI Root", null, new Vector3 (0, UiHeight, 0));
		GameObject buttons = Make ("Buttons", ui);
		// Each name gives a button and its method: "Start" gives StartButton, which calls
		// StartClicked. The sprite is what the button's TweenAlpha fades. The tween starts
		// disabled so nothing fades at load, and enabling it runs a 0.5 s fade.
		foreach (string name in new[] { "Start", "HighScore", "Credit" }) {
			GameObject button = Button (name + "Button", buttons, controller, name + "Clicked");
			button.AddComponent<UISprite> ();
			TweenAlpha fade = button.AddComponent<TweenAlpha> ();
			fade.duration = 0.5f;
			fade.enabled = false;
		}
		Button ("ShareButton", ui, controller, "ShareClicked");
		Button ("LeaderBoardButton", ui, controller, "LeaderBoardClicked");
		Button ("LeaderBoardsButton", ui, social, "ShowLeaderBoard");
		Button ("AchievementsButton", ui, social, "ShowAchievements");
		Button ("SignOutButton", ui, social, "SignOut");
		// The windows are built with their contents and then deactivated, so they start hidden.
		// Both carry a Home button that sends HomeClicked.
		GameObject highScore = Make ("HighScoreWindow", ui);
		Label ("HighScoreText", highScore);
		ProgressBar (highScore);
		Button ("Home", highScore, controller, "HomeClicked");
		highScore.SetActive (false);
		GameObject credit = Make ("CreditWindow", ui);
		Button ("Home", credit, controller, "HomeClicked");
		credit.SetActive (false);

		GameObject gameUI = Make ("GameUI");
		GameObject logo = Make ("Title", gameUI);
		logo.AddComponent<SpriteRenderer> ();
		TweenAlpha logoFade = logo.AddComponent<TweenAlpha> ();
		logoFade.duration = 0.5f;
		logoFade.eventReceiver = controller;
		// When the logo fade finishes, all three methods are sent to the title controller in this
		// order, each time the fade completes.
		logoFade.callWhenFinished = new[] { "DisableTitleAll", "ShowHighScoreWindow", "ShowCreditWindow" };
		logoFade.enabled = false;
		Make ("Background0_light", gameUI).AddComponent<SpriteRenderer> ();
		GameObject background = Make ("Background0", gameUI);
		background.AddComponent<SpriteRenderer> ();
		BGScroller scroller = background.AddComponent<BGScroller> ();
		scroller.enabled = false;
		GameObject clouds = Make ("Clouds", gameUI);
		clouds.AddComponent<MeshRenderer> ();
		clouds.AddComponent<ScrollCloud> ();

		title.bgScroller = scroller;
		title.topUiRoot = ui;
		title.gameUI = gameUI;
	}

	static GameObject Explosion ()
	{
		GameObject go = Make ("Explosion");
		go.AddComponent<ParticleSystem> ();
		go.AddComponent<Rigidbody> ();
		// It drifts with Mover at speed 1 and is removed by DestroyByTime after 1 s.
		go.AddComponent<Mover> ().speed = 1f;
		go.AddComponent<DestroyByTime> ().lifeTime = 1f;
		go.AddComponent<DestroyEffect> ();
		// The object goes through Host.Prefab, and what that call returns is handed back as the
		// prefab, as in Laser, Player and Boss.
		return Host.Prefab (go);
	}

	static GameObject Laser (string name)
	{
		GameObject go = Make (name);
		Laser laser = go.AddComponent<Laser> ();
		// The four parts the Laser draws with are children of the prefab and are assigned straight
		// to its fields.
		laser.inner = Make ("Inner", go).AddComponent<LineRenderer> ();
		laser.outer = Make ("Outer", go).AddComponent<LineRenderer> ();
		laser.startParticle = Make ("StartParticle", go).AddComponent<ParticleSystem> ();
		laser.endParticle = Make ("EndParticle", go).AddComponent<ParticleSystem> ();
		return Host.Prefab (go);
	}

	static GameObject Player (string name, GameObject explosion)
	{
		// Tagged Player, with a sphere of radius 0.8 as its body, which PlayerController gets
		// through its collider field.
		GameObject go = Make (name, null, default (Vector3), "Player");
		PlayerController player = go.AddComponent<PlayerController> ();
		SphereCollider body = go.AddComponent<SphereCollider> ();
		body.radius = 0.8f;
		player.collider = body;
		player.explosion = explosion;
		GameObject stick = Make ("Stick", go);
		player.stick = stick.transform;
		player.shotSpawn = Make ("ShotSpawn", stick).transform;
		player.stickImage = Make ("StickImage", stick);
		player.stickImage.AddComponent<SpriteRenderer> ();
		player.characterImage = Make ("CharacterImage", go);
		player.characterImage.AddComponent<SpriteRenderer> ();
		player.characterImage.transform.localScale = new Vector3 (1.5f, 1.5f, 1.5f);
		player.seed = Make ("Seed", go, new Vector3 (0, 0, -8));
		player.seed.AddComponent<ParticleSystem> ();
		player.land = Make ("Land", go);
		player.land.AddComponent<ParticleSystem> ().Stop ();
		return Host.Prefab (go);
	}

	static GameObject Enemy (string name, int hp, int score, string tag, GameObject explosion, GameObject scoreLabel)
	{
		GameObject go = Make (name, null, default (Vector3), tag);
		// Bosses get a collider of radius 2.5 and everything else 0.8. The same tag also picks the
		// death sound name below.
		go.AddComponent<SphereCollider> ().radius = tag == "Boss" ? 2.5f : 0.8f;
		go.AddComponent<SpriteRenderer> ();
		Health health = go.AddComponent<Health> ();
		health.hp = hp;
		health.scoreValue = score;
		health.explosionPrefab = explosion;
		health.scorePrefab = scoreLabel;
		SetField (health, "seDeath", tag == "Boss" ? "twin_se_die(boss)" : "twin_se_die(enemy)");
		// Not passed to Host.Prefab here; the plain enemy in MainRoi and Boss each make that call
		// themselves.
		return go;
	}

	/// <summary>Level n's boss (1 to 8) with BossWeaponController_roiN and its FSM.</summary>
	static GameObject Boss (int n, GameObject enemy, GameObject explosion, GameObject scoreLabel, GameObject hpBar, GameObject bolt)
	{
		// Hit points and score grow with the level: level 1 gives 1800 hp and 100 points, and
		// level 8 gives 1500 + 2400 = 3900 hp and 800 points.
		GameObject go = Enemy ("Boss" + n, 1500 + 300 * n, 100 * n, "Boss", explosion, scoreLabel);
		Health health = go.GetComponent<Health> ();
		health.isShowHPBar = true;
		health.hpBarPrefab = hpBar;
		PlayMakerFSM fsm = go.AddComponent<PlayMakerFSM> ();
		string[] actions = bossActions[n - 1];
		fsm.states = new FsmState[actions.Length + 1];
		// State 0 is the quiet one, which is why the array is one longer than the boss's action
		// list.
		fsm.states[0] = new FsmState { moveMode = 0, duration = QuietSeconds };
		for (int i = 0; i < actions.Length; i++) {
			// Even i gets moveMode 1 for 2π s and odd i gets moveMode 2 for 2 s, each firing every
			// second. Boss 1 therefore rests 5 s, runs FireAndSpawn for about 6.28 s and Fire1 for
			// 2 s, then the FSM returns to the quiet state, about 13.3 s a round.
			fsm.states[i + 1] = new FsmState { moveMode = 1 + i % 2, action = actions[i], interval = 1f, duration = i % 2 == 0 ? 2f * Mathf.PI : 2f };
		}
		BossWeaponController weapon = bossControllers[n - 1] (go);
		weapon.fsm = fsm;
		weapon.shot = bolt;
		weapon.spawnEnemy = enemy;
		GameObject root = Make ("ShotSpawnRoot", go);
		weapon.shotSpawnRoot = root.transform;
		weapon.shotSpawn = new[] { Make ("ShotSpawn0", root, new Vector3 (-2, 0, -2)).transform, Make ("ShotSpawn1", root, new Vector3 (2, 0, -2)).transform };
		// Only the level 8 controller has hands, and its action list holds the HandMove and Return
		// actions. The other bosses get no hand objects.
		BossWeaponController_roi8 hands = weapon as BossWeaponController_roi8;
		if (hands != null) {
			hands.lh = Make ("LeftHand", go, new Vector3 (-3, 0, 0));
			hands.rh = Make ("RightHand", go, new Vector3 (3, 0, 0));
		}
		return Host.Prefab (go);
	}

	static GameController.Path Path (params float[] xz)
	{
		// Values are read as x, z pairs at height 0, and a lone trailing value is dropped. For
		// example, Path (0, 20, 0, 40) gives (0, 0, 20) and then (0, 0, 40).
		Vector3[] points = new Vector3[xz.Length / 2];
		for (int i = 0; i < points.Length; i++) points[i] = new Vector3 (xz[2 * i], 0, xz[2 * i + 1]);
		return new GameController.Path { Points = points };
	}

	/// <summary>Paths into each player: through the middle, then onto the player from above, so a
	/// beam held straight up never meets them.</summary>
	static GameController.PathByAttackPlayerAndDifficulty Paths (float x)
	{
		// There are two difficulty levels with two paths each. For x = -4, the first path runs (0,
		// 0, 4), (-4, 0, -12), (-8, 0, -30). Its middle point is player 0's start position, and it
		// ends past the 25-radius boundary.
		return new GameController.PathByAttackPlayerAndDifficulty {
			pathsByDifficulty = new[] {
				new GameController.PathByDifficulty { paths = new[] { Path (0, 4, x, -12, 2 * x, -30), Path (0, 0, x, -12, x, -30) } },
				new GameController.PathByDifficulty { paths = new[] { Path (-x, 8, 0, 2, x, -12, 2 * x, -30), Path (x, 10, 0, 3, x, -12, 0, -30) } },
			}
		};
	}

	static void MainRoi ()
	{
		Console.WriteLine ("Scene: main_roi");
		GameObject explosion = Explosion ();
		GameObject scoreLabel = Make ("ScoreLabel");
		scoreLabel.AddComponent<UILabel> ();
		scoreLabel.AddComponent<Score> ();
		Host.Prefab (scoreLabel);
		GameObject hpBar = Make ("BossHPBar", null, default (Vector3), "BossHPBar");
		hpBar.AddComponent<UISlider> ();
		hpBar.AddComponent<BossHPBar> ();
		Host.Prefab (hpBar);
		GameObject bolt = Make ("Bolt", null, default (Vector3), "Enemy");
		bolt.AddComponent<SphereCollider> ().radius = 0.3f;
		bolt.AddComponent<Rigidbody> ();
		bolt.AddComponent<Bolt> ();
		Host.Prefab (bolt);
		// The ordinary enemy has 60 hp and is worth 10 points. Its contact handler uses the same
		// explosion.
		GameObject enemy = Enemy ("Enemy", 60, 10, "Enemy", explosion, scoreLabel);
		enemy.AddComponent<DestroyByContact> ().explosion = explosion;
		Host.Prefab (enemy);
		// Players are registered by resource path rather than placed in the scene.
		Host.RegisterResource ("Prefabs/Player/Player0", Player ("Player0", explosion));
		Host.RegisterResource ("Prefabs/Player/Player1", Player ("Player1", explosion));

		Camera camera = Make ("Main Camera", null, new Vector3 (0, 20, 0), "MainCamera").AddComponent<Camera> ();
		// In Unity the orthographic size is half the view's height, so from 20 units above the
		// field the camera sees 32 units from top to bottom.
		camera.orthographicSize = 16f;
		Make ("SoundManager", null, default (Vector3), "SoundManager").AddComponent<SoundManager> ();
		LaserController lasers = Make ("LaserController", null, default (Vector3), "LaserController").AddComponent<LaserController> ();
		lasers.bLaserPrefab = Laser ("BlueLaser");
		lasers.rLaserPrefab = Laser ("RedLaser");
		lasers.pLaserPrefab = Laser ("PurpleLaser");
		GameObject boundary = Make ("Boundary", null, default (Vector3), "Boundary");
		boundary.AddComponent<SphereCollider> ().radius = 25f;
		boundary.AddComponent<DestroyByBoundary> ();

		GameObject controller = Make ("GameController", null, default (Vector3), "GameController");
		GameController gc = controller.AddComponent<GameController> ();
		gc.mainCamera = camera;
		GameObject ui = Make ("UI Root", null, new Vector3 (0, UiHeight, 0));
		gc.scoreText = Label ("ScoreText", ui);
		gc.gameLevelText = Label ("GameLevelText", ui);
		gc.gameClearText = Label ("GameClearText", ui);
		gc.gameClearText.enabled = false;
		gc.gameUIRoot = Make ("GameUIRoot", ui);
		Button ("RecordButton", gc.gameUIRoot, controller, "RecordClicked").SetActive (false);
		Button ("StopRecordButton", gc.gameUIRoot, controller, "StopRecordClicked").SetActive (false);
		GameObject pauseButton = Button ("PauseButton", gc.gameUIRoot, controller, "PauseClicked");
		// While this collider is enabled, the input's click command reaches the button; when it is
		// disabled, Click reports nothing to click.
		pauseButton.tag = "PauseButton";
		pauseButton.AddComponent<SphereCollider> ();
		GameObject help = Make ("HelpWindow", ui);
		help.SetActive (false);
		Make ("HelpButton", ui).AddComponent<PopUpWindow> ().popUpWindow = help;

		gc.gameoverWindow = Make ("GameOverWindow", ui);
		Label ("ScoreText", gc.gameoverWindow);
		Label ("HighScoreText", gc.gameoverWindow);
		ProgressBar (gc.gameoverWindow);
		Button ("Retry", gc.gameoverWindow, controller, "ResetClicked");
		Button ("Home", gc.gameoverWindow, controller, "GoHomeClicked");
		Button ("Share", gc.gameoverWindow, controller, "ShareClicked");
		gc.gameoverWindow.SetActive (false);
		gc.pauseWindow = Make ("PauseWindow", ui);
		gc.pauseScoreText = Label ("Score", gc.pauseWindow);
		Label ("HighScore", gc.pauseWindow);
		Button ("Resume", gc.pauseWindow, controller, "ResumeClicked");
		Button ("Home", gc.pauseWindow, controller, "GoHomeClicked");
		gc.pauseWindow.SetActive (false);

		GameObject backgrounds = Make ("Background", null, new Vector3 (0, -10, 0));
		gc.bg = backgrounds.AddComponent<Background> ();
		// Only Background0 is active, the same state that setting Background.Level to 0 gives,
		// because that setter turns on just the entry whose index equals the level.
		gc.bg.levelBackgrounds = new GameObject[8];
		for (int i = 0; i < 8; i++) {
			gc.bg.levelBackgrounds[i] = Make ("Background" + i, backgrounds);
			gc.bg.levelBackgrounds[i].AddComponent<SpriteRenderer> ();
			gc.bg.levelBackgrounds[i].SetActive (i == 0);
		}

		gc.spawnValues = new[] { new Vector3 (6, 0, 16), new Vector3 (-10, 0, 10), new Vector3 (10, 0, 10) };
		gc.playerPosition = new[] { new Vector3 (-4, 0, -12), new Vector3 (4, 0, -12) };
		gc.hazardPaths = new[] { Paths (-4), Paths (4) };
		gc.bossExitPath = Path (0, 20, 0, 40);
		GameLevelScriptableObject[] levels = new GameLevelScriptableObject[8];
		for (int n = 1; n <= 8; n++) {
			levels[n - 1] = new GameLevelScriptableObject {
				levelID = n,
				spawns = new[] { new SpawnData {
					// The second spawn's difficulty is n % 2, so odd levels use path set 1 and
					// even levels set 0. hazardCount uses integer division: 2 for levels 1 and 2,
					// 3 for levels 3 to 5, 4 for levels 6 to 8. Speed runs from 5.5 up to 9.
					spawnPaths = new[] {
						new SpawnPath { startPosition = 0, attackPlayer = 0, difficulty = 0 },
						new SpawnPath { startPosition = 1, attackPlayer = 1, difficulty = n % 2 },
						new SpawnPath { startPosition = 2, attackPlayer = 0, difficulty = 1 },
						new SpawnPath { startPosition = 0, attackPlayer = 1, difficulty = 0 },
					},
					startWait = 2f,
					spawnWait = 1.5f,
					hazardCount = 2 + n / 3,
					hazards = new[] { new HazardData { hazard = enemy, speed = 5f + 0.5f * n } },
				} },
				Boss = new BossData { hazard = Boss (n, enemy, explosion, scoreLabel, hpBar, bolt), startPosition = new Vector3 (0, 0, 10) },
			};
		}
		SetField (gc, "levelDataList", levels);
	}
}
