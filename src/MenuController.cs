/*
 * Runs the main menu: it moves between the main, car select and track select panes, opens the
 * options, credits, store and exit overlays, and finally loads the chosen race. The play path goes
 * PlayAction, the controls popup, ControlsChosen, car select, track select and
 * ContinueFromTrackSelect. That last step checks the network before StartLoadingGame fades an
 * overlay in and loads the track scene. currentPane tracks the visible pane so SwitchToPane can
 * hide it before showing the next.
 */
using UnityEngine;

public class MenuController : MonoBehaviour, IEscapeBackable {
	
	public static MenuController instance;
	
	public GameObject 
		optionsPage,
		creditsPage,
		storePage,
		unlockButton,
		exitOverlay,
		gcDeniedPopup,
		noNetPopup;
	
	public Pane
		mainPane;
	
	public CarSelectPane
		carSelectPane;
	
	public TrackSelectPane
		trackSelectPane;
	
	Pane
		currentPane;
	
	public PopupControls
		controlsPopup;
	
	void Awake() {
		instance = this;
		Global.Init();
		gcDeniedPopup.GetComponent<PopupGPS>().Init();
		carSelectPane.Init();
		Application.targetFrameRate = 30;
		currentPane = mainPane;
		// The escape handler and the banner are set up only once the loader has finished;
		// OnDestroy deregisters either way.
		if(Loader.loaderDone) {
			EscapeButtonHandler.Register(this);
			AdManager.ShowBanner();
		}
		ListenForEvents();		
		// currentPane is mainPane here, so this makes sure the menu opens on the main pane.
		if(!currentPane.IsActive())
			mainPane.Toggle(true);
	}
	
	void Start() {
		unlockButton.SetActive(!PlayerData.premiumVersion);
		Global.LateInit();
		AudioControl.instance.StartMusic();
	}
	
	void OnDestroy() {
		EscapeButtonHandler.Deregister(this);
		UnlistenFromEvents();
	}

	void InitGameServicesIfAdFailed() {
	}
	
	void SwitchToPane(Pane nextPane) {
		currentPane.Toggle(false);
		nextPane.Toggle(true);
		currentPane = nextPane;
	}
		
	public void ControlsChosen() {
		// With training races left, car and track select are skipped: a fixed car and track are
		// set and the race loads at once.
		if(PlayerData.trainingRaces > 0) {
			AdManager.HideBanner();
			Global.raceData = new RaceData(new CarInfo(CarModel.Tsunami,1),0);			
			Global.raceData.trackInfo = new TrackInfo(TrackInfo.Track.Monza,false,true);			
			StartLoadingGame();
		}
		else
			SwitchToCarSelect();
	}
	
	public void ControlsCancelled() {
		controlsPopup.Toggle(false);
	}
	
	public void SwitchToCarSelect() {
		if(controlsPopup.IsActive())
			controlsPopup.Toggle(false);
		SwitchToPane(carSelectPane);
	}
	
	public void BackFromCarSelect() {
		SwitchToPane(mainPane);
	}
	
	public void ContinueFromCarSelect() {
		SwitchToPane(trackSelectPane);
	}
	
	public void BackFromTrackSelect() {
		SwitchToPane(carSelectPane);
	}
	
	public void ContinueFromTrackSelect() {
		if(!Device.IsConnected()) {
			// Offline players see the no-net popup once. Its continue action sets hasBeenIgnored
			// and calls this method again, which then loads.
			if(PopupNoNet.hasBeenIgnored)
				StartLoadingGame();
			else
				noNetPopup.SetActive(true);
		}
		else
			StartLoadingGame();
	}
	
	void StartLoadingGame() {
		AudioControl.instance.StopMusic();
		LoadingOverlay.FadeIn(LoadGame);
	}
	
	void LoadGame() {
		// The track scene loads asynchronously at low background priority, under the overlay faded
		// in by StartLoadingGame.
		Application.backgroundLoadingPriority = ThreadPriority.Low;
		Application.LoadLevelAsync(Global.raceData.trackInfo.GetTrackLevelName());
	}
	
	public void ShowStore() {
		AdManager.HideBanner();
		storePage.SetActive(true);
	}
	
	public void StoreHidden() {
		AdManager.ShowBanner();
	}
	
	void RefreshLockButton() {
		unlockButton.SetActive(!PlayerData.premiumVersion);
	}
	
	#region actions
	void PlayAction() {
		// The controls popup is skipped only on devices that have neither a gyroscope nor an
		// accelerometer; the OS X editor always shows it.
		bool hideTutorial =
			Application.platform != RuntimePlatform.OSXEditor &&
				!SystemInfo.supportsGyroscope && !SystemInfo.supportsAccelerometer;
		if(!hideTutorial)
			controlsPopup.Toggle(true);
		else
			SwitchToCarSelect();
	}
	
	void OptionsAction() {
		optionsPage.SetActive(!optionsPage.activeSelf);
		// Options are saved when the page is toggled closed, not when it opens.
		if(!optionsPage.activeSelf)
			Options.Save();
	}
	
	void CreditsAction() {
		creditsPage.SetActive(!creditsPage.activeSelf);
	}
	
	void RankingAction() {
		if(Device.IsConnected()) {
			if(GameServices.IsPlayerAuthenticated()) {			
				GameServices.ShowLeaderboards();			
			}
			else {
				GameServicesNotAuthd();
			}
		}
		else {
			MIVEFEN.NoInternetPopUp.NoInternetPopUpManager.Instance.ShowPopUp();
		}
	}
	
	void AchievsAction() {
		if(Device.IsConnected()) {
			if(GameServices.IsPlayerAuthenticated()) {			
				GameServices.ShowAchievements();			
			}
			else {
				GameServicesNotAuthd();
			}
		}
		else {
			MIVEFEN.NoInternetPopUp.NoInternetPopUpManager.Instance.ShowPopUp();
		}
	}
	
	void GameServicesNotAuthd() {
		GameServices.AuthenticatePlayer();
	}
	
	void UnlockAction() {
		ShowStore();
	}
	#endregion
	
	#region event-handlers
	void ListenForEvents() {
		PlayerData.PremiumUnlockedEvent += RefreshLockButton;
	}
	
	void UnlistenFromEvents() {
		PlayerData.PremiumUnlockedEvent -= RefreshLockButton;
	}	
	#endregion

	void ConfirmExitAction() {
		Application.Quit();
	}
	
	void CancelExitAction() {
		exitOverlay.SetActive(false);
	}

	public void EscapeButtonAction() {
		// Escape closes credits first, then options; with neither open it toggles the exit
		// overlay.
		if(creditsPage.activeSelf)
			CreditsAction();
		else if(optionsPage.activeSelf)
			OptionsAction();
		else
			exitOverlay.SetActive(!exitOverlay.activeSelf);
	}
}
