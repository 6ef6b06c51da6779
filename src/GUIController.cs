/*
 * Drives the game's menus, in-game HUD, end-of-run screen, shop, options and leaderboard screens
 * as one MonoBehaviour that also exposes static fields and static callbacks to other scripts.
 * Setup runs in two steps: InitGUIObject looks up scene objects by path and loads animation clips
 * while those objects are still active and then hides them, and ConfigUI caches the HUD counters
 * and sets guiLoaded so Update starts refreshing the coin, gem and best-score labels each frame.
 * After a death the flow goes from the revive popup (HUDReviveYesOnClick or HUDReviveNoOnClick)
 * into EndScreenPrintScore, which credits the run's pickups and arms the count-up that Update
 * drives. Coin and gem balances and most settings live in PlayerPrefs behind static properties, so
 * every read or write of coins or lifeGems goes straight to storage. Shop buttons first fill
 * currentPurchaseType and the price fields, and the confirmation handlers then call Purchase,
 * which branches on that type.
 */
using UnityEngine;
using System.Collections;
using DRASAREX;
using System.Collections.Generic;
using UnityEngine.UI;

public class GUIController : MonoBehaviour {

	public GameObject popupSugestRatting;

	public GameObject noAdsBtnContainer;
	public GameObject restoreInAppBtn;

	/// <summary>
	/// Static flag flipped by Switch; within this class only Switch reads or writes it.
	/// </summary>
	public static bool consume = false;

    //debug
    public GameObject canvasDebug;
    public Text mmScore;
    /// <summary>
    /// Both are set near the end of InitGUIObject. EndScreenPrintScore reads them for the level and
    /// crash-name analytics events, the tutorial revive reports the level from createPathInst, and
    /// WaitToReplay uses createPathInst to rebuild the path.
    /// </summary>
    private CreatePath createPathInst;
    private CollisionHandler collisionHandlerInst;

    public int test;

    public Camera mainCam;
    public static GameObject controller; 
	public static bool isCreditPlaying;
	public static GameObject canvasHome;
	public GameObject canvasHUD;
	public GameObject panelWarning;
	public GameObject canvasCredits;
	public GameObject canvasGameLoader;
	public Image colorCorrectMainMenu;
	//****optionsScreenObjects
	public GameObject optionScreen;
	public GameObject shopScreen;

	//Shop
	public GameObject shopChip;

	//****leaderBoardScreenObjects
	public GameObject leaderBoardScreen;
	public GameObject weaklyPanel;
	public GameObject generalPanel;
	public GameObject friendRankPanel;
	public GameObject boosterBoard;

	//****Hud Item
	//Main menu animation

	public Color mmBtnActiveColor;
	public Color mmBtnInactiveColor;
	public Color shopMenuBtnActiveColor;
	public Color shopMenuBtnInactiveColor;
	//Btn
	public Image[] mmBtnImg;
	public Text[] mmBtnTxt;
	
	public GameObject mmHomeBtnAnim;
	public AnimationClip mmBtnAnimClip;
	public GameObject mmLBBtnAnim;
	public GameObject mmShopBtnAnim;
	public GameObject mmSettingsBtnAnim;

	//****optionsToggle
	public Toggle MusicToggle;
	public Toggle SoundFxToggle;
	public GameObject TutorialToggle;
	public GameObject musicToggle;

	//Option toggle Btn modif
	public Image MusicFX_Img_On;
	public Image MusicFX_Img_Off;
	
	public Image SoundFX_Img_On;
	public Image SoundFX_Img_Off;

	public Image Tutorial_Img_On;
	public Image Tutorial_Img_Off;

	//Scroller Rects
	public GameObject pwScrollRect, kreditScrollRect, gemScrollRect;
	public GameObject leaderboardScrollRectContainer;
	/// <summary>
	/// Saved position for the leaderboard scroll content; CloseLBMenu moves the container back to
	/// it after the slide-out so the list reopens from that position.
	/// </summary>
	Vector3 lbScrollRectInitialPos;
	//ShopComponents
	public GameObject shopScrollRectContainer;
	Vector3 shopScrollRectInitialPos;
	//Options
	public GameObject optionScrollRectContainer;
	Vector3 optionScrollRectInitialPos;
	//popUpComponent
	public GameObject popUpTuto;

	public GameObject popupNotEnoughtCoins;
    public GameObject popUpCupAward;

	public GameObject popupBuyBooster;
	public GameObject popupBuyCore;

	public GameObject popupBilling;
	public GameObject popupErrorBilling;
	public Text popupBillingDesc;

	public GameObject popupAdvertising;
	public GameObject popupEarnCoins;

	public GameObject popupCupMainMenu;
	public GameObject popupFBShare;
	public GameObject popupWeeklyReward;
	public GameObject popupNoMoreAds;
	public GameObject popupRestorePurchase;

	public GameObject panelFbConnectLb;

	public GameObject popupFBShareConfirm;
	
	public Text popupConfirmationTypeText;
	public Text popupConfirmationDescText;

	public Text popupConfirmationCoreTypeText;
	public Text popupConfirmationCoreDescText;

	//****cupCountdown
	public GameObject cupCountdown;
	public Text cdwHours;
	public Text cdwDays;
	public Text cdwMinuts;


	//****HUD
	public GameObject coinsCounter;
	public GameObject lifeGemsCounter;

	//****revivePopup
	public static GameObject revivePopup;
	public static GameObject countDownReviveGo;
	public Image countDownRevive;

	//****End screen object
	//Animation
	public static AnimationClip ScreenSlideInRight;
	public static AnimationClip ScreenSlideOutRight;
	public static AnimationClip ScreenSlideInLeft;
	public static AnimationClip ScreenSlideOutLeft;
	public static AnimationClip EndScreenHomeIn;
	public static AnimationClip EndScreenHomeOut;
	public static AnimationClip EndScreenShopIn;
	public static AnimationClip EndScreenShopOut;
	public static AnimationClip EndScreenRankIn;
	public static AnimationClip EndScreenRankOut;
	public static AnimationClip EndScreenBandeauIn;
	public static AnimationClip EndScreenBandeauOut;
	public static AnimationClip EndScreenBGIn;
	public static AnimationClip EndScreenBGOut;

	public static AnimationClip SlideUp;
	public static AnimationClip SlideDown;
	public AnimationClip rescale;

    public static GameObject panelReviveAndDaily;
    public static GameObject endScreenPanelScore;
    public static GameObject scoreLabel;
	public static GameObject highScoreLabel;
	public static GameObject totalCoinsLabel;
	public static GameObject gameCoinsLabel;
	public static GameObject totalGemsLabel;
	public static GameObject gameGemsLabel;
	public static GameObject collectedCoinsLabel;
	public static GameObject collectedGemsLabel;

	public static GameObject endScreen;
	public static Animator endScreenAnimator;
	public static GameObject endScreenPanelL;
	public static GameObject endScreenPanelR;
	public static GameObject endScreen_Home;
	public static GameObject endScreen_Shop;
	public static GameObject endScreen_Ranking;
	public static GameObject HighScoreScreen;

	/// <summary>
	/// Static switch polled by Update: while true, EndScreenPrintAndIncrementValues advances the
	/// end-screen count-up one frame at a time, and that method sets it back to false once the
	/// score, coin and gem phases have all passed 1. Whoever sets it must have called
	/// EndScreenPrintScore first, since that fills the Text references and zeroes the lerp factors.
	/// </summary>
	public static bool incrementValues = false;

	public GameObject endScreen_ShopPanel;
	public GameObject endScreen_LogoTimer;

	private ScoresCounter sc;
	private Scores scoresInstance;
	private GameObject scoresObject;

	//****popupDescription
	public GameObject popupBoostDesc;
	public GameObject boostDescLvl;
	public GameObject boostDescImg;
	public GameObject shopMenu;
    public Text descBooster;
    public Text priceBooster;

	//****Print Score
	RectTransform gameCoinsTrans;
	RectTransform gameGemTrans;

	Vector2 coinsSizeInit;
	Vector2 gemSizeInit;
	/// <summary>
	/// Target size for the end-screen counter shrink; Vector2.Lerp toward (0,0) with factor 0.5
	/// leaves half of the saved size.
	/// </summary>
	Vector2 sizeEnd = new Vector2(0,0);

	Text tScore;
	/// <summary>
	/// Score value shown during the count-up; it is written to the label at the start of each frame
	/// and updated afterwards, so the label shows the value computed in the previous frame.
	/// </summary>
	int scoreInc;

	/// <summary>
	/// Balances captured in EndScreenPrintScore before the run's pickups are added; the count-up
	/// animates the totals from these to these plus the collected amounts.
	/// </summary>
	private int endScreenActualCoins;
	private int endScreenActualGems;

	Text tHighScore;
	Text tTotalCoins;
	Text tGameCoins;
	Text tGameGems;
	Text tTotalGems;
	Text tCollectedCoins;
	Text tCollectedGems;

	/// <summary>
	/// Current animated values for the end screen: the c value is the run's collected amount
	/// counting up from 0, the t value the total balance counting up from the captured starting
	/// balance.
	/// </summary>
	int endScreen_cCoins;
	int endScreen_tCoins;

	int endScreen_cGems;
	int endScreen_tGems;

	GameObject bandeauTxt;
    
    //***currentPurchaseInfo
	public int shopCoreCount = 0;
	/// <summary>
	/// Price and count of the life pack picked in ShopCoreBuyOnClick, kept here until
	/// ShopPopupBuyCoreConfirmationYESOnClick passes them to Purchase.
	/// </summary>
	public int shopCorePrice = 0;

    /// <summary>
    /// Life gems the next revive costs. HUDReviveYesOnClick doubles it after each paid or ad-based
    /// revive and clamps it to 1..ShopEndManager.maxGemNeededToRevive, and HUDReviveNoOnClick puts
    /// it back to 1, so the revives of one run cost 1, 2, 4, 8 and so on until the cap.
    /// </summary>
    public int revivePrice = 1;

    //***Revive Header
	public static Text reviveHeaderCoins;
	public static Text reviveHeaderCore;
	public static Text reviveHeaderScore;

	//****Header
	//Objects
	public GameObject fbConnectButton;
	public GameObject startBtn;
	public GameObject FreeCoinsButton;

	//Button
	public Button mmHomeBtn;
	public Button mmLbBtn;
	public Button mmShopBtn;
	public Button mmOptionsBtn;

	//Keys
	private string scoreKey = "score";
	/// <summary>
	/// Purchase type keys; their text must match the case labels in Purchase and SendGoodGAEvent
	/// and the booster names passed to PWManager.GetPrice, otherwise a purchase falls into
	/// Purchase's default branch.
	/// </summary>
	private string magnetKey = "magnet";
	private string shieldKey = "shield";
	private string coreKey = "core";

	private PlayerInfo playerInfo;
	private GameLoader gameLoaderScript;
	private LeaderBoardManager lbManager;
	private CanvasAnimMainMenu canvasAnimMainMenu;

	/// <summary>
	/// Set true on both revive paths in HUDReviveYesOnClick; no code in this class sets it back to
	/// false.
	/// </summary>
	public static bool isRevive = false;

	/// <summary>
	/// Last share type passed to FBShowSharePopup, starting at 1; a call with -1 reuses it, and
	/// FBShareShareOnClick switches on it to pick the analytics event.
	/// </summary>
	private int memoryFacebookShareIndex = 1;

	private string scoreToShare = "0";
	/// <summary>
	/// Caption prepared in FBShowSharePopup from the share template and the score;
	/// FBShareShareOnClick posts it, so the popup has to be filled before Share is pressed.
	/// </summary>
	private string captionToShare = string.Empty;

	//Gestion du multiclics
	private bool animIsPlaying = false;
	/// <summary>
	/// Set by CloseShopMenu, CloseOptionMenu and CloseLBMenu while their slide-out clip plays; the
	/// matching back buttons ignore clicks while it is true, so a second close coroutine cannot
	/// start mid-animation.
	/// </summary>
	private bool freezMenuBtn = false;

	Vector3 pwInitialPos;

	//Privates
	//Texts
	Text coinsText;
	Text lifeGemsText;

	Text coinsTextShop;
	Text lifeGemsTextShop;

    public Text powerupBtnText;
    public Text kreditBtnText;
    public Text gemBtnText;

	public Text generalRankBtnText;
	public Text weeklyRankBtnText;
	public Text friendRankBtnText;
	//Price and count for current purchase

	private int currentCoinsBonus;
	/// <summary>
	/// Pack counts stored by ShopBuyConsumable before Store.Buy is started for that pack.
	/// </summary>
	private int currentGemsBonus;

	private int currentPurchasePrice;
	/// <summary>
	/// Selects the branch Purchase takes; the booster and life buy buttons set it to one of the
	/// keys above. Any other value, including null, falls into Purchase's default branch, which
	/// starts a store purchase of currentPurchaseID.
	/// </summary>
	public string currentPurchaseType;

	/// <summary>
	/// Store product ID of the last consumable request; Purchase's default branch buys this same
	/// ID.
	/// </summary>
	private string currentPurchaseID;

	/// <summary>
	/// Type of the last purchase refused for lack of coins. Purchase clears it on every call and
	/// sets it only on the not-enough-coins path; SendGoodGAEvent reads it to report the popup
	/// answer and sends nothing when it matches no case.
	/// </summary>
	public static string savedOldPurchaseType;
	/// <summary>
	/// Whether the pending booster buy was started from the description popup rather than the shop
	/// list; written by ShopPwBuy1OnClick, ShopPwBuy2OnClick and ShopPwBuy3OnClick.
	/// </summary>
	public static bool savedBoosterPurchaseFromDesc;
	//If boost popup, return to billing popup becaus user is redirect to typical shop
	public static bool returnBillingPurchase = false;
	/// <summary>
	/// Price of the purchase that failed for lack of coins, written together with
	/// savedOldPurchaseType in Purchase.
	/// </summary>
	public static int savedPrice;
	public static int savedCoreCount;

	public GameObject pwupShield;
	public GameObject pwupMagnet;
	public GameObject pwupScore;
	public GameObject pwupBuyByDesc;

	private GameObject pwupInfoPopup;

	//****Error Billing PopUp
	public GameObject errorBillingPopup;
	//****Boost lvl max popup
	public GameObject boostLvlMaxPopup;
    //****Loader Billing
    public GameObject loaderBilling;

	//<!----NO INTERNET POPUP
	public GameObject noInternetPopupKredit;
	public GameObject noInternetPopupGem;
	
	public GameObject noInternetPopupMiniShopK;
	public GameObject noInternetPopupMiniShopLG;
	//NO INTERNET POPUP--!>

	//<!----SHOP SCREEN VIEW
	//Shop
	public GameObject shopCoinPanel;
	public GameObject shopCorePanel;
	public GameObject shopBonusPanel;
	//SHOP SCREEN VIEW--!>

	public static int coinPerAd = 100;
    public static int gemPerAd = 10;

	public static GameObject currentActivePopup; //for IOS lift back button

	/// <summary>
	/// Set in Awake; the static restore callbacks reach the popup and the no-ads button through it,
	/// so they need this component to have woken first.
	/// </summary>
	private static GUIController Instance;

	//Language flags
	public static GameObject languageFileRect;
	public Image[] flagLanguage;
	public Color flagActiveColor;
	public Color flagDisableColor;

	//Option panels
	public GameObject tutoPanelOn;
	public GameObject tutoPanelOff;
	public GameObject musicPanelOn;
	public GameObject musicPanelOff;
	public GameObject soundFXPanelOn;
	public GameObject soundFXPanelOff;

	public Toggle fxTog;
	public Toggle musicTog;
	public Toggle tutoTog;

	/// <summary>
	/// Registers the instance for the static callbacks and caps the frame rate at 60; a second
	/// GUIController waking later would replace Instance.
	/// </summary>
	void Awake() {
		Instance = this;

		Application.targetFrameRate = 60;
	}

	//Debug Onclick
    //<!----DEBUG FONCTIONS
    public Text debugBlaaaaaaaaa;
	public Text debugDeux;
	public Text debugFrameRate;

