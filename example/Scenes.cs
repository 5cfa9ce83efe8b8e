// The host's scenes: MainMenuScene and GamePlayScene1..4 built in code from the objects that the
// scripts look up or reference. Art and sound are blank placeholders.
using System.Reflection;
using UnityEngine;

public static class Scenes {
	/// <summary>
	/// These are the factors Program multiplies the stick's axis by to make joystickValue.
	/// </summary>
	public const int speedX = 100, speedY = 4;

	/// <summary>
	/// The order fixes each scene's index: MainMenuScene is 0 and GamePlaySceneN is N.
	/// Engine.Load(int) and SceneDisplayAndSwitcher's indexes depend on this order. All four levels
	/// share GamePlay, which reads its number from the loaded name.
	/// </summary>
	public static void Register() {
		Engine.AddScene("MainMenuScene", MainMenu);
		for(int level = 1; level <= 4; level++)
			Engine.AddScene("GamePlayScene" + level, GamePlay);
	}

	/// <summary>
	/// The parent is set before the position, so x, y and z are world coordinates. That is why
	/// children repeat their parent's point: GoatModel at (10, 0, 10) sits at zero under the goat
	/// at (10, 0, 10).
	/// </summary>
	static GameObject Make(string name, Transform parent, float x = 0, float y = 0, float z = 0) {
		var go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.position = new Vector3(x, y, z);
		return go;
	}

	static T Add<T>(string name, Transform parent) where T : Component, new() {
		return Make(name, parent).AddComponent<T>();
	}

	static BoxCollider Box(GameObject go, float x, float y, float z, bool trigger = false) {
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = new Vector3(x, y, z);
		box.isTrigger = trigger;
		return box;
	}

	/// <summary>
	/// Every clip lasts 0.5 seconds and is added under its own name.
	/// </summary>
	static Animation Clips(GameObject go, params string[] names) {
		Animation animation = go.AddComponent<Animation>();
		foreach(string clip in names)
			animation.AddClip(new AnimationClip(clip, 0.5f), clip);
		return animation;
	}

	/// <summary>
	/// A prop stands at height 1 on the line x = 10 by default, the goat's starting line. z places
	/// it along that line, and it gets an ObjectScript and a solid 1 by 2 by 1 box.
	/// </summary>
	static GameObject Prop(string name, float z, float x = 10) {
		GameObject go = Make(name, null, x, 1, z);
		go.AddComponent<ObjectScript>();
		Box(go, 1, 2, 1);
		return go;
	}

	// A helicopter beside its pallet, with a path that starts above it.
	static Huey Helicopter(string suffix, float x, float z) {
		// The helicopter stands 10 to the right of its pallet. Its path runs at height 11, from
		// its own x at z 120 to (120, 11, 120).
		GameObject huey = Make("Huey" + suffix, null, x + 10, 0, z);
		huey.AddComponent<Rigidbody>().drag = 3;
		Box(huey, 4, 3, 8);
		huey.AddComponent<AudioSource>().clip = new AudioClip("rotor");
		huey.AddComponent<hoMove>().waypoints = new[] { new Vector3(x + 10, 11, 120), new Vector3(120, 11, 120) };
		GameObject pallet = Make("Pallet" + suffix, null, x, 0, z);
		Box(pallet, 3, 0.2f, 3);
		// The assignment's value, the Huey, is returned, so a caller can set its options on the
		// result.
		return pallet.AddComponent<PalletScript>().heli = huey.AddComponent<Huey>();
	}

