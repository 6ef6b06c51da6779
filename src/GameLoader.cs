using UnityEngine;
using System.Collections;

/// <summary>
/// Bootstrap on "GUIObject": keeps the shared references and starts every manager that nothing
/// else starts.
/// </summary>
public class GameLoader : MonoBehaviour {

	public static GUIController guiController;
	public static JsonReader jr;
	public static PlayerInfo playerInfo;

	// Set once a config (server, conf.json or conf_base) has been applied.
	public static bool wsCall = false;
	public static bool isConnectedToInternet = false;

	public GameObject noInternetPopup;

	private Store store;

	void Awake() {
		guiController = GetComponent<GUIController>();
		jr = GetComponent<JsonReader>();
		playerInfo = GetComponent<PlayerInfo>();
		store = GetComponent<Store>();

		wsCall = false;
		CheckInternetConnection();
	}

	void Start() {
		noInternetPopup.SetActive(false);

		// First, while every object it finds is still active (GameObject.Find skips inactive
		// ones), and before anything else calls OptionToggleInit.
		guiController.InitGUIObject();
		guiController.ConfigUI();

		// Billing itself starts with the Play Games sign-in (StorePlatformManager), and again when the coin shop opens.
		store.InitStore();

		StartCoroutine(StartAfterManagers());

		GetComponent<SocialCrossPlateformsConnect>().InitPGS();
		GetComponent<UnityAdsGUI>().Init();
		InitFacebook();

		// After OptionToggleInit, which applies the saved toggles while no music source is set; the
		// sound toggle has started the effects' sources (SoundManager.SetEnabled).
		MusicManager.StartMusic();
	}

	/// <summary>
	/// ConsumableManager, DailyGiftManager, DynamicPortionManager, HelperNotifications and
	/// EditableValues.store are set in their own Start, which the language system and EditConfig
	/// need, so this waits one frame.
	/// </summary>
	IEnumerator StartAfterManagers() {
		yield return null;

		// On a first run conf.json does not exist and LoadConf throws, so the server's error and
		// timeout paths could not fall back. The bundled base config is saved in its place.
		try {
			JsonReader.LoadConf();
		}
		catch {
			JsonReader.SaveConf(JsonReader.LoadConfBase());
		}

		SmartConfigConnections smartConfig = SmartConfigConnections.instance;
		smartConfig.StartCoroutine(smartConfig.GetConfig(SmartConfigConnections.versionConfig));

		// Weekly reward of the last week, for a player with an account.
		if(SmartConfigConnections.isSubscribe == 1)
			smartConfig.GetOldRank();

		// The price labels (JsonReader.ChangeAllText) and the shop chip show the config's prices.
		while(!wsCall)
			yield return null;
		guiController.CheckBoosterPrice();

		// JsonStart reads guiController.optionScreen, found by InitGUIObject above.
		jr.InitLangSystem();
		// The reminders take their texts from the language file.
		HelperNotifications.instance.Initialize();
	}

	public static bool CheckInternetConnection() {
		isConnectedToInternet = (Application.internetReachability != NetworkReachability.NotReachable);
		return isConnectedToInternet;
	}

	// Inventory query of the store (prices of the coin packs), from the coin shop.
	public void InitBilling() {
		store.InitStoreBilling();
	}

	public void InitFacebook() {
		FBManager.Init();
	}
}