	/// <summary>
	/// Debug helper; it goes through the coins property, so the added amount is written to
	/// PlayerPrefs at once.
	/// </summary>
	public void DebugAddCoinsOnClick() {
		coins += 50000;
	}

	public void DebugAddLifesOnClick() {
		lifeGems += 100;
	}
    //DEBUG FONCTIONS---!>

	public JsonReader jr;

	/// <summary>
	/// Must run before ConfigUI and before any handler here: it fills most scene references and the
	/// static animation clips used by the close and end-screen coroutines. Objects are found by
	/// full hierarchy path, so renaming or moving any listed object makes the lookup return null
	/// and the GetComponent call chained on it throw.
	/// </summary>
	public void InitGUIObject() {
		
		// Keeps the screen from dimming or locking while the game runs.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		TutorialToggle = GameObject.Find("Canvas_MainMenu_/Home_Panel_OptionPage_/OptionPage_Btn_Tutorial_");
		controller = GameObject.Find("Controller");
		canvasHome = GameObject.Find("Canvas_MainMenu_");

		// This overlay is darkened to half-transparent black by the shop, option and leaderboard
		// states and made fully transparent again by MainMenuState.
		colorCorrectMainMenu = GameObject.Find("Canvas_MainMenu_/MainMenu_Img_ColorCorrection").GetComponent<Image>();

		shopScreen = GameObject.Find("Canvas_MainMenu_/MainMenu_Panel_Shop_");
		mmHomeBtn = GameObject.Find("Canvas_MainMenu_/MainMenu_Panel_menu_/menu_Panel_btnMenu_/btnMenu_btn_home_").GetComponent<Button>();
		mmLbBtn = GameObject.Find("Canvas_MainMenu_/MainMenu_Panel_menu_/menu_Panel_btnMenu_/btnMenu_btn_lb_").GetComponent<Button>();
		mmShopBtn = GameObject.Find("Canvas_MainMenu_/MainMenu_Panel_menu_/menu_Panel_btnMenu_/btnMenu_btn_shop_").GetComponent<Button>();
		mmOptionsBtn = GameObject.Find("Canvas_MainMenu_/MainMenu_Panel_menu_/menu_Panel_btnMenu_/btnMenu_btn_options_").GetComponent<Button>();

		leaderBoardScreen = GameObject.Find("Canvas_MainMenu_/MainMenu_Panel_Lb_");
		startBtn = GameObject.Find("Canvas_MainMenu_/MainMenu_Btn_StartBtn_");
		FreeCoinsButton = GameObject.Find("Canvas_MainMenu_/MainMenu_Panel_FreeCoins_");

		optionScreen = GameObject.Find("Canvas_MainMenu_/MainMenu_Panel_Options_");

        //<!----LOADER OBJECT

		loaderBilling = GameObject.Find("Canvas_MainMenu_/MainMenu_Panel_Shop_/ShopContainer_LoaderBilling");
		//LOADER OBJECT---!>

		kreditScrollRect = GameObject.Find("Canvas_MainMenu_/MainMenu_Panel_Shop_/Shop_Panel_ShopCoins_/ShopCoins_Panel_ScrollRect_");
		gemScrollRect = GameObject.Find("Canvas_MainMenu_/MainMenu_Panel_Shop_/Shop_Panel_ShopCore_/ShopCore_Panel_ScrollRect_");

		//<!----NO INTERNET POPUP OBJECT
		noInternetPopupGem = GameObject.Find("Canvas_MainMenu_/MainMenu_Panel_Shop_/ShopPage_Panel_ShopContainer_/ShopContainer_ScrollRect_GemPacks_/GemContainer_Popup_NoInternet");
		noInternetPopupMiniShopK = GameObject.Find("Canvas_MainMenu_/MainMenu_Panel_Shop_/ShopPage_Panel_ShopContainer_/ShopContainer_Popup_NotEnoughtKredits_/ShopContainer_Popup_NoInternet");
		noInternetPopupMiniShopLG = GameObject.Find ("Canvas_HUD_/HUD_Panel_RevivePopUp_/RevivePopUp_ScrollRect_GemPacks_/GemContainer_Popup_NoInternet");
		//NO INTERNET POPUP OBJECT---!>

	shopChip = GameObject.Find("Canvas_MainMenu_/MainMenu_Panel_menu_/menu_Panel_btnMenu_/btnMenu_btn_shop_/shop_Img_Shop/Shop_Img_ShopChip"); //Chip reminder

        //<!---ANIMATION OBJECTS
		ScreenSlideInRight = Resources.Load("Animations/AnimScreen/SlideInRight") as AnimationClip;
		ScreenSlideOutRight = Resources.Load("Animations/AnimScreen/SlideOutRight") as AnimationClip;
		ScreenSlideInLeft = Resources.Load("Animations/AnimScreen/SlideInLeft") as AnimationClip;
		ScreenSlideOutLeft = Resources.Load("Animations/AnimScreen/SlideOutLeft") as AnimationClip;

		EndScreenHomeIn = Resources.Load("Animations/AnimScreen/EndScreen_Home_In") as AnimationClip;
		EndScreenHomeOut = Resources.Load("Animations/AnimScreen/EndScreen_Home_Out") as AnimationClip;
		EndScreenShopIn = Resources.Load("Animations/AnimScreen/EndScreen_Minishop_In") as AnimationClip;
		EndScreenShopOut = Resources.Load("Animations/AnimScreen/EndScreen_Minishop_Out") as AnimationClip;
		EndScreenRankIn = Resources.Load("Animations/AnimScreen/EndScreen_Ranking_In") as AnimationClip;
		EndScreenRankOut = Resources.Load("Animations/AnimScreen/EndScreen_Ranking_Out") as AnimationClip;

		EndScreenBandeauIn = Resources.Load("Animations/AnimScreen/HighScoreBandeauSlideIn") as AnimationClip;
		EndScreenBandeauOut = Resources.Load("Animations/AnimScreen/HighScoreBandeauSlideOut") as AnimationClip;
		EndScreenBGIn = Resources.Load("Animations/AnimScreen/HighScoreBGIn") as AnimationClip;
		EndScreenBGOut = Resources.Load("Animations/AnimScreen/HighScoreBGOut") as AnimationClip;

		SlideDown = Resources.Load("Animations/AnimScreen/SlideDown") as AnimationClip;
		SlideUp = Resources.Load("Animations/AnimScreen/SlideUp") as AnimationClip;

		languageFileRect = GameObject.Find ("Canvas_MainMenu_/MainMenu_Panel_Options_/Options_Panel_Languages_/Languages_Panel_ScrollList_");

        //ANIMATION OBJECTS---!>
		musicToggle = GameObject.Find("Canvas_MainMenu_/Home_Panel_OptionPage_/OptionPage_Toggle_MusicFX_");

		gameLoaderScript = GetComponent<GameLoader>();


		//Éléments liés au multijoueur

		playerInfo = this.GetComponent<PlayerInfo>();
		lbManager = this.GetComponent<LeaderBoardManager>();
		boosterBoard = GameObject.Find("Canvas_HUD_HighTech/HihgTech_Panel_Boosters_");

		//End screen object

		endScreen = GameObject.Find("Canvas_EndScreen_");
		CountDownAnimator.GetEndScreen();
		endScreenPanelScore = GameObject.Find ("Canvas_EndScreen_/EndScreen_Panel_EndScreens_/EndScreens_Panel_ScorePage_");
		revivePopup = GameObject.Find ("Canvas_EndScreen_/EndScreen_Panel_ReviveDailyGift/ReviveDailyGift_Panel_RevivePopUp_");
        countDownReviveGo = GameObject.Find("Canvas_EndScreen_/EndScreen_Panel_ReviveDailyGift/ReviveDailyGift_Panel_RevivePopUp_/RevivePopup_Panel_IconBtn_/IconBtn_Btn_VideoRevive_/VideoRevive_Panel_CountDown_");

		scoreLabel = GameObject.Find ("Canvas_EndScreen_/EndScreen_Panel_EndScreens_/EndScreens_Panel_ScorePage_/ScorePage_Panel_ScoreAndShare_/ScoreAndShare_Txt_ScoreCount");
		highScoreLabel = GameObject.Find ("Canvas_EndScreen_/EndScreen_Panel_EndScreens_/EndScreens_Panel_ScorePage_/ScorePage_Panel_ScoreAndShare_/ScoreAndShare_Txt_ScoreLabelHighScoreCount");
		totalCoinsLabel = GameObject.Find ("Canvas_EndScreen_/EndScreen_Panel_EndScreens_/EndScreens_Panel_ScorePage_/ScorePage_Panel_PlayerAndCollectables_/PLayerAndCollectables_Panel_Coins_/Coins_Txt_CoinsGlobalCounter");
		totalGemsLabel = GameObject.Find ("Canvas_EndScreen_/EndScreen_Panel_EndScreens_/EndScreens_Panel_ScorePage_/ScorePage_Panel_PlayerAndCollectables_/PLayerAndCollectables_Panel_Core_/Core_Txt_CoreGlobalCounter");
		gameCoinsLabel = GameObject.Find ("Canvas_EndScreen_/EndScreen_Panel_EndScreens_/EndScreens_Panel_ScorePage_/ScorePage_Panel_PlayerAndCollectables_/PLayerAndCollectables_Panel_Coins_/Coins_Txt_CoinsGameCounter");
		gameGemsLabel = GameObject.Find ("Canvas_EndScreen_/EndScreen_Panel_EndScreens_/EndScreens_Panel_ScorePage_/ScorePage_Panel_PlayerAndCollectables_/PLayerAndCollectables_Panel_Core_/Core_Txt_CoreGameCounter");

		reviveHeaderCoins = GameObject.Find("Canvas_EndScreen_/EndScreen_Panel_ReviveDailyGift/ReviveDailyGift_Panel_Header_/Header_Panel_CoinsGem_/CoinsGem_Txt_LabelCoins").GetComponent<Text>();
		reviveHeaderCore = GameObject.Find("Canvas_EndScreen_/EndScreen_Panel_ReviveDailyGift/ReviveDailyGift_Panel_Header_/Header_Panel_CoinsGem_/CoinsGem_Txt_LabelGem").GetComponent<Text>();
		reviveHeaderScore = GameObject.Find("Canvas_EndScreen_/EndScreen_Panel_ReviveDailyGift/ReviveDailyGift_Panel_Header_/Header_Panel_Score_/Score_Txt_LabelScore").GetComponent<Text>();

		collectedCoinsLabel = GameObject.Find("Canvas_HUD_/EndScreen_Panel_EndScreens_/EndScreens_Panel_ScorePage_/BGLeft_Txt_CoinsCollected");
		collectedGemsLabel = GameObject.Find("Canvas_HUD_/EndScreen_Panel_EndScreens_/EndScreens_Panel_ScorePage_/BGLeft_Txt_LifeGemCollected");

		endScreen_ShopPanel = GameObject.Find("Canvas_EndScreen_/EndScreen_Panel_ReviveDailyGift/ReviveDailyGift_Panel_ShopEnd_");

		panelReviveAndDaily = GameObject.Find("Canvas_EndScreen_/EndScreen_Panel_ReviveDailyGift");

		scoresObject = GameObject.Find("Scores");

		//<!--- POPUP INFO PW ANDLEGA
		pwupInfoPopup = Resources.Load("Prefabs/UI_Menu/Popups/PwUpPage_Panel_InfoPopup_") as GameObject;
		//POPUP INFO PW ANDLEGA--!>

		endScreenAnimator = endScreen.GetComponent<Animator>();

		// The revive countdown image is taken from the second child of the countdown object, so
		// the order of those children matters.
		countDownRevive = countDownReviveGo.transform.GetChild(1).GetComponent<Image>();

		// Both components must sit on the object named Scores; sc supplies the run score for the
		// end screen, the share texts and the revive header.
		sc = scoresObject.GetComponent<ScoresCounter>();
		scoresInstance = scoresObject.GetComponent<Scores>();

		// Runs while initSettings is still true, so applying the stored tutorial, music and sound
		// settings sends no analytics; OptionToggleInit clears the flag at its end.
		OptionToggleInit();

		// The rect transforms must be captured before SaveEndScreenCounterSizeDelta, which reads
		// their current sizes as the starting point of the shrink animation.
		gameCoinsTrans = gameCoinsLabel.GetComponent<RectTransform>();
		gameGemTrans = gameGemsLabel.GetComponent<RectTransform>();

		SaveEndScreenCounterSizeDelta();

		// These deactivations come after the GameObject.Find lookups above. Find returns only
		// active objects, so moving one of them earlier would make later lookups under that object
		// return null.
		loaderBilling.SetActive(false);
		panelReviveAndDaily.SetActive(false);
		endScreenPanelScore.SetActive(false);
		FreeCoinsButton.SetActive(false);

		endScreen_ShopPanel.SetActive(false);
		endScreen_ShopPanel.transform.GetChild(1).gameObject.SetActive(false);
		endScreen_ShopPanel.transform.GetChild(2).gameObject.SetActive(false);

		canvasCredits.SetActive(false);

		// Sets the shop chip from the stored coin balance at start-up; EndScreenPrintScore calls
		// it again after crediting a run.
		CheckBoosterPrice();

		revivePopup.SetActive(false);
		endScreen.SetActive(false);
		panelWarning.SetActive(false);
		canvasHUD.SetActive(false);
		popupNotEnoughtCoins.SetActive(false);
		shopScreen.SetActive(false);
		optionScreen.SetActive(false);

		// Reads the key directly with a default of 0, so a missing key counts as not premium; any
		// nonzero value dims the no-ads button.
		if(PlayerPrefs.GetInt("isPremiumVersion", 0) != 0)
			ChangeNoAdsColorOnBuy();

		// These three lookups come after the deactivations above, so their objects must not sit
		// under any panel hidden there. StartCanvasAnim then starts the intro as the last setup
		// step.
		createPathInst = GameObject.Find("nullTocreatePath").GetComponent<CreatePath>();
		collisionHandlerInst = GameObject.Find("Controller").GetComponent<CollisionHandler>();
		canvasAnimMainMenu = GameObject.Find("IntroAnim_Container").GetComponent<CanvasAnimMainMenu>();
		canvasAnimMainMenu.StartCanvasAnim();

		restoreInAppBtn.SetActive(false);
	}
	
    /// <summary>
    /// Second setup step: caches the HUD Text components and sets guiLoaded, which is what lets
    /// Update start writing to them. It needs coinsCounter and lifeGemsCounter assigned, otherwise
    /// GetComponent throws; jr taken here is what the language buttons and Purchase use.
    /// </summary>
    public void ConfigUI() {
		jr = GetComponent<JsonReader>();

		optionScreen.SetActive(false);
		
		leaderBoardScreen.SetActive(false);
		
		popupBuyBooster.SetActive(false);

		weaklyPanel.SetActive(false);
		generalPanel.SetActive(false);

		//HUD objects init

		coinsText = coinsCounter.GetComponent<Text>();
		lifeGemsText = lifeGemsCounter.GetComponent<Text>();
		
		guiLoaded = true;

		GAManager.SendScreen(GAScreens.home); //première page sur laquelle arrive le joueur
	}

	/// <summary>
	/// Refreshes the HUD balances and the best score every frame from PlayerPrefs, then drives the
	/// end-screen count-up while incrementValues is set.
	/// </summary>
	private void Update() {
		//Live GUI counter refresh

		if(guiLoaded) {
			coinsText.text = coins.ToString();
			lifeGemsText.text = lifeGems.ToString();
            // The best score lives under the key made of Scores.prefKey, an underscore and
            // Scores.scoreKey; the end screen, the high-score analytics test and the share button
            // read the same key.
            mmScore.text = PlayerPrefs.GetInt(Scores.prefKey + "_" + Scores.scoreKey).ToString() + " " + Scores.scoreWording;

			if(incrementValues) {
				EndScreenPrintAndIncrementValues();
			}
		}
	}

