// The host's part (Unity's scene loading from asset files), not the game's: builds each scene and prefab the scripts load.
using System.Text;
using UnityEngine;

/// <summary>
/// One builder per scene and prefab, with just the objects, names, tags, components and
/// references that the scripts look up. Blank art. The world sits around the origin; each
/// level's UI sits at y = 100 under the object named "tk2dUIManager".
/// </summary>
public static class Scenes {
	static GameObject loading;

	public static void Register () {
		WWW.handler = AdServer;
		loading = Engine.Prefab(Loading);
		Engine.AddResource("Prefab/WinMenu", WinMenu);
		Engine.AddResource("housead", HouseAd);
		Engine.AddScene("StartSurface", StartSurface);
		Engine.AddScene("ChooseLevel", ChooseLevel);
		Engine.AddScene("Help", Help);
		Engine.AddScene("Setting", Setting);
		Engine.AddScene("LoadLevelScene", LoadLevelScene);
		for(int i=1;i<=20;i++){
			Engine.AddScene("Level"+i, Level);
		}
	}

	/// <summary>
	/// The ad server's stand-in: an ad line for houseadnew's request, a few bytes for the
	/// banner image, and a web link for the click. Anything else fails (null).
	/// </summary>
	public static byte[] AdServer (string url) {
		string answer = null;
		if(url.StartsWith("http://ads.example/md.request.php")){
			answer = "ad-vg-http://ads.example/click?id=1-vg-http://ads.example/banner.png";
		}else if(url == "http://ads.example/banner.png"){
			return new byte[]{137, 80, 78, 71, 13, 10, 26, 10};
		}else if(url == "http://ads.example/click?id=1&givelink=1"){
			answer = "https://ads.example/firetruck";
		}
		return answer == null ? null : Encoding.UTF8.GetBytes(answer);
	}

	/* ---------------- helpers ---------------- */

	static GameObject Obj (string name, Transform parent, Vector3 pos) {
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = pos;
		return go;
	}

	static T Add<T> (string name, Transform parent, Vector3 pos = default(Vector3)) where T : Component {
		return Obj(name, parent, pos).AddComponent<T>();
	}

	static tk2dTextMesh Text (string name, Transform parent, Vector3 pos, string text) {
		tk2dTextMesh mesh = Add<tk2dTextMesh>(name, parent, pos);
		mesh.text = text;
		return mesh;
	}

	static tk2dButton Button (string name, Transform parent, Vector3 pos) {
		tk2dButton button = Add<tk2dButton>(name, parent, pos);
		button.gameObject.AddComponent<tk2dSprite>();
		return button;
	}

	static tk2dUIToggleButton Toggle (string name, Transform parent, Vector3 pos) {
		tk2dUIToggleButton toggle = Add<tk2dUIToggleButton>(name, parent, pos);
		toggle.onStateGO = Add<tk2dSprite>(name+"On", toggle.transform).gameObject;
		toggle.offStateGO = Add<tk2dSprite>(name+"Off", toggle.transform).gameObject;
		toggle.offStateGO.active = false;
		toggle.isOn = true;
		return toggle;
	}

	static Camera MainCamera () {
		Camera cam = Add<Camera>("Main Camera", null, new Vector3(0, 0, -10));
		cam.gameObject.tag = "MainCamera";
		AudioSource music = cam.gameObject.AddComponent<AudioSource>();
		music.loop = true;
		music.Play();
		return cam;
	}

	/* ---------------- prefabs ---------------- */

	static GameObject Loading () {
		GameObject overlay = Obj("Loading", null, new Vector3(0, 0, -5));
		Text("LoadingText", overlay.transform, Vector3.zero, "Loading...");
		return overlay;
	}

	static GameObject WinMenu () {
		GameWinMenu menu = Add<GameWinMenu>("WinMenu", null, new Vector3(0, 0, -3));
		Transform t = menu.transform;
		menu.s1 = Add<tk2dSprite>("WinStar1", t, new Vector3(-1.5f, 1, 0)).gameObject;
		menu.s2 = Add<tk2dSprite>("WinStar2", t, new Vector3(0, 1.3f, 0)).gameObject;
		menu.s3 = Add<tk2dSprite>("WinStar3", t, new Vector3(1.5f, 1, 0)).gameObject;
		menu.nextButton = Add<tk2dUIItem>("WinNextButton", t, new Vector3(2.4f, -1.5f, 0));
		menu.resetButton = Add<tk2dUIItem>("WinResetButton", t, new Vector3(0.8f, -1.5f, 0));
		menu.chooseButton = Add<tk2dUIItem>("WinChooseButton", t, new Vector3(-0.8f, -1.5f, 0));
		menu.backButton = Add<tk2dUIItem>("WinBackButton", t, new Vector3(-2.4f, -1.5f, 0));
		menu.starSound = Add<AudioSource>("StarSound", t);
		menu.winSound = Add<AudioSource>("WinSound", t);
		menu.loadingPlayerPrefs = loading;
		return menu.gameObject;
	}

