// Stand-in for the Facebook SDK's FB entry point (not here): Init succeeds, login signs in one local stand-in user, shares succeed,
// the user has no friends unless a test names some; no network.
using System;
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using UnityEngine;

public static class FB {
	const string localUserId = "10000000000001";

	public static bool IsInitialized { get; private set; }
	public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }
	public static string UserId { get { return IsLoggedIn ? AccessToken.CurrentAccessToken.UserId : ""; } }
	static string[] friendIds = new string[0];

	// Test hook: not initialized, logged out (a fresh world).
	public static void ResetForTest() {
		IsInitialized = false;
		AccessToken.CurrentAccessToken = null;
		friendIds = new string[0];
	}

	// Test hook: the Facebook ids of the stand-in user's friends.
	public static void FriendsForTest(params string[] ids) {
		friendIds = ids;
	}

	public static void Init(Action onInit = null) {
		Engine.Later(() => {
			IsInitialized = true;
			onInit?.Invoke();
		});
	}

	public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null) {
		Engine.Later(() => {
			AccessToken.CurrentAccessToken = new AccessToken(localUserId);
			callback?.Invoke(new FacebookResult("{\"user_id\":\"" + localUserId + "\",\"email\":\"player@localhost\"}"));
		});
	}

	// The graph call "me/friends" ({"data":[{"id":...},...]}). Facebook answers after the game server would have answered a request
	// sent in the same frame.
	public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null) {
		string data = query == "me/friends" ? string.Join(",", friendIds.Select(id => "{\"id\":\"" + id + "\"}")) : "";
		Engine.Later(() => callback?.Invoke(new FacebookResult("{\"data\":[" + data + "]}")), 2);
	}

	public static void FeedShare(string toId = "", Uri link = null, string linkName = "", string linkCaption = "", string linkDescription = "", Uri picture = null, string mediaSource = "", FacebookDelegate<IShareResult> callback = null) {
		Shared(callback);
	}

	static void Shared(FacebookDelegate<IShareResult> callback) {
		Engine.Later(() => callback?.Invoke(new FacebookResult("{}")));
	}
}