	//EndView Navigation
	public void EndScreenLeaderBoard() {
		// The legacy Animation component plays clips by name, so SlideUp is added under that name
		// before Play asks for it.
		endScreen_Ranking.SetActive(true);
		endScreen_Ranking.GetComponent<Animation>().AddClip(SlideUp, "SlideUp");
		endScreen_Ranking.GetComponent<Animation>().Play("SlideUp");
	}

	//Actualise HighScore counter

	public void EndScreenPrintScore() {

		// Entry point of the end screen after a run. It first fills the Text references and
		// captures the pre-run balances, then sends the run analytics, then credits collected
		// coins and gems to the stored balances, and finally resets the lerp factors so the
		// count-up restarts from 0.
		int currentDay = PlayerPrefs.GetInt("ConsecutiveDay", 1);
		DailyGiftManager.instance.ShowEndScreenDailyGiftPopup(currentDay);

		tScore = scoreLabel.GetComponent<Text>();
		tHighScore = highScoreLabel.GetComponent<Text>();
		tTotalCoins = totalCoinsLabel.GetComponent<Text>();
		tGameCoins = gameCoinsLabel.GetComponent<Text>();
		tGameGems = gameGemsLabel.GetComponent<Text>();
		tTotalGems = totalGemsLabel.GetComponent<Text>();

		// Captured before the += further down; the count-up animates from these balances to the
		// credited ones.
		endScreenActualCoins = coins;
		endScreenActualGems = lifeGems;

        tHighScore.text = PlayerPrefs.GetInt(Scores.prefKey + "_" + Scores.scoreKey).ToString() + " " + Scores.scoreWording;
		tTotalCoins.text = coins.ToString();
		tGameCoins.text = "0";
		tGameGems.text = "0";
		tTotalGems.text = lifeGems.ToString();

		GAManager.SendEvent(GAEventCategories.end_game_collect, GAEventActions.life_gems_CurrentGame, ItemController.collectedGems.ToString(), 1);
		// Compared with >=, so a score equal to the stored best also counts as a new high score,
		// here and in the screen event below.
		GAManager.SendEvent(GAEventCategories.end_game_score, GAEventActions.highScore, (sc.ReturnMainScore() >= PlayerPrefs.GetInt(Scores.prefKey + "_" + Scores.scoreKey)).ToString(), 1);
		GAManager.SendEvent(GAEventCategories.end_game_score, GAEventActions.multiplier, ObstacleTrigger.GetMaxMultiplierInGame().ToString(), 1);
		GAManager.SendEvent(GAEventCategories.end_game, GAEventActions.boosters, "magnet", ItemController._collectedMagnet);
		GAManager.SendEvent(GAEventCategories.end_game, GAEventActions.boosters, "multi", ItemController._collectedMultiplier);
		GAManager.SendEvent(GAEventCategories.end_game, GAEventActions.boosters, "shield", ItemController._collectedShield);
		GAManager.SendEvent(GAEventCategories.end_game, GAEventActions.user_feedback, ObstacleTrigger.GetNumberOfPerfectAndGood(), 1);
		GAManager.SendEvent(GAEventCategories.end_game, GAEventActions.ship_Magn, ((int)TubeAndGyro.shipMagn).ToString(), 1);
		GAManager.SendEvent(GAEventCategories.end_game, GAEventActions.level_difficulty, createPathInst.currentLevel.ToString(), 1);
		GAManager.SendEvent(GAEventCategories.end_game, GAEventActions.portion_crash, collisionHandlerInst.collisionName, 1);
		GAManager.SendEvent(GAEventCategories.end_game, GAEventActions.time_spent, ((int)TubeAndGyro.timeSpentInGame).ToString(), 1);
		// Coins and score are sent as bucket labels from ReturnGoodCoinsStep and
		// ReturnGoodScoreStep instead of raw numbers.
		GAManager.SendEvent(GAEventCategories.end_game_collect, GAEventActions.coins_CurrentGame, ReturnGoodCoinsStep(ItemController.collectedCoins), 1);
		GAManager.SendEvent(GAEventCategories.end_game_score, GAEventActions.score, ReturnGoodScoreStep(sc.ReturnMainScore()), 1);

		ObstacleTrigger.ResetMultiplierScore();

		if(sc.ReturnMainScore() >= PlayerPrefs.GetInt(Scores.prefKey + "_" + Scores.scoreKey))
			GAManager.SendScreen(GAScreens.new_hig_score);

		GAManager.SendScreen(GAScreens.game_over);

		// This is where the run's pickups join the stored balances; until here PrintHeaderRevive
		// adds them on the fly.
		coins += ItemController.collectedCoins;
		lifeGems += ItemController.collectedGems;

		scoreLerpFactor = 0;
		coinsLerpFactor = 0;
		gemsLerpFactor = 0;

		// Recounted after the credit so the shop chip matches the new coin balance.
		CheckBoosterPrice();

		//SugestRatting
		if (GameLoader.CheckInternetConnection() && (SugestRatting.highscoreCount % SugestRatting.stepToSugest) == 0 && SugestRatting.haveAllreadyRate == 0)
		{
			// After the rating popup is shown the counter restarts at 1, so the modulo test above
			// fails until highscoreCount reaches a multiple of stepToSugest again; the popup also
			// needs a connection and no earlier rating.
			SugestRatting.highscoreCount = 1;
			popupSugestRatting.SetActive(true);
			SugestRatting.popupRateDisplayCount++;
			GAManager.SendEvent(GAEventCategories.end_game, GAEventActions.rating_print, null, SugestRatting.popupRateDisplayCount);
		}
		//SugestRatting---!>
	}
	
	//____________________________________GA STUFF____________________________///
	int[] scoreSteps = { 500, 1000, 1500, 2000, 2500, 5000, 7500, 10000, 12500, 15000, 30000, 45000, 60000, 75000, 100000, 125000, 150000, 175000, 200000, 300000, 400000, 500000 };
	/// <summary>
	/// Finds the first entry of scoreSteps the score is below and returns the bucket ending there.
	/// For 1200 the first larger step is 1500 at index 2, giving "1000 - 1500"; 300 gives "0 -
	/// 500"; exactly 500 is not below 500 and gives "500 - 1000"; 500000 or more leaves the index
	/// at -1 and gives "500000+". The steps must stay in ascending order.
	/// </summary>
	private string ReturnGoodScoreStep(float a_score) {
		int outOfLoopIndex = -1;

		for (int i = 0; i < scoreSteps.Length; i++) {
			if(a_score < scoreSteps[i]) {
				outOfLoopIndex = i;
				break;
			}
		}

		string s = string.Empty;
		if (outOfLoopIndex == 0) {
			s = "0 - " + scoreSteps[outOfLoopIndex];
		}
		else if (outOfLoopIndex == -1) {
			s = scoreSteps[scoreSteps.Length-1] + "+";
		}
		else {
			s = scoreSteps[outOfLoopIndex-1] + " - " + scoreSteps[outOfLoopIndex];
		}

		return s;
	}

	/// <summary>
	/// Same bucketing as ReturnGoodScoreStep, used by ReturnGoodCoinsStep for the run's coins: 30
	/// gives "25 - 50", 10 gives "0 - 25", 2000 and above give "2000+"; the input is a float, so
	/// 24.9 still falls in "0 - 25".
	/// </summary>
	int[] coinsSteps = { 25, 50, 75, 100, 150, 200, 250, 300, 350, 400, 450, 500, 600, 700, 800, 900, 1000, 1200, 1400, 1600, 1800, 2000 };
	private string ReturnGoodCoinsStep(float a_coins) {
		int outOfLoopIndex = -1;

		for (int i = 0; i < coinsSteps.Length; i++) {
			if(a_coins < coinsSteps[i]) {
				outOfLoopIndex = i;
				break;
			}
		}

		string s = string.Empty;
		if (outOfLoopIndex == 0) {
			s = "0 - " + coinsSteps[outOfLoopIndex];
		}
		else if (outOfLoopIndex == -1) {
			s = coinsSteps[coinsSteps.Length-1] + "+";
		}
		else {
			s = coinsSteps[outOfLoopIndex-1] + " - " + coinsSteps[outOfLoopIndex];
		}

		return s;
	}
	//____________________________________GA STUFF____________________________///
	
	// Header Revive update
	public void PrintHeaderRevive() {
		// Shows balances plus this run's pickups, since EndScreenPrintScore credits them only
		// later; the score label carries Scores.scoreWording.
		reviveHeaderCoins.text = (coins + ItemController.collectedCoins).ToString();
		reviveHeaderCore.text = (lifeGems + ItemController.collectedGems).ToString();
        reviveHeaderScore.text = sc.ReturnMainScore().ToString()+ " " + Scores.scoreWording;
	}

	//Actualise coins and gem counter

	public void EndScreenPrintAndIncrementValues() {

		// Runs in three phases, advanced once per Update call: score, then coins, then gems. Each
		// factor rises by deltaTime / incrementTime, so each phase takes about 2 seconds and the
		// whole count about 6. Labels are written before the values are updated, so they trail the
		// computed values by one frame.
		tTotalCoins.text = endScreen_tCoins.ToString();
		tTotalGems.text = endScreen_tGems.ToString();
        tScore.text = scoreInc.ToString() + " " + Scores.scoreWording;

		// A phase ends only once its factor passes 1; Mathf.Lerp clamps t to 0..1, so the last
		// step lands on the exact target. At 60 fps each step adds about 0.0083.
		if(scoreLerpFactor <= 1) {
			scoreLerpFactor += Time.deltaTime / incrementTime;
			scoreInc = (int)Mathf.Lerp(0, sc.ReturnMainScore(), scoreLerpFactor);
		}
		else if(coinsLerpFactor <= 1) {
			coinsLerpFactor += Time.deltaTime / incrementTime;
			endScreen_cCoins = (int)Mathf.Lerp(0, ItemController.collectedCoins, coinsLerpFactor);
			// Totals lerp from the balance captured before crediting: with 100 stored and 50
			// collected, factor 0.5 shows 125 while the run label shows "+ 25".
			endScreen_tCoins =  (int)Mathf.Lerp(endScreenActualCoins, endScreenActualCoins + ItemController.collectedCoins, coinsLerpFactor);


			// The plus sign is added only once the counted amount is above 0, so a run without
			// coins shows a bare 0.
			tGameCoins.text = (endScreen_cCoins > 0) ? "+ " : string.Empty;
			tGameCoins.text += endScreen_cCoins.ToString();
		}
		else if(gemsLerpFactor <= 1) {
			gemsLerpFactor += Time.deltaTime / incrementTime;
			endScreen_cGems = (int)Mathf.Lerp(0, ItemController.collectedGems, gemsLerpFactor);
			endScreen_tGems = (int)Mathf.Lerp(endScreenActualGems, endScreenActualGems + ItemController.collectedGems, gemsLerpFactor);

			tGameGems.text = (endScreen_cGems > 0) ? "+ " : string.Empty;
			tGameGems.text += endScreen_cGems.ToString();
		}
		else {
			//fin acumulation success
			incrementValues = false;
		}
	}
	/// <summary>
	/// Seconds per count-up phase; changing it scales all three phases.
	/// </summary>
	float incrementTime = 2f;
	float scoreLerpFactor = 0;
	float coinsLerpFactor = 0;
	float gemsLerpFactor = 0;

	//End Screen animation for coins and gems
	void SaveEndScreenCounterSizeDelta() {
		// Stores the labels' original sizes as the start point for the shrink helpers below; it
		// needs gameCoinsTrans and gameGemTrans set first.
		coinsSizeInit = gameCoinsTrans.sizeDelta;
		gemSizeInit = gameGemTrans.sizeDelta;
	}

	/// <summary>
	/// Factor 0 keeps the saved size and 1 collapses the label to zero width and height.
	/// </summary>
	void AnimateGameCoinsCountersEndscreen(float factor) {
		// Animées sur le canvas
		gameCoinsTrans.sizeDelta = Vector2.Lerp(coinsSizeInit, sizeEnd, factor);
	}

	void AnimateGameGemCountersEndscreen(float factor) {
		gameGemTrans.sizeDelta = Vector2.Lerp(gemSizeInit, sizeEnd, factor);
	}

	//Click from end to see high score
	public void EndScreenHighScoreClose() {
		// Re-opens the daily gift popup for the current consecutive day (1 when never stored) if
		// DailyGiftManager reports one pending, then hides the high-score screen.
		if(DailyGiftManager.instance.IsWaitingDailyGift()){
			int currentDay = PlayerPrefs.GetInt("ConsecutiveDay", 1);
			DailyGiftManager.instance.ShowEndScreenDailyGiftPopup(currentDay);
		}

		HighScoreScreen.SetActive(false);
	}

	//PlayAgain From End

	public void EndScreenPlay() {
		// Replay goes through a coroutine so the HUD appear animation starts before the game is
		// reset.
		StartCoroutine(WaitToReplay());
	}

	/// <summary>
	/// Starts the HUD animation, waits half a second, then switches the music, resets the game
	/// state, rebuilds the path and starts calibration; the end-screen panels are hidden only after
	/// the new run has been set up.
	/// </summary>
	IEnumerator WaitToReplay() {

		//Anim appear
		canvasAnimMainMenu.StartHUDAnimation();
		yield return new WaitForSeconds(0.5f);

		MusicManager.State = MusicState.Game;
		RaycastTrigger.SetRayStartTrigger(false);
            
        EventGame.Instance.ResetGame();
        createPathInst.StartBuild();
		EventGame.CalibrationStart();
		
		endScreen.SetActive(false);
		revivePopup.SetActive(false);
		endScreenPanelScore.SetActive(false);

		GAManager.SendEvent(GAEventCategories.end_game, GAEventActions.play, null, 1);
	}

	//Click from menu to start again
	public void EndScreenHome () {
		// Returns from the end screen to the main menu: resets the game, enables the intro and
		// ship cameras with the main camera off, and sets the HUD and tutorial fades to 0 and the
		// menu fade to 1 before restarting the intro animations.
		MusicManager.State = MusicState.Menu;

        EventGame.Instance.ResetGame();

		SoundManager.PlayShipRoar();
		canvasAnimMainMenu.introCam.enabled = true;
		canvasAnimMainMenu.shipCam.enabled = true;
		canvasAnimMainMenu.mainCam.enabled = false;
		canvasAnimMainMenu.alphaHUD = 0;
		canvasAnimMainMenu.alphaTuto = 0;
		canvasAnimMainMenu.alphaMainMenu = 1;
		canvasAnimMainMenu.RestartAnimations();

		revivePopup.SetActive(false);
		endScreen.SetActive(false);
		canvasHUD.SetActive(false);

		canvasHome.SetActive(true);

		endScreenPanelScore.SetActive(false);

		mmScore.text = PlayerPrefs.GetInt(Scores.prefKey + "_" + Scores.scoreKey).ToString();

        StartVideo.introDecorGO.SetActive(true);

        GAManager.SendEvent(GAEventCategories.end_game, GAEventActions.home, null, 1);
	}
	//Shop component

