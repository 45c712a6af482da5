// The loader example, privacy consent, rankings, store, ads, rate-us prompt, promo, ad debug screen.
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using MIVEFEN.MoPub.Implementation;
using MIVEFEN.Rater.Implementation;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Run;

public class ServiceTests
{
	/// <summary>
	/// Counts every match of the literal text in the whole run output; Regex.Escape keeps
	/// characters such as "." and ":" literal.
	/// </summary>
	static int Count(string s) => Regex.Matches(Run.Output.ToString(), Regex.Escape(s)).Count;
	/// <summary>
	/// The promo tests expect this x at 10 and at 7, the two ends of its slide.
	/// </summary>
	static float PromoX() => Run.Find("InstantVideo").transform.localPosition.x;
	static void ExitRace() => Run.Commands("tap MenuButton", "tap ConfirmExitButton", "wait 0.1");

	// A stand-in web answering through the proxy setting: google.com for the connection check, the policy text.
	static HttpListener proxy;
	/// <summary>
	/// Read by the listener loop on each request, so a later Web call changes the answers without
	/// restarting the listener.
	/// </summary>
	static int googleStatus, policyStatus;
	/// <summary>
	/// Six paragraphs separated by blank lines; the scroll checks below count on there being six.
	/// </summary>
	const string Policy = "P0\r\n\r\nP1\r\n\r\nP2\r\n\r\nP3\r\n\r\nP4\r\n\r\nP5";
	static void Web(int google, int policy)
	{
		(googleStatus, policyStatus) = (google, policy);
		// The listener starts once per process and is reused by every later call, which only
		// changes the statuses.
		if (proxy != null) return;
		// Binding to port 0 lets the OS pick a free port; it is read and released so HttpListener
		// can take it.
		var free = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
		free.Start();
		int port = ((IPEndPoint)free.LocalEndpoint).Port;
		free.Stop();
		proxy = new HttpListener();
		// The wildcard host prefix accepts any host name on this port, because requests arrive
		// through the proxy with their real target host.
		proxy.Prefixes.Add($"http://*:{port}/");
		proxy.Start();
		// HttpClient instances with no proxy of their own go through this listener, so the request
		// Url still names the real host.
		HttpClient.DefaultProxy = new WebProxy($"http://127.0.0.1:{port}");
		Task.Run(async () =>
		{
			// The loop runs on a thread-pool task for the rest of the process and answers one
			// request at a time.
			while (true)
			{
				var c = await proxy.GetContextAsync();
				// google.com gets googleStatus and the body "ok"; any other host gets policyStatus
				// and the policy text.
				bool google = c.Request.Url.Host == "google.com";
				c.Response.StatusCode = google ? googleStatus : policyStatus;
				var body = Encoding.UTF8.GetBytes(google ? "ok" : Policy);
				c.Response.OutputStream.Write(body, 0, body.Length);
				c.Response.Close();
			}
		});
	}
	/// <summary>
	/// Returns the texts of the Text components under PolicyContent in hierarchy order, that is,
	/// the visible paragraph window.
	/// </summary>
	static string[] Paragraphs() => Run.Find("PolicyContent").GetComponentsInChildren<Text>().Select(t => t.text).ToArray();

	[Fact]
	public void LoaderExampleOpensTheMenuAndWaitsAtMostFiveSecondsForTheEntryAd()
	{
		Run.Start("LoaderExample", () => AdManager200.Fill = true);
		// canShow is turned off before the first update, so the checks below show the loader
		// turning it back on.
		Run.Find<InstantVideo>("InstantVideo").SetCanShow(false);
		Run.Commands("wait 0.1");
		var log = Run.Output.ToString();
		// InRange needs 0 ≤ menu index ≤ ad index, so a missing ad line (index -1) fails too: the
		// menu loads before the entry interstitial.
		Assert.InRange(log.IndexOf("level MenuSceneExample loaded"), 0, log.IndexOf("ad: entry interstitial shown"));
		Assert.False(On("LoaderExample"));
		Assert.True(InstantVideo.instance.canShow);

		// With no fill, the label is expected to read "0" at 4.9 s and the loader to be gone by
		// 5.1 s, with no interstitial shown.
		Run.Start("LoaderExample");
		Run.Find<InstantVideo>("InstantVideo").SetCanShow(false);
		Run.Commands("wait 4.9");
		Assert.Equal("0", Run.Find<Text>("WaitLabel").text);
		Run.Commands("wait 0.2");
		Assert.False(On("LoaderExample"));
		Assert.True(InstantVideo.instance.canShow);
		Assert.False(Run.Logged("interstitial shown"));
	}

