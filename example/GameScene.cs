// The host's part: the "InGame" scene, built in code as the editor scene held it: camera, level
// layers and creators, player manager, pooler, the HUD, the menus and screens with the inspector
// fields and events the scripts expect, the back-key plug-in, and TG_Initializer last.
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
	/// <summary>
	/// Assembles the gameplay scene entirely in code. It sets global gravity, then builds a
	/// following camera, the shared static-vars object, the pooler and player manager, and
	/// scrolling layers placed at different depths. It then builds one ground object that carries
	/// the building, enemy, obstacle and ground creators. Tuning then fills the static vars with
	/// level numbers and prefabs, and Canvas builds every HUD element, menu and screen and stores
	/// each one back on those vars. The back-key plug-in and initializer come last, so they are
	/// added only after every field above has been assigned.
	/// </summary>
	static class GameScene
	{
		public static void Build()
		{
			// Physics.gravity is a global setting, so this value stays in force after the scene is
			// built and after later scene loads.
			Physics.gravity = new Vector3(0, -40f, 0);

			GameObject cam = Go("Main Camera", null, 0, 0, -20);
			// The tag is what makes Camera.main return this camera.
			cam.tag = "MainCamera";
			cam.AddComponent<Camera>();
			cam.AddComponent<TG_CameraFollowTarget>().offsetX = 8f;
			GameObject plane = Go("FillScreenPlane", cam.transform);
			plane.AddComponent<MeshRenderer>();
			plane.AddComponent<TG_FillScreen>();

			// Made before the layers, so its Start (the theme) runs before theirs.
			TG_StaticVars vars = Go("StaticVars").AddComponent<TG_StaticVars>();

			// Pooled objects are kept under the child "Pool", not directly under "Pooler".
			GameObject pooler = Go("Pooler");
			pooler.AddComponent<TG_ObjectPooler>().poolerParent = Go("Pool", pooler.transform);
			TG_PlayerManager players = Go("PlayerManager").AddComponent<TG_PlayerManager>();
			players.maxHeroes = 5;
			players.powerUpTime = 10f;

			vars.CanvasBackgroundParent = Ui("CanvasBackground", null);
			// The layers get smaller speeds as z grows: foreground at -4 moves at 0.5, the
			// backgrounds at 20, 30 and 40 at 0.3, 0.2 and 0.1, and the clouds at 50 at 0.05. The
			// camera at z -20 sees the foreground in front of the ground at z 0.
			vars.Background0Parent = Layer<TG_CreateBackground0>("Background0", 40f, 0.1f, 3);
			vars.Background1Parent = Layer<TG_CreateBackground1>("Background1", 30f, 0.2f, 3);
			vars.Background2Parent = Layer<TG_CreateBackground2>("Background2", 20f, 0.3f, 3);
			vars.CloudParent = Layer<TG_CreateClouds>("Clouds", 50f, 0.05f, 4);
			vars.ObjectParent = Go("Objects");
			vars.ObjectParent.AddComponent<TG_ObjectParentUpdater>();
			// Player's roof report walks this object's children and reads a TG_Building from each,
			// so only building objects should end up under it.
			GameObject grounds = Go("Grounds");
			grounds.AddComponent<TG_BuildingCreator>();
			grounds.AddComponent<TG_EnemyCreator>().enemyPrefabs = new List<GameObject>(Prefabs.Enemies);
			TG_ObstacleCreator obstacles = grounds.AddComponent<TG_ObstacleCreator>();
			obstacles.obstaclePrefabs = new List<GameObject>(Prefabs.Obstacles);
			// Both prefab lists are copied into new lists, so later changes to them leave the
			// Prefabs arrays untouched.
			obstacles.maxCount = 1;
			grounds.AddComponent<TG_CreateGrounds>();
			vars.GroundParent = grounds;
			vars.ForegroundParent = Layer<TG_CreateForeground>("Foreground", -4f, 0.5f, 6);

			Tuning(vars);
			Canvas(vars);

			GameObject back = Go("StartAppBackPlugin");
			back.AddComponent<StartAppBackPlugin>();
			// The initializer is added last, after every static-vars field and every screen has
			// been set.
			Go("Initializer").AddComponent<TG_Initializer>();
		}

		/// <summary>
		/// The constraint is what gives access to speed and minCount. The GameObject is returned,
		/// not the component, because the static-vars parent fields hold GameObjects.
		/// </summary>
		static GameObject Layer<T>(string name, float z, float speed, int count) where T : TG_CreateAnotherOnTheEnd
		{
			GameObject go = Go(name, null, 0, 0, z);
			T layer = go.AddComponent<T>();
			layer.speed = speed;
			layer.minCount = count;
			return go;
		}

		/// <summary>Tuning that makes a run playable: gaps can be jumped, roofs stay in view.</summary>
		static void Tuning(TG_StaticVars v)
		{
			// Each feature gets a starting Min and Max and a difficulty step with a cap, and every
			// Min/Max pair here keeps Min at or below Max. The caps lie beyond the starting
			// ranges: the gap cap of 9 is above 6, the height cap of 2.5 is above 1.5, the
			// distance floor of 15 is below 25, and the indoor floor of 10 is below 20.
			v.increaseDifficultyEvery = 100;
			v.groundGapRangeMin = 3; v.groundGapRangeMax = 6; v.diffGroundGapIncreaseBy = 0.2f; v.diffGroundGapMax = 9; v.diffGroundGapRangeMax = 3;
			v.groundHeightDiffMin = 0; v.groundHeightDiffMax = 1.5f; v.diffHeightDiffIncreaseBy = 0.1f; v.diffHeightDiffMax = 2.5f; v.diffHeightDiffRangeMax = 1;
			v.groundDistanceMin = 25; v.groundDistanceMax = 45; v.diffGroundDistDecreaseBy = 1; v.diffGroundDistMin = 15; v.diffGroundDistRangeMax = 10;
			v.insideBuildingAppearsEveryMin = 20; v.insideBuildingAppearsEveryMax = 30; v.diffInsideBuildingAppearsDecreaseBy = 1;
			v.diffInsideBuildingAppearsMin = 10; v.diffInsideBuildingAppearsRangeMax = 5;
			v.groundInitYViewPort = 0.3f;
			v.cloudSpeedMin = 0.5f; v.cloudSpeedMax = 1.5f; v.cloudYMin = 6; v.cloudYMax = 10;
			// Set to an empty list rather than left unassigned.
			v.markerPrefabs = new List<GameObject>();
			v.coinPrefab = Prefabs.Coin;
			v.powerupPrefab = Prefabs.PowerUp;
			v.coinLayoutPrefabs = new List<GameObject>(Prefabs.CoinLayouts);
			v.lampPlayerPrefab = Prefabs.LampPlayer;
			v.lampWallPrefab = Prefabs.LampWall;
			v.glassPrefab = Prefabs.Glass;
			// The masks are bit masks: layer 5, Unity's built-in UI layer, gives 32, and
			// Build.GroundLayer 8 gives 256.
			v.layerMaskUI = 1 << 5;
			v.layerMaskGround = 1 << GroundLayer;
			v.particlePuff = Prefabs.Puff;
			v.particleBoom = Prefabs.Boom;
			v.particleCrash = Prefabs.Crash;
			v.particlePow = new List<GameObject>(Prefabs.Pows);
		}

		/// <summary>
		/// Every screen is a child of one root named "Canvas". Player treats the children of an
		/// active root with exactly that name as the screens, and lists them in this creation
		/// order.
		/// </summary>
		static void Canvas(TG_StaticVars vars)
		{
			Transform canvas = Ui("Canvas", null).transform;
			vars.inGameMenuBar = Hud(canvas);
			vars.mainMenuBar = MainMenu(canvas);
			vars.challengesScreen = ChallengesScreen(canvas);
			vars.resultScreen = ResultScreen(canvas);
			vars.princessScreen = PrincessScreen(canvas);
			vars.giftScreen = GiftScreen(canvas);
			vars.gatchaScreen = GatchaScreen(canvas);
			vars.settingScreen = SettingsScreen(canvas);
			vars.creditScreen = CreditScreen(canvas);
			vars.motorPowerUpUI = PowerUpPrompt(canvas);
			vars.newHeroJoinsUI = NewHeroPrompt(canvas);
		}

		static TG_InGameMenuBar Hud(Transform canvas)
		{
			GameObject hud = Ui("HUD", canvas);
			TG_InGameMenuBar bar = hud.AddComponent<TG_InGameMenuBar>();
			bar.distanceValue = Label(hud.transform, "Distance", "0 m", -400, 280);
			bar.coinIcon = Picture(hud.transform, "CoinIcon", 1, -100, 280).gameObject;
			bar.coinValue = Label(hud.transform, "Coins", "0", -60, 280);
			bar.enemyValue = Label(hud.transform, "Kills", "0/0", 300, 280);
			// The fuel bar starts at alpha 0, which Player.Visible treats as hidden below 0.05,
			// until its fadeIn tween brings it to 1.
			GameObject fuel = Picture(hud.transform, "Fuel", 0f, 0, 240).gameObject;
			bar.sliderFuelObject = fuel;
			bar.sliderFuel = fuel.AddComponent<Slider>();
			Anim(fuel, "fadeIn", DOTweenAnimationType.Fade, 0.3f, 1f);
			Anim(fuel, "fadeOut", DOTweenAnimationType.Fade, 0.3f, 0f);
			// The lambdas read TG_GameManager.instance at click time, so they rely on the Boot
			// scene's managers already existing.
			Btn(hud.transform, "Jump", () => TG_GameManager.instance.Jump(), -400, -260);
			Btn(hud.transform, "Attack", () => TG_GameManager.instance.Attack(), 400, -260);
			return bar;
		}

		static TG_MainMenuBar MainMenu(Transform canvas)
		{
			GameObject menu = Ui("MainMenu", canvas);
			TG_MainMenuBar bar = menu.AddComponent<TG_MainMenuBar>();
			Text title = Label(menu.transform, "Title", "ROOFTOP HEROES", 0, 150);
			// "SelectHeroScene" must match a scene name registered in Player.Start. The Settings
			// button gets no listener here.
			Button hero = Btn(menu.transform, "Hero", () => bar.ChangeScene("SelectHeroScene"), -120, -50);
			Button setting = Btn(menu.transform, "Settings", null, 120, -50);
			Text touch = Label(menu.transform, "TouchToStart", "TOUCH TO START", 0, -180);
			bar.title = title.gameObject;
			bar.heroButton = hero.gameObject;
			bar.settingButton = setting.gameObject;
			bar.touchToStartText = touch.gameObject;
			// Title, Hero, Settings and the touch prompt all start transparent and each gets show,
			// show2 and hide fades. Their Graphic is a Text for labels and the Image that Btn adds
			// for buttons.
			foreach (GameObject part in new[] { title.gameObject, hero.gameObject, setting.gameObject, touch.gameObject })
			{
				Graphic g = part.GetComponent<Graphic>();
				g.color = new Color(1, 1, 1, 0);
				bool last = part == touch.gameObject;
				// Only the last part, the touch prompt, gets the completion callbacks. All four
				// fades of a kind share one duration, so each bar callback fires once, when the
				// whole group finishes, rather than four times.
				Anim(part, "show", DOTweenAnimationType.Fade, 0.5f, 1f, default, false, last ? bar.MakeShowComplete : null);
				Anim(part, "show2", DOTweenAnimationType.Fade, 0.5f, 1f, default, false, last ? bar.MakeShowComplete : null);
				Anim(part, "hide", DOTweenAnimationType.Fade, 0.3f, 0f, default, false, last ? bar.MakeHideComplete : null);
			}
			return bar;
		}

		static TG_ChallengesScreen ChallengesScreen(Transform canvas)
		{
			TG_UIAnimations ui = FadingScreen("Challenges", canvas);
			GameObject go = ui.gameObject;
			TG_ChallengesScreen screen = go.AddComponent<TG_ChallengesScreen>();
			// GetComponent returns the first DOTweenAnimation on the object, which FadingScreen
			// adds as "fadeIn". The challenge check therefore starts once the fade-in completes.
			go.GetComponent<DOTweenAnimation>().onComplete.AddListener(() => screen.CheckChallengeCurrent(0));
			Label(go.transform, "Heading", "CHALLENGES", 0, 220);
			screen.challengeObjectsCurrent = new List<GameObject>();
			screen.challengeObjectsNext = new List<GameObject>();
			for (int i = 0; i < 3; i++)
			{
				// The loop variable is copied because the lambdas would otherwise all capture the
				// same i and see 3 by the time they run.
				int row = i;
				// Rows sit at y 100, 0 and -100. Current rows start at x 0 and leave to x -500,
				// and next rows start at x 500 and arrive at x 0. Player.Visible hides a UI object
				// whose |x| exceeds half the screen width, so rows at ±500 count as off screen
				// only on screens narrower than 1000 px.
				float y = 100 - i * 100;
				GameObject current = ChallengeRow(go.transform, "Challenge" + (i + 1), 0, y);
				Anim(current, "headOut", DOTweenAnimationType.LocalMove, 0.4f, 0, new Vector3(-500, y, 0), false, () => screen.PositionBack1(row));
				GameObject next = ChallengeRow(go.transform, "NextChallenge" + (i + 1), 500, y);
				Anim(next, "headIn", DOTweenAnimationType.LocalMove, 0.4f, 0, new Vector3(0, y, 0), false, () => screen.PositionBack2(row));
				screen.challengeObjectsCurrent.Add(current);
				screen.challengeObjectsNext.Add(next);
			}
			screen.nextButton = Btn(go.transform, "Next", null, 0, -240);
			// Player.Visible treats the Next button as hidden while it is transparent, until its
			// fadeIn tween completes.
			screen.nextButton.GetComponent<Image>().color = new Color(1, 1, 1, 0);
			Anim(screen.nextButton.gameObject, "fadeIn", DOTweenAnimationType.Fade, 0.3f, 1f);
			GameObject bonus = Ui("CoinBonus", go.transform);
			Label(bonus.transform, "BonusText", "");
			screen.coinChallengeBonus = bonus.AddComponent<TG_CoinChallengeBonus>();
			bonus.SetActive(false);
			go.SetActive(false);
			return screen;
		}

		static GameObject ChallengeRow(Transform parent, string name, float x, float y)
		{
			GameObject row = Ui(name, parent, x, y);
			TG_ChallengeItem item = row.AddComponent<TG_ChallengeItem>();
			item.checkedBox = Picture(row.transform, "Checked", 1, -300).gameObject;
			item.uncheckedBox = Picture(row.transform, "Unchecked", 1, -300).gameObject;
			item.title = Label(row.transform, "Title", "", -100);
			item.currentProgress = Label(row.transform, "Progress", "", 250);
			item.slider = Ui("Slider", row.transform, 100, -30).AddComponent<Slider>();
			item.whiteImage = Picture(row.transform, "White", 0f);
			// With 2 loops and Yoyo, the white overlay goes from 0 up to 0.8 and back to 0, giving
			// a single flash.
			Anim(item.whiteImage.gameObject, "start", DOTweenAnimationType.Fade, 0.2f, 0.8f).loops = 2;
			item.whiteImage.GetComponent<DOTweenAnimation>().loopType = LoopType.Yoyo;
			item.ps = Particles("Sparkles", row.transform);
			return row;
		}

		static TG_ResultScreen ResultScreen(Transform canvas)
		{
			TG_UIAnimations ui = FadingScreen("Result", canvas);
			GameObject go = ui.gameObject;
			TG_ResultScreen screen = go.AddComponent<TG_ResultScreen>();
			// The result animation starts when the screen's first tween, its fadeIn, completes.
			go.GetComponent<DOTweenAnimation>().onComplete.AddListener(screen.StartAnimating);
			Transform t = go.transform;
			screen.arrayTitle = new[] { "WELL DONE!", "GREAT RUN!", "KEEP RUNNING!", "HEROIC!" };
			screen.titleText = Label(t, "Title", "", 0, 250);
			screen.distanceText = Label(t, "Distance", "", 0, 180);
			screen.newBest = Label(t, "NewBest", "NEW BEST!", 200, 180);
			screen.bestDistanceText = Label(t, "Best", "", 0, 140);
			screen.coinsEarned = Label(t, "CoinsEarned", "", 0, 100);
			screen.particle = Particles("BestParticles", t);
			screen.heroPlaceHolder = Ui("HeroPlaceHolder", t, -300, 0);
			Ui("Placeholder", screen.heroPlaceHolder.transform);
			screen.iconCage = Picture(t, "Cage", 1, 300, 40);
			screen.slider = Ui("Destination", t, 0, 40).AddComponent<Slider>();
			screen.destinationValue = Label(t, "DestinationValue", "", 0, 10);
			screen.destParticle = Particles("DestinationParticles", t);

			// The button group starts at alpha 0, and Player.Visible checks the alpha of every
			// parent. All eight buttons under it therefore count as hidden until the group fades
			// in.
			GameObject buttons = Picture(t, "Buttons", 0f).gameObject;
			Anim(buttons, "fadeIn", DOTweenAnimationType.Fade, 0.3f, 1f);
			Anim(buttons, "fadeOut", DOTweenAnimationType.Fade, 0.3f, 0f);
			// tweens2 receives the group's first tween, its fadeIn. None of the buttons below get
			// listeners here.
			ui.tweens2.Add(buttons.GetComponent<DOTweenAnimation>());
			Transform b = buttons.transform;
			screen.nextButton = Btn(b, "Next", null, 300, -250);
			screen.backButton = Btn(b, "Back", null, -300, -250);
			screen.heroButton = Btn(b, "Hero", null, -150, -250);
			screen.shareButton = Btn(b, "Share", null, 0, -250);
			screen.settingButton = Btn(b, "Settings", null, 150, -250);
			screen.giftButton = Btn(b, "Gift", null, -150, -180);
			screen.adButton = Btn(b, "Ad", null, 0, -180);
			screen.gatchaButton = Btn(b, "Gatcha", null, 150, -180);

			// Picture sets white at 0.7 alpha, and this line replaces it with black at the same
			// alpha.
			GameObject blinds = Picture(t, "Blinds", 0.7f).gameObject;
			blinds.GetComponent<Image>().color = new Color(0, 0, 0, 0.7f);
			blinds.AddComponent<TG_Blinds>();
			blinds.SetActive(false);
			screen.screenShotBlinds = blinds;
			// The share and close buttons are children of this transparent picture, so they stay
			// hidden until its getIn fade raises the alpha.
			screen.screenShot = Picture(t, "ScreenShot", 0f);
			screen.screenShotObject = screen.screenShot.gameObject;
			Anim(screen.screenShotObject, "getIn", DOTweenAnimationType.Fade, 0.3f, 1f);
			Anim(screen.screenShotObject, "fadeOut", DOTweenAnimationType.Fade, 0.3f, 0f);
			screen.screenShotButton = Btn(screen.screenShotObject.transform, "ShareImage", null, 100, -150);
			screen.screenShotBackButton = Btn(screen.screenShotObject.transform, "CloseImage", null, -100, -150);
			go.SetActive(false);
			return screen;
		}

		/// <summary>The reward screens share this layout: a checker backdrop, a white flash, a title.</summary>
		static GameObject RewardScreen(Transform canvas, string name, string heading, out Image checker, out GameObject white, out GameObject title, out GameObject desc)
		{
			// The screen's own Image is its backdrop. Player.OverUI counts any visible screen
			// carrying an Image as covering the whole screen, so taps land on the UI while it
			// shows. The white flash picture starts at alpha 0.
			GameObject go = Ui(name, canvas);
			checker = go.AddComponent<Image>();
			title = Label(go.transform, "Title", heading, 0, 220).gameObject;
			desc = Label(go.transform, "Description", "", 0, 180).gameObject;
			white = Picture(go.transform, "White", 0f).gameObject;
			return go;
		}

		static TG_PrincessScreen PrincessScreen(Transform canvas)
		{
			GameObject go = RewardScreen(canvas, "Princess", "YOU SAVED THE PRINCESS!", out Image checker, out GameObject white, out GameObject title, out GameObject desc);
			TG_PrincessScreen s = go.AddComponent<TG_PrincessScreen>();
			s.checkerBG = checker; s.white = white; s.title = title; s.desc = desc;
			s.cage = (RectTransform)Picture(go.transform, "Cage").transform;
			s.hero = (RectTransform)Picture(go.transform, "Princess").transform;
			s.bonusHero = (RectTransform)Picture(go.transform, "BonusHero").transform;
			s.bonusCoin = (RectTransform)Label(go.transform, "BonusCoin", "+100 COINS").transform;
			s.coin = Label(go.transform, "Coin", "");
			s.heroName = Label(go.transform, "HeroName", "");
			s.heroDesc = Label(go.transform, "HeroDesc", "");
			s.particle = Particles("Particles", go.transform);
			s.play = Btn(go.transform, "Play", null, 200, -250);
			s.back = Btn(go.transform, "Back", null, -200, -250);
			s.next = Btn(go.transform, "Next", null, 0, -250);
			// The bonus hero and bonus coin text start inactive, so the first showing of the
			// screen leaves them out.
			s.bonusHero.gameObject.SetActive(false);
			s.bonusCoin.gameObject.SetActive(false);
			go.SetActive(false);
			return s;
		}

		static TG_GiftScreen GiftScreen(Transform canvas)
		{
			// The title and description labels are still created but not kept, because the gift
			// screen has no fields for them.
			GameObject go = RewardScreen(canvas, "Gift", "A GIFT FOR YOU!", out Image checker, out GameObject white, out _, out _);
			TG_GiftScreen s = go.AddComponent<TG_GiftScreen>();
			s.checkerBG = checker; s.white = white;
			s.gift = (RectTransform)Picture(go.transform, "GiftBox").transform;
			s.coinObject = (RectTransform)Label(go.transform, "GiftCoins", "+50 COINS").transform;
			s.coin = Label(go.transform, "Coin", "");
			s.particle = Particles("Particles", go.transform);
			s.play = Btn(go.transform, "Play", null, 200, -250);
			s.next = Btn(go.transform, "Next", null, 0, -250);
			go.SetActive(false);
			return s;
		}

		static TG_GatchaScreen GatchaScreen(Transform canvas)
		{
			GameObject go = RewardScreen(canvas, "Gatcha", "GATCHA!", out Image checker, out GameObject white, out GameObject title, out GameObject desc);
			TG_GatchaScreen s = go.AddComponent<TG_GatchaScreen>();
			s.checkerBG = checker; s.white = white; s.title = title; s.desc = desc;
			GameObject booth = Picture(go.transform, "PhoneBooth").gameObject;
			s.phoneBooth = (RectTransform)booth.transform;
			s.phoneBoothAnimator = booth.AddComponent<Animator>();
			s.hero = (RectTransform)Picture(go.transform, "GatchaHero").transform;
			s.coin = Label(go.transform, "Coin", "");
			s.heroName = Label(go.transform, "HeroName", "");
			s.heroDesc = Label(go.transform, "HeroDesc", "");
			s.particle = Particles("Particles", go.transform);
			s.play = Btn(go.transform, "Play", null, 200, -250);
			s.back = Btn(go.transform, "Back", null, -200, -250);
			s.more = Btn(go.transform, "More", null, 0, -250);
			go.SetActive(false);
			return s;
		}

		static TG_SettingsScreen SettingsScreen(Transform canvas)
		{
			GameObject go = Ui("Settings", canvas);
			go.AddComponent<Image>();
			TG_SettingsScreen s = go.AddComponent<TG_SettingsScreen>();
			Label(go.transform, "Heading", "SETTINGS", 0, 200);
			s.soundOn = Btn(go.transform, "SoundOn", null, 0, 80);
			// Both sound buttons share one position, and only SoundOn starts active, so only one
			// of them shows.
			s.soundOff = Btn(go.transform, "SoundOff", null, 0, 80);
			s.soundOff.gameObject.SetActive(false);
			s.creditButton = Btn(go.transform, "Credits", null, 0, -20);
			s.back = Btn(go.transform, "Back", null, 0, -200);
			go.SetActive(false);
			return s;
		}

		static TG_CreditScreen CreditScreen(Transform canvas)
		{
			GameObject go = Ui("Credits", canvas);
			go.AddComponent<Image>();
			TG_CreditScreen s = go.AddComponent<TG_CreditScreen>();
			s.objectScroll = Ui("CreditList", go.transform, 0, -155);
			Label(s.objectScroll.transform, "Line1", "A GAME BY THE TEAM", 0, 0);
			Label(s.objectScroll.transform, "Line2", "THANKS FOR PLAYING", 0, -40);
			s.speed = 40f;
			s.endY = 400f;
			s.back = Btn(go.transform, "Back", null, 0, -250);
			go.SetActive(false);
			return s;
		}

		static TG_MotorPowerUpUI PowerUpPrompt(Transform canvas)
		{
			// true makes both fades independent of Time.timeScale, so these prompts can still fade
			// while the game runs with a time scale of 0.
			TG_UIAnimations ui = FadingScreen("PowerUpPrompt", canvas, true);
			TG_MotorPowerUpUI prompt = ui.gameObject.AddComponent<TG_MotorPowerUpUI>();
			prompt.uiAnimation = ui;
			Label(ui.transform, "Text", "MOTORBIKE POWER-UP!", 0, 60);
			// The power-up is given before the prompt starts fading out. The join prompt below
			// follows the same order with CreateNewHero.
			Btn(ui.transform, "Ride", () => { TG_StaticVars.instance.GivePlayerPowerUp(); ui.FadeOut(); }, 0, -60);
			ui.gameObject.SetActive(false);
			return prompt;
		}

		static TG_NewHeroJoins NewHeroPrompt(Transform canvas)
		{
			TG_UIAnimations ui = FadingScreen("NewHeroPrompt", canvas, true);
			TG_NewHeroJoins prompt = ui.gameObject.AddComponent<TG_NewHeroJoins>();
			prompt.uiAnimation = ui;
			prompt.heroPlaceHolder = Ui("HeroPlaceHolder", ui.transform);
			Ui("Placeholder", prompt.heroPlaceHolder.transform);
			Label(ui.transform, "Text", "A NEW HERO JOINS!", 0, 120);
			Btn(ui.transform, "Join", () => { TG_StaticVars.instance.CreateNewHero(); ui.FadeOut(); }, 0, -120);
			ui.gameObject.SetActive(false);
			return prompt;
		}
	}
}
