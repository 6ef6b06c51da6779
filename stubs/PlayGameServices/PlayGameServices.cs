// Stand-in for Prime31's Play Game Services plugin (not here): signs in one local player, "Player".
using UnityEngine;

public static class PlayGameServices {
	const string localPlayerName = "Player";
	static bool signedIn;

	// Test hook: signed out, no subscribers (a fresh world).
	public static void ResetForTest() {
		signedIn = false;
		GPGManager.Clear();
	}

	public static void authenticate() {
		Engine.Later(() => {
			signedIn = true;
			GPGManager.RaiseAuthenticationSucceeded(localPlayerName);
		});
	}

	public static bool isSignedIn() {
		return signedIn;
	}

	public static GPGPlayerInfo getLocalPlayerInfo() {
		return signedIn ? new GPGPlayerInfo { name = localPlayerName } : null;
	}

	public static void setWelcomeBackToastSettings(GPGToastPlacement placement, int offset) {
	}
}
