// The host's part: Unity's scene files are not here, so this builds each level the code loads, with the objects
// named as the code finds them and the project's scripts on them, as the scene would have held them.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes {

	public const int levelBoot = 0, levelGame = 1, levelLoading = 2, levelCredits = 3, levelChooser = 4, levelTools = 5;

	public static void Register() {
		Engine.RegisterLevel(levelBoot, "StartVideo", BuildBoot);
		Engine.RegisterLevel(levelGame, "Game", BuildGame);
		Engine.RegisterLevel(levelLoading, "Loading", () => Add("Loading", typeof(LoadingScript)));
		Engine.RegisterLevel(levelCredits, "Credits", () => Add("Credits"));
		Engine.RegisterLevel(levelChooser, "LevelChooser", () => Add("LvlChanger", typeof(LvlChanger)));
		Engine.RegisterLevel(levelTools, "Tools", BuildTools);
	}

	/// The end screen's daily gift popup (child 1 of child 1): title (the day is appended), subtitle (the reward replaces {value}),
	/// the five days' slots, the close button; its animator holds one clip per day; the coin and life gem pictures.
	static void FillDailyGift(DailyGiftManager daily) {
		daily.dailyGiftImg = new List<Sprite> { new Sprite { name = "Coins" }, new Sprite { name = "LifeGems" } };
		Transform popup = GameObject.Find("Canvas_EndScreen_/EndScreen_Panel_ReviveDailyGift").transform.GetChild(1).GetChild(1);
		popup.GetChild(7);
		popup.GetChild(0).GetChild(0).GetComponent<Text>().text = "Day";
		popup.GetChild(1).GetComponent<Text>().text = "You win {value}!";
		AnimationClip[] clips = new AnimationClip[5];
		for (int i = 0; i < clips.Length; i++) {
			clips[i] = new AnimationClip { name = "Day" + (i + 1), length = 1.5f };
		}
		popup.GetComponent<Animator>().runtimeAnimatorController.animationClips = clips;
	}

	/// The online popups, hidden until opened; the Facebook share popup's comment field (child 2 of the panel) is the player's input;
	/// the weekly reward popup's text holds the {value} the reward replaces.
	static void FillOnlinePopups(GUIController gc) {
		gc.popupFBShare.transform.GetChild(1).GetChild(2).gameObject.AddComponent<InputField>();
		gc.popupFBShare.SetActive(false);
		gc.popupFBShareConfirm.SetActive(false);
		gc.popupWeeklyReward.transform.GetChild(1).GetChild(0).GetChild(3).GetChild(0).GetComponent<Text>().text = "You win {value}!";
		gc.popupWeeklyReward.SetActive(false);
	}

	public static GameObject Add(string name, params Type[] scripts) {
		GameObject go = new GameObject(name);
		foreach (Type t in scripts) {
			go.AddComponent(t);
		}
		return go;
	}

	static GameObject Child(GameObject parent, string name, params Type[] scripts) {
		GameObject go = Add(name, scripts);
		go.transform.parent = parent.transform;
		return go;
	}

	static void BuildBoot() {
		GameObject decor = Add("IntroDecor");
		decor.tag = "IntroDecor";
		Child(decor, "IntroCam", typeof(Camera));
		Add("StartVideo", typeof(StartVideo));
	}

	const string boosterList = "Canvas_MainMenu_/MainMenu_Panel_Shop_/Shop_Panel_ShopBooster_/ShopBooster_Panel_ScrollRect_/ScrollRect_Panel_BoosterList_/BoosterList_Panel_";

	static void BuildGame() {
		GameObject controller = Add("Controller", typeof(Rigidbody), typeof(TubeAndGyro), typeof(CollisionHandler), typeof(CalibrationStarter), typeof(TutorialTriggersScript));
		controller.tag = "Player";
		GameObject cam = Child(controller, "MainCameraPrefab", typeof(Camera));
		cam.tag = "MainCamera";
		// the ship travels along -forward, down the track (-z) where the tutorial robot waits at (0, 0, -150); its camera looks that way
		cam.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
		Child(cam, "SparksL", typeof(ParticleEmitter));
		Child(cam, "SparksR", typeof(ParticleEmitter));
		Child(cam, "SpeedParticlesGenerator", typeof(SpeedParticleGenerator));
		Child(controller, "Interface3DPosition", typeof(ComputeInterface3DPosition));
		Child(controller, "RaycastTrigger", typeof(RaycastTrigger));

		Child(controller, "Scores", typeof(ScoresCounter), typeof(Scores), typeof(DistanceMeter));
		Add("ObstacleTrigger", typeof(ObstacleTrigger));
		IntroAnimation(Add("IntroAnim_Container", typeof(Animator), typeof(CanvasAnimMainMenu)).GetComponent<CanvasAnimMainMenu>(), cam.GetComponent<Camera>());
		controller.GetComponent<CollisionHandler>().deathAnimation = Add("Canvas_FeedBack", typeof(GUIAnimateAlpha)).GetComponent<GUIAnimateAlpha>();
		Add("nullTocreatePath", typeof(CreatePath), typeof(AlgorithmArrayManager), typeof(BasketPicker), typeof(DynamicPortionManager), typeof(ItemController));

		GameObject gui = Add("GUIObject", typeof(EventGame), typeof(JsonReader), typeof(LeaderBoardManager), typeof(SmartConfigConnections), typeof(Store), typeof(StorePlatformManager),
			typeof(EditableValues), typeof(GUIController), typeof(PlayerInfo), typeof(SocialCrossPlateformsConnect), typeof(DailyGiftManager), typeof(TutorialFollowManager), typeof(TutorialManager),
			typeof(ShopEndManager), typeof(CoreManager), typeof(ConsumableManager), typeof(PWManager), typeof(AdManager), typeof(AdMobGUI), typeof(UnityAdsGUI),
			typeof(HelperNotifications), typeof(AudioSource), typeof(MusicManager), typeof(SoundManager), typeof(WeeklyRewards), typeof(MATScript), typeof(DoOnMainThread));
		FillShop(gui);
		FillLeaderboard(gui.GetComponent<LeaderBoardManager>());
		FillTexts(gui.GetComponent<JsonReader>());
		MusicManager music = gui.GetComponent<MusicManager>();
		music.GameSceneMusic = new[] { new AudioClip { name = "Game" } };
		music.MenuSceneMusic = new[] { new AudioClip { name = "Menu" } };
		music.HighScoreSceneMusic = new[] { new AudioClip { name = "HighScore" } };
		FillDailyGift(gui.GetComponent<DailyGiftManager>());
		FillOnlinePopups(gui.GetComponent<GUIController>());
		FillEndShop(gui);
		FillConsumable(gui);
		FillShopPopups(gui.GetComponent<GUIController>());
		FillLinks(gui);
		foreach (string booster in new[] { "Shield_/Shield_Btn_ShieldUpgradeBtn_/ShieldUpgradeBtn_Panel_ShieldLvl_", "Magnet_/Magnet_Btn_MagnetUpgradeBtn_/MagnetUpgradeBtn_Panel_MagnetLvl_", "Multi_/Multi_Btn_MultiUpgradeBtn_/MultiUpgradeBtnUpgradeBtn_Panel_MultiLvl_" }) {
			GameObject levels = GameObject.Find(boosterList + booster);
			for (int i = 0; i < 5; i++) {
				Child(levels, "Lvl" + i, typeof(Image));
			}
			Child(levels, "LvlLabel", typeof(Text));
		}
		gui.AddComponent<GameLoader>();
		BuildRun();
		BuildDeathAndTutorial();
	}

	/// The run's scene objects the code reaches without naming them.
	static void BuildRun() {
		Add("BugTracker", typeof(BugTracker));
		GameObject.Find("Controller").AddComponent<BoxCollider>();
		GameObject.Find("Controller").AddComponent<Shield>();
		// The dodge gauge's trigger, met by the portions' obstacles.
		GameObject.Find("ObstacleTrigger").AddComponent<BoxCollider>().isTrigger = true;
		// The start speed effect: EventGame.StartGame switches it on, it switches itself off.
		GameObject speedEffect = GameObject.Find("GUIObject").GetComponent<EventGame>().simpleSpeedPrefab;
		speedEffect.SetActive(false);
		speedEffect.AddComponent<SuperSpeedEffect>().particlesSys.duration = 0.6f;
		GameObject.Find("nullTocreatePath").GetComponent<DynamicPortionManager>().listOfDyanmicPortions = Resources.LoadAll<GameObject>("Prefabs/Dynamique").ToList();
	}

	/// The intro animator's start clips: their events hand the run over to the calibration (or the tutorial), under the ship's camera.
	static void IntroAnimation(CanvasAnimMainMenu intro, Camera shipCamera) {
		intro.mainCam = shipCamera;
		intro.introAnimator = intro.GetComponent<Animator>();
		foreach (string[] start in new[] { new[] { "launchStartAnim", "StartClassicCalibration" }, new[] { "launchStartAnimTuto", "StartTutoAnim" } }) {
			AnimationClip clip = new AnimationClip { name = start[0], length = 1f };
			clip.events = new[] { new AnimationEvent { time = 1f, functionName = start[1] } };
			intro.introAnimator.runtimeAnimatorController.clipOnParameter[start[0]] = clip;
		}
	}

	/// The shop's packs: five coin packs, the no-ads pack and as many life packs as the shipped config lists, each with its button.
	static void FillShop(GameObject gui) {
		Store store = gui.GetComponent<Store>();
		store.CoinsPacks = new List<Store.Pack>();
		for (int i = 1; i <= 5; i++) {
			store.CoinsPacks.Add(new Store.Pack { name = "pack" + i, type = "coin", ID = "coins.pack" + i, item = ShopItem<StoreItem>(gui, "CoinsPack" + i) });
		}
		store.adItems = new List<Store.Pack> { new Store.Pack { name = "premium", type = "ad", ID = "noads.premium", item = ShopItem<StoreItem>(gui, "NoAdsPack") } };
		CoreManager core = gui.GetComponent<CoreManager>();
		core.coreShop = new List<CoreManager.CorePacks>();
		int lifePacks = SimpleJSON.JSON.Parse(JsonReader.LoadConfBase())["data"]["CoreCount"].Count;
		for (int i = 0; i < lifePacks; i++) {
			core.coreShop.Add(new CoreManager.CorePacks { id = i, item = ShopItem<CoreItem>(gui, "CorePack" + i) });
		}
	}

	/// The canvases whose texts the language file names (a Text named after a key shows its text), and the booster buttons' names.
	static void FillTexts(JsonReader jr) {
		jr.canvasMainMenu = GameObject.Find("Canvas_MainMenu_");
		jr.canvasHud = GameObject.Find("Canvas_HUD_");
		jr.canvasEndScreen = GameObject.Find("Canvas_EndScreen_");
		jr.canvasTuto = GameObject.Find("Canvas_Popup_Tuto_");
		jr.canvasFeedBack = GameObject.Find("Canvas_FeedBack");
		foreach (string label in new[] { "Shield_/Shield_Btn_ShieldUpgradeBtn_/ShieldUpgradeBtn_Txt_ShieldUpgradeBtnLabel", "Magnet_/Magnet_Btn_MagnetUpgradeBtn_/MagnetUpgradeBtn_Txt_MagnetUpgradeBtnLabel", "Multi_/Multi_Btn_MultiUpgradeBtn_/MultiUpgradeBtnUpgradeBtn_Txt_MultiUpgradeBtnLabel" }) {
			GameObject.Find(boosterList + label).AddComponent<Text>();
		}
	}

	/// The three boards' rows: ten ranked rows and the player's own row, each with its texts (the weekly one shows its reward too).
	static void FillLeaderboard(LeaderBoardManager lb) {
		lb.slotListGeneral = Rows(lb.globalRect, "Rank", "Player", "Score");
		lb.slotListWeekly = Rows(lb.weeklyRect, "Rank", "Reward", "Player", "Score");
		lb.slotListFb = Rows(lb.fbRect, "Rank", "Name", "Score");
		lb.tempSlotListGeneral = new List<Vector2>(new Vector2[lb.slotListGeneral.Count]);
	}

	static List<GameObject> Rows(GameObject board, params string[] texts) {
		List<GameObject> rows = new List<GameObject>();
		for (int i = 0; i < 11; i++) {
			GameObject row = Child(board, "Slot" + i);
			foreach (string text in texts) {
				Child(row, "Slot_Txt_" + text, typeof(Text));
			}
			rows.Add(row);
		}
		return rows;
	}

	/// The revive mini-shop under the end screen: child 0 the life pack offer, child 1 the two coin packs (child 0 the packs,
	/// child 1 the offline notice), child 2 the billing loader; the offer's count and price labels at 2/1 and 3/1.
	static void FillEndShop(GameObject gui) {
		GameObject endShop = GameObject.Find("Canvas_EndScreen_/EndScreen_Panel_ReviveDailyGift/ReviveDailyGift_Panel_ShopEnd_");
		GameObject core = Child(endShop, "ShopEnd_Panel_Core");
		core.SetActive(false);
		GameObject coins = Child(endShop, "ShopEnd_Panel_Coins");
		Child(Child(Child(endShop, "ShopEnd_Panel_Loader"), "Loader"), "LoaderAnim");
		Child(core, "Core_Img_Pack", typeof(Image));
		Child(core, "Core_Btn_Buy");
		GameObject count = Child(core, "Core_Panel_Count");
		Child(count, "Count_Img");
		Text coreCount = Child(count, "Count_Txt", typeof(Text)).GetComponent<Text>();
		GameObject price = Child(core, "Core_Panel_Price");
		Child(price, "Price_Img");
		Text corePrice = Child(price, "Price_Txt", typeof(Text)).GetComponent<Text>();
		GameObject packs = Child(coins, "Coins_Panel_Packs", typeof(CanvasGroup));
		Child(coins, "Coins_Popup_NoInternet");
		ShopEndManager endShopManager = gui.GetComponent<ShopEndManager>();
		endShopManager.endShopCoreVar = new EndShopCoreVariables { endShopCoreListPanel = core, wantedCoreCount = coreCount, wantedCorePrice = corePrice,
			WantedCoreImage = core.transform.GetChild(0).GetComponent<Image>() };
		endShopManager.endShopCoinsVar = new EndShopCoinsVariables { endShopCoinsListPanel = coins,
			wantedCoinsPrice1 = Child(packs, "Pack1_Txt_Price", typeof(Text)).GetComponent<Text>(), wantedCoinsCount1 = Child(packs, "Pack1_Txt_Count", typeof(Text)).GetComponent<Text>(),
			wantedCoinsImage1 = Child(packs, "Pack1_Img", typeof(Image)).GetComponent<Image>(),
			wantedCoinsPrice2 = Child(packs, "Pack2_Txt_Price", typeof(Text)).GetComponent<Text>(), wantedCoinsCount2 = Child(packs, "Pack2_Txt_Count", typeof(Text)).GetComponent<Text>(),
			wantedCoinsImage2 = Child(packs, "Pack2_Img", typeof(Image)).GetComponent<Image>() };
		for (int i = 0; i < endShopManager.endShopCoinsVar.coinsPackImagesToChoose.Length; i++) {
			endShopManager.endShopCoinsVar.coinsPackImagesToChoose[i] = new Sprite { name = "CoinsPack" + (i + 1) };
		}
	}

	/// The start booster: its button (name and price labels) shown during the start animation, the run's score and path.
	static void FillConsumable(GameObject gui) {
		ConsumableManager conso = gui.GetComponent<ConsumableManager>();
		conso.instanceScoreCounter = GameObject.Find("Controller/Scores").GetComponent<ScoresCounter>();
		conso.instanceCreatePath = GameObject.Find("nullTocreatePath").GetComponent<CreatePath>();
		conso.introStartAnim = new AnimationClip { name = "IntroStart", length = 4f };
		conso.distanceItem = Child(gui, "DistanceConsumable", typeof(Button));
		Child(conso.distanceItem, "Name", typeof(Text));
		Child(conso.distanceItem, "Price", typeof(Text));
		conso.distanceItem.SetActive(false);
	}

	/// The shop's and the menu's popups start hidden; the booster description popup holds its coin logo, price, icon with the booster's name,
	/// level rack, description and buy button (child 5).
	static void FillShopPopups(GUIController gui) {
		foreach (GameObject popup in new[] { gui.popupBilling, gui.errorBillingPopup, gui.boostLvlMaxPopup, gui.popupBuyCore, gui.popupEarnCoins, gui.popupRestorePurchase,
			gui.popupErrorBilling, gui.noInternetPopupKredit, gui.popupAdvertising, gui.popupNoMoreAds, gui.popupCupMainMenu, gui.popUpCupAward, gui.popupSugestRatting }) {
			popup.SetActive(false);
		}
		Transform desc = gui.popupBoostDesc.transform;
		Child(gui.popupBoostDesc, "BoostDesc_Img_CoinsLogo", typeof(Image));
		gui.priceBooster.transform.parent = desc;
		GameObject icon = Child(gui.popupBoostDesc, "BoostDesc_Panel_Icon");
		Child(icon, "Icon_Txt_Name", typeof(Text));
		gui.boostDescImg.transform.parent = icon.transform;
		gui.boostDescLvl.transform.parent = desc;
		for (int i = 0; i < PWManager.maxBoostLvl; i++) {
			Child(gui.boostDescLvl, "Lvl" + i, typeof(Image));
		}
		Child(gui.boostDescLvl, "LvlLabel", typeof(Text));
		gui.descBooster.transform.parent = desc;
		gui.pwupBuyByDesc.transform.parent = desc;
		gui.popupBoostDesc.SetActive(false);
	}

	/// The objects the scene linked: the intro's canvases and cameras (the intro decor's, the ship's menu camera), the HUD,
	/// the tutorial's hint panel, one credits canvas for both scripts, the menu buttons' images and labels (named after the
	/// keys SelectMenu highlights); DebugMod with the debug texts it shows.
	static void FillLinks(GameObject gui) {
		GUIController gc = gui.GetComponent<GUIController>();
		JsonReader jr = gui.GetComponent<JsonReader>();
		CanvasAnimMainMenu intro = GameObject.Find("IntroAnim_Container").GetComponent<CanvasAnimMainMenu>();
		intro.canvasMainMenu = jr.canvasMainMenu.AddComponent<Canvas>();
		intro.canvasHUD = jr.canvasHud.AddComponent<Canvas>();
		intro.introCam = GameObject.Find("IntroDecor/IntroCam").GetComponent<Camera>();
		intro.shipCam = Child(GameObject.Find("Controller"), "ShipCam", typeof(Camera)).GetComponent<Camera>();
		gc.canvasHUD = jr.canvasHud;
		gc.popUpTuto = GameObject.Find("Canvas_Popup_Tuto_/Tuto_Panel_PopupTuto_");
		gc.canvasCredits = jr.canvasCredits = Add("Canvas_Credits_");
		string[] keys = { "home", "lb", "shop", "options" };
		gc.mmBtnImg = keys.Select(key => GameObject.Find("Canvas_MainMenu_/MainMenu_Panel_menu_/menu_Panel_btnMenu_/btnMenu_btn_" + key + "_").AddComponent<Image>()).ToArray();
		gc.mmBtnTxt = gc.mmBtnImg.Select((img, i) => Child(img.gameObject, keys[i] + "_Txt_Label", typeof(Text)).GetComponent<Text>()).ToArray();
		DebugMod debug = Add("DebugMod", typeof(DebugMod)).GetComponent<DebugMod>();
		debug.debugObject = new List<GameObject> { gc.debugBlaaaaaaaaa.gameObject, gc.debugDeux.gameObject, gc.debugFrameRate.gameObject };
		debug.debugObject.ForEach(o => o.SetActive(false));
	}

	/// The tool level: AnimatorFeedBack over its feedback canvas (the death and electric side overlays, hidden), and the item
	/// tools: the ItemController in tool mode with its gizmos, initialised as the tool does, and a portion carrying the pattern tool.
	static void BuildTools() {
		AnimatorFeedBack feedback = Add("Canvas_FeedBack", typeof(Canvas), typeof(AnimatorFeedBack)).GetComponent<AnimatorFeedBack>();
		foreach (GameObject overlay in new[] { feedback.deathCanvasImg, feedback.electricSideLeftCanvasImg, feedback.electricSideRightCanvasImg }) {
			overlay.AddComponent<Image>();
			overlay.SetActive(false);
		}
		// The coins' animation follows the ship's coin icon.
		Child(Add("Controller"), "Interface3DPosition", typeof(ComputeInterface3DPosition));
		ItemController tool = Add("ItemController", typeof(ItemController), typeof(ItemEditorGizmos)).GetComponent<ItemController>();
		tool.toolItemController = true;
		tool.InitController();
		GameObject portion = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/8/Straight_8"));
		portion.AddComponent<ItemGeneration>().Generate(false);
		portion.AddComponent<PatternGenerationTool>();
	}

	static T ShopItem<T>(GameObject gui, string name) where T : Component {
		return Child(gui, name, typeof(Button)).AddComponent<T>();
	}

	/// What death, revive, end screen and tutorial rely on in the game scene.
	static void BuildDeathAndTutorial() {
		// the tutorial circuit: the robot ahead of the ship, its route straight down the track, a hint trigger every 100 units, then the end
		GameObject circuit = Resources.Load<GameObject>("Prefabs/Tuto/TutoCircuit");
		Transform route = circuit.transform.Find("WaypointsFinal");
		for (int i = 0; i < 5; i++) {
			new GameObject("Waypoint" + i).transform.parent = route;
			route.GetChild(i).position = new Vector3(0f, 0f, -150f - 300f * i);
		}
		circuit.transform.Find("Ship_Model_").position = new Vector3(0f, 0f, -100f);
		circuit.transform.Find("Ship_Model_").GetComponent<TutoRobotManager>().wayPath = route.gameObject;
		for (int i = 1; i <= 6; i++) {
			circuit.transform.Find("TutoTrigger_" + i).position = new Vector3(0f, 0f, -100f - 100f * i);
		}
		circuit.transform.Find("EndTriggerTuto").position = new Vector3(0f, 0f, -800f);
		GameObject.Find("GUIObject").GetComponent<TutorialFollowManager>().circuitToInstantiate = circuit;
	}
}