	static void MainMenu() {
		Controller controller = Add<Controller>("Controller", null);
		controller.androidProPackageName = "com.example.goat.pro";
		controller.iosProAppleId = "1000000000";
		Add<AdManager>("AdManager", null);
		Add<KTAlertView>("KTAlertView", null);
		Make("Loading", null);
		Transform normal = Make("Normal", null).transform;
		Add<UILabel>("ScoreLabel", normal);
		MainMenuScript menu = Add<MainMenuScript>("MainMenu", null);
		menu.lockButton = Make("Map2Lock", normal);
		menu.lockButton2 = Make("Map3Lock", normal);
		menu.lockButton3 = Make("Map4Lock", normal);
		// Each button gets a TapHandler. Show lists these as buttons, and "tap" finds them by
		// name.
		foreach(string button in new[] { "Map1Button", "Map2Button", "Map3Button", "Map4Button", "GameCenterButton",
			"AchievementsButton", "RestoreButton", "DynamiteUnlimited", "TimeUnlimited", "RiderToggle", "MoreAppsButton" })
			Add<TapHandler>(button, normal);
		// These lookups by name only work after the loop above has made the buttons.
		menu.gameCenterButton = GameObject.Find("GameCenterButton");
		menu.achievementsButton = GameObject.Find("AchievementsButton");
		menu.restoreButton = GameObject.Find("RestoreButton");
		menu.toggleButton = GameObject.Find("RiderToggle");
		menu.toggleButton.AddComponent<UIToggle>();
		menu.dynamiteButton = GameObject.Find("DynamiteUnlimited").AddComponent<UIImageButton>();
		menu.timeButton = GameObject.Find("TimeUnlimited").AddComponent<UIImageButton>();
	}

	static UILabel Label(string name, Transform ui, string text = "") {
		UILabel label = Add<UILabel>(name, ui);
		label.text = text;
		return label;
	}

	// Each blank clip is named after the field it fills; an array gets two.
	static void FillSounds(SoundManager sound) {
		// An AudioSource field gets a new source on the manager's object, and an AudioClip field
		// gets a clip named after it. Any other field is given a two-clip array, so SoundManager's
		// public fields must be only of these three kinds.
		foreach(FieldInfo field in typeof(SoundManager).GetFields()) {
			if(field.FieldType == typeof(AudioSource))
				field.SetValue(sound, sound.gameObject.AddComponent<AudioSource>());
			else if(field.FieldType == typeof(AudioClip))
				field.SetValue(sound, new AudioClip(field.Name));
			else
				field.SetValue(sound, new[] { new AudioClip(field.Name + "1"), new AudioClip(field.Name + "2") });
		}
		// This must follow the loop, which sets countDownSource.
		sound.countDownSource.clip = new AudioClip("countDown");
	}