	static GameObject HouseAd () {
		// houseadnew renames the object four levels above it to "housead".
		GameObject root = Obj("housead", null, new Vector3(0, 0, -4));
		Transform t = root.transform;
		foreach(string level in new string[]{"HouseAdCamera", "HouseAdAnchor", "HouseAdPanel"}){
			t = Obj(level, t, Vector3.zero).transform;
		}
		Add<UITexture>("HouseAdBanner", t).gameObject.AddComponent<houseadnew>();
		return root;
	}

	/* ---------------- menus ---------------- */

	static void StartSurface () {
		MainCamera();
		StartSurfaceControl menu = Add<StartSurfaceControl>("StartSurfaceControl", null);
		menu.b_StartGame = Add<tk2dUIItem>("StartButton", menu.transform, new Vector3(3, 1.5f, 0));
		menu.b_StartGame.gameObject.AddComponent<AudioSource>();
		menu.b_MoreGame = Add<tk2dUIItem>("MoreGameButton", menu.transform, new Vector3(3, 0.5f, 0));
		menu.b_Setting = Add<tk2dUIItem>("SettingButton", menu.transform, new Vector3(3, -0.5f, 0));
		menu.b_Help = Add<tk2dUIItem>("HelpButton", menu.transform, new Vector3(3, -1.5f, 0));
		menu.loadingPlayerPrefs = loading;

		DisplayWidgetsControl overlay = Add<DisplayWidgetsControl>("DisplayWidgetsControl", null, new Vector3(0, 0, -1));
		overlay.widgets = new GameObject[]{
			Add<tk2dSprite>("Widget1", overlay.transform).gameObject,
			Add<tk2dSprite>("Widget2", overlay.transform).gameObject};
		overlay.widgets[1].transform.localScale = Vector3.zero;
		overlay.buttons = new tk2dUIItem[]{Add<tk2dUIItem>("WidgetButton", overlay.transform, new Vector3(0, -2, 0))};

		StartSurfaceButtonControl box = Add<StartSurfaceButtonControl>("StartSurfaceButtonControl", null, new Vector3(-3, -1, 0));
		box.gameObject.AddComponent<tk2dSprite>();
		box.animator = box.gameObject.AddComponent<tk2dSpriteAnimator>();
		box.t_Pic = Add<tk2dSprite>("BoxPic", box.transform, new Vector3(0, 1, 0));
		box.t_txt = Add<tk2dSprite>("BoxText", box.transform, new Vector3(0, 1.6f, 0));

		Add<tk2dSprite>("Title", null, new Vector3(-3, 3, 0)).gameObject.AddComponent<SetEnglishVersion>();
		Add<advertisement>("Advertisement", null).loadtype = 1;
	}

	static void ChooseLevel () {
		MainCamera();
		ChooseLevelControl menu = Add<ChooseLevelControl>("ChooseLevelControl", null);
		menu.loadingPlayerPrefs = loading;
		menu.pageInterval = 3.5f;
		menu.pagesParent = Obj("Pages", null, Vector3.zero);
		menu.pages = new GameObject[2];
		menu.dots = new tk2dSprite[2];
		for(int p=0;p<2;p++){
			menu.pages[p] = Obj("Page"+(p+1), menu.pagesParent.transform, new Vector3(p*menu.pageInterval, 0, 0));
			menu.dots[p] = Add<tk2dSprite>("Dot"+(p+1), menu.transform, new Vector3(p*0.4f-0.2f, -2.5f, 0));
			for(int i=0;i<10;i++){
				LevelButton(p*10+i+1, menu.pages[p].transform, new Vector3(-1.2f+(i%5)*0.6f, 0.4f-(i/5)*0.8f, 0));
			}
		}
		menu.dots[0].transform.localScale = new Vector3(2, 2, 2);
		menu.b_Goback = Add<tk2dUIItem>("BackButton", menu.transform, new Vector3(-7, 4, 0));
	}