	[Fact]
	public void PrivacyPolicyDownloadsTheTextAndMovesItsParagraphWindowWhileScrolling()
	{
		Web(200, 200);
		Run.Start();
		Run.Commands("wait 1", "tap PolicyShowButton", "wait 0.1");
		Assert.True(Run.Logged("www: GET http://google.com"));
		Assert.False(On("PolicyShowButton") || On("PolicyText"));
		Assert.True(On("PolicyScrollbar"));
		// Four of the six paragraphs are shown: +140 and then +40 each move the window by one,
		// +500 keeps the last window P2–P5, and -600 moves back only to P1–P4, not to P0.
		Assert.Equal(new[] { "P0", "P1", "P2", "P3" }, Paragraphs());
		Run.Commands("scroll PolicyScroll 140");
		Assert.Equal(new[] { "P1", "P2", "P3", "P4" }, Paragraphs());
		Run.Commands("scroll PolicyScroll 40");
		Assert.Equal(new[] { "P2", "P3", "P4", "P5" }, Paragraphs());
		Run.Commands("scroll PolicyScroll 500");
		Assert.Equal(new[] { "P2", "P3", "P4", "P5" }, Paragraphs());
		Run.Commands("scroll PolicyScroll -600");
		Assert.Equal(new[] { "P1", "P2", "P3", "P4" }, Paragraphs());
	}

	[Fact]
	public void PrivacyPolicyShowsItsErrorsAndRemembersClose()
	{
		// Each case starts a fresh run against the same listener: a failed connection check and a
		// failed policy download give different messages, and no text or scrollbar.
		foreach (var (google, policy, error) in new[] { (500, 200, "No internet connection."), (200, 500, "Unexpected error occurred.") })
		{
			Web(google, policy);
			Run.Start();
			Run.Commands("wait 1", "tap PolicyShowButton", "wait 0.1");
			Assert.Equal(error, Run.Find<Text>("PolicyError").text);
			Assert.False(On("PolicyText") || On("PolicyScrollbar"));
		}
		// Both runs share one prefs file, so closing the policy in the first run keeps it closed
		// in the second.
		var prefs = Path.GetTempFileName();
		Run.Start(prefs: prefs);
		Run.Commands("wait 1", "tap PolicyCloseButton", "wait 0.1");
		Assert.False(On("PrivacyPolicy"));
		Assert.True(On("EventSystem"));
		Run.Start(prefs: prefs);
		Run.Commands("wait 0.1");
		Assert.False(On("PrivacyPolicy"));
	}

	[Fact]
	public void RankingsAndAchievementsNeedSignInAndInternet()
	{
		// Sign-in is refused from the start, so RankingButton opens the popup instead of the
		// leaderboards.
		Run.Start(setup: () => Prime31.PlayGameServices.RefuseSignIn = true);
		Run.Commands("wait 1", "tap RankingButton");
		Assert.True(On("GpsPopup"));
		Assert.False(Run.Logged("gps: leaderboards shown"));
		Run.Commands("signin on", "tap GpsContinueButton", "tap RankingButton", "tap AchievsButton");
		Assert.True(Run.Logged("gps: sign-in accepted"));
		Assert.True(Run.Logged("gps: leaderboards shown") && Run.Logged("gps: achievements shown"));
		// With the network off, AchievsButton opens the no-internet popup, and the achievements
		// still appear only once.
		Run.Commands("net off", "tap AchievsButton");
		Assert.True(On("NoInternetPopup"));
		Run.Commands("tap NoInternetCloseButton");
		Assert.False(On("NoInternetPopup"));
		Assert.Equal(1, Count("gps: achievements shown"));
	}