	static void GamePlay() {
		// "GamePlayScene3" gives level 3.
		int level = int.Parse(Application.loadedLevelName.Substring("GamePlayScene".Length));
		Transform prefabs = Make("Prefabs", null).transform;
		// Prefabs is inactive, so the bomb, the train group and the blood under it aren't woken
		// and run no scripts.
		prefabs.gameObject.SetActive(false);
		Transform ui = Make("UI", null).transform;

		GameController game = Add<GameController>("GameController", null);
		game.scoreLabel = Label("ScoreLabel", ui, "Score: 0");
		game.timeLabel = Label("TimeLabel", ui);
		game.msgLabel = Label("MsgLabel", ui);
		game.bonusLabel = Label("BonusLabel", ui);
		game.cheerLabel = Label("CheerLabel", ui, "New High Score!");
		game.loadingLabel = Label("LoadingLabel", ui);
		game.countingLabel = Label("CountingLabel", ui);
		game.explosionEffect = Make("Explosion", null);
		GameObject bomb = Make("GoatBomb", prefabs);
		Box(bomb, 1, 1, 1, true);
		GoatBombScript bombScript = bomb.AddComponent<GoatBombScript>();
		bombScript.effect = Make("BombEffect", bomb.transform);
		game.goatBomb = bomb;
		game.trainGroup = Make("TrainGroup", prefabs, 0, 1, 48);
		// There are two train cars, at x 25 and 31 on the line z = 48, tagged TrainTag. Each has
		// its VehicleScript start time set to 2.
		foreach(int x in new[] { 25, 31 }) {
			GameObject car = Make("Train" + x, game.trainGroup.transform, x, 1, 48);
			car.tag = "TrainTag";
			car.AddComponent<VehicleScript>().startTime = 2;
			car.AddComponent<Rigidbody>();
			Box(car, 6, 3, 3);
		}
		// The trigger ends at x -20 and x 70 bound the track and check for TrainTag.
		foreach(int x in new[] { -20, 70 }) {
			GameObject end = Make("TrainEnd", null, x, 1, 48);
			Box(end, 2, 4, 4, true);
			end.AddComponent<TrainEndScript>().checkTag = "TrainTag";
		}
		// One copy of the train group is made from the template under Prefabs.
		Object.Instantiate(game.trainGroup);
		Add<TapHandler>("HomeButton", ui);
		Add<TapHandler>("RestartButton", ui);

		GameObject goat = Make("Goat", null, 10, 0, 10);
		goat.tag = "Player";
		GoatController goatController = goat.AddComponent<GoatController>();
		goat.AddComponent<Rigidbody>().drag = 5;
		// Its pivot is at its feet, on the terrain, as a model's is.
		goat.AddComponent<CapsuleCollider>().center = new Vector3(0, 0.9f, 0);
		goatController.model = Make("GoatModel", goat.transform, 10, 0, 10);
		Clips(goatController.model, "jumpDown", "idle", "run", "death", "turnLeft", "explode", "angry", "howl", "walk", "jump", "attack");
		goatController.ragdoll = Make("Ragdoll", goat.transform, 10, 0, 10);
		goatController.ragdollBack = Make("RagdollBack", goatController.ragdoll.transform, 10, 0, 10);
		goatController.ragdollBack.AddComponent<Rigidbody>();
		// The ragdoll and its back start inactive.
		goatController.ragdoll.SetActive(false);
		goatController.coinLabel = Label("CoinLabel", ui);
		goatController.lightEffect = Make("LightEffect", goat.transform, 10, 0, 10);
		goatController.lightEffect.SetActive(false);
		// There are seven city effects, all starting inactive.
		goatController.cityEffects = new GameObject[7];
		for(int i = 0; i < 7; i++) {
			goatController.cityEffects[i] = Make("CityEffect" + i, goat.transform, 10, 0, 10);
			goatController.cityEffects[i].SetActive(false);
		}
		// The only blood effect is a template under the inactive Prefabs.
		goatController.bloodEffects = new[] { Make("Blood", prefabs) };
		goatController.bloodEffects[0].AddComponent<DestroyEffect>();

		FillSounds(Add<SoundManager>("SoundManager", null));

		// CameraScript takes the camera's and its target's local positions as offsets in one frame:
		// the camera rides on the goat and orbits its model.
		GameObject camera = Make("MainCamera", goat.transform, 10, 4, 2);
		camera.tag = "MainCamera";
		camera.transform.eulerAngles = new Vector3(10, 0.5f, 0);
		camera.AddComponent<Camera>();
		CameraScript cameraScript = camera.AddComponent<CameraScript>();
		cameraScript.target = goatController.model.transform;
		cameraScript.speed = 2;
		SceneDisplayAndSwitcher switcher = camera.AddComponent<SceneDisplayAndSwitcher>();
		switcher.SceneDisplayName = Application.loadedLevelName;
		// Previous and next are scene indexes. Level 1 goes back to 0, the menu. Level 4 goes on
		// to (4 + 1) % 5 = 0, the menu, and back to 3.
		switcher.PreviousScene = level - 1;
		switcher.NextScene = (level + 1) % 5;

		// The box is centred at y -1 and 2 high, so its top is at y 0, where the goat's feet
		// stand. It spans 0 to 400 on x and z.
		GameObject terrain = Make("Terrain", null, 200, -1, 200);
		terrain.tag = "TerrainTag";
		Box(terrain, 400, 2, 400);

		// The RigidbodyTrigger zone at z 14 surrounds Barrel1, which also stands at z 14.
		GameObject zone = Make("RigidbodyZone", null, 10, 1, 14);
		zone.tag = "RigidbodyTrigger";
		Box(zone, 4, 4, 4, true);
		Prop("Barrel1", 14).AddComponent<Rigidbody>();
		Prop("Heart", 16);
		for(int i = 1; i <= 3; i++)
			Prop("GoldCoin" + i, 16 + 2 * i);
		// The hydrant's Water child starts inactive.
		Make("Water", Prop("Hydrant", 24).transform, 10, 1, 24).SetActive(false);
		Prop("Fence", 26).AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;

		GameObject man = Make("Man", null, 10, 1, 34);
		man.transform.eulerAngles = new Vector3(0, 180, 0);
		Box(man, 1, 2, 1);
		// The man faces -z, back toward the goat at z 10. He can't fall or tip over.
		man.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotation;
		Clips(man, "walk").Play("walk");
		man.AddComponent<Renderer>();
		// Both the man and his model carry renderers, so Show can report them as out of sight.
		Make("ManModel", man.transform, 10, 1, 34).AddComponent<Renderer>();
		man.AddComponent<HumanScript>().canMove = true;

		// The deer faces +x, and the Grizzly further on faces -x. Each of the three animals plays
		// "walk" from the start and also has a second clip.
		GameObject deer = Make("Deer", null, 10, 1, 100);
		deer.transform.eulerAngles = new Vector3(0, 90, 0);
		Box(deer, 1, 2, 1);
		Clips(deer, "walk", "hornAttack1").Play("walk");
		deer.AddComponent<AnimalScript>();
		GameObject dinosaur = Make("Grizzly", null, 10, 1, 110);
		dinosaur.transform.eulerAngles = new Vector3(0, 270, 0);
		Box(dinosaur, 1, 2, 1);
		Clips(dinosaur, "walk", "bite").Play("walk");
		dinosaur.AddComponent<DinosourScript>();
		GameObject spider = Make("Sheep", null, 10, 1, 120);
		Box(spider, 1, 1, 1);
		Clips(spider, "walk", "attack").Play("walk");
		spider.AddComponent<SpiderScript>();

		// The truck starts off the goat's line at x -20 and moves at once toward (60, 1, 54). The
		// TruckEnd trigger at x 40 stands on its way.
		GameObject truck = Prop("Cargo_Truck", 54, -20);
		truck.GetComponent<Collider>().isTrigger = true;
		truck.AddComponent<Rigidbody>();
		hoMove truckPath = truck.AddComponent<hoMove>();
		truckPath.waypoints = new[] { new Vector3(60, 1, 54) };
		truckPath.onStart = true;
		Box(Make("TruckEnd", null, 40, 1, 54), 2, 4, 4, true).gameObject.AddComponent<VehicleEndScript>();

		// The first pallet is at (10, 0, 58) with its helicopter at (20, 0, 58). The second pallet
		// is at (16, 0, 40) with its helicopter at (26, 0, 40), with OnlyUpDown off.
		Helicopter("", 10, 58);
		Helicopter("2", 16, 40).OnlyUpDown = false;
		// This pallet, on layer 13 and tagged PalletTag, has movingPallet set and no helicopter.
		GameObject movingPallet = Make("MovingPallet", null, 10, 0, 62);
		movingPallet.layer = 13;
		movingPallet.tag = "PalletTag";
		Box(movingPallet, 3, 0.2f, 3);
		movingPallet.AddComponent<PalletScript>().movingPallet = true;

		// The plane has no gravity and flies as a trigger from x -20 to 60 and back, on the line z
		// = 68.
		GameObject plane = Make("Plane", null, -20, 1, 68);
		Box(plane, 6, 2, 6, true);
		Rigidbody planeBody = plane.AddComponent<Rigidbody>();
		planeBody.useGravity = false;
		planeBody.drag = 2;
		plane.AddComponent<hoMove>().waypoints = new[] { new Vector3(60, 1, 68), new Vector3(-20, 1, 68) };
		plane.AddComponent<PlaneScript>();

		GameObject lamp = Make("Lamp", null, 10, 1, 72);
		Box(lamp, 1, 4, 1);
		lamp.AddComponent<Renderer>();
		lamp.AddComponent<EnableDisable>();
		Prop("Gas_Tank", 76);
		// Barrel2 has an ExplosiveScript instead of a prop's ObjectScript.
		GameObject explosive = Make("Barrel2", null, 10, 1, 80);
		Box(explosive, 1, 2, 1);
		explosive.AddComponent<ExplosiveScript>();
		// The flowers and the umbrella stand at x 16, beside the goat's line. The umbrella's box
		// is a trigger, so the goat passes through it.
		Clips(Prop("Flowers", 20, 16), "sway").Play("sway");
		GameObject umbrella = Prop("Umbrella", 26, 16);
		umbrella.GetComponent<Collider>().isTrigger = true;
		Clips(umbrella, "spin").Play("spin");
		GameObject surface = Make("Water_Surface", null, 30, 0, 30);
		surface.AddComponent<Renderer>();
		surface.AddComponent<AnimateTiledTexture>();
	}
}
