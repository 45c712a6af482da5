// Stands in for the Prime31 Play Game Services plugin: sign-in is accepted unless the host refuses it (`signin off` or RefuseSignIn).
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Prime31
{
	public static class PlayGameServices
	{
		/// <summary>Host setting: sign-in attempts are refused.</summary>
		public static bool RefuseSignIn;
		static bool signedIn;

		public static event System.Action<string> authenticationSucceededEvent, authenticationFailedEvent;

		static PlayGameServices() { Host.Commands["signin"] = a => RefuseSignIn = a.Length > 0 && a[0] == "off"; }

#pragma warning disable CA2255 // calling it runs the static constructor, so `signin` is known as soon as the stand-in loads
		[ModuleInitializer] internal static void Load() {}

		public static void attemptSilentAuthentication() { SignIn("silent sign-in"); }
		public static void authenticate() { SignIn("sign-in"); }

		static void SignIn(string kind)
		{
			signedIn = !RefuseSignIn;
			Host.Log("gps: " + kind + (signedIn ? " accepted" : " refused"));
			if (signedIn) authenticationSucceededEvent?.Invoke("player");
			else authenticationFailedEvent?.Invoke("refused");
		}

		public static bool isSignedIn() { return signedIn; }
		public static void showLeaderboards() { Host.Log("gps: leaderboards shown"); }
		public static void showAchievements() { Host.Log("gps: achievements shown"); }
	}
}