	static void LevelButton (int level, Transform page, Vector3 pos) {
		// LevelButtonControl reads the level number from index 7 of "Button_<n>".
		LevelButtonControl b = Add<LevelButtonControl>("Button_"+level, page, pos);
		b.button = b.gameObject.AddComponent<tk2dUIItem>();
		b.lockLevel = Add<tk2dSprite>("Lock", b.transform);
		b.one = Add<tk2dSprite>("One", b.transform, new Vector3(0.1f, 0, 0));
		b.ten = Add<tk2dSprite>("Ten", b.transform, new Vector3(-0.1f, 0, 0));
		b.star1 = Add<tk2dSprite>("Star1", b.transform, new Vector3(-0.15f, -0.25f, 0));
		b.star2 = Add<tk2dSprite>("Star2", b.transform, new Vector3(0, -0.25f, 0));
		b.star3 = Add<tk2dSprite>("Star3", b.transform, new Vector3(0.15f, -0.25f, 0));
	}

	static void Help () {
		MainCamera();
		HelpControl help = Add<HelpControl>("HelpControl", null);
		help.pageInterval = 3.5f;
		help.pagesParent = Obj("HelpPages", null, Vector3.zero);
		help.helpPages = new GameObject[3];
		help.dots = new tk2dSprite[3];
		for(int p=0;p<3;p++){
			help.helpPages[p] = Add<tk2dSprite>("HelpPage"+(p+1), help.pagesParent.transform, new Vector3(p*help.pageInterval, 0, 0)).gameObject;
			help.dots[p] = Add<tk2dSprite>("Dot"+(p+1), help.transform, new Vector3(p*0.4f-0.4f, -2.5f, 0));
		}
		help.dots[0].transform.localScale = new Vector3(2, 2, 2);
		help.title1 = Add<tk2dSprite>("Title1", help.transform, new Vector3(0, 3, 0));
		help.title2 = Add<tk2dSprite>("Title2", help.transform, new Vector3(0, 3, 0));
		help.linkItem = Add<tk2dUIItem>("LinkItem", help.transform, new Vector3(5, -3, 0));
		help.b_Goback = Add<tk2dUIItem>("BackButton", help.transform, new Vector3(-7, 4, 0));
	}

	static void Setting () {
		MainCamera();
		SettingControl setting = Add<SettingControl>("SettingControl", null);
		setting.soundButton = Toggle("SoundButton", setting.transform, new Vector3(0, 1, 0));
		setting.musicButton = Toggle("MusicButton", setting.transform, new Vector3(0, -1, 0));
		setting.b_Goback = Add<tk2dUIItem>("BackButton", setting.transform, new Vector3(-7, 4, 0));
	}

	static void LoadLevelScene () {
		changeScene loader = Add<changeScene>("changeScene", null);
		loader.text = Text("ProgressText", loader.transform, Vector3.zero, "0");
	}

	/* ---------------- a level ---------------- */

	/// <summary>
	/// Every level: the truck at the origin facing +z, one fire 10 m ahead (within the cannon's
	/// 20 m range), a parking zone off to the side, and the driving and spraying UI.
	/// </summary>
	static void Level () {
		// Top face at y = 0; the wheels' raycasts land on it.
		Add<BoxCollider>("Ground", null, new Vector3(0, -0.5f, 0)).size = new Vector3(200, 1, 200);

		Car car = Truck();

		FireParticleControl fire = Add<FireParticleControl>("Fire", null, new Vector3(0, 1.5f, 10));
		fire.gameObject.tag = "Fire";
		// 41 flames at 5 a second go out in about 8 s of spraying, within the 15 s of water.
		fire.decreaseSpeed = 5;
		fire.gameObject.AddComponent<BoxCollider>().size = new Vector3(2, 2, 2);
		fire.particle = new ParticleEmitter[3];
		for(int i=0;i<3;i++){
			fire.particle[i] = Add<ParticleEmitter>("Flame"+(i+1), fire.transform);
		}

		// Only the truck can reach the parking cubes: they float above the ground, away from
		// everything else (StopCube reads other.attachedRigidbody).
		StopStage stage = Add<StopStage>("StopStage", null, new Vector3(6, 0, 8));
		stage.cube1 = StopCube("StopCube1", stage.transform, new Vector3(0, 1, -2));
		stage.cube2 = StopCube("StopCube2", stage.transform, new Vector3(0, 1, 2));

		CameraFollow god = Add<CameraFollow>("GodCamera", null, new Vector3(0, 7, -10));
		god.gameObject.AddComponent<Camera>();
		god.gameObject.tag = "MainCamera";

		Add<advertisement>("Advertisement", null).loadtype = 2;

		GameMain main = Add<GameMain>("GameMain", null);
		main.gameObject.tag = "Main";
		main.time = 100;
		main.winGold = 20;
		main.winGilver = 10;
		main.winCopper = 5;
		main.carTarget = car;
		main.fistCamera = car.fistCamera;
		main.godCamera = god;
		main.loadingPlayerPrefs = loading;
		main.bgmSound = main.gameObject.AddComponent<AudioSource>();
		LevelUI(main);
		Sprayer(car, main);
	}

