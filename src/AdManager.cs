/*
 * Wraps the MoPub-based ad manager from the MIVEFEN library for the rest of the game: banners,
 * interstitials and rewarded videos, plus a retry loop for silent Play Games sign-in. Callers use
 * the static methods. Awake, on the persistent instance, initialises the ad manager and, for
 * non-premium players, subscribes the instance handlers to its events. ShowAd stores the caller's
 * callback in onAdClose, and the dismiss and show-failed handlers later run it after unmuting
 * audio. Failed loads are retried with Invoke by method name, so those method names must stay in
 * step with the strings.
 */
using System.Collections;
using UnityEngine;

public class AdManager: MonoBehaviour
{
    public static float entryInterstitialDelay;
    public static float inGameInterstitialDelay;

    static bool videoAdStarted;

    public static int gameCount;
    static bool entryProccessed;

    static bool showOrderReceived;
    static System.Action onAdClose;
    static bool bannerEnable;

    void Awake()
    {
        // DontDestroyOnLoad keeps this object and its event subscriptions alive across scene
        // loads. The instance assignment is what AuthenticateAgainGPS relies on, so that call
        // needs Awake to have run first.
        DontDestroyOnLoad(gameObject);
        instance = this;

        // MoPub interstitial/banner
        MIVEFEN.MoPubLib.AdManagerBase<MIVEFEN.MoPub.Implementation.AdManager200>.Instance.Init();

        // if Premium Version not purchased
        if (!PlayerData.premiumVersion)
        {
            // register events
            MIVEFEN.MoPubLib.AdManagerBase<MIVEFEN.MoPub.Implementation.AdManager200>.BannerReceiveFailedEvent += BannerReceiveFailed;
            MIVEFEN.MoPubLib.AdManagerBase<MIVEFEN.MoPub.Implementation.AdManager200>.BannerReceivedEvent += BannerReceivedEvent;
            MIVEFEN.MoPubLib.AdManagerBase<MIVEFEN.MoPub.Implementation.AdManager200>.InterstitialReceiveFailedEvent += InterstitialReceiveFailed;
            MIVEFEN.MoPubLib.AdManagerBase<MIVEFEN.MoPub.Implementation.AdManager200>.InterstitialReceivedEvent += InterstitialAdReceived;
            MIVEFEN.MoPubLib.AdManagerBase<MIVEFEN.MoPub.Implementation.AdManager200>.InterstitialDismissedEvent += InterstitialAdClosed;
            MIVEFEN.MoPubLib.AdManagerBase<MIVEFEN.MoPub.Implementation.AdManager200>.RewardedVideoReceiveFailedEvent += VideoAdReceiveFailed;
            MIVEFEN.MoPubLib.AdManagerBase<MIVEFEN.MoPub.Implementation.AdManager200>.RewardedVideoReceivedEvent += VideoAdReceived;
            MIVEFEN.MoPubLib.AdManagerBase<MIVEFEN.MoPub.Implementation.AdManager200>.RewardedVideoDismissedEvent += VideoInterstitialAdClosed;
            MIVEFEN.MoPubLib.AdManagerBase<MIVEFEN.MoPub.Implementation.AdManager200>.RewardedVideoFinishedEvent += VideoAdFinished;
            MIVEFEN.MoPubLib.AdManagerBase<MIVEFEN.MoPub.Implementation.AdManager200>.InterstitialShowFailedEvent += InterstitialShowFailedEvent;
        }
    }

    void BannerReceivedEvent()
    {
        // A banner that arrives after HideBanner, such as one from a pending retry, is destroyed
        // at once so a hidden banner stays hidden.
        if (!bannerEnable)
            MIVEFEN.MoPubLib.AdManagerBase<MIVEFEN.MoPub.Implementation.AdManager200>.DestroyBanner();
    }

    void InterstitialShowFailedEvent()
    {
        // This mirrors InterstitialAdClosed, so the caller of ShowAd still gets its audio and
        // callback back when the ad could not be displayed.
        if (AudioListener.pause)
            AudioControl.instance.Unmute();
        if (onAdClose != null)
            onAdClose();
    }

    public static void ShowBanner()
    {
        if (!PlayerData.premiumVersion)
        {
            // bannerEnable records whether a banner is wanted; BannerReceivedEvent and
            // RequestBannerAgain read it to drop or skip banners after HideBanner.
            bannerEnable = true;
            MIVEFEN.MoPubLib.AdManagerBase<MIVEFEN.MoPub.Implementation.AdManager200>.CreateStandardBanner();
        }
    }

    public static void HideBanner()
    {
        bannerEnable = false;
        MIVEFEN.MoPubLib.AdManagerBase<MIVEFEN.MoPub.Implementation.AdManager200>.DestroyBanner();
    }

    public static bool ShouldWaitForAd()
    {
        // True only for a connected, non-premium device; offline or premium players have no ad to
        // wait for.
        return Device.IsConnected() && !PlayerData.premiumVersion;
    }

