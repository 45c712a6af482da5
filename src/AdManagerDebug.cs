/*
 * Drives an on-screen debug panel for the AdManager200 ad manager. Awake initializes the manager,
 * subscribes six banner, interstitial and rewarded-video handlers, and picks the phone or tablet
 * ad unit ids; OnDestroy removes each of those six handlers. OnGUI draws two columns of buttons on
 * every GUI call and tints the interstitial and video buttons green or red from the manager's
 * ready checks. Showing an interstitial is scheduled with Invoke after inGameInterstitialDelay
 * seconds, and the Delay buttons change that delay in steps of five. Update counts the delay down
 * and tracks the time since the last key or touch, writing both to TextMesh labels through
 * SetTimeLabel.
 */
using UnityEngine;
using MIVEFEN.MoPubLib;
using MIVEFEN.MoPub.Enum;
using MIVEFEN.MoPub.Implementation;


public class AdManagerDebug : MonoBehaviour {
	
	string _bannerPhoneAdUnitId = "YOUR_BANNER_PHONE_AD_UNIT_ID";  
    string _bannerTabletAdUnitId = "YOUR_BANNER_TABLET_AD_UNIT_ID";
    string _interstitialPhoneAdUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
    string _interstitialTabletAdUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
	public static string _videoAdUnitId = "YOUR_VIDEO_AD_UNIT_ID";
	
	string _bannerAdUnitId = string.Empty;
	string _interstitialAdUnitId = string.Empty;
	
	bool isInterstitialAdReady = false;
	bool isVideoInterstitialAdReady = false;
	
	public TextMesh videoAdNetwork, videoAdReward;
	public TextMesh timeSinceLastTouch;
	public TextMesh adShwodelay;
	public TextMesh timeToShow;
	public static float entryInterstitialDelay = 1.3f;
	/// <summary>
	/// Static, so the delay chosen with the Delay buttons is shared by every instance and outlives
	/// this object.
	/// </summary>
	public static float inGameInterstitialDelay = 0f;
	public static float interstitialDelay = 0f;
	
	private float timePassed = 0f;
	private int minutes = 0; 
	private int seconds = 0;
	private string minutesStr = "";
	private string secondsStr = "";
	/// <summary>
	/// Seconds left before the scheduled interstitial. Update lowers it only while showClicked is
	/// true and it is not negative, and refreshes the timeToShow label only while it is zero or
	/// above.
	/// </summary>
	private float timeToShowAd = 0f;
    private bool showClicked = false;
	
	void Awake () {
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	    AdManagerBase<AdManager200>.Instance.Init();
		AdManagerBase<AdManager200>.BannerReceiveFailedEvent += BannerReceiveFailed;
		AdManagerBase<AdManager200>.InterstitialReceiveFailedEvent += InterstitialReceiveFailed;
              AdManagerBase<AdManager200>.InterstitialReceivedEvent += InterstitialAdReceived;
              AdManagerBase<AdManager200>.InterstitialDismissedEvent += InterstitialAdClosed;
              AdManagerBase<AdManager200>.RewardedVideoReceivedEvent += VideoAdReceived;
              AdManagerBase<AdManager200>.RewardedVideoDismissedEvent += VideoInterstitialAdClosed;
        
				// IsTablet returns false, so the else branch runs and the phone ad unit ids are
				// assigned.
				if(IsTablet())
				{
					_bannerAdUnitId = _bannerTabletAdUnitId;
					_interstitialAdUnitId = _interstitialTabletAdUnitId;
				}
				else
				{ 
					_bannerAdUnitId = _bannerPhoneAdUnitId;
					_interstitialAdUnitId = _interstitialPhoneAdUnitId;
				}
		
		SetVideoAdNetwork();
	}

	private bool IsTablet ()
	{
		return false;
	}

	private void OnDestroy () {
		AdManagerBase<AdManager200>.BannerReceiveFailedEvent -= BannerReceiveFailed;
		AdManagerBase<AdManager200>.InterstitialReceiveFailedEvent -= InterstitialReceiveFailed;
		AdManagerBase<AdManager200>.RewardedVideoReceivedEvent -= VideoAdReceived;
		AdManagerBase<AdManager200>.InterstitialDismissedEvent -= InterstitialAdClosed;
		AdManagerBase<AdManager200>.RewardedVideoDismissedEvent -= VideoInterstitialAdClosed;
		AdManagerBase<AdManager200>.InterstitialReceivedEvent -= InterstitialAdReceived;
	}
	