	[Fact]
	public void StoreSliderAsksForThePurchaseOnceAndAPaidPurchaseUnlocksEverything()
	{
		// trainingRaces = 0 leads to car and track select; TrackButton2 is locked, so no
		// RaceButton is shown.
		Run.Start(setup: () => PlayerData.trainingRaces = 0);
		Run.Commands("wait 1", "tap PlayButton", "tap TiltButton", "tap CarContinueButton", "tap TrackButton2");
		Assert.False(On("RaceButton"));
		// A drag to 880 asks for nothing; drags to 920 and 960 ask once; after 3.1 s one more drag
		// asks a second time.
		Run.Commands("tap TrackUnlockButton", "drag StoreUnlocker 880 360");
		Assert.Equal(0, Count("billing: purchase"));
		Run.Commands("drag StoreUnlocker 920 360", "drag StoreUnlocker 960 360", "release", "wait 2.9");
		Assert.Equal(1, Count("billing: purchase premium_version cancelled"));
		Run.Commands("wait 0.2", "drag StoreUnlocker 920 360");
		Assert.Equal(2, Count("billing: purchase premium_version cancelled"));
		Assert.True(On("StorePage") && On("TrackUnlockButton"));
		// Offline, the next drag opens the no-internet popup, and the purchase lines stay at the
		// two cancelled ones.
		Run.Commands("release", "wait 3", "net off", "drag StoreUnlocker 920 360");
		Assert.True(On("NoInternetPopup"));
		Assert.Equal(2, Count("billing: purchase"));
		// A paid premium purchase is reported directly; within 0.1 s the store and every lock
		// close, and both tracks 2 and 3 offer the RaceButton.
		StoreBilling.ReportPaidForTest(StoreManager.PremiumProduct);
		Run.Commands("wait 0.1");
		Assert.False(On("StorePage") || On("TrackUnlockButton"));
		Assert.False(Run.Find<MenuController>("MenuController").unlockButton.activeSelf);
		Assert.True(On("RaceButton"));
		Run.Commands("tap TrackButton3");
		Assert.True(On("RaceButton"));
	}

	[Fact]
	public void StoreRestoresOnlyWhereAvailableAndBackBringsTheBanner()
	{
		Run.Start(setup: () => AdManager200.Fill = true);
		// Opening the store hides the banner, and leaving it shows it again, the second "shown"
		// after the one at menu start.
		Run.Commands("wait 1", "tap UnlockButton", "wait 0.1");
		Assert.False(On("RestoreButton"));
		Assert.Equal(1, Count("ad: banner hidden"));
		Run.Commands("tap StoreBackButton", "wait 0.02");
		Assert.False(On("StorePage"));
		Assert.Equal(2, Count("ad: banner shown"));

		// With the platform set to iPhone, the restore button exists and its result is logged.
		Run.Start(setup: () => Application.platform = RuntimePlatform.IPhonePlayer);
		Run.Commands("wait 1", "tap UnlockButton", "tap RestoreButton");
		Assert.True(Run.Logged("billing: restore found nothing"));
	}

	[Fact]
	public void AdsRetryAfterAFailedLoadAndShowTheBannerAndTheAdAfterARace()
	{
		Run.Start();
		// Ads are switched on after the first second; readiness is expected between 29 and 29.1 s
		// later.
		Run.Commands("wait 1", "ads on", "wait 29");
		Assert.False(AdManager200.IsInterstitialReady());
		Run.Commands("wait 0.1");
		Assert.True(AdManager200.IsInterstitialReady() && AdManager200.IsRewardedVideoReady());
		Assert.Equal(1, Count("ad: banner shown"));
		Run.Commands("tap PlayButton", "tap TiltButton", "wait 2");
		Assert.Equal(1, Count("ad: banner hidden"));
		Assert.True(Run.Logged("level Monza loaded"));
		ExitRace();
		var log = Run.Output.ToString();
		// The in-game interstitial comes before the last menu load after leaving the race.
		Assert.True(log.IndexOf("ad: in-game interstitial shown") < log.LastIndexOf("level Main loaded"));
		Assert.True(On("MainPane"));
	}