	static Car Truck () {
		Car car = Add<Car>("Car", null, new Vector3(0, 1, 0));
		car.gameObject.AddComponent<Rigidbody>();
		BoxCollider body = car.gameObject.AddComponent<BoxCollider>();
		body.center = new Vector3(0, 0.5f, 0);
		body.size = new Vector3(2, 1, 5);
		car.gameObject.AddComponent<physicStop>();
		car.wfl = Wheel("WheelFL", car.transform, new Vector3(-1, -0.5f, 1.8f));
		car.wfr = Wheel("WheelFR", car.transform, new Vector3(1, -0.5f, 1.8f));
		car.wbl = Wheel("WheelBL", car.transform, new Vector3(-1, -0.5f, -1.8f));
		car.wbr = Wheel("WheelBR", car.transform, new Vector3(1, -0.5f, -1.8f));
		car.fistCamera = Add<Camera>("FirstCamera", car.transform, new Vector3(0, 1.8f, 1.5f));
		car.godPoint = Obj("GodPoint", car.transform, new Vector3(0, 6, -10)).transform;
		car.leftLight = Add<Renderer>("LeftLight", car.transform, new Vector3(-0.8f, 0.5f, -2.5f)).gameObject;
		car.rightLight = Add<Renderer>("RightLight", car.transform, new Vector3(0.8f, 0.5f, -2.5f)).gameObject;
		car.motoSound = Add<AudioSource>("Engine", car.transform);
		return car;
	}

	static WheelCollider Wheel (string name, Transform car, Vector3 pos) {
		WheelCollider wheel = Add<WheelCollider>(name, car, pos);
		wheel.radius = 0.5f;
		wheel.suspensionDistance = 0.2f;
		Add<wheelbang>(name+"Mesh", car, pos).CorrespondingCollider = wheel;
		return wheel;
	}

	static StopCube StopCube (string name, Transform stage, Vector3 pos) {
		StopCube cube = Add<StopCube>(name, stage, pos);
		cube.gameObject.AddComponent<Renderer>();
		cube.gameObject.AddComponent<BoxCollider>().size = new Vector3(3, 1, 1);
		return cube;
	}

	/// <summary>
	/// The water cannon on the truck. Its folded angles make OpenSpray take 3.5 s at
	/// rotationSpeed 10 (support 60 to 75, roller 335 to 345, arm 70 to 80).
	/// </summary>
	static void Sprayer (Car car, GameMain main) {
		SprayControl spray = Add<SprayControl>("Sprayer", car.transform, new Vector3(0, 1.5f, 1));
		Transform t = spray.transform;
		spray.spraySupport = Obj("SpraySupport", t, Vector3.zero);
		spray.spraySupport.transform.localRotation = Quaternion.Euler(0, 0, 60);
		spray.spraySupport.AddComponent<AudioSource>();
		spray.roller = Obj("Roller", t, new Vector3(0, 0, -1));
		spray.roller.transform.localRotation = Quaternion.Euler(335, 0, 0);
		spray.sprayHorizontal = Obj("SprayHorizontal", t, new Vector3(0, 0.3f, 0));
		spray.sprayVertical = Obj("SprayVertical", spray.sprayHorizontal.transform, new Vector3(0, 0.2f, 0));
		spray.sprayVertical.transform.localRotation = Quaternion.Euler(0, 0, 70);
		spray.waterSpray = Add<ParticleSystem>("WaterSpray", spray.sprayVertical.transform, new Vector3(0, 0.5f, 0));
		spray.waterSpray.gameObject.AddComponent<AudioSource>();
		spray.sprayCamera = Add<Camera>("SprayCamera", t, new Vector3(0, 1, -1));
		// Part of the truck (its attachedRigidbody is the truck's), where the water lands: on the fire.
		spray.sprayingCollider = Add<BoxCollider>("SprayCollider", car.transform, new Vector3(0, 0.5f, 10));
		spray.sprayingCollider.size = Vector3.one;
		spray.range = 20;
		spray.waterRemain = 10;
		spray.rotationSpeed = 10;
		spray.verticalRotationLimit = new Vector2(60, 110);
		spray.horizontalRotationLimit = new Vector2(-30, 30);
		spray.joyRocker = main.joyRocker;
		spray.sprayButton = main.sprayButton;
		spray.gameMainScript = main;
	}