	//Chip reminder checker
	public void CheckBoosterPrice () {

		// Counts how many of the three boosters can have their next level bought with the current
		// coins and shows that count on the shop chip, hiding the chip at 0. The next level is
		// current + 1; levels 1 to 4 have prices and anything else counts as maxed. With 500
		// coins, the shield at level 1 with a level-2 price of 300 and the magnet at level 4, only
		// the shield counts and the chip shows 1.
		int nextLevelPrice = 0;
		int affordableCount = 0;
		bool isMaxed = false;

		switch(PWManager.boost_shield_current_lvl + 1) {
			case 1:
				nextLevelPrice = PWManager.boost_shield_price_1;
				break;
			case 2:
				nextLevelPrice = PWManager.boost_shield_price_2;
				break;
			case 3:
				nextLevelPrice =  PWManager.boost_shield_price_3;
				break;
			case 4:
				nextLevelPrice = PWManager.boost_shield_price_4;
				break;
			default:
				isMaxed = true;
				break;
		}

		// nextLevelPrice may still hold the previous booster's price on the maxed path. The isMaxed test
		// keeps that stale value from being counted.
		if(nextLevelPrice <= coins && !isMaxed) {
			affordableCount += 1;
		}

		// Reset between boosters so a maxed booster does not hide the next one.
		isMaxed = false;

		switch(PWManager.boost_magnet_current_lvl + 1) {
			case 1:
				nextLevelPrice = PWManager.boost_magnet_price_1;
				break;
			case 2:
				nextLevelPrice = PWManager.boost_magnet_price_2;
				break;
			case 3:
				nextLevelPrice =  PWManager.boost_magnet_price_3;
				break;
			case 4:
				nextLevelPrice = PWManager.boost_magnet_price_4;
				break;
			default:
				isMaxed = true;
				break;
		}
		
		if(nextLevelPrice <= coins && !isMaxed) {
			affordableCount += 1;
		}

		isMaxed = false;

		switch(PWManager.boost_score_current_lvl + 1) {
			case 1:
				nextLevelPrice = PWManager.boost_score_price_1;
				break;
			case 2:
				nextLevelPrice = PWManager.boost_score_price_2;
				break;
			case 3:
				nextLevelPrice =  PWManager.boost_score_price_3;
				break;
			case 4:
				nextLevelPrice = PWManager.boost_score_price_4;
				break;
			default:
				isMaxed = true;
				break;
		}
		
		if(nextLevelPrice <= coins && !isMaxed) {
			affordableCount += 1;
		}

		if(affordableCount > 0) {
			shopChip.SetActive(true);
			// The chip's first child holds the count text.
			shopChip.transform.GetChild(0).GetComponent<Text>().text = affordableCount.ToString();
		}
		else {
			shopChip.SetActive(false);
		}
	}

	//Ajuste les couleurs pour la transition de LB et de la boutique 
	void ChangeColorLbAndShopMenu(Text current, Text other, Text other2) {
		// The first Text becomes the active tab and the other two inactive.
		// GetComponentsInChildren with true also returns images under inactive children, so all
		// decorations of the active tab are enabled and all of the other tabs' are disabled.
		Color otherColor = shopMenuBtnInactiveColor;
		Color currentColor = shopMenuBtnActiveColor;

		current.color = currentColor;
		other.color = otherColor;
		other2.color = otherColor;

		Image[] tempImages = current.GetComponentsInChildren<Image>(true);
		foreach(Image img in tempImages) {
			img.enabled = true;
		}
		
		tempImages = other.GetComponentsInChildren<Image>(true);
		foreach(Image img in tempImages) {
			img.enabled = false;
		}
		
		
		tempImages = other2.GetComponentsInChildren<Image>(true);
		foreach(Image img in tempImages) {
			img.enabled = false;
		}
	}

	//Main Menu component
	//return to main menu button
	public void ReturnToMainMenu() {
		
		// Only the first open screen found, in shop, option, leaderboard order, is closed; the
		// start button, ad button and home canvas are then shown in every case.
		if(shopScreen.activeInHierarchy) {

			shopScreen.SetActive(false);
		}
		else if(optionScreen.activeInHierarchy) {

			optionScreen.SetActive(false);
		}
		else if(leaderBoardScreen.activeInHierarchy) {

			leaderBoardScreen.SetActive(false);
		}

		startBtn.SetActive(true);
		AdManager.instance.ActiveAdButton(true);
		canvasHome.SetActive(true);
	}

	/// <summary>
	/// Routes a menu button by its object name. string.Contains is case-sensitive and the checks
	/// run in order, so a name holding "shop" goes to ShopState, while "CoinsShop" and "GemShop",
	/// with a capital S, reach their own branches. LbStateReset runs first for every click, hiding
	/// the leaderboard panels even when another screen is chosen; a name matching nothing only gets
	/// that reset.
	/// </summary>
	public void SelectMenu(Object myObject) {
		//_________RESET PANELS_________\\
		LbStateReset();
		//_________RESET PANELS_________\\

		if(myObject.name.Contains("shop")) {
			ShopState();
			ChangeColorMMBtn("shop");
		}
		else if(myObject.name.Contains("option")) {
			OptionState();
			ChangeColorMMBtn("option");
		}
		else if(myObject.name.Contains("lb")) {
			LbState();
			GAManager.SendScreen(GAScreens.leaderboard_weekly);
			GAManager.SendEvent(GAEventCategories.home, GAEventActions.leaderboard, "leaderboard menu");
			ChangeColorMMBtn("lb");
		}
		else if(myObject.name.Contains("home")) {
			MainMenuState();
			ChangeColorMMBtn("home");
		}
		else if(myObject.name.Contains("CoinsShop")) {
			ShopStateCoins();
			ChangeColorMMBtn("shop");
		}
		else if(myObject.name.Contains("GemShop")) {
			ShopStateGem();
			ChangeColorMMBtn("shop");
		}
		else if(myObject.name.Contains("InfosJoueur")) {
			LbStateGlobal();
			GAManager.SendScreen(GAScreens.leaderboard_weekly);
			GAManager.SendEvent(GAEventCategories.home, GAEventActions.leaderboard, "leaderboard header");
			ChangeColorMMBtn("lb");
		}
	}

	//Change Colors of main menu buttons
	public void ChangeColorMMBtn(string ObjToKeepHighlight) {
		//Change color of imgs Btns
		foreach(Image img in mmBtnImg) {
			// Highlights every image whose object name contains the key, so with "shop" any button
			// named with shop in it is highlighted; the texts below follow the same rule.
			if(img.gameObject.name.Contains(ObjToKeepHighlight)) {
				img.color = mmBtnActiveColor;
			}
			else {
				img.color = mmBtnInactiveColor;
			}
		}
		
		//Change color of text Btns
		foreach(Text txt in mmBtnTxt) {
			if(txt.gameObject.name.Contains(ObjToKeepHighlight)) {
				txt.color = mmBtnActiveColor;
			}
			else {
				txt.color = mmBtnInactiveColor;
			}
		}
	}

	//Affiche un indicateur pour le bouton sélectionné via une animation
	IEnumerator WaitToUnactiveMMBtnHighlightAnim(float waitTime, GameObject goToUnactive) {
		
		// Shows the highlight object for waitTime seconds and then hides it; callers pass the
		// highlight clip's length so it disappears when the clip ends.
		goToUnactive.SetActive(true);
		
		yield return new WaitForSeconds(waitTime);
		
		goToUnactive.SetActive(false);
	}

	//Shop
	public void ShopState() {
		// Opens the shop on the booster list. Other main screens, the booster description and the
		// coin and life tabs are closed first, and the start and ad buttons hidden. The booster
		// tutorial hint, child 1 of the bonus panel, is hidden once BoosterTutoDone exists.
		StartCoroutine(WaitToUnactiveMMBtnHighlightAnim(mmBtnAnimClip.length, mmShopBtnAnim));
		
		colorCorrectMainMenu.color = new Color(0, 0, 0, 0.5f);

		leaderBoardScreen.SetActive(false);
		optionScreen.SetActive(false);
		popupBoostDesc.SetActive(false);
		shopCorePanel.SetActive(false);
		shopCoinPanel.SetActive(false);
		

		startBtn.SetActive(false);
		AdManager.instance.ActiveAdButton(false);
		
		shopScreen.SetActive(true);
		shopBonusPanel.SetActive(true);
		shopMenu.SetActive(true);

		ChangeColorLbAndShopMenu(powerupBtnText, gemBtnText, kreditBtnText);

		if(PlayerPrefs.HasKey("BoosterTutoDone"))
			shopBonusPanel.transform.GetChild(1).gameObject.SetActive(false);

		GAManager.SendScreen(GAScreens.buy_booster);
		GAManager.SendEvent(GAEventCategories.home, GAEventActions.shop, "shop menu");
	}

	/// <summary>
	/// Opens the shop on the coin packs; ActiveShopCoinPanel then checks the connection and either
	/// starts billing or shows the offline message. The coin tutorial hint is child 2 of the coin
	/// panel.
	/// </summary>
	public void ShopStateCoins() {
		StartCoroutine(WaitToUnactiveMMBtnHighlightAnim(mmBtnAnimClip.length, mmShopBtnAnim));
		
		colorCorrectMainMenu.color = new Color(0, 0, 0, 0.5f);

		optionScreen.SetActive(false);
		leaderBoardScreen.SetActive(false);
		
		startBtn.SetActive(false);
		AdManager.instance.ActiveAdButton(false);
		
		shopScreen.SetActive(true);
		
		ChangeColorLbAndShopMenu(kreditBtnText, gemBtnText, powerupBtnText);

		if(PlayerPrefs.HasKey("CoinTutoDone"))
			shopCoinPanel.transform.GetChild(2).gameObject.SetActive(false);

		shopBonusPanel.SetActive(false);
		shopCorePanel.SetActive(false);
		ActiveShopCoinPanel();

		GAManager.SendScreen(GAScreens.billing_coins);
		GAManager.SendEvent(GAEventCategories.home, GAEventActions.shop, "shop header coins");
	}

	/// <summary>
	/// Opens the shop on the life packs; that tab's tutorial hint is child 1 and is hidden once
	/// GemTutoDone exists.
	/// </summary>
	public void ShopStateGem() {
		StartCoroutine(WaitToUnactiveMMBtnHighlightAnim(mmBtnAnimClip.length, mmShopBtnAnim));
		
		colorCorrectMainMenu.color = new Color(0, 0, 0, 0.5f);

		optionScreen.SetActive(false);
		leaderBoardScreen.SetActive(false);
		
		startBtn.SetActive(false);
		AdManager.instance.ActiveAdButton(false);
		
		shopScreen.SetActive(true);
		
		ChangeColorLbAndShopMenu(gemBtnText, kreditBtnText, powerupBtnText);

		if(PlayerPrefs.HasKey("GemTutoDone"))
			shopCorePanel.transform.GetChild(1).gameObject.SetActive(false);

		shopBonusPanel.SetActive(false);
		shopCorePanel.SetActive(true);
		shopCoinPanel.SetActive(false);

		GAManager.SendScreen(GAScreens.billing_life_gems);
		GAManager.SendEvent(GAEventCategories.home, GAEventActions.shop, "shop header lives");
	}

	//Option
	public void OptionState() {
		// Re-applies the stored settings each time the options open. initSettings is false after
		// start-up, so from this second call on the toggle handlers that OptionToggleInit calls do
		// send their analytics events.
		StartCoroutine(WaitToUnactiveMMBtnHighlightAnim(mmBtnAnimClip.length, mmSettingsBtnAnim));
		
		OptionToggleInit();
		
		colorCorrectMainMenu.color = new Color(0, 0, 0, 0.5f);
		
		GameLoader.CheckInternetConnection();
		
		optionScreen.SetActive(true);
		leaderBoardScreen.SetActive(false);
		
		startBtn.SetActive(false);
		AdManager.instance.ActiveAdButton(false);

		shopScreen.SetActive(false);

		GAManager.SendScreen(GAScreens.settings);
		GAManager.SendEvent(GAEventCategories.home, GAEventActions.settings);
	}

	//LeaderBoard
	public void LbStateReset() {
		// Dims the menu and hides all three ranking panels and the leaderboard tab menu;
		// SelectMenu calls it before every menu change.
		colorCorrectMainMenu.color = new Color(0, 0, 0, 0.5f);
		
		weaklyPanel.SetActive(false);
		generalPanel.SetActive(false);
		friendRankPanel.SetActive(false);

		lbManager.lbMenu.SetActive(false);
	}

	/// <summary>
	/// With a Facebook session the friends tab is coloured and all panels hidden; otherwise the
	/// connect panel is shown. Then, if the SmartConfig leaderboard is available and not loading,
	/// the loader is shown and a request sent; if it is neither available nor loading, the tab menu
	/// and weekly panel are shown at once; while a request is running nothing more changes.
	/// </summary>
	public void LbState() {
		StartCoroutine(WaitToUnactiveMMBtnHighlightAnim(mmBtnAnimClip.length, mmLBBtnAnim));

		optionScreen.SetActive(false);
		leaderBoardScreen.SetActive(true);
		startBtn.SetActive(false);
		FreeCoinsButton.SetActive(false);
		AdManager.instance.ActiveAdButton(false);
		
		weaklyPanel.SetActive(false);

		shopScreen.SetActive(false);
		
		//Setting la bonne State du LB
		if(FBManager.connectedToFbThisSession) {
			panelFbConnectLb.SetActive(false);
			ChangeColorLbAndShopMenu(friendRankBtnText, weeklyRankBtnText, generalRankBtnText);
			
			weaklyPanel.SetActive(false);
			generalPanel.SetActive(false);
			friendRankPanel.SetActive(false);
			
			popUpCupAward.SetActive(false);


		}
		else {
			panelFbConnectLb.SetActive(true);
		}
		
		//Configuration de la config du LB
		if(SmartConfigConnections.isLbAvailable && !SmartConfigConnections.isLbRunning) {
			lbManager.loaderPanel.SetActive(true);
			EditableValues.smartConfig.RequestLeaderboard();
			
			ChangeColorLbAndShopMenu(weeklyRankBtnText, generalRankBtnText, friendRankBtnText);
			
		} //Le LB de SmartConfig est vide
		else if(!SmartConfigConnections.isLbAvailable && !SmartConfigConnections.isLbRunning) {
			lbManager.lbMenu.SetActive(true);
			weaklyPanel.SetActive(true);
			ChangeColorLbAndShopMenu(weeklyRankBtnText, generalRankBtnText, friendRankBtnText);
		}
	}

	/// <summary>
	/// Header entry to the leaderboard; it opens the same screen as the menu button.
	/// </summary>
	public void LbStateGlobal() {
		LbState();
	}

	//Home
	public void MainMenuState() {
		StartCoroutine(WaitToUnactiveMMBtnHighlightAnim(mmBtnAnimClip.length, mmHomeBtnAnim));

		colorCorrectMainMenu.color = new Color(0, 0, 0, 0);
		optionScreen.SetActive(false);
		leaderBoardScreen.SetActive(false);
		
		startBtn.SetActive(true);
		AdManager.instance.ActiveAdButton(true);
		
		shopScreen.SetActive(false);

		GAManager.SendScreen(GAScreens.home);
	}
	//Main Menu component	

	public void GlobalClosePopupOnClick(Object sender) {
		
		((GameObject)sender).SetActive(false);
	}

	//Hud Component

	//Hud pause onclick event
	public void HUDResumeOnClick() {
		//reprise de partie et le jeu
		EventGame.CalibrationStart();
	}

	/// <summary>
	/// Leaves a paused run: resets the game state and swaps the HUD canvas for the home canvas,
	/// without the camera and intro changes EndScreenHome makes.
	/// </summary>
	public void HUDHomeOnClick() {
		//Change l'état du jeu pour arrêter la création de tube
        EventGame.Instance.ResetGame();

		canvasHome.SetActive(true);
		canvasHUD.SetActive(false);
	}

	/// <summary>
	/// Restarts from pause by resetting and going straight to calibration, without the path rebuild
	/// and delay WaitToReplay uses.
	/// </summary>
	public void HUDPauseReplayOnClick() {
		//Change l'état du jeu pour arrêter la création de tube
        EventGame.Instance.ResetGame();

		//lancement
		EventGame.CalibrationStart();
	}

	public void Switch()
	{
		if (consume == true)
		{
			consume = false;
		}
		else
		{
			consume = true;
		}
	}