	[Fact]
	public void BannerRetriesAfterThirtySecondsUnlessHiddenAndALateBannerIsDestroyed()
	{
		Run.Start();
		// The banner is expected between 28.5 and 30 s after ads are switched on.
		Run.Commands("wait 1", "ads on", "wait 28.5");
		Assert.Equal(0, Count("ad: banner shown"));
		Run.Commands("wait 1.5");
		Assert.Equal(1, Count("ad: banner shown"));
		Run.Commands("tap UnlockButton");
		// A banner created while the store is open is hidden at once, giving a second "banner
		// hidden".
		AdManager200.CreateStandardBanner();
		Run.Commands("wait 0.02");
		Assert.Equal(2, Count("ad: banner hidden"));

		Run.Start();
		// With the store opened before ads are switched on, no banner appears even after 31 s.
		Run.Commands("wait 1", "tap UnlockButton", "ads on", "wait 31");
		Assert.Equal(0, Count("ad: banner shown"));

		// A premium player sees no ad, and a race ends back in the menu.
		Run.Start(setup: () => { AdManager200.Fill = true; PlayerData.premiumVersion = true; PlayerData.trainingRaces = 0; });
		// "ad: banner" matches both shown and hidden lines, so a premium run logs no banner
		// activity at all and no interstitial.
		Run.Commands("wait 1", "tap PlayButton", "tap TiltButton", "tap CarContinueButton", "tap RaceButton", "wait 2", "click Finish Race", "tap BackToMenuButton", "wait 0.1");
		Assert.False(Run.Logged("ad: banner") || Run.Logged("interstitial shown"));
		Assert.True(On("MainPane"));
	}

	[Fact]
	public void SilentSignInIsRetriedEveryThirtySecondsUntilSignedIn()
	{
		Run.Start(setup: () => Prime31.PlayGameServices.RefuseSignIn = true);
		// Two refusals in 31 s: one at start and one retry; after sign-in is allowed, the next 90
		// s hold exactly one acceptance.
		Run.Commands("wait 1", "wait 30");
		Assert.Equal(2, Count("gps: silent sign-in refused"));
		Run.Commands("signin on", "wait 30", "wait 60");
		Assert.Equal(1, Count("gps: silent sign-in accepted"));
		Assert.True(GameServices.IsPlayerAuthenticated());
	}

	[Fact]
	public void RaterShowsInsteadOfTheAdAfterTheSetNumberOfGames()
	{
		// With RaterGames set to 2 before start, leaving the first race already shows the rater
		// instead of the interstitial.
		Run.Start(setup: () => { AdManager200.Fill = true; PlayerPrefs.SetInt("RaterGames", 2); });
		Run.Commands("wait 1", "tap PlayButton", "tap TiltButton", "wait 2");
		ExitRace();
		Assert.True(On("RaterPopup") && On("MainPane"));
		Assert.False(Run.Logged("in-game interstitial shown"));
		Run.Commands("tap RateButton");
		Assert.True(Run.Logged("url opened: market://details?id=com.example.racing"));
		Assert.False(On("RaterPopup"));
		// After rating, ShowRater is expected to return false on six more calls.
		for (int i = 0; i < 6; i++) Assert.False(RaterManager.Instance.ShowRater());
	}

