/*
 * Track selection pane with four entries: indices 0 and 1 are two tracks driven forward, and 2 and
 * 3 are the same tracks reversed. SelectTrack updates the highlight, the name, the overview image
 * and whether the race or the unlock button shows. RaceAction writes the choice into
 * Global.raceData and hands over to MenuController.
 */
using UnityEngine;

public class TrackSelectPane : Pane, IEscapeBackable {
	
	public TextMesh
		trackNameDisplay;
	
	public Renderer[]
		buttonRenderers;
	public Renderer
		currentButtonRenderer;
	
	public Material
		buttonSelectedMat,
		buttonUnselectedMat;
	
	int
		selectedTrackNum;
	bool
		isReverse;
	
	public Renderer
		trackOverview;
	public Material[]
		trackOverviewMats;
	
	public GameObject
		raceButton,
		unlockButton;
	
	bool
		isLoading;
	
	string[]
		trackNames = new string[4] {"MONZA","CANYON","AZNOM","RAVINE"};
	
	void Awake() {
		SelectTrack(0);
		PlayerData.PremiumUnlockedEvent += RefreshLockStatus;
	}
	
	void OnDestroy() {
		PlayerData.PremiumUnlockedEvent -= RefreshLockStatus;
	}
	
	void OnEnable() {
		EscapeButtonHandler.Register(this);
	}
	
	void OnDisable() {
		EscapeButtonHandler.Deregister(this);
	}
	
	void SelectTrack(int trackNum) {
		// Clears the highlight on the previously selected button, which may already be set before
		// the first call.
		if(currentButtonRenderer != null)
			currentButtonRenderer.material = buttonUnselectedMat;
		currentButtonRenderer = buttonRenderers[trackNum];
		currentButtonRenderer.material = buttonSelectedMat;
		
		isReverse = trackNum >= 2;
		selectedTrackNum = trackNum;
		trackNameDisplay.text = trackNames[selectedTrackNum];
		
		trackOverview.material = trackOverviewMats[trackNum];
		RefreshLockStatus();
	}

	#region actions
	public void TrackSelectAction(int trackNum) {
		SelectTrack(trackNum);
	}
	
	void RaceAction() {
		AdManager.HideBanner();
		// selectedTrackNum % 2 picks the base track, so index 3 becomes (TrackInfo.Track)1 with
		// isReverse true.
		Global.raceData.trackInfo = new TrackInfo((TrackInfo.Track)(selectedTrackNum%2),isReverse,true);
		// Training races are one lap against equalized opponents.
		if(PlayerData.trainingRaces > 0) {
			Global.raceData.trackInfo.lapOverride = 1;
			Global.raceData.EqualizeOpponents();
		}
		// Once a race has been started, escape is ignored.
		isLoading = true;
		MenuController.instance.ContinueFromTrackSelect();
	}	
	
	void BackAction() {
		MenuController.instance.BackFromTrackSelect();
	}
	
	void RefreshLockStatus() {
		// Locked tracks show the unlock button instead of the race button; this reruns when
		// premium is unlocked.
		if(PlayerData.IsTrackUnlocked(selectedTrackNum)) {
			raceButton.SetActive(true);
			unlockButton.SetActive(false);
		}
		else {
			unlockButton.SetActive(true);
			raceButton.SetActive(false);
		}
	}
	
	void TrackLeftAction() {
		int newTrack = selectedTrackNum - 1;
		// Left and right wrap around the four entries: left from 0 goes to 3, and right from 3
		// goes to 0.
		if(newTrack < 0) newTrack = 3;
		SelectTrack(newTrack);
	}
	
	void TrackRightAction() {
		int newTrack = selectedTrackNum + 1;
		if(newTrack > 3) newTrack = 0;
		SelectTrack(newTrack);
	}

	public void EscapeButtonAction() {
		if(!isLoading)
			BackAction();
	}
	#endregion
}