    //Hud Revive onclick event
	public void HUDReviveYesOnClick(bool freeRevive = false) {

		// Two paths. During the first-death tutorial the revive is free, the hidden revive texts
		// are restored and revivePrice stays unchanged. Otherwise a revive needs stored plus run
		// gems to cover revivePrice, or freeRevive from a rewarded ad; without enough gems the end
		// shop opens for the shortfall.
		GUIAnimateAlpha.instanceGUIAnimateAlpha.StopProposeContinue();
		revivePopup.SetActive(false);
		//Reviens dans le jeu s'il a suffisament de pieces
		if(TutorialManager.IsFirstDeath == true) {
			isRevive = true;
			TutorialManager.IsFirstDeath = false;
			CollisionHandler.Instance.firstDeathWording.SetActive(false);
			CollisionHandler.Revive();
			
			ReverseReviveDescription();
			EventGame.CalibrationStart();
			endScreen.SetActive(false);
			GAManager.SendEvent(GAEventCategories.tuto, GAEventActions.life_gems_time, ((int)TubeAndGyro.timeSpentInGame).ToString(), 1);
			GAManager.SendEvent(GAEventCategories.tuto, GAEventActions.life_gems_level, (createPathInst.currentLevel+1).ToString(), 1);
		}
		else
		{
			// The run's uncredited gems count toward the price, so 1 stored plus 2 collected
			// covers a price of 3.
			if(lifeGems + ItemController.collectedGems >= revivePrice || freeRevive == true) {

				isRevive = true;
				
				if(freeRevive == false) {
					// Stored gems pay first and any negative rest comes out of the run's collected
					// gems: with 1 stored, 3 collected and price 2, lifeGems goes to -1, collected
					// drops to 2 and lifeGems is set to 0.
					lifeGems -= revivePrice;
					
					if(lifeGems < 0) {
						ItemController.collectedGems += lifeGems;
						lifeGems = 0;
					}
					
					ItemController.collectedGems = ItemController.collectedGems;
					
					if(GameLoader.isConnectedToInternet)
						GAManager.SendEvent(GAEventCategories.resume_game, GAEventActions.use_life_gems, revivePrice.ToString(), 1);
				}
				else
				{
					if(GameLoader.isConnectedToInternet)
						GAManager.SendEvent(GAEventCategories.resume_game, GAEventActions.advertising_revive, revivePrice.ToString(), 1);
				}
				
				// The price doubles after every revive, paid or ad-based, and the clamp after the
				// doubling holds it between 1 and ShopEndManager.maxGemNeededToRevive, so once the
				// cap is reached each further revive costs the cap.
				revivePrice *= 2;
				
				revivePrice = Mathf.Clamp(revivePrice, 1, ShopEndManager.maxGemNeededToRevive);
				SoundManager.PlaySound(GameSounds.Revive);
				CollisionHandler.Revive();

				canvasAnimMainMenu.StartHUDAnimation();
				EventGame.CalibrationStart();
				endScreen.SetActive(false);
			}
			else {
				// il faut acheter des pièces pour continuer
				endScreen_ShopPanel.SetActive(true);
				// Passes the missing amount: a price of 4 with 1 stored and 1 collected asks for a
				// pack covering 2.
				ShopEndManager.instance.CheckNearestPackNeeded(revivePrice - lifeGems - ItemController.collectedGems);
			}
		}
	}

	public void HUDReviveNoOnClickBtn() {

		// The No button does nothing during the first-death tutorial, where the free revive is the
		// only way on.
		if(TutorialManager.IsFirstDeath == true) return; 

		HUDReviveNoOnClick();
		GAManager.SendEvent(GAEventCategories.resume_game, GAEventActions.next);
	}

	public void HUDReviveNoOnClick() {
		// Ends the run: puts revivePrice back to 1 for the next run, shows the interstitial and
		// hides the revive panels. When online and the player info needs a subscription, the
		// subscribe popup is shown instead of calling EndScreenPrintScore here.
		RaycastTrigger.SetRayStartTrigger(false);
		MusicManager.State = MusicState.HighScore;
		revivePrice = 1;
		AdManager.ShowEndGameInterstitial();
		
		//Déactive les objects
		GUIAnimateAlpha.instanceGUIAnimateAlpha.StopProposeContinue();
		revivePopup.SetActive(false);
		panelReviveAndDaily.SetActive(false);
		
		if(GameLoader.isConnectedToInternet && GameLoader.playerInfo.needSubscribe == true) {
			playerInfo.SubscribePopupToUserDrasarex();
		}
		else {
			EndScreenPrintScore();
		}
	}

	public void ActiveTutoReviveDescription() {
		
        panelReviveAndDaily.SetActive(true);
		// Switches the revive popup into tutorial mode by hiding child 1 and swapping the two
		// children under child 2; ReverseReviveDescription shows child 1 and the first of those
		// two again after the tutorial revive.
		revivePopup.transform.GetChild(1).gameObject.SetActive(false);
		revivePopup.transform.GetChild(2).GetChild(0).gameObject.SetActive(false);
		revivePopup.transform.GetChild(2).GetChild(1).gameObject.SetActive(true);
	}

	void ReverseReviveDescription() {
		revivePopup.transform.GetChild(1).gameObject.SetActive(true);
		revivePopup.transform.GetChild(2).GetChild(0).gameObject.SetActive(true);
	}

	//Shop Mini popUp

	public void ClosePopupOnClick() {
		// Accepting the not-enough-coins popup reports "yes" for the refused purchase type and
		// jumps to the coin tab.
		SendGoodGAEvent("yes");
		ChangeColorLbAndShopMenu(kreditBtnText, powerupBtnText, gemBtnText);
		popupNotEnoughtCoins.SetActive(false);

		shopBonusPanel.SetActive(false);
		shopCorePanel.SetActive(false);
		ActiveShopCoinPanel();
	}

	public void ShopPopupNotEnoughtCoinsCloseOnClick() {
		SendGoodGAEvent("no");
		popupNotEnoughtCoins.SetActive(false);
	}

	/// <summary>
	/// Maps the refused purchase type to its own popup event; an empty or unknown type sends
	/// nothing.
	/// </summary>
	private void SendGoodGAEvent(string result) {
		switch (savedOldPurchaseType)
		{
			case "core":
				GAManager.SendEvent(GAEventCategories.popup_achat, GAEventActions.popup_core_no_coins, result);
				break;
			case "magnet":
				GAManager.SendEvent(GAEventCategories.popup_achat, GAEventActions.popup_magnet_no_coins, result);
				break;
			case "score":
				GAManager.SendEvent(GAEventCategories.popup_achat, GAEventActions.popup_score_no_coins, result);
				break;
			case "shield":
				GAManager.SendEvent(GAEventCategories.popup_achat, GAEventActions.popup_shield_no_coins, result);
				break;
		}
	}

	public void ShopPopupBuyConfirmationYESOnClick() {

		// An active description text means the buy came from the booster description popup, so
		// that popup is closed and the booster list restored before buying.
		if(descBooster.gameObject.activeInHierarchy) {
			popupBoostDesc.SetActive(false);
			shopBonusPanel.SetActive(true);
			shopMenu.SetActive(true);
		}

		SendDescOrIconeBoosterPurchase("yes");
		popupBuyBooster.SetActive(false);
		// Purchase reads currentPurchaseType set by ShopPwBuy1OnClick, ShopPwBuy2OnClick or
		// ShopPwBuy3OnClick and gets no price argument, since booster prices come from PWManager.
		Purchase();
	}

	public void ShopPopupBuyConfirmationNoOnClick() {
		SendDescOrIconeBoosterPurchase("no");
		popupBuyBooster.SetActive(false);
	}

	private void SendDescOrIconeBoosterPurchase(string result) {
		// A one-shot flag: once it has picked the billing event it is cleared, so the next buy
		// reports as a plain icon purchase.
		if (returnBillingPurchase == true) {
			GAManager.SendEvent(GAEventCategories.popup_achat, GAEventActions.popup_billing_booster, result);
			returnBillingPurchase = false;
		}
		else {
			GAManager.SendEvent(GAEventCategories.popup_achat, GAEventActions.popup_booster_buy_icone, result);
		}
	}

	/// <summary>
	/// Reports the answer, then buys with the price and count stored by ShopCoreBuyOnClick;
	/// currentPurchaseType already holds the core key from that call.
	/// </summary>
	public void ShopPopupBuyCoreConfirmationYESOnClick() {
		if (returnBillingPurchase == true) {
			GAManager.SendEvent(GAEventCategories.popup_achat, GAEventActions.popup_billing_core, "yes");
		}
		else {
			GAManager.SendEvent(GAEventCategories.popup_achat, GAEventActions.popup_core_buy, "yes");
		}
		popupBuyCore.SetActive(false);
		Purchase(shopCorePrice, shopCoreCount);
	}

	public void ShopPopupBuyCoreConfirmationNoOnClick() {
		GAManager.SendEvent(GAEventCategories.popup_achat, GAEventActions.popup_core_buy, "no");
		popupBuyCore.SetActive(false);
	}

	public void ShopPopupBillingCloseOnClick() {
		popupBilling.SetActive(false);
	}

	//Shop pieces buy onclick
	public void ShopCoreBuyOnClick(int packIndex) {
		// Opens the life confirmation for the pack at packIndex in CoreManager.instance.coreShop;
		// an index outside that collection throws before the texts are filled.
		popupBuyCore.SetActive(true);

		currentPurchaseType = coreKey;
		
		shopCorePrice = CoreManager.instance.coreShop[packIndex].price;
		shopCoreCount = CoreManager.instance.coreShop[packIndex].count;

		// The singular word is used only for a count of exactly 1: 1 gives "1 life", 5 gives "5
		// lives".
		string coreCountDynamicWord = (shopCoreCount == 1) ? "life" : "lives";

		// The localised template is filled by replacing {value1} with the count and {value2} with
		// the price in coins.
		string tempDesc = GameLoader.jr.ChooseText("PopupBG_Txt_LabelTypeConfirmationBoughtCore");
		string toReplace = "{value1}";
		string withThis = shopCoreCount + " " + coreCountDynamicWord;
		tempDesc = DRASAREXUtility.ReplaceKeyInString(tempDesc, toReplace, withThis);
		
		toReplace = "{value2}";
		withThis = shopCorePrice + " Coins";
		popupConfirmationCoreTypeText.text = DRASAREXUtility.ReplaceKeyInString(tempDesc, toReplace, withThis);
	}

	//Powerup buy onclick
	//boost_shield
	//boost_magnet
	//boost_score
	public void ShopPwBuy1OnClick(bool fromDesc = false) {
		// Shield buy button: does nothing at the maximum level; otherwise opens the confirmation,
		// records where the click came from and sets the shield key for Purchase. The label names
		// the next level (current + 1) and the price PWManager.GetPrice returns for the current
		// level.
		if(PWManager.boost_shield_current_lvl != PWManager.maxBoostLvl) {
			popupBuyBooster.SetActive(true);
			savedBoosterPurchaseFromDesc = fromDesc;
			
			currentPurchaseType = shieldKey;

			string tempDesc = GameLoader.jr.ChooseText("PopupBG_Txt_LabelTypeConfirmationBought");
			string toReplace = "{value1}";
			string withThis = PWManager.boost_shield_name + " " + PWManager.levelLabel + " " + (PWManager.boost_shield_current_lvl+1).ToString();
			tempDesc = DRASAREXUtility.ReplaceKeyInString(tempDesc, toReplace, withThis);
			
			toReplace = "{value2}";
			withThis = PWManager.GetPrice("shield", PWManager.boost_shield_current_lvl).ToString() + " Coins";
			popupConfirmationTypeText.text = DRASAREXUtility.ReplaceKeyInString(tempDesc, toReplace, withThis);
			popupConfirmationDescText.text = PWManager.GetPwUpDesc(shieldKey);
		}
	}
	
	public void ShopPwBuy2OnClick(bool fromDesc = false) {
		// Magnet counterpart of ShopPwBuy1OnClick, with the same steps using the magnet level,
		// name and key.
		if(PWManager.boost_magnet_current_lvl != PWManager.maxBoostLvl) {
			popupBuyBooster.SetActive(true);

			savedBoosterPurchaseFromDesc = fromDesc;

			currentPurchaseType = magnetKey;
			
			string tempDesc = GameLoader.jr.ChooseText("PopupBG_Txt_LabelTypeConfirmationBought");
			string toReplace = "{value1}";
			string withThis = PWManager.boost_magnet_name + " " + PWManager.levelLabel + " " + (PWManager.boost_magnet_current_lvl+1).ToString();
			tempDesc = DRASAREXUtility.ReplaceKeyInString(tempDesc, toReplace, withThis);
			
			toReplace = "{value2}";
			withThis = PWManager.GetPrice("magnet", PWManager.boost_magnet_current_lvl).ToString() + " Coins";
			popupConfirmationTypeText.text = DRASAREXUtility.ReplaceKeyInString(tempDesc, toReplace, withThis);
			popupConfirmationDescText.text = PWManager.GetPwUpDesc(magnetKey);
		}
	}
	
	public void ShopPwBuy3OnClick(bool fromDesc = false) {
        // Score booster counterpart of ShopPwBuy1OnClick, with the same steps using the score
        // level, name and key.
        if(PWManager.boost_score_current_lvl != PWManager.maxBoostLvl) {
			popupBuyBooster.SetActive(true);

			savedBoosterPurchaseFromDesc = fromDesc;

			currentPurchaseType = scoreKey;
			
			string tempDesc = GameLoader.jr.ChooseText("PopupBG_Txt_LabelTypeConfirmationBought");
			string toReplace = "{value1}";
			string withThis = PWManager.boost_score_name + " " + PWManager.levelLabel + " " + (PWManager.boost_score_current_lvl+1).ToString();
			tempDesc = DRASAREXUtility.ReplaceKeyInString(tempDesc, toReplace, withThis);
			
			toReplace = "{value2}";
			withThis = PWManager.GetPrice("score", PWManager.boost_score_current_lvl).ToString() + " Coins";
			popupConfirmationTypeText.text = DRASAREXUtility.ReplaceKeyInString(tempDesc, toReplace, withThis);
			popupConfirmationDescText.text = PWManager.GetPwUpDesc(scoreKey);
		}
	}

	/// <summary>
	/// Picks the booster from the sprite name on the clicked object; the info handlers load sprites
	/// named shield_booster, magnet_booster and score_booster, which contain these words. A sprite
	/// matching none does nothing.
	/// </summary>
	public void ShopPwBuyViaDescOnClicl(Object myObject) {
		Sprite iconeType = ((GameObject)myObject).GetComponent<Image>().sprite;

		if(iconeType.name.Contains("shield")) {
			ShopPwBuy1OnClick(true);
		}
		else if(iconeType.name.Contains("magnet")) {
			ShopPwBuy2OnClick(true);
		}
		else if(iconeType.name.Contains("score")) {
			ShopPwBuy3OnClick(true);
		}
	}
	//Info PowerUp onclick
	//boost_shield
	//boost_magnet
	//boost_score
	public void ShopPwInfoMagnetOnClick(Object myObject) {
		//Get object sent from button to deactivate it
		((GameObject)myObject).SetActive(false);
		//Deactivate shop panel and activate desc panel
		shopBonusPanel.SetActive(false);
		// Replaces the booster list with the description popup for the magnet. The level rack
		// colours the first current-level images as active and the rest as disabled: at level 2
		// with 4 images, images 0 and 1 are active and 2 and 3 disabled. The level must not exceed
		// the number of rack images.
		popupBoostDesc.SetActive(true);
		//Setup level rack
		
		Image[] levelImages = boostDescLvl.GetComponentsInChildren<Image>();
		for(int i = 0; i < PWManager.boost_magnet_current_lvl; i++) {
			levelImages[i].color = PWManager.activeLevelColor;
		}
		
		for(int i = PWManager.boost_magnet_current_lvl; i < levelImages.Length; i++) {
			levelImages[i].color = PWManager.desableLevelColor;
		}

		Text tLvl = boostDescLvl.GetComponentInChildren<Text>();
		tLvl.text = PWManager.levelLabel + " " + PWManager.boost_magnet_current_lvl.ToString();
		
		//Scale desc
		Image iShop = boostDescImg.GetComponent<Image>();
		
		iShop.sprite = Resources.Load<Sprite>("Textures/Menu_Ecran/Shop/magnet_booster");
		iShop.transform.parent.GetChild(0).GetComponent<Text>().text = PWManager.boost_magnet_name;
		
		// A price of 0 is treated as the maxed state. The buy button is then disabled, and the
		// price and the first image are hidden (shown again below the maximum).
		if(PWManager.GetPrice("magnet", PWManager.boost_magnet_current_lvl) != 0) {
			priceBooster.text = PWManager.GetPrice("magnet", PWManager.boost_magnet_current_lvl).ToString();
			priceBooster.gameObject.SetActive(true);
			popupBoostDesc.GetComponentsInChildren<Image>(true)[0].gameObject.SetActive(true);
			// Below the maximum the text shows the duration of the next level, baseMagnetDuration
			// + magnetDurationPerLevel × (level + 1); the max branch below uses the current level.
			// With base 5, 1 per level and level 2, that is 8 here and 7 in the max branch.
			descBooster.text = DRASAREXUtility.ReplaceKeyInString(PWManager.magnetDesc[PWManager.boost_magnet_current_lvl], "{value}", (Item.baseMagnetDuration + Item.magnetDurationPerLevel * (PWManager.boost_magnet_current_lvl + 1)).ToString());
			pwupBuyByDesc.GetComponent<Button>().enabled = true;
		}
		else {
			priceBooster.gameObject.SetActive(false);
			popupBoostDesc.GetComponentsInChildren<Image>(true)[0].gameObject.SetActive(false);
			tLvl.text = GameLoader.jr.ChooseText("maxLevelBooster");
			descBooster.text = DRASAREXUtility.ReplaceKeyInString(PWManager.magnetDesc[PWManager.boost_magnet_current_lvl], "{value}", (Item.baseMagnetDuration + Item.magnetDurationPerLevel * PWManager.boost_magnet_current_lvl).ToString());
			pwupBuyByDesc.GetComponent<Button>().enabled = false;
		}
		
		// Child 5 of the popup is shown only while the level is below PWManager.maxBoostLvl.
		popupBoostDesc.transform.GetChild(5).gameObject.SetActive(PWManager.boost_magnet_current_lvl < PWManager.maxBoostLvl);
	}
	