	[Fact]
	public void RaterLaterAsksAgainAndNeverStopsIt()
	{
		Run.Start();
		Run.Commands("wait 1");
		for (int game = 1; game <= 9; game++)
		{
			// Each call stands for a finished game; the popup appears at games 3 and 6 only, Later
			// at 3 lets it return at 6, and Never at 6 keeps it away for 7 to 9.
			AdManager.CameBackFromGame(null);
			Run.Commands("wait 0.1");
			Assert.Equal(game == 3 || game == 6, On("RaterPopup"));
			if (game == 3) Run.Commands("tap LaterButton");
			if (game == 6) Run.Commands("tap NeverButton");
		}
	}

	[Fact]
	public void PromoSlidesInWithAnAdPlaysTheVideoAndComesBack()
	{
		Run.Start(setup: () => AdManager200.Fill = true);
		// The promo is moved away first; its glow fades in within 1 s and out by 2 s, and the
		// shines start only once it has slid in at 7.
		Run.Find("Promo").transform.position = new Vector3(1, 0, 0);
		var glow = Run.Find("Glow").GetComponent<Renderer>().material;
		Run.Commands("wait 1");
		Assert.InRange(glow.color.a, 0.9f, 1f);
		Assert.Equal(10, PromoX());
		Run.Commands("wait 1");
		Assert.InRange(glow.color.a, 0f, 0.1f);
		Assert.False(Run.Find<ShineAdColony>("Shine1").started);
		Run.Commands("wait 2");
		Assert.Equal(7, PromoX(), 3);
		Assert.True(Run.Find<ShineAdColony>("Shine1").started && Run.Find<ShineAdColony>("Shine2").started);
		// Playing the video sends the promo back to 10, and 3.5 s later it is at 7 again; turning
		// the network off sends it to 10 with no wait.
		Run.Commands("tap InstantVideo", "wait 0.1");
		Assert.True(Run.Logged("ad: video shown"));
		Assert.Equal(10, PromoX());
		Run.Commands("wait 3.5");
		Assert.Equal(7, PromoX(), 3);
		Run.Commands("net off");
		Assert.Equal(10, PromoX());
		// Stopped during a pass, the shine ends that pass and starts no other.
		var shine = Run.Find<ShineAdColony>("Shine1");
		var progress = shine.GetComponent<Renderer>().material;
		while (progress.GetFloat("_Progress") < 0) Run.Commands("wait 0.1");
		shine.StopShining();
		Run.Commands("wait 1.1");
		for (int i = 0; i < 35; i++, Run.Commands("wait 0.1")) Assert.Equal(-0.4f, progress.GetFloat("_Progress"));
	}

	[Fact]
	public void AdDebugScreenSetsTheDelayAndShowsTheInterstitialAfterIt()
	{
		Run.Start("AdDebug", () => AdManager200.Fill = true);
		// After these three clicks the delay reads 00:10; one -5 then sets it to 00:05.
		Run.Commands("click Delay -5", "click Delay +5", "click Delay +5");
		Assert.Equal("00:10", Text("AdShowDelay"));
		Run.Commands("click Delay -5", "wait 0.1");
		Assert.Equal("00:05", Text("TimeToShow"));
		Run.Commands("click Show Interstitial", "wait 2.1");
		Assert.Equal("00:02", Text("TimeSinceLastTouch"));
		Assert.Equal("00:02", Text("TimeToShow"));
		Run.Commands("click Delay +5", "wait 6");
		Assert.False(Run.Logged("interstitial shown"));
		// With a delay of 00:10, no interstitial appears by 9.9 s after the click, but one does by
		// 10.1 s.
		Run.Commands("click Show Interstitial", "wait 9.9");
		Assert.False(Run.Logged("interstitial shown"));
		Run.Commands("wait 0.2");
		Assert.True(Run.Logged("ad: in-game interstitial shown"));
		// Thirteen +5 steps from 00:10 add 65 s, giving 01:15, so the delay is not capped below
		// that.
		for (int i = 0; i < 13; i++) Run.Commands("click Delay +5");
		Assert.Equal("01:15", Text("AdShowDelay"));
	}
}
