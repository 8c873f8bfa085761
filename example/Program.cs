// The start, doing Unity's part: it builds in code what each scene file would hold (clips are blank placeholders),
// loads the level named on the command line and plays the typed input from stdin.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	// By build index; the levels past these have no scripts here and load empty.
	public static readonly Action[] Scenes = { MainMenu, Hunt, Seal };

	static void Main(string[] args)
	{
		// With no argument the main menu loads. A non-numeric argument makes int.Parse throw
		// before anything loads. An index at or past Scenes.Length, such as 3, loads a level with
		// no objects. Load must come before Play, because Play's commands act on the objects of
		// the loaded level.
		Engine.Load(Scenes, args.Length > 0 ? int.Parse(args[0]) : GameManager.MAINMENU);
		Engine.Play(Console.In);
	}

	static void MainMenu()
	{
		Common();
		GameObject canvas = Make("Canvas");
		MainMenuController menu = canvas.AddComponent<MainMenuController>();
		MessageManager messages = Messages(canvas);
		// The panel starts inactive, so DisplayMessage's SetActive(true) is what shows it.
		messages.m_messagePanel = Make("MessagePanel", canvas, false);
		messages.m_messageText = Add<Text>("MessageText", messages.m_messagePanel);
		menu.m_mainMusic = Clip("MainMusic");
		menu.m_buttonSfx = Clip("ButtonClick");
		menu.m_messageDelay = 1f;
		menu.m_dialogDelay = 1f;
		menu.m_loadingScreen = Make("LoadingScreen", canvas, false);
		menu.m_loadingSlider = Add<Slider>("LoadingSlider", menu.m_loadingScreen);
		menu.m_loadingText = Add<Text>("LoadingText", menu.m_loadingScreen);

		GameObject options = Make("OptionsPanel", canvas, false);
		InitOptions initOptions = options.AddComponent<InitOptions>();
		// The chained assignment gives InitOptions and the menu the same Toggle, so a "click" on
		// Tutorial flips the one state that both read.
		initOptions.m_tutorialToggle = menu.m_tutorialToggle = Add<Toggle>("Tutorial", options);
		initOptions.m_friendlyToggle = menu.m_friendlyToggle = Add<Toggle>("Friendly", options);
		// MakeButton adds listeners in the order given, so ValidateOptions is added before the
		// call that hides the panel.
		MakeButton("OK", options, menu.ValidateOptions, () => options.SetActive(false));

		GameObject tales = Make("TaleMenu", canvas, false);
		TaleMenuController taleMenu = tales.AddComponent<TaleMenuController>();
		taleMenu.m_talesPanel = Make("TalesPanel", tales);
		// Engine.Prefab takes these objects out of the scene, so they get no Awake or Start and
		// GameObject.Find cannot see them. They serve only as templates for the controller.
		taleMenu.m_defaultTalePrefab = Engine.Prefab(Make("Tale"));
		taleMenu.m_friendlyTalePrefab = Engine.Prefab(MakeButton("FriendlyTale").gameObject);
		taleMenu.m_talesByPage = 4;
		taleMenu.m_openSfx = Clip("TaleOpen");

		GameObject chest = Make("ChestMenu", canvas, false);
		ChestMenuController chestMenu = chest.AddComponent<ChestMenuController>();
		chestMenu.m_cardsPanel = Make("CardsPanel", chest);
		chestMenu.m_defaultCardPrefab = Engine.Prefab(Make("Card"));
		chestMenu.m_friendlyCardPrefab = Engine.Prefab(MakeButton("FriendlyCard").gameObject);
		chestMenu.m_cardsByPage = 6;
		chestMenu.m_choiceDarkImage = Make("ChoiceDarkImage", chest, false);
		chestMenu.m_choicePanel = Make("ChoicePanel", chest, false);
		MakeButton("Close", chestMenu.m_choicePanel, chestMenu.CloseChoicePanel);
		chestMenu.m_openSfx = Clip("ChoiceOpen");
		chestMenu.m_closeSfx = Clip("ChoiceClose");

		// The lambda defers the load until the click, when LoadOnClick gets the HUNT index.
		MakeButton("Hunt", canvas, menu.PlayButtonSfx, () => menu.LoadOnClick(GameManager.HUNT));
		MakeButton("Story", canvas, menu.PlayButtonSfx, () => tales.SetActive(true));
		// Three listeners in this order: the click sound, CheckNoHuldu, then showing the chest
		// menu.
		MakeButton("Chest", canvas, menu.PlayButtonSfx, menu.CheckNoHuldu, () => chest.SetActive(true));
		MakeButton("Options", canvas, () => options.SetActive(true));

		GameObject window = Make("Window");
		// Euler(0, 0, 5) tilts the window 5 degrees about z only.
		window.transform.localRotation = Quaternion.Euler(0f, 0f, 5f);
		window.AddComponent<TiltWindow>().m_range = new Vector2(20f, 10f);
	}

	static void Hunt()
	{
		Common();
		Make("SymbolManager").AddComponent<SymbolManager>();
		// Symbol starts inactive. When it is later set active, Engine's renderer pass sees it
		// become visible and sends OnBecameVisible to its behaviours, such as VisiblePlayer.
		GameObject symbol = Make("Symbol", null, false);
		symbol.transform.position = new Vector3(1f, 1f, 0f);
		symbol.AddComponent<Renderer>();
		GameObject sfx = Make("SymbolSfx");
		sfx.AddComponent<AudioSource>().clip = Clip("HulduCall");
		sfx.AddComponent<DelayedPlayer>().m_delay = 0.5f;
		// The sfx object is finished before Prefab removes it, so its AudioSource and
		// DelayedPlayer stay idle as a template.
		symbol.AddComponent<VisiblePlayer>().m_sfxPrefab = Engine.Prefab(sfx);

		GameObject tries = Make("Tries");
		TriesManager triesManager = tries.AddComponent<TriesManager>();
		// The stars are kept in this order, Star1 to Star3.
		triesManager.m_stars = new Image[] { Add<Image>("Star1", tries), Add<Image>("Star2", tries), Add<Image>("Star3", tries) };
		MakeButton("LoseTry", tries, triesManager.LoseOneTry);
		MakeButton("ResetTries", tries, triesManager.Reset);

		GameObject box = Make("Box");
		box.transform.position = new Vector3(0f, -1f, 0f);
		box.AddComponent<Renderer>();
		// The Collider makes the box a raycast target. With the camera at (0, 0, -10), screen
		// point (400, 140) maps to world x = (400 - 400) / 100 = 0 and y = (140 - 240) / 100 = -1.
		// That is the box's centre, and the ray's z of -10 is below the box's z + 0.5, so it hits.
		box.AddComponent<Collider>();
		box.AddComponent<Drag>();
	}

	static void Seal()
	{
		// Common returns the camera, so the capture's Animator and VortexEffect sit on the same
		// object as the Camera.
		GameObject camera = Common();
		camera.AddComponent<Animator>();
		camera.AddComponent<VortexEffect>();
		CaptureManager capture = Make("CaptureManager").AddComponent<CaptureManager>();
		capture.m_vortexDuration = 1.5f;
		capture.m_fadeDelay = 0.5f;
		capture.m_pauseDelay = 1f;
		capture.m_openDelay = 1f;
		capture.m_closeDelay = 1f;
		capture.m_lockDelay = 1f;
		capture.m_vortexAngle = 360f;
		capture.m_vortexSound = Clip("Vortex");
		capture.m_succesClip = Clip("Success");
		capture.m_chestOpening = Clip("ChestOpening");
		capture.m_chestClosing = Clip("ChestClosing");
		capture.m_chestShaking = Clip("ChestShaking");
		capture.m_lightBeamEffect = Clip("LightBeam");

		GameObject chest = Make("Chest");
		chest.AddComponent<Animator>();
		ChestManager chestManager = chest.AddComponent<ChestManager>();
		chestManager.m_successParticles = Particles("SuccessParticles", chest);
		chestManager.m_majorRayParticles = Particles("MajorRays", chest);
		chestManager.m_minorRaysParticles = Particles("MinorRays", chest);
		// With x = -2 and endX = -0.3, moveLeft is false, so the left lock moves right. The right
		// lock has 0.3 < 2, so it moves left.
		LockController leftLock = Lock("LeftLock", chest, -2f, -0.3f);
		LockController rightLock = Lock("RightLock", chest, 2f, 0.3f);
		// Each lock holds the other's object, so the twins can refer to each other. This must come
		// after both locks exist.
		leftLock.twinLock = rightLock.gameObject;
		rightLock.twinLock = leftLock.gameObject;
		chestManager.m_locks = new LockController[] { leftLock, rightLock };
		// Prefab recurses through children, and the locks, their End markers and their particles
		// were all made under the chest. So the whole group leaves the scene together, and this
		// call must come after they are built.
		capture.m_chestPrefab = Engine.Prefab(chest);

		GameObject pixie = Make("LandingPixie");
		pixie.AddComponent<LandingPixieControler>();
		Add<Animator>("PixieBody", pixie);
		Particles("PixieDust", pixie);
		GameObject trail = Make("PixieTrail", pixie);
		trail.AddComponent<TrailRenderer>();
		trail.AddComponent<TrailRendererReset>().m_trailTime = 0.5f;
		// The body, dust and trail are children of the pixie, so this one call turns all of them
		// into the template.
		capture.m_landingPixiePrefab = Engine.Prefab(pixie);

		ParticleSystem smokes = Particles("Smokes");
		// The smoke's start delay and start speed are set before Prefab, while the object is still
		// in the scene; once it is a template, Engine.Print drops any line about it.
		smokes.startDelay = 0.5f;
		smokes.startSpeed = 2f;
		SpeedDimmer dimmer = smokes.gameObject.AddComponent<SpeedDimmer>();
		dimmer.m_dimmingDelay = 1f;
		dimmer.m_finalSpeed = 0.5f;
		capture.m_smokesPrefab = Engine.Prefab(smokes.gameObject);

		ParticleSystem floorRays = Particles("FloorRays");
		floorRays.gameObject.AddComponent<AudioSource>().clip = Clip("FloorRaysHum");
		floorRays.gameObject.AddComponent<DelayedPlayer>().m_delay = 0.5f;
		capture.m_floorRaysPrefab = Engine.Prefab(floorRays.gameObject);

		GameObject canvas = Make("Canvas");
		// The index passed to MessageManager.DisplayTutorialPanel picks from this array: 0 is
		// Intro, 1 is Lock.
		Messages(canvas).m_tutorialPanels = new GameObject[] { Tutorial("Intro", canvas, capture), Tutorial("Lock", canvas, capture) };
		MakeButton("Restart", canvas, capture.Restart);
		MakeButton("Quit", canvas, capture.Quit);
	}

	// Every scene's camera, GameManager and AudioManager.
	static GameObject Common()
	{
		GameObject camera = Make("Camera");
		// The camera at z -10 puts ray origins from ScreenPointToRay at z -10. Colliders at z 0
		// pass the test p.z + 0.5 >= origin.z.
		camera.transform.position = new Vector3(0f, 0f, -10f);
		camera.AddComponent<Camera>();
		Make("GameManager").AddComponent<GameManager>();
		// Every scene builds its own AudioManager. If one kept from an earlier scene is still the
		// instance, the new one destroys itself in Awake.
		AudioManager audio = Make("AudioManager").AddComponent<AudioManager>();
		audio.m_musicSource = Add<AudioSource>("Music", audio.gameObject);
		audio.m_sfxSource = Add<AudioSource>("Sfx", audio.gameObject);
		return camera;
	}

	static MessageManager Messages(GameObject canvas)
	{
		MessageManager messages = canvas.AddComponent<MessageManager>();
		messages.m_fadeImage = Add<Image>("FadeImage", canvas);
		// The fade image starts fully black, covering each scene until a MessageManager fade
		// lowers its alpha.
		messages.m_fadeImage.color = new Color(0f, 0f, 0f, 1f);
		return messages;
	}

	static LockController Lock(string name, GameObject chest, float x, float endX)
	{
		GameObject go = Make(name, chest);
		go.transform.position = new Vector3(x, -1f, 0f);
		go.AddComponent<Collider>();
		LockController lockController = go.AddComponent<LockController>();
		// While disabled, Engine sends this lock Awake but no OnEnable, Start or Update until
		// something enables it.
		lockController.enabled = false;
		lockController.moveLeft = endX < x;
		// The end marker is placed at endX, at the lock's own height of -1, as a child of the
		// chest rather than of the lock.
		lockController.endTransform = Make(name + "End", chest).transform;
		lockController.endTransform.position = new Vector3(endX, -1f, 0f);
		lockController.arrivedParticles = Particles(name + "Particles", go);
		lockController.m_lockArrived = Clip("LockArrived");
		return lockController;
	}

	// A hidden panel whose OK ends the capture's wait.
	static GameObject Tutorial(string name, GameObject canvas, CaptureManager capture)
	{
		GameObject panel = Make(name + "Panel", canvas, false);
		// OK clears the capture's Tutorial flag, then hides its own panel.
		MakeButton(name + "OK", panel, () => capture.Tutorial = false, () => panel.SetActive(false));
		return panel;
	}

	static GameObject Make(string name, GameObject parent = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		// Passing false to SetParent keeps the object's own position values as they are. A null
		// parent leaves the object at the root.
		go.transform.SetParent(parent == null ? null : parent.transform, false);
		// Objects made inactive get no Awake from Engine until they become active in the
		// hierarchy.
		go.SetActive(active);
		return go;
	}

	static T Add<T>(string name, GameObject parent = null) where T : Component, new()
	{
		return Make(name, parent).AddComponent<T>();
	}

	/// <summary>
	/// With no calls the button gets no listeners, so a click on it does nothing, as with
	/// FriendlyTale and FriendlyCard.
	/// </summary>
	static Button MakeButton(string name, GameObject parent = null, params Action[] calls)
	{
		Button button = Add<Button>(name, parent);
		foreach (Action call in calls)
		{
			button.onClick.AddListener(call);
		}
		return button;
	}

	static ParticleSystem Particles(string name, GameObject parent = null)
	{
		GameObject go = Make(name, parent);
		go.AddComponent<Renderer>();
		return go.AddComponent<ParticleSystem>();
	}

	static AudioClip Clip(string name)
	{
		// The clip is blank apart from its name, which AudioSource prints when it plays.
		AudioClip clip = new AudioClip();
		clip.name = name;
		return clip;
	}
}