	/// <summary>
	/// The level's UI, on an orthographic camera at y = 100 (8.3 x 5 units to the screen's edges).
	/// </summary>
	static void LevelUI (GameMain main) {
		GameObject root = Obj("tk2dUIManager", null, new Vector3(0, 100, 0));
		main.uiManager = root.AddComponent<tk2dUIManager>();
		Transform ui = root.transform;
		Camera uiCamera = Add<Camera>("UICamera", ui, new Vector3(0, 0, -10));

		main.Timetext = Text("TimeText", ui, new Vector3(0, 4.4f, 0), "Time:100s");
		main.rangeAndDistance = Text("RangeText", ui, new Vector3(-5, 4.4f, 0), "");
		main.tipTextMesh = Text("TipText", ui, new Vector3(0, 2, 0), "");
		main.waterRemainGameObject = Obj("WaterRemain", ui, new Vector3(-7.5f, 1, 0));
		main.slotWater = Add<tk2dTiledSprite>("SlotWater", main.waterRemainGameObject.transform);
		main.slotWater.dimensions = new Vector2(40, 226);
		main.remainPercentWater = Text("WaterPercentText", main.waterRemainGameObject.transform, new Vector3(0, -1.5f, 0), "100");

		// Driving controls; in spray mode the spray button and joystick take their places.
		PanCtrl pan = Add<PanCtrl>("Pan", ui, new Vector3(-5.8f, -2.9f, 0));
		pan.gameObject.AddComponent<tk2dSprite>();
		pan.gameObject.AddComponent<BoxCollider>().size = new Vector3(3, 3, 0.2f);
		pan.dotSprite = Add<tk2dSprite>("PanDot", pan.transform, new Vector3(0, 1.2f, 0));
		pan.UIcamera = uiCamera;
		main.pan = pan;
		main.gasButton = Button("GasButton", ui, new Vector3(5.8f, -2.9f, 0));
		main.breakeButton = Button("BrakeButton", ui, new Vector3(3.8f, -2.9f, 0));
		main.TierodButton = Toggle("TierodButton", ui, new Vector3(2, -2.9f, 0));
		main.sprayButton = Button("SprayButton", ui, new Vector3(-5.8f, -2.9f, 0));
		main.joyBackdrop = Add<tk2dSprite>("JoyBackdrop", ui, new Vector3(5.8f, -2.9f, 0));
		GameObject rocker = Obj("JoyRocker", ui, new Vector3(5.8f, -2.9f, 0));
		rocker.AddComponent<GUITexture>().pixelInset = new Rect(600, 20, 160, 160);
		main.joyRocker = rocker.AddComponent<MPJoystick>();

		main.changeSprayState = Toggle("ChangeSprayStateButton", ui, new Vector3(7, 0, 0));
		main.changeViewButton = Toggle("ChangeViewButton", ui, new Vector3(7, 2, 0));
		main.stopButton = Toggle("StopButton", ui, new Vector3(7.5f, 4.2f, 0));

		StopMenu stop = Add<StopMenu>("StopMenu", ui, new Vector3(0, 0, -1));
		stop.continueButton = Add<tk2dUIItem>("StopContinueButton", stop.transform, new Vector3(0, 1, 0));
		stop.retryButton = Add<tk2dUIItem>("StopRetryButton", stop.transform, new Vector3(0, 0, 0));
		stop.chooseButton = Add<tk2dUIItem>("StopChooseButton", stop.transform, new Vector3(0, -1, 0));
		stop.backButton = Add<tk2dUIItem>("StopBackButton", stop.transform, new Vector3(0, -2, 0));
		stop.textSprite = Add<tk2dSprite>("StopText", stop.transform, new Vector3(0, 2, 0));
		stop.stopButton = main.stopButton;
		main.stopMenu = stop;

		GameOverMenu over = Add<GameOverMenu>("GameOverMenu", ui, new Vector3(0, 0, -2));
		over.retryButton = Add<tk2dUIItem>("GameOverRetryButton", over.transform, new Vector3(0, 0, 0));
		over.chooseButton = Add<tk2dUIItem>("GameOverChooseButton", over.transform, new Vector3(0, -1, 0));
		over.backButton = Add<tk2dUIItem>("GameOverBackButton", over.transform, new Vector3(0, -2, 0));
		over.textSprit = Add<tk2dSprite>("GameOverText", over.transform, new Vector3(0, 2, 0));
		over.gameOverSound = over.gameObject.AddComponent<AudioSource>();
	}
}