	/// <summary>
	/// Shield version of ShopPwInfoMagnetOnClick: same rack, price and duration rules using the
	/// shield level, sprite and durations.
	/// </summary>
	public void ShopPwInfoShieldOnClick(Object myObject) {
		//Get object sent from button to deactivate it
		((GameObject)myObject).SetActive(false);
		//Deactivate shop panel and activate desc panel
		shopBonusPanel.SetActive(false);
		popupBoostDesc.SetActive(true);
		//Setup level rack
		
		Image[] levelImages = boostDescLvl.GetComponentsInChildren<Image>();
		for (int i = 0; i < PWManager.boost_shield_current_lvl; i++) {
			levelImages[i].color = PWManager.activeLevelColor;
		}

		for (int i = PWManager.boost_shield_current_lvl; i < levelImages.Length; i++) {
			levelImages[i].color = PWManager.desableLevelColor;
		}

		Text tLvl = boostDescLvl.GetComponentInChildren<Text>();
		tLvl.text = PWManager.levelLabel + " " + PWManager.boost_shield_current_lvl.ToString();
		
		//Scale desc
		Image iShop = boostDescImg.GetComponent<Image>();
		
		iShop.sprite = Resources.Load<Sprite>("Textures/Menu_Ecran/Shop/shield_booster");
		iShop.transform.parent.GetChild(0).GetComponent<Text>().text = PWManager.boost_shield_name;
		
		if(PWManager.GetPrice("shield", PWManager.boost_shield_current_lvl) != 0) {
			priceBooster.text = PWManager.GetPrice("shield", PWManager.boost_shield_current_lvl).ToString();
			priceBooster.gameObject.SetActive(true);
			popupBoostDesc.GetComponentsInChildren<Image>(true)[0].gameObject.SetActive(true);
			descBooster.text = DRASAREXUtility.ReplaceKeyInString(PWManager.shieldDesc[PWManager.boost_shield_current_lvl], "{value}", (Item.baseShieldDuration + Item.shieldDurationPerLevel * (PWManager.boost_shield_current_lvl + 1 )).ToString());
			pwupBuyByDesc.GetComponent<Button>().enabled = true;
		}
		else {
			priceBooster.gameObject.SetActive(false);
			popupBoostDesc.GetComponentsInChildren<Image>(true)[0].gameObject.SetActive(false);
			tLvl.text = GameLoader.jr.ChooseText("maxLevelBooster");
			descBooster.text = DRASAREXUtility.ReplaceKeyInString(PWManager.shieldDesc[PWManager.boost_shield_current_lvl], "{value}", (Item.baseShieldDuration + Item.shieldDurationPerLevel * PWManager.boost_shield_current_lvl).ToString());
			pwupBuyByDesc.GetComponent<Button>().enabled = false;
		}
		
		popupBoostDesc.transform.GetChild(5).gameObject.SetActive(PWManager.boost_shield_current_lvl < PWManager.maxBoostLvl);
	}

	/// <summary>
	/// Score booster version of ShopPwInfoMagnetOnClick: same rack, price and duration rules using
	/// the score level, sprite and durations.
	/// </summary>
	public void ShopPwInfoMultiOnClick(Object myObject) {
		//Get object sent from button to deactivate it
		((GameObject)myObject).SetActive(false);
		//Deactivate shop panel and activate desc panel
		shopBonusPanel.SetActive(false);
		popupBoostDesc.SetActive(true);
		//Setup level rack
		
		Image[] levelImages = boostDescLvl.GetComponentsInChildren<Image>();
		for(int i = 0; i < PWManager.boost_score_current_lvl; i++) {
			levelImages[i].color = PWManager.activeLevelColor;
		}
		
		for(int i = PWManager.boost_score_current_lvl; i < levelImages.Length; i++) {
			levelImages[i].color = PWManager.desableLevelColor;
		}

		Text tLvl = boostDescLvl.GetComponentInChildren<Text>();
		tLvl.text = PWManager.levelLabel + " " + PWManager.boost_score_current_lvl.ToString();
		
		//Scale desc
		Image iShop = boostDescImg.GetComponent<Image>();
		
        iShop.sprite = Resources.Load<Sprite>("Textures/Menu_Ecran/Shop/score_booster");
		iShop.transform.parent.GetChild(0).GetComponent<Text>().text = PWManager.boost_score_name;
		
		if(PWManager.GetPrice("score", PWManager.boost_score_current_lvl) != 0) {
			priceBooster.text = PWManager.GetPrice("score", PWManager.boost_score_current_lvl).ToString();
			priceBooster.gameObject.SetActive(true);
			popupBoostDesc.GetComponentsInChildren<Image>(true)[0].gameObject.SetActive(true);
			descBooster.text = DRASAREXUtility.ReplaceKeyInString(PWManager.scoreDesc[PWManager.boost_score_current_lvl], "{value}", (Item.baseScoreDuration + Item.scoreDurationPerLevel * (PWManager.boost_score_current_lvl + 1)).ToString());
			pwupBuyByDesc.GetComponent<Button>().enabled = true;
		}
		else {
			priceBooster.gameObject.SetActive(false);
			popupBoostDesc.GetComponentsInChildren<Image>(true)[0].gameObject.SetActive(false);
			tLvl.text = GameLoader.jr.ChooseText("maxLevelBooster");
			descBooster.text = DRASAREXUtility.ReplaceKeyInString(PWManager.scoreDesc[PWManager.boost_score_current_lvl], "{value}", (Item.baseScoreDuration + Item.scoreDurationPerLevel * PWManager.boost_score_current_lvl).ToString());
			pwupBuyByDesc.GetComponent<Button>().enabled = false;
		}
		
		popupBoostDesc.transform.GetChild(5).gameObject.SetActive(PWManager.boost_score_current_lvl < PWManager.maxBoostLvl);
	}
	//Close desc and back to shop
	public void ShopPwInfoCloseOnClick(Object myObject) {
		((GameObject)myObject).SetActive(true);
		// Shows again the object the info button hid and returns from the description to the
		// booster list.
		shopBonusPanel.SetActive(true);
		popupBoostDesc.SetActive(false);
	}

	//Shop coins buy Onclick
	public void ShopBuyConsumable(Store.Pack item) {
		//Handle purchase event
		if(item.type == "gem") {
		// achat d'un pack de gemmes
			currentGemsBonus = item.count;
			

		    // Gem and coin packs store their count and ID and then start the store purchase; the
		    // type strings must match exactly, and a type matching none of the three starts
		    // nothing.
		    currentPurchaseID = item.ID;
            Store.Buy(currentPurchaseID);
		}

		if(item.type == "coin") {
		//achat d'un pack de pièces
			currentCoinsBonus = item.count;

		    currentPurchaseID = item.ID;
            Store.Buy(currentPurchaseID); 
		}

		if(item.type == "ad") {
			// For the ad-removal pack the confirmation label shows the store price before the
			// purchase starts.
			popupConfirmationTypeText.text = "Turn off ad for " + Store.GetPrice(item.ID);
		    currentPurchaseID = item.ID;
            Store.Buy(currentPurchaseID); 
		}

	}

	//No Ads Popup

	public void ChangeNoAdsColorOnBuy() {
		// Makes the no-ads button non-interactive and 40% opaque; it is called at start-up for
		// premium players and after a restore succeeds.
		noAdsBtnContainer.GetComponent<CanvasGroup>().interactable = false;
		noAdsBtnContainer.GetComponent<CanvasGroup>().alpha = 0.4f;
	}

	public void ShopPopupEarnCoinOkOnClick() {
		popupEarnCoins.SetActive(false);
	}

	//Return to Mainmenu from shop button
	public void ShopMainMenuOnClick() {
		// Ignored while a close animation runs; the tabs are recoloured to the booster tab for the
		// next opening before the shop slides out.
		if(!animIsPlaying && !freezMenuBtn) {
			ChangeColorLbAndShopMenu(powerupBtnText, kreditBtnText, gemBtnText);
			StartCoroutine(CloseShopMenu());
			GAManager.SendScreen(GAScreens.home);
		}
	}

	public void ShopPwUpMenuOnClickBtn() {
		// The OnClickBtn wrappers add the shop button analytics event; the plain handlers switch
		// tabs without it.
		ShopPwUpMenuOnClick();
		GAManager.SendEvent(GAEventCategories.shop, GAEventActions.button, "boosters");
	}
	//Switch between shop section
	public void ShopPwUpMenuOnClick() {
		// Shows the booster tab and hides the coin and life tabs, hiding the tutorial hint once it
		// has been confirmed.
		if(PlayerPrefs.HasKey("BoosterTutoDone"))
			shopBonusPanel.transform.GetChild(1).gameObject.SetActive(false);

		ChangeColorLbAndShopMenu(powerupBtnText, kreditBtnText, gemBtnText);

		shopCorePanel.SetActive(false);
		shopCoinPanel.SetActive(false);

		shopBonusPanel.SetActive(true);

        GAManager.SendScreen(GAScreens.buy_booster);
    }

	public void ShopGemMenuOnClickBtn() {
		ShopGemMenuOnClick();
		GAManager.SendEvent(GAEventCategories.shop, GAEventActions.button, "lives");
	}
	
	public void ShopGemMenuOnClick() {
		if(PlayerPrefs.HasKey("GemTutoDone"))
			shopCorePanel.transform.GetChild(1).gameObject.SetActive(false);

		ChangeColorLbAndShopMenu(gemBtnText, kreditBtnText, powerupBtnText);

		shopBonusPanel.SetActive(false);

		shopCorePanel.SetActive(true);
		shopCoinPanel.SetActive(false);

        GAManager.SendScreen(GAScreens.billing_life_gems);
	}

	public void ShopCoinMenuOnClickBtn() {
		ShopCoinMenuOnClick();
		GAManager.SendEvent(GAEventCategories.shop, GAEventActions.button, "coins");
	}
	
	public void ShopCoinMenuOnClick() {
		if(PlayerPrefs.HasKey("CoinTutoDone"))
			shopCoinPanel.transform.GetChild(2).gameObject.SetActive(false);

		ChangeColorLbAndShopMenu(kreditBtnText, gemBtnText, powerupBtnText);

		shopBonusPanel.SetActive(false);

		shopCorePanel.SetActive(false);

		ActiveShopCoinPanel();

		GAManager.SendScreen(GAScreens.billing_coins);
	}

	/// <summary>
	/// Confirming a tab tutorial hides its hint and stores a key; later code only checks that the
	/// key exists, so its value does not matter.
	/// </summary>
	public void ConfirmBoosterShopTuto() {
		shopBonusPanel.transform.GetChild(1).gameObject.SetActive(false);
		PlayerPrefs.SetString("BoosterTutoDone", "y");
	}

	public void ConfirmGemShopTuto() {
		shopCorePanel.transform.GetChild(1).gameObject.SetActive(false);
		PlayerPrefs.SetString("GemTutoDone", "y");
	}

	public void ConfirmCoinShopTuto() {
		shopCoinPanel.transform.GetChild(2).gameObject.SetActive(false);
		PlayerPrefs.SetString("CoinTutoDone", "y");
	}

	//Active panel d'achat ou panel d'erreur en fonction
	//De l'état de la connexion internet
	void ActiveShopCoinPanel() {
		// Always shows the coin panel; child 0 holds the pack list and child 1 the offline
		// message. Online, billing is initialised and the list made fully usable; offline, the
		// list is faded to 10% and made non-interactive and the message shown. Billing is
		// initialised again on every visit while online.
		shopCoinPanel.SetActive(true);
		CanvasGroup cg = shopCoinPanel.transform.GetChild(0).GetComponent<CanvasGroup>();
		
		if( GameLoader.CheckInternetConnection()) {
			gameLoaderScript.InitBilling();

			cg.alpha = 1;
			cg.interactable = true;

			shopCoinPanel.transform.GetChild(1).gameObject.SetActive(false);
		}
		else {
			cg.alpha = 0.1f;
			cg.interactable = false;

			shopCoinPanel.transform.GetChild(1).gameObject.SetActive(true);
		}
	}

	//Fermeture du shop

	IEnumerator CloseShopMenu() {
		// Sets freezMenuBtn so back clicks are ignored, plays the slide-out and waits for its
		// length before hiding the shop. The scroll rects are reset so the next opening starts on
		// the booster list, and the shop's CanvasGroup stops catching raycasts.
		freezMenuBtn = true;
		
		shopScreen.GetComponent<Animation>().AddClip(ScreenSlideOutRight, "ScreenSlideOutRight");
		shopScreen.GetComponent<Animation>().Play("ScreenSlideOutRight");
		
		yield return new WaitForSeconds(ScreenSlideOutRight.length);
		
		gemScrollRect.SetActive(false);
		kreditScrollRect.SetActive(false);
		pwScrollRect.SetActive(true);
		
		shopScreen.SetActive(false);
		CanvasGroup shopCG = shopScreen.GetComponent<CanvasGroup>();

		shopCG.blocksRaycasts = false;

		freezMenuBtn = false;

		GAManager.SendScreen(GAScreens.home);
	}
	
	/// <summary>
	/// Hides page once the ScreenSlideInRight clip's length has passed.
	/// </summary>
	IEnumerator WaitForAnim(float animTime, GameObject page) {
		
		yield return new WaitForSeconds(ScreenSlideInRight.length);
		
		page.SetActive(false);
	}

	public void OptionRestoreInAppPurchase() {
	}

	/// <summary>
	/// Static store callback: shows the success wording, stores the premium flag and dims the
	/// no-ads button through Instance.
	/// </summary>
	public static void RestorePurchaseSucessfull() {
		Instance.EditRestorePopup(true);

		PlayerPrefs.SetInt("isPremiumVersion", 1);
		Instance.ChangeNoAdsColorOnBuy();
	}

	public static void RestorePurchaseFailed() {
		Instance.EditRestorePopup(false);
	}

	/// <summary>
	/// Hides the default wording block and writes the success or failure title and description;
	/// CloseRestorePurchasePopup later puts the default wording back.
	/// </summary>
	public void EditRestorePopup(bool success) {
		GameObject wordingParent = popupRestorePurchase.transform.GetChild(1).GetChild(1).gameObject;
		Text title = popupRestorePurchase.transform.GetChild(1).GetChild(0).GetChild(2).GetComponent<Text>();
		Text desc = popupRestorePurchase.transform.GetChild(1).GetChild(0).GetChild(3).GetComponent<Text>();

		wordingParent.SetActive(false);
		title.text = JsonReader.ChooseGoodPopupTitle(success, false);
		desc.text = JsonReader.ChooseGoodPopupDesc(success, false);
	}

