// Stands in for the MoPub ad network plugin: no ad is filled until the host says so (`ads on` or AdManager200.Fill); it loads only when asked and answers on the next frame.
using System.Runtime.CompilerServices;
using UnityEngine;

namespace MIVEFEN.MoPub.Enum
{
	public enum AdPosition { TopCenter, BottomCenter }
}

namespace MIVEFEN.MoPubLib
{
	public class AdManagerBase<T> where T : new()
	{
		public static T Instance { get; } = new T();
		/// <summary>Host setting: ad requests are filled.</summary>
		public static bool Fill;
		protected static bool interstitialReady, videoReady, banner;

		public static event System.Action BannerReceivedEvent, BannerReceiveFailedEvent, InterstitialReceivedEvent, InterstitialReceiveFailedEvent,
			InterstitialDismissedEvent, InterstitialShowFailedEvent, RewardedVideoReceivedEvent, RewardedVideoReceiveFailedEvent, RewardedVideoDismissedEvent;
		public static event System.Action<bool> RewardedVideoFinishedEvent, NetworkStateChangedEvent;

		public void Init() { Host.Log("ad: init"); RequestInterstitial(); RequestRewardedVideo(); }

		public bool ShouldWaitForAd() { return Application.internetReachability != NetworkReachability.NotReachable; }

		protected static void SetFill(bool on) { Fill = on; Host.Log("ad: fill " + (on ? "on" : "off")); }
		protected static void NetworkChanged(bool on) { NetworkStateChangedEvent?.Invoke(on); }

		public static void RequestInterstitial() { NextFrame(() => { interstitialReady = Fill; (Fill ? InterstitialReceivedEvent : InterstitialReceiveFailedEvent)?.Invoke(); }); }
		public static void RequestRewardedVideo() { NextFrame(() => { videoReady = Fill; (Fill ? RewardedVideoReceivedEvent : RewardedVideoReceiveFailedEvent)?.Invoke(); }); }

		// EveryFrame runs at a frame's start, and a handler added meanwhile waits for the next one.
		protected static void NextFrame(System.Action a) { System.Action h = null; h = () => { Host.EveryFrame -= h; a(); }; Host.EveryFrame += h; }

		public static void CreateStandardBanner()
		{
			NextFrame(() =>
			{
				banner = Fill;
				Host.Log(Fill ? "ad: banner shown" : "ad: banner not filled");
				(Fill ? BannerReceivedEvent : BannerReceiveFailedEvent)?.Invoke();
			});
		}

		public static void DestroyBanner()
		{
			if (!banner) return;
			banner = false;
			Host.Log("ad: banner hidden");
		}

		public static bool IsInterstitialReady() { return interstitialReady; }
		public static bool IsRewardedVideoReady() { return videoReady; }

		/// <summary>Shows the loaded interstitial; dismissed on the next frame, then the next one loads.</summary>
		protected static bool ShowInterstitial(string kind, bool failEvent)
		{
			if (!interstitialReady) { if (failEvent) InterstitialShowFailedEvent?.Invoke(); return false; }
			interstitialReady = false;
			Host.Log("ad: " + kind + " interstitial shown");
			NextFrame(() => { InterstitialDismissedEvent?.Invoke(); RequestInterstitial(); });
			return true;
		}

		public static void ShowRewardedVideo()
		{
			if (!videoReady) { Host.Log("ad: video not ready"); return; }
			videoReady = false;
			Host.Log("ad: video shown");
			NextFrame(() => { RewardedVideoFinishedEvent?.Invoke(true); RewardedVideoDismissedEvent?.Invoke(); RequestRewardedVideo(); });
		}

		static int games;
		public static void IncrementGameCounter() { Host.Log("ad: game count " + ++games); }
	}
}

namespace MIVEFEN.MoPub.Implementation
{
	public class AdManager200 : MIVEFEN.MoPubLib.AdManagerBase<AdManager200>
	{
		static AdManager200()
		{
			Host.Commands["ads"] = a => SetFill(a.Length > 0 && a[0] == "on");
			Host.NetworkChanged += NetworkChanged;
		}

#pragma warning disable CA2255 // calling it runs the static constructor, so `ads` is known as soon as the stand-in loads
		[ModuleInitializer] internal static void Load() {}

		public static void ShowEntryAd() { ShowInterstitial("entry", true); }

		/// <summary>True when an interstitial was shown.</summary>
		public static bool ShowInGameAd() { return ShowInterstitial("in-game", false); }
	}
}
