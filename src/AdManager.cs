using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Ads on "GUIObject": the rewarded video (free coins or revive) through UnityAdsGUI and the
/// end-game interstitial through AdMobGUI.
/// </summary>
public class AdManager : MonoBehaviour {

	public static AdManager instance;

	// Config values (RewardedVideoAmount, GamesBeforeNextInterstitial), kept in PlayerPrefs.
	public static int rewardAmount = 100;
	public static int gamesBeforeNextInterstitial = 3;

	private static bool isReviveVideo = false;
	private static int gamesSinceLastInterstitial = 0;

	// The free-coins button is wanted on the main menu, and shown while a video is ready.
	private bool adButtonWanted = true;

	void Awake() {
		instance = this;
		isReviveVideo = false;
		gamesSinceLastInterstitial = 0;

		rewardAmount = PlayerPrefs.GetInt("RewardedVideoAmount", 100);
		gamesBeforeNextInterstitial = PlayerPrefs.GetInt("GamesBeforeNextInterstitial", 3);
	}

	void Start() {
		// The first interstitial is loaded ahead, so it is ready at the end of a game.
		if(!GUIController.isPremiumVersion)
			AdMobGUI.instance.RequestInterstitial();
	}

	void Update() {
		if(adButtonWanted)
			UpdateAdButton();
	}

	public static void SaveAdManagerEditableValue() {
		PlayerPrefs.SetInt("RewardedVideoAmount", rewardAmount);
		PlayerPrefs.SetInt("GamesBeforeNextInterstitial", gamesBeforeNextInterstitial);
	}

	public void ActiveAdButton(bool active) {
		adButtonWanted = active;
		UpdateAdButton();
	}

	void UpdateAdButton() {
		GameLoader.guiController.FreeCoinsButton.SetActive(adButtonWanted && Advertisement.IsReady(UnityAdsGUI.zoneIDvideoReward));
	}

	// Returns false when no video could be shown.
	public static bool ShowRewardedVideo() {
		return UnityAdsGUI.ShowRewardedVideo();
	}

	// Video button of the revive popup: a finished video revives instead of paying coins.
	public void ReviveVideoOnClick() {
		isReviveVideo = true;

		if(!ShowRewardedVideo())
			isReviveVideo = false;
	}

	public static bool IsReviveVideo() {
		return isReviveVideo;
	}

	public static void SetReviveVideoFalse() {
		isReviveVideo = false;
	}

	public static void AdvertisingReward() {
		GUIController.coins += rewardAmount;
		GameLoader.guiController.CheckBoosterPrice();
		GameLoader.guiController.popupEarnCoins.SetActive(true);
	}

	// Called once per game over; a premium player never sees it.
	public static void ShowEndGameInterstitial() {
		if(GUIController.isPremiumVersion)
			return;

		gamesSinceLastInterstitial++;

		// An ad not loaded yet is tried again at the next game over.
		if(gamesSinceLastInterstitial >= gamesBeforeNextInterstitial && AdMobGUI.instance.ShowInterstitial())
			gamesSinceLastInterstitial = 0;
	}
}
