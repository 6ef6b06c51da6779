using UnityEngine;
using System;
using System.Collections.Generic;
using Facebook.Unity;
using SimpleJSON;
using DRASAREX;

/// <summary>
/// Facebook: init, login (reward once, account creation or update, friends) and score sharing.
/// </summary>
public static class FBManager {

	public static bool IsInit = false;
	public static bool connectedToFbThisSession = false;
	public static string fbMail = string.Empty;

	// 0 until the first Facebook login; the connect reward is paid once.
	public static int isFirstLoginFb {
		get { return PlayerPrefs.GetInt("isFirstLoginFb", 0); }
		set { PlayerPrefs.SetInt("isFirstLoginFb", value); }
	}

	// Filled by JsonReader from the language file (fbShareTitle0..3, ...).
	public static string[] fbShareTitle = new string[4];
	public static string[] fbSharePost = new string[4];
	public static string[] fbShareUserMessage = new string[4];

	public static int rewardForFacebookConnect;
	public static int rewardForFacebookShare;

	private static string shareLink = "http://127.0.0.1/";

	public static void Init() {
		if(FB.IsInitialized) {
			IsInit = true;
			return;
		}

		FB.Init(OnInitComplete);
	}

	static void OnInitComplete() {
		IsInit = FB.IsInitialized;
	}

	public static void Login() {
		FB.LogInWithReadPermissions(new List<string>() { "public_profile", "email", "user_friends" }, LoginCallback);
	}

	static void LoginCallback(ILoginResult result) {
		if(result.Error != null || result.Cancelled || !FB.IsLoggedIn) {
			GUIController.tryToConnectFbAndShare = false;
			GameLoader.guiController.FBUnhideConnectButtom();
			return;
		}

		connectedToFbThisSession = true;
		GameLoader.guiController.FBHideConnectButtom();

		fbMail = JSON.Parse(result.RawResult)["email"].Value;
		PlayerInfo.serviceId = AccessToken.CurrentAccessToken.UserId;
		PlayerInfo.fbData = PlayerInfo.SerializeFBData(result.RawResult);

		if(isFirstLoginFb == 0) {
			isFirstLoginFb = 1;
			GUIController.coins += rewardForFacebookConnect;
		}

		// Compte DRASAREX: création via FB, ou ajout des données FB au compte existant
		if(SmartConfigConnections.isSubscribe != 1) {
			if(string.IsNullOrEmpty(PlayerInfo.userDrasarexName))
				PlayerInfo.userDrasarexName = PlayerInfo.userDrasarexTempName;

			EditableValues.smartConfig.CreateUserDrasarexViaFB(PlayerInfo.userDrasarexName, fbMail, FB.UserId, PlayerInfo.serviceId, fbMail, PlayerInfo.fbData);
		}
		else if(PlayerInfo.isSubscribeWithFbData != 1) {
			EditableValues.smartConfig.UpdateUserDrasarex();
		}

		FB.API("me/friends", HttpMethod.GET, FriendsCallback);

		if(GUIController.tryToConnectFbAndShare) {
			GUIController.tryToConnectFbAndShare = false;
			GameLoader.guiController.FBShowSharePopup(-1);
		}
	}

	// The friends' ids, posted to the server as the other lists are ({"0":"id",...} serialized).
	static void FriendsCallback(IGraphResult result) {
		JSONNode friends = JSON.Parse(result.RawResult)["data"];
		JSONClass ids = new JSONClass();
		for(int i = 0; i < friends.Count; i++)
			ids[i.ToString()] = new JSONData(friends[i]["id"].Value);
		SmartConfigConnections.friendList = PlayerInfo.SerializeFBData(ids.ToString());

		// A login from the leaderboard shows the friends board.
		if(GameLoader.guiController.leaderBoardScreen.activeInHierarchy)
			GameLoader.guiController.LBFacebookConnectOnClick();
	}

	public static void FeedByPost(string pitch, int score, string caption) {
		FB.FeedShare(string.Empty, new Uri(shareLink), pitch, caption, score.ToString(), null, string.Empty, ShareCallback);
	}

	public static void FeedHighScore(int score) {
		FeedByPost(fbShareTitle[1], score, DRASAREXUtility.ReplaceKeyInString(fbSharePost[1], "{value}", score.ToString()));
	}

	static void ShareCallback(IShareResult result) {
		if(result.Error == null && !result.Cancelled)
			GUIController.coins += rewardForFacebookShare;
	}
}
