using UnityEngine;

/// <summary>
/// Sign-in, leaderboards and achievements through Play Game Services; a refused sign-in asked for by
/// the player shows the sign-in-refused popup.
/// </summary>
public static class GameServices {
	
	static bool signingIn;
	
	static GameServices() {
		Prime31.PlayGameServices.authenticationSucceededEvent += SignedIn;
		Prime31.PlayGameServices.authenticationFailedEvent += SignInRefused;
	}
	
	public static bool IsPlayerAuthenticated() {
		return Prime31.PlayGameServices.isSignedIn();
	}
	
	public static void ShowLeaderboards() {
		Prime31.PlayGameServices.showLeaderboards();
	}
	
	public static void ShowAchievements() {
		Prime31.PlayGameServices.showAchievements();
	}
	
	public static void AuthenticatePlayer() {
		signingIn = true;
		Prime31.PlayGameServices.authenticate();
	}
	
	static void SignedIn(string playerId) {
		signingIn = false;
	}
	
	// Silent sign-in failures are not shown.
	static void SignInRefused(string error) {
		if(signingIn)
			PopupGPS.Show();
		signingIn = false;
	}
}