	/// <summary>
	/// Restores the popup's initial wording before hiding it, so the next opening starts from the
	/// default state rather than from the last result.
	/// </summary>
	public void CloseRestorePurchasePopup() {
		GameObject wordingParent = popupRestorePurchase.transform.GetChild(1).GetChild(1).gameObject;
		wordingParent.SetActive(true);

		Text title = popupRestorePurchase.transform.GetChild(1).GetChild(0).GetChild(2).GetComponent<Text>();
		Text desc = popupRestorePurchase.transform.GetChild(1).GetChild(0).GetChild(3).GetComponent<Text>();

		title.text = JsonReader.ChooseGoodPopupTitle(true, true);
		desc.text = JsonReader.ChooseGoodPopupDesc(true, true);

		popupRestorePurchase.SetActive(false);
	}

	//Option

	public void OptionMMOnClick() {
		// Ignored while a close animation runs; otherwise recolours the shop tabs and slides the
		// options out.
		if(!animIsPlaying && !freezMenuBtn) {
			ChangeColorLbAndShopMenu(powerupBtnText, kreditBtnText, gemBtnText);
			StartCoroutine(CloseOptionMenu());
			GAManager.SendScreen(GAScreens.home);
		}
	}
	//Options animation

	public void HighLightFlag(string lang) {
		// Colours the flag whose image name contains the language code as active and every other
		// flag as disabled, then stores the language in PlayerPrefs. Any unlisted name falls to
		// the default case, which highlights and stores English.
		switch(lang) {
		case "English":
			foreach(Image img in flagLanguage) {
				if(img.name.Contains("EN")) {
					img.color = flagActiveColor;
				}
				else {
					img.color = flagDisableColor;
				}
			}
			PlayerPrefs.SetString("Language", "English");
			break;
			
		case "French":
			foreach(Image img in flagLanguage) {
				if(img.name.Contains("FR")) {
					img.color = flagActiveColor;
				}
				else {
					img.color = flagDisableColor;
				}
			}
			PlayerPrefs.SetString("Language", "French");
			
			break;
			
		case "PortugueseBR":
			foreach(Image img in flagLanguage) {
				if(img.name.Contains("BR")) {
					img.color = flagActiveColor;
				}
				else {
					img.color = flagDisableColor;
				}
			}
			PlayerPrefs.SetString("Language", "PortugueseBR");
			break;
			
		case "Spanish":
			foreach(Image img in flagLanguage) {
				if(img.name.Contains("ES")) {
					img.color = flagActiveColor;
				}
				else {
					img.color = flagDisableColor;
				}
			}
			PlayerPrefs.SetString("Language", "Spanish");
			break;
			
		case "German":
			foreach(Image img in flagLanguage) {
				if(img.name.Contains("DE")) {
					img.color = flagActiveColor;
				}
				else {
					img.color = flagDisableColor;
				}
			}
			PlayerPrefs.SetString("Language", "German");
			break;
			
		case "Italian":
			foreach(Image img in flagLanguage) {
				if(img.name.Contains("IT")) {
					img.color = flagActiveColor;
				}
				else {
					img.color = flagDisableColor;
				}
			}
			PlayerPrefs.SetString("Language", "Italian");
			break;
			
		default:
			foreach(Image img in flagLanguage) {
				if(img.name.Contains("EN")) {
					img.color = flagActiveColor;
				}
				else {
					img.color = flagDisableColor;
				}
			}
			PlayerPrefs.SetString("Language", "English");
			break;
		}
	}

	/// <summary>
	/// Each language button loads that language's texts through jr.JsonStart and then highlights
	/// the flag by the same enum name, so the enum names must match the cases in HighLightFlag; jr
	/// is set in ConfigUI.
	/// </summary>
	public void OptionLanguageEnglishOnClick() {
		jr.JsonStart(JsonReader.languages.English.ToString());
		HighLightFlag(JsonReader.languages.English.ToString());
		GAManager.SendEvent(GAEventCategories.settings, GAEventActions.language, "en");
	}

	public void OptionLanguageFrenchOnClick() {
		jr.JsonStart(JsonReader.languages.French.ToString());
		HighLightFlag(JsonReader.languages.French.ToString());
		GAManager.SendEvent(GAEventCategories.settings, GAEventActions.language, "fr");
	}
	public void OptionLanguagePortugueseBROnClick() {
		jr.JsonStart(JsonReader.languages.PortugueseBR.ToString());
		HighLightFlag(JsonReader.languages.PortugueseBR.ToString());
		GAManager.SendEvent(GAEventCategories.settings, GAEventActions.language, "pt_br");
	}
	public void OptionLanguageSpanishOnClick() {
		jr.JsonStart(JsonReader.languages.Spanish.ToString());
		HighLightFlag(JsonReader.languages.Spanish.ToString());
		GAManager.SendEvent(GAEventCategories.settings, GAEventActions.language, "es");
	}
	public void OptionLanguageGermanOnClick() {
		jr.JsonStart(JsonReader.languages.German.ToString());
		HighLightFlag(JsonReader.languages.German.ToString());
		GAManager.SendEvent(GAEventCategories.settings, GAEventActions.language, "de");
	}
	public void OptionLanguageItalianOnClick() {
		jr.JsonStart(JsonReader.languages.Italian.ToString());
		HighLightFlag(JsonReader.languages.Italian.ToString());
		GAManager.SendEvent(GAEventCategories.settings, GAEventActions.language, "it");
	}
	
	/// <summary>
	/// isCreditPlaying stays true while the credits canvas replaces the home canvas;
	/// OptionCreditHomeOnClick clears it.
	/// </summary>
	public void OptionCreditOnClick() {
		isCreditPlaying = true;
		canvasHome.SetActive(false);
		canvasCredits.SetActive(true);
		GAManager.SendEvent(GAEventCategories.settings, GAEventActions.credits);
	}

	public void OptionCreditHomeOnClick() {
		canvasHome.SetActive(true);
		canvasCredits.SetActive(false);
		isCreditPlaying = false;
	}

	public void OptionPrivacyOnClick() {
		Application.OpenURL("http://www.game-site.example/?page_id=75");
		GAManager.SendEvent(GAEventCategories.settings, GAEventActions.privacy);
	}

	/// <summary>
	/// Stores the tutorial as not played when the toggle is on and as played when off. Analytics
	/// are skipped while initSettings is true, during the first OptionToggleInit.
	/// </summary>
	public void OptionTutoOnClick(Toggle thisToggle) {
		if(thisToggle.isOn) {
			tutoPanelOn.SetActive(true);
			tutoPanelOff.SetActive(false);

			TutorialManager.SetTutoPlayerprefs(TutorialManager.tutoNotPlayedStringValue);
			
			if(!initSettings)
				GAManager.SendEvent(GAEventCategories.settings, GAEventActions.tuto, "on");
		}
		else {
			tutoPanelOn.SetActive(false);
			tutoPanelOff.SetActive(true);

			TutorialManager.SetTutoPlayerprefs(TutorialManager.tutoPlayedStringValue);

			if(!initSettings)
				GAManager.SendEvent(GAEventCategories.settings, GAEventActions.tuto, "off");
		}
	}

	/// <summary>
	/// Sound and music handlers follow the same pattern: swap the on and off panels, switch the
	/// manager, and report only outside the initial setup.
	/// </summary>
	public void OptionSoundsFXOnClick(Toggle thisToggle) {
		if(thisToggle.isOn) {
			soundFXPanelOn.SetActive(true);
			soundFXPanelOff.SetActive(false);

			SoundManager.SetEnabled(true);

			if(!initSettings)
				GAManager.SendEvent(GAEventCategories.settings, GAEventActions.sound_fx, "on");
		} else {
			soundFXPanelOn.SetActive(false);
			soundFXPanelOff.SetActive(true);

			SoundManager.SetEnabled(false);

			if(!initSettings)
				GAManager.SendEvent(GAEventCategories.settings, GAEventActions.sound_fx, "off");
		}
	}

	public void OptionMusicOnClick(Toggle thisToggle) {
		if(thisToggle.isOn) {
			musicPanelOn.SetActive(true);
			musicPanelOff.SetActive(false);

			MusicManager.SetEnabled(true);

			if(!initSettings)
				GAManager.SendEvent(GAEventCategories.settings, GAEventActions.music, "on");
		} else
		{
			musicPanelOn.SetActive(false);
			musicPanelOff.SetActive(true);

			MusicManager.SetEnabled(false);

			if(!initSettings)
				GAManager.SendEvent(GAEventCategories.settings, GAEventActions.music, "off");
		}
	}

	public void OptionToggleInit() {
		// Reads the stored settings and pushes them through the click handlers so panels and
		// managers match storage. The tutorial toggle is on when the played value is 0; sound and
		// music default to enabled (1) when never stored. initSettings is cleared at the end, so
		// only the first call is silent.
		int tuto = TutorialManager.tutoPlayedIntPlayerpref;
		int soundFX = PlayerPrefs.GetInt("IsSoundEnabled", 1);
		int music = PlayerPrefs.GetInt("IsMusicEnabled", 1);

		tutoTog.isOn = (tuto == 0);
		musicTog.isOn = music != 0;
		fxTog.isOn = soundFX != 0;

		OptionTutoOnClick(tutoTog);
		OptionSoundsFXOnClick(fxTog);
		OptionMusicOnClick(musicTog);
		
		initSettings = false;
	}

	//LeaderBoard
	// Premier Lancement du LB
	private bool firstLaunchLB = true;
	private bool firstLaunchOption = true;
	/// <summary>
	/// True until the first OptionToggleInit finishes; the option handlers skip analytics while it
	/// holds.
	/// </summary>
	private bool initSettings = true;

	/// <summary>
	/// Set by ConfigUI; Update touches the HUD texts only once it is true.
	/// </summary>
	public bool guiLoaded = false;

	/// <summary>
	/// Without an initialised SDK it retries through RetryFB; with one, it logs in when not
	/// connected, or, when already connected, switches to the friends tab, marks the leaderboard
	/// available and requests it again with the loader shown. The analytics below are sent in every
	/// case.
	/// </summary>
	public void LBFacebookConnectOnClick() {
		if(FBManager.IsInit) {
			if(!FBManager.connectedToFbThisSession) {
				FBManager.Login();
			}
			else {
				//Masque le button de connection à FB
				panelFbConnectLb.SetActive(false);
				
				//Met l'onglet ranking des amis par défaut
				ChangeColorLbAndShopMenu(friendRankBtnText, weeklyRankBtnText, generalRankBtnText);
				
				weaklyPanel.SetActive(false);
				generalPanel.SetActive(false);
				friendRankPanel.SetActive(true);
				
				popUpCupAward.SetActive(false);
				
				//Request leaderboard
				SmartConfigConnections.isLbAvailable = true;
				// LbStateReset also hides the ranking panels and tab menu set just above, leaving
				// the loader in front while the request runs.
				LbStateReset();
				lbManager.loaderPanel.SetActive(true);
				EditableValues.smartConfig.RequestLeaderboard();
			}
		}
		else {
			StartCoroutine(RetryFB());
		}

		GAManager.SendScreen(GAScreens.facebook_connect);
		GAManager.SendEvent(GAEventCategories.leaderboard, GAEventActions.facebook_connect);
	}

	/// <summary>
	/// Set by the share paths when a login has to happen first, recording that a share was asked
	/// for.
	/// </summary>
	public static bool tryToConnectFbAndShare = false;
	
	/// <summary>
	/// When connected it posts the stored best score and shows the confirmation. When not
	/// connected, or when the SDK is not ready, it records the share request and logs in, retrying
	/// initialisation first when needed.
	/// </summary>
	public void LBFbShareScoreOnClick() {
		if(FBManager.IsInit) {
			if(!FBManager.connectedToFbThisSession) {
				tryToConnectFbAndShare = true;
				FBManager.Login();
			}
			else {
				FBManager.FeedByPost("pitch", PlayerPrefs.GetInt(Scores.prefKey + "_" + Scores.scoreKey), "caption");
				popupFBShareConfirm.SetActive(true);
			}
		}
		else {
			tryToConnectFbAndShare = true;
			StartCoroutine(RetryFB());
		}
	}

	public void LBClosePopup() {
		popUpCupAward.SetActive(false);
	}

	//Fermer le leaderBoard sur click vers mainMenu
	public void LBMainMenuOnClick() {
		// Ignored while a close animation runs; otherwise recolours the shop tabs, reports the
		// return home and slides the leaderboard out.
		if(!animIsPlaying && !freezMenuBtn) {
			ChangeColorLbAndShopMenu(powerupBtnText, kreditBtnText, gemBtnText);
			GAManager.SendScreen(GAScreens.home);
			GAManager.SendEvent(GAEventCategories.leaderboard, GAEventActions.home);
			StartCoroutine(CloseLBMenu());
		}
	}

	//Changement de panel de LB en fonction du clic du client

	public void LBGeneralRankingOnClick() {
		// Switching a ranking tab shows only that panel, closes the cup popup and reports the
		// screen; the general and friends handlers also make sure the weekly tab label is visible.
		weeklyRankBtnText.gameObject.SetActive(true);
		
		ChangeColorLbAndShopMenu(generalRankBtnText, weeklyRankBtnText, friendRankBtnText);
		weaklyPanel.SetActive(false);
		generalPanel.SetActive(true);
		friendRankPanel.SetActive(false);
		
		popUpCupAward.SetActive(false);

		GAManager.SendScreen(GAScreens.leaderboard_general);
		GAManager.SendEvent(GAEventCategories.leaderboard, GAEventActions.ranking, "global");
	}

	public void LBWeeklyRankingOnClick() {
		ChangeColorLbAndShopMenu(weeklyRankBtnText, generalRankBtnText, friendRankBtnText);
		
		weaklyPanel.SetActive(true);
		
		generalPanel.SetActive(false);
		friendRankPanel.SetActive(false);
		
		popUpCupAward.SetActive(false);

		GAManager.SendScreen(GAScreens.leaderboard_weekly);
		GAManager.SendEvent(GAEventCategories.leaderboard, GAEventActions.ranking, "weekly");
	}

	public void LBFriendsRanking() {

		weeklyRankBtnText.gameObject.SetActive(true);

		ChangeColorLbAndShopMenu(friendRankBtnText, weeklyRankBtnText, generalRankBtnText);
		weaklyPanel.SetActive(false);
		generalPanel.SetActive(false);
		friendRankPanel.SetActive(true);
		
		popUpCupAward.SetActive(false);

		GAManager.SendScreen(GAScreens.leaderboard_friends);
		GAManager.SendEvent(GAEventCategories.leaderboard, GAEventActions.ranking, "friends");
	}

	/// <summary>
	/// Toggles the cup popup on and off.
	/// </summary>
	public void LBCupOnClick() {
		if(popUpCupAward.activeInHierarchy == true) {
			popUpCupAward.SetActive(false);
		}
		else {
			popUpCupAward.SetActive(true);
		}
	}
	//LeaderBoard

	//Animation de fermeture de l'option

	IEnumerator CloseOptionMenu() {
		// After the slide-out, the options list is moved back to its saved position before the
		// screen is hidden.
		freezMenuBtn = true;

		optionScreen.GetComponent<Animation>().AddClip(ScreenSlideOutRight, "ScreenSlideOutRight");
		optionScreen.GetComponent<Animation>().Play("ScreenSlideOutRight");
		

		yield return new WaitForSeconds(ScreenSlideOutRight.length);

		optionScrollRectContainer.transform.position = optionScrollRectInitialPos;
		optionScreen.SetActive(false);

		freezMenuBtn = false;
		GAManager.SendScreen(GAScreens.home);
	}

	//Animation de fermeture du leaderBoard