    public static void CameBackFromGame(System.Action onClose)
    {
        // The game counter goes to the ad manager first. Then either the rater prompt is shown and
        // onClose runs at once, or ShowAd tries an in-game ad, which runs onClose when the ad
        // closes, or immediately if nothing is shown.
        MIVEFEN.MoPubLib.AdManagerBase<MIVEFEN.MoPub.Implementation.AdManager200>.IncrementGameCounter();
        if (!MIVEFEN.Rater.Standard.StandardRaterBase<MIVEFEN.Rater.Implementation.RaterManager>.Instance.ShowRater())
            ShowAd(onClose, true);
        else if (onClose != null)
            onClose();
    }

    void BannerReceiveFailed()
    {
        // Retries 30 seconds later by method name; RequestBannerAgain does nothing if HideBanner
        // was called meanwhile or premium was bought.
        Invoke("RequestBannerAgain", 30f);
    }

    void RequestBannerAgain()
    {
        if (!PlayerData.premiumVersion && bannerEnable)
        {
            MIVEFEN.MoPubLib.AdManagerBase<MIVEFEN.MoPub.Implementation.AdManager200>.CreateStandardBanner();
        }
    }

    void RequestInterstitialAgain()
    {
        if (!PlayerData.premiumVersion)
            MIVEFEN.MoPubLib.AdManagerBase<MIVEFEN.MoPub.Implementation.AdManager200>.RequestInterstitial();
    }

    void RequestVideoAd()
    {
        if (!PlayerData.premiumVersion)
            MIVEFEN.MoPubLib.AdManagerBase<MIVEFEN.MoPub.Implementation.AdManager200>.RequestRewardedVideo();
    }

    void InterstitialReceiveFailed()
    {
        // Retries the interstitial after 30 seconds through RequestInterstitialAgain, which skips
        // premium players.
        Invoke("RequestInterstitialAgain", 30f);

        if (!entryProccessed)
        {
            entryProccessed = true;
        }
    }

    void InterstitialAdReceived()
    {
    }

    void InterstitialAdClosed()
    {
        // After any interstitial closes, the rewarded video availability is refreshed 2 seconds
        // later.
        Invoke("RefreshVideoAd", 2f);
        // Only ShowAd mutes; an interstitial shown elsewhere leaves the audio as it is.
        if (AudioListener.pause)
            AudioControl.instance.Unmute();
        if (onAdClose != null)
            onAdClose();
    }

    // Rewarded Video events 
    void VideoAdReceiveFailed()
    {
        // Each failed video load schedules another request 10 seconds later.
        Invoke("RequestVideoAd", 10f);
    }

    void VideoAdReceived()
    {
    }

    void VideoInterstitialAdClosed()
    {
        Invoke("RefreshVideoAd", 2f);
    }

    void RefreshVideoAd()
    {
        // Tells the video button whether a rewarded video is ready, if that button exists in the
        // current scene, then allows promos again in every case.
        if (InstantVideo.instance != null)
            InstantVideo.instance.SetHasAd(MIVEFEN.MoPubLib.AdManagerBase<MIVEFEN.MoPub.Implementation.AdManager200>.IsRewardedVideoReady());

        InstantVideo.CanShowPromo(true);
    }

    void VideoAdFinished(bool status)
    {
        // Passes the finished flag from the ad manager straight to InstantVideo, which handles the
        // result.
        InstantVideo.HandleShowResult(status);
    }

    /// <summary>
    /// Entry ads are used only when onlyInGame is false and one is ready. Otherwise the in-game ad
    /// is tried. If nothing is shown, the callback runs immediately so callers never hang. A premium
    /// player gets no ad. The audio is muted while the interstitial is on screen.
    /// </summary>
    public static void ShowAd(System.Action onCLose, bool onlyInGame = true)
    {
        // Stored before any branch so the dismiss or show-failed handler can run it later; the
        // repeated assignments below set the same value.
        onAdClose = onCLose;

        // The premium check comes first, so a premium player never reaches the readiness check or
        // the entry ad call.
        if (!PlayerData.premiumVersion && MIVEFEN.MoPubLib.AdManagerBase<MIVEFEN.MoPub.Implementation.AdManager200>.IsInterstitialReady() && !onlyInGame)
        {
            onAdClose = onCLose;
            AudioControl.instance.Mute();
            MIVEFEN.MoPub.Implementation.AdManager200.ShowEntryAd();
            return;
        }
        else if (!PlayerData.premiumVersion && MIVEFEN.MoPub.Implementation.AdManager200.ShowInGameAd())
        {
            onAdClose = onCLose;
            AudioControl.instance.Mute();
            return;
        }
        else if (onCLose != null)
            onCLose();
    }

    // GPS Try to Authenticate Again
    IEnumerator AuthenticateGPS()
    {
        // Tries silent sign-in, then tries again every 30 seconds until the player is signed in.
        Prime31.PlayGameServices.attemptSilentAuthentication();
        yield return new WaitForSeconds(30f);

        while (!Prime31.PlayGameServices.isSignedIn())
        {
            Prime31.PlayGameServices.attemptSilentAuthentication();
            yield return new WaitForSeconds(30f);
        }
    }

    public static void AuthenticateAgainGPS()
    {
        // Started by name on the persistent instance; calling this before AdManager.Awake leaves
        // instance null.
        instance.StartCoroutine("AuthenticateGPS");
    }

    /// <summary>
    /// Set in Awake; the last AdManager to wake replaces any earlier one.
    /// </summary>
    public static AdManager instance = null;
}