	void OnGUI () {
		// Calculate the size to scale based on the resolution
		float btnW = Screen.width >= 960 || Screen.height >= 960 ? 310 : 150;
		// If either screen side is 960 pixels or more, the buttons are 310 by 80, otherwise 150 by
		// 40. Each following button sits btnH plus 10 pixels lower because buttonY is advanced
		// inside each Rect expression.
		float btnH = Screen.width >= 960 || Screen.height >= 960 ? 80 : 40;
		float btnSpacing = btnH + 10;
		
		// Create the banner
		float buttonY = 5;
		float buttonX = 5;
		if(GUI.Button(new Rect(buttonX, buttonY, btnW,btnH), "Create Standard Banner (bottom right)"))
			AdManagerBase<AdManager200>.CreateStandardBanner();
		
		// Destroy the banner
		if(GUI.Button(new Rect(buttonX, buttonY += btnSpacing, btnW,btnH), "Destroy Banner"))
			AdManagerBase<AdManager200>.DestroyBanner();
		
		// Is the ad ready?
		GUI.color = Color.green;
		
		// Queried on every OnGUI call. The colour set here also tints the Show Interstitial button
		// below until GUI.color is reset to white.
		isInterstitialAdReady = AdManagerBase<AdManager200>.IsInterstitialReady();
		if(isInterstitialAdReady)
		{
			GUI.color = Color.green;
		}
		else
		{
			GUI.color = Color.red;
		}
		
		if(GUI.Button(new Rect(buttonX, buttonY += btnSpacing, btnW,btnH), "Is Interstitial ready ?"))
		{
			
		}
		
		// Show the ad
		if(GUI.Button(new Rect(buttonX, buttonY += btnSpacing, btnW, btnH), "Show Interstitial"))
               {
                        // The in-game delay is copied when the button is clicked, so a later Delay
                        // press affects a pending show only by cancelling it in SetDelay.
                        interstitialDelay  = inGameInterstitialDelay;
                        timeToShowAd = interstitialDelay;
                        Invoke("ShowInterstitialAfterDelay", interstitialDelay);
                        showClicked = true;
               }
		
		GUI.color = Color.white;
		
		buttonY = 5;
		// The second column is aligned to the right edge of the screen with the same 5 pixel
		// margin.
		buttonX = Screen.width - btnW - 5;
		
		if (GUI.Button(new Rect(buttonX, buttonY, btnW, btnH), "Get video ad amount")) {
		}
		
		if (GUI.Button(new Rect(buttonX, buttonY += btnSpacing, btnW, btnH), "Delay +5")) {
			SetDelay (5f);
		}

        if (GUI.Button(new Rect(buttonX, buttonY += btnSpacing, btnW, btnH), "Delay -5"))
        {
            SetDelay(-5f);
        }
		
		GUI.color = Color.green;
		if (GUI.Button(new Rect(buttonX, buttonY += btnSpacing, btnW, btnH), "Request video interstitial")) {
		}
		
		isVideoInterstitialAdReady = AdManagerBase<AdManager200>.IsRewardedVideoReady();
		if(isVideoInterstitialAdReady)
		{
			GUI.color = Color.green;
		}
		else
		{
			GUI.color = Color.red;
		}
		
		
		if (GUI.Button (new Rect (buttonX, buttonY += btnSpacing, btnW, btnH), "Show video interstitial")) {
			
			AdManagerBase<AdManager200>.ShowRewardedVideo();
		}
	}
	
	void SetVideoAdNetwork () {
		Invoke ("SetVideoAdNetwork", 0.01f);
	}
	
    private void ShowInterstitialAfterDelay()
    {
        AdManager200.ShowInGameAd();
    }

	
	void InterstitialReceiveFailed () {
	}

	void RequestInterstitialAgain () {
	}
	
	void BannerReceiveFailed () {
		// Each banner failure schedules one new banner request 30 seconds later.
		Invoke("RequestBannerAgain", 30.0f);
	}
	
	void RequestBannerAgain () {
		AdManagerBase<AdManager200>.CreateStandardBanner();
	}

	void VideoAdReceived() {
		// Readiness is checked again before InstantVideo is told that an ad exists and may be
		// shown.
		if (AdManagerBase<AdManager200>.IsRewardedVideoReady ()) {
			InstantVideo.instance.SetHasAd(true);
			InstantVideo.instance.SetCanShow(true);
		}
	}
	
	void InterstitialAdReceived () {
		
	}
	
	void InterstitialAdClosed () {
		
	}
	
	void VideoInterstitialAdClosed () {
		
	}

	private string SetTimeLabel(float time){
		// Splits the time into whole minutes and whole remaining seconds, both truncated, and pads
		// each with a leading zero when it is below ten. For example, 125.7 gives 2 and 5, so
		// "02:05"; 100 minutes or more print with three digits.
		minutes = (int)(time / 60f);
		seconds = (int)(time % 60f);
		
		if(minutes < 10)
			minutesStr = "0" + minutes.ToString();
		else minutesStr = minutes.ToString();
		
		if(seconds < 10)
			secondsStr = "0" + seconds.ToString();
		else secondsStr = seconds.ToString();
		
		return minutesStr + ":" + secondsStr;
	}

    private void SetDelay(float val)
    {
        // Adds the step and clamps at zero. For example, a delay of 3 with -5 becomes -2 and then
        // 0. The label, the countdown and any pending Invoke are reset, so the next Show
        // Interstitial starts from the new value.
        inGameInterstitialDelay += val;
        if (inGameInterstitialDelay < 0)
        {
            inGameInterstitialDelay = 0;
        }
        adShwodelay.text = SetTimeLabel(inGameInterstitialDelay);
        timeToShowAd = inGameInterstitialDelay;
        showClicked = false;
        CancelInvoke("ShowInterstitialAfterDelay");
    }
	
	void Update () {
		timePassed += Time.deltaTime;
		// Input.anyKey is true while any key or mouse button is held, so holding one keeps the
		// idle timer at zero.
		if (Input.anyKey) {
			timePassed = 0f;
		}

        if (showClicked && timeToShowAd >= 0)
        {
            timeToShowAd -= Time.deltaTime;
        }

		timeSinceLastTouch.text = SetTimeLabel(timePassed);
		// Once the countdown drops below zero, the label keeps its last value.
		if (timeToShowAd >= 0)
		{
			timeToShow.text = SetTimeLabel(timeToShowAd);
		}
	}
}