	IEnumerator CloseLBMenu() {
		// Resets the list position and leaves the weekly panel selected for the next opening.
		freezMenuBtn = true;
		
		leaderBoardScreen.GetComponent<Animation>().AddClip(ScreenSlideOutRight, "ScreenSlideOutRight");
		leaderBoardScreen.GetComponent<Animation>().Play("ScreenSlideOutRight");
		
		yield return new WaitForSeconds(ScreenSlideOutRight.length);
		
		leaderboardScrollRectContainer.transform.position = lbScrollRectInitialPos;

		weaklyPanel.SetActive(true);
		generalPanel.SetActive(false);
		friendRankPanel.SetActive(false);
		
		leaderBoardScreen.SetActive(false);
		freezMenuBtn = false;

		GAManager.SendScreen(GAScreens.home);
	}

	// facebook share popUp

	public void FBShowSharePopup(int shareTypeIndex) {

		//shareTypeIndex == -1 when caleld by native call
		//Global is 1 by default, but another index otherwise
		if(shareTypeIndex != -1) { 
			// A real index is remembered; -1 reuses the last remembered one, starting at 1. With a
			// session the popup is filled; otherwise a login, or an SDK retry, is started with the
			// share request recorded.
			memoryFacebookShareIndex = shareTypeIndex;
		}
		else {
			shareTypeIndex = memoryFacebookShareIndex;
		}

		if(FBManager.connectedToFbThisSession) {
			popupFBShare.SetActive(true);
			
			// Popup texts are found by child index and by the child name Coment_Txt_Placeholder,
			// so the order and names of these children matter.
			Text placeholder = popupFBShare.transform.GetChild(1).GetChild(2).FindChild("Coment_Txt_Placeholder").GetComponent<Text>();
			Text pitch = popupFBShare.transform.GetChild(1).GetChild(4).GetComponent<Text>();
			Text caption = popupFBShare.transform.GetChild(1).GetChild(5).GetComponent<Text>();
			
			InputField[] inputContentPlayer = popupFBShare.GetComponentsInChildren<InputField>();
			
			inputContentPlayer[0].text = string.Empty;
			
			// Index 0 fills {value} with this run's score; other indexes use the main menu
			// best-score text, which includes Scores.scoreWording. The comment field is cleared
			// first so the placeholder shows.
			placeholder.text = DRASAREXUtility.ReplaceKeyInString(FBManager.fbSharePost[shareTypeIndex], "{value}", shareTypeIndex == 0 ? sc.ReturnMainScore().ToString() : mmScore.text);

			pitch.text = FBManager.fbShareTitle[shareTypeIndex];
			caption.text = DRASAREXUtility.ReplaceKeyInString(FBManager.fbSharePost[shareTypeIndex], "{value}", shareTypeIndex == 0 ? sc.ReturnMainScore().ToString() : mmScore.text);
			// The placeholder text is also kept as the caption to post.
			captionToShare = placeholder.text;
		}
		else if(FB.IsInitialized) {
			tryToConnectFbAndShare = true;
			FBManager.Login();
		}
		else {
			tryToConnectFbAndShare = true;
			StartCoroutine(RetryFB());
		}
		
	}

	public void FBShareShareOnClick() {

		// Reports the share with the event matching the remembered index; an index outside 0 to 3
		// sends none.
		switch (memoryFacebookShareIndex)
		{
			case 0:
				GAManager.SendEvent(GAEventCategories.end_game, GAEventActions.share, "facebook endScreen");
				break;
			case 1:
				GAManager.SendEvent(GAEventCategories.leaderboard_share, GAEventActions.sharing_global, "facebook global");
				break;
			case 2:
				GAManager.SendEvent(GAEventCategories.leaderboard_share, GAEventActions.sharing_weekly, "facebook weekly");
				break;
			case 3:
				GAManager.SendEvent(GAEventCategories.leaderboard_share, GAEventActions.sharing_friends, "facebook friends");
				break;
		}

		Text caption = popupFBShare.transform.GetChild(1).GetChild(5).GetComponent<Text>();
		Text pitch = popupFBShare.transform.GetChild(1).GetChild(2).FindChild("Coment_Txt_PlayerComent").GetComponent<Text>();
		
		// An empty player comment falls back to the placeholder text as the message.
		if(pitch.text == string.Empty) {
			pitch = popupFBShare.transform.GetChild(1).GetChild(2).FindChild("Coment_Txt_Placeholder").GetComponent<Text>();
		}

		popupFBShare.SetActive(false);
		
		// Posts the score from sc together with the caption stored when the popup was filled.
		FBManager.FeedByPost(pitch.text, sc.ReturnMainScore(), captionToShare);
	}

	public void FBShareCloseOnClick() {
		popupFBShare.SetActive(false);
	}

	//FB Stuff
	//FBIntegrationForUI  Script functions
	
	//Fait apparaitre le btn de connection sur le menu !== mm
	public void FBUnhideConnectButtom() {
		fbConnectButton.SetActive(true);
	}
	
	//Masque le btn de connection sur le mm
	public void FBHideConnectButtom() {
		fbConnectButton.SetActive(false);
	}

	//Show next wekkly reward popup

	public void ShowWeeklyReward(int reward, int rank) {
		// Uses the label's current text as the template, replaces {value} with the reward in
		// coins, shows the popup and credits the coins straight to the stored balance.
		string tempRewardWeekly = popupWeeklyReward.transform.GetChild(1).GetChild(0).GetChild(3).GetChild(0).GetComponent<Text>().text;
		string toReplace = "{value}";
		string withThis = reward + " coins";
		
		popupWeeklyReward.transform.GetChild(1).GetChild(0).GetChild(3).GetChild(0).GetComponent<Text>().text = DRASAREXUtility.ReplaceKeyInString(tempRewardWeekly, toReplace, withThis);
		popupWeeklyReward.SetActive(true);
		coins += reward;
	}

	public void MMFBPushOnClick() {
		if(GameLoader.CheckInternetConnection()){
			FBManager.FeedHighScore(42);
		}else {
			gameLoaderScript.noInternetPopup.SetActive(true);
		}
	}
	//Debug

	public void ActivateDesactivateDebugPanel() {

		// Debug panel toggle; MMHideBtn below does the same in one line.
		if(canvasDebug.activeSelf) {
			canvasDebug.SetActive(false);
		}
		else {
			canvasDebug.SetActive(true);
		}
	}

	public void MMHideBtn() {
		canvasDebug.SetActive(!canvasDebug.activeSelf);
	}

	//MM USE FOR DEBUG
	//Reset PlayerPref
	public void MMResetPPOnClick() {
		// Debug only: PlayerPrefs.DeleteAll removes every stored value, including coins, gems,
		// settings and the premium flag.
		PlayerPrefs.DeleteAll();
	}
	//Start Game

	public void MMStartOnClick() {
		// Switches the music to the game state before the standard start animation.
		MusicManager.State = MusicState.Game;
		canvasAnimMainMenu.startGameStandard();
	}
	//Watch video to animation to gather coins

	public void MMAdvertisingOnClick() {
		// The rewarded video starts only when the connection check passes; otherwise the loader's
		// no-internet popup is shown.
		if(GameLoader.CheckInternetConnection()){
			GAManager.SendScreen(GAScreens.advertising);
			GAManager.SendEvent(GAEventCategories.home, GAEventActions.advertising);
			AdManager.ShowRewardedVideo();
		}else{
			gameLoaderScript.noInternetPopup.SetActive(true);
		}
	}
	
	public void MMAdvertisingOnClickShop() {
		if(GameLoader.CheckInternetConnection()){
			GAManager.SendScreen(GAScreens.advertising);
			GAManager.SendEvent(GAEventCategories.shop, GAEventActions.advertising, "advertising_shop");
			AdManager.ShowRewardedVideo();
		}else{
			gameLoaderScript.noInternetPopup.SetActive(true);
		}
	}

	public void MMPopupAdvertisingOkOnClick() {
		popupAdvertising.SetActive(false);
	}

	//GetCupPostit component
	public void MMPopupCupOkOnClick() {
		popupCupMainMenu.SetActive(false);
	}

	public void MMCupOnClick() {
		popupCupMainMenu.SetActive(true);
	}

	public void MMFaceBookConnectOnClick() {
		// While the leaderboard is open the click is handled as the leaderboard connect button;
		// otherwise it only logs in, or retries SDK initialisation first.
		if(!leaderBoardScreen.activeInHierarchy) {
			if(FBManager.IsInit) {
				FBManager.Login();
			}
			else {
				StartCoroutine(RetryFB());
			}
		}
		else {
			LBFacebookConnectOnClick();
		}

		GAManager.SendScreen(GAScreens.facebook_connect);
		GAManager.SendEvent(GAEventCategories.home, GAEventActions.facebook_connect);
	}

	/// <summary>
	/// Initialises the SDK, then after a fixed one-second wait calls Login.
	/// </summary>
	public IEnumerator RetryFB() {
		gameLoaderScript.InitFacebook();
		yield return new WaitForSeconds(1f);
		FBManager.Login();
	}



	//SHOP STUFF
	//Achat

	#region Single Purchase and Check if can buy

	public static bool isPremiumVersion {
		// Reading has a side effect: a missing key is written as 0 before false is returned. Any
		// stored nonzero value reads as true.
		get {

			if(PlayerPrefs.HasKey("isPremiumVersion")) {
				
				return (PlayerPrefs.GetInt("isPremiumVersion") == 0)?false:true;
			}
			else {

				//Init to value false
				PlayerPrefs.SetInt("isPremiumVersion", 0);
				return false;
			}
			
		}
		// Stores true as 1 and false as 0.
		set { 
			PlayerPrefs.SetInt("isPremiumVersion", (value == true)? 1 : 0);
		}
	}
		
	#endregion

	/// <summary>
	/// Backed directly by the PlayerPrefs key Coins with default 0; coins += x is a read followed
	/// by a write, with no cached copy in this class.
	/// </summary>
	public static int coins {
		get {
			return PlayerPrefs.GetInt("Coins", 0);
		}
		set {
			PlayerPrefs.SetInt("Coins", value);
		}
	}

	/// <summary>
	/// Same pattern under the key Gems, default 0.
	/// </summary>
	public static int lifeGems {
		get {
			return PlayerPrefs.GetInt("Gems", 0);
		}
		set {
			PlayerPrefs.SetInt("Gems", value);
		}
	}

    #region Purchase
    /// <summary>
    /// Single entry for coin-paid purchases, branching on currentPurchaseType. Booster branches
    /// check the balance against PWManager.GetPrice for the current level, let
    /// PWManager.UpgradeBooster accept or refuse, then hand the old and new balance to
    /// Store.instance.InitLerpCoinOrCore; this method never writes coins itself. Not enough coins
    /// opens the popup and saves type and price for its analytics.
    /// </summary>
    public void Purchase(int price = 0, int count = 0) {
        // Cleared first so a type refused in an earlier attempt is not reported after a successful
        // one.
        savedOldPurchaseType = string.Empty; //track

        switch(currentPurchaseType) {
           
        case "magnet":
			// Balance check: with 300 coins and a price of 300, 300 - 300 = 0 passes; with 299 it
			// fails.
			if(coins - PWManager.GetPrice("magnet", PWManager.boost_magnet_current_lvl) >= 0) {
				SoundManager.PlaySound(GameSounds.BuyingSoundBoosters);
				
				if(PWManager.UpgradeBooster(currentPurchaseType)) {
					popupBilling.SetActive(true);
					popupBillingDesc.text = jr.ChooseText("Booster_Upgraded");
					
					// The price is read before the level is raised on the next line, so the new
					// balance subtracts the price of the level just bought. The two -1 arguments
					// stand where the core branch passes the old and new gem balances.
					Store.instance.InitLerpCoinOrCore(coins, coins - PWManager.GetPrice("magnet", PWManager.boost_magnet_current_lvl), -1, -1);
					
					PWManager.boost_magnet_current_lvl++;
					PWManager.RefreshMagnetTexture();
					
					GAManager.SendEvent(GAEventCategories.shop, GAEventActions.magnet, PWManager.boost_magnet_current_lvl.ToString(), 1);
				}
				else {
					// A refused upgrade shows the max-level popup and changes nothing else.
					boostLvlMaxPopup.SetActive(true);
				}
			}
			else {
				popupNotEnoughtCoins.SetActive(true);

                savedPrice = PWManager.GetPrice("magnet", PWManager.boost_magnet_current_lvl);
                savedOldPurchaseType = magnetKey;
            }
			
			break;
        case "score":
			// Score booster branch, with the same steps as the magnet branch.
			if(coins - PWManager.GetPrice("score", PWManager.boost_score_current_lvl) >= 0) {
				SoundManager.PlaySound(GameSounds.BuyingSoundBoosters);
				
				if(PWManager.UpgradeBooster(currentPurchaseType)) {
					popupBilling.SetActive(true);
					popupBillingDesc.text = jr.ChooseText("Booster_Upgraded");
					
					Store.instance.InitLerpCoinOrCore(coins, coins - PWManager.GetPrice("score", PWManager.boost_score_current_lvl), -1, -1);
					
					PWManager.boost_score_current_lvl++;
					PWManager.RefreshScoreTexture();
					
					GAManager.SendEvent(GAEventCategories.shop, GAEventActions.multi, PWManager.boost_score_current_lvl.ToString(), 1);
				}
				else {
					boostLvlMaxPopup.SetActive(true);
				}
			}
			else {
				popupNotEnoughtCoins.SetActive(true);

                savedPrice = PWManager.GetPrice("score", PWManager.boost_score_current_lvl);
                savedOldPurchaseType = scoreKey;
			}
			
			break;
			
        case "shield":
			if(coins - PWManager.GetPrice("shield", PWManager.boost_shield_current_lvl) >= 0) {
				SoundManager.PlaySound(GameSounds.BuyingSoundBoosters);
				
				if(PWManager.UpgradeBooster(currentPurchaseType)) {
					popupBilling.SetActive(true);
					popupBillingDesc.text = jr.ChooseText("Booster_Upgraded");
					
					Store.instance.InitLerpCoinOrCore(coins, coins - PWManager.GetPrice("shield", PWManager.boost_shield_current_lvl), -1, -1);
					
					PWManager.boost_shield_current_lvl++;
					PWManager.RefreshShieldTexture();
					
					GAManager.SendEvent(GAEventCategories.shop, GAEventActions.shield, PWManager.boost_shield_current_lvl.ToString(), 1);
				}
				else {
					boostLvlMaxPopup.SetActive(true);
				}
			}

			else {
				popupNotEnoughtCoins.SetActive(true);

                savedPrice = PWManager.GetPrice("shield", PWManager.boost_shield_current_lvl);
                savedOldPurchaseType = shieldKey;
			}
			
			break;
			
        case "core": //Diferent PopUp
			// Life packs use the price and count passed in rather than PWManager; during a revive
			// purchase (ShopEndManager.isRevivePurchase) the confirmation popup and analytics are
			// skipped, but the balances still move.
			if(coins - price >= 0) {
				SoundManager.PlaySound(GameSounds.BuyingSoundGems);
				
				//Ajoute les pièces
                if (ShopEndManager.isRevivePurchase == false) { //check if revive purchase => no notification no GA
                    popupBilling.SetActive(true);
                    popupBillingDesc.text = jr.ChooseText("Core_Purchased");

                    GAManager.SendEvent(GAEventCategories.shop, GAEventActions.life_gems, count.ToString(), price);
                }

				// Old and new coin and gem balances go to the store's lerp: with 500 coins, a pack
				// of 5 lives at 200 coins and 1 gem stored, it gets 500 to 300 and 1 to 6.
				Store.instance.InitLerpCoinOrCore(coins, coins - price, lifeGems, lifeGems + count);
			}

			else {
                popupNotEnoughtCoins.SetActive(true);

                savedPrice = price;
                savedOldPurchaseType = coreKey;
			}

			break;
			
        // Any other type, including null, buys currentPurchaseID through the store.
        default:
			//Consommable else Core, Coins, Ad
			Store.Buy(currentPurchaseID);

			break;
		}
	}
    #endregion
}
