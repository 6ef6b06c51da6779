// Stand-in for Prime31's Play Game Services event hub (not here): the sign-in events.
using System;

public static class GPGManager {
	public static event Action<string> authenticationSucceededEvent;
	public static event Action<string> authenticationFailedEvent;

	internal static void RaiseAuthenticationSucceeded(string playerId) { authenticationSucceededEvent?.Invoke(playerId); }

	internal static void Clear() {
		authenticationSucceededEvent = null;
		authenticationFailedEvent = null;
	}
}
