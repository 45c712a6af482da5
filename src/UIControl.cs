/*
 * Drives the in-race HUD and routes button actions to the GameController passed to Init, which
 * also publishes this component through the static instance. The actions pause or resume time
 * around the exit overlay, toggle settings, help and the aux camera, and rate-limit car resets.
 * The escape key picks an action based on which overlay is open. When training races remain, the
 * tutorial layout hides the lap displays and blinks the tutorial labels.
 */
using UnityEngine;

public class UIControl : MonoBehaviour, IEscapeBackable
{
    public static UIControl instance;

    public GameObject loader;

    private GameController control;
    
    public Countdown countdown;

    public TextMesh lapDisplay;
    public TextMesh bestLapDisplay;
    public TextMesh timeDisplay;
	public SpeedDisplay speedDisplay;

    public GameObject[] buttonsToHideWithSettings;

    public RaceFinishedOverlay raceFinishedOverlay;

    private bool resetAvailable;

    public WrongWayDisplay wrongWayDisplay;

    public GameObject exitOverlay;

    public GameObject ingameHelp;

    public FirstTimeHelp firstTimeHelp;

    public GameObject tutorialLabels;
    private int tutorialBlinkedTimes;

    private bool isTutorial;

    public void Init(GameController control)
    {
        instance = this;
        this.control = control;
        countdown.Init();
        firstTimeHelp.Init();
        if (PlayerData.trainingRaces > 0)
        {
            isTutorial = true;
            raceFinishedOverlay.SetForTutorial();
            BlinkTutorial();
            lapDisplay.transform.parent.gameObject.SetActive(false);
            bestLapDisplay.gameObject.SetActive(false);
        }
    }

    public void BlinkTutorial()
    {
        // The post-increment allows six toggles one second apart (counts 0 to 5); the seventh call
        // forces the labels visible whatever their state.
        if (tutorialBlinkedTimes++ < 6)
        {
            tutorialLabels.SetActive(!tutorialLabels.activeSelf);
            this.Invoke(BlinkTutorial, 1f);
        }
        else
            tutorialLabels.SetActive(true);
    }

    public void PlayCountdown()
    {
        countdown.Play();
    }

    public void SetForRaceStarted()
    {
        resetAvailable = true;
    }

    private void MenuAction()
    {
        // Setting timeScale to zero freezes the race while the exit overlay is up;
        // CancelExitAction and ConfirmExitAction set it back to 1.
        Time.timeScale = 0;
        exitOverlay.SetActive(true);
    }

    private void CancelExitAction()
    {
        Time.timeScale = 1;
        exitOverlay.SetActive(false);
    }

    private void ConfirmExitAction()
    {
        Time.timeScale = 1;
        instance.loader.SetActive(true);
        // QuitToMain is handed to AdManager as a callback instead of being called directly.
        AdManager.CameBackFromGame(control.QuitToMain);
    }

    private void RaceAgainAction()
    {
        // In tutorial mode, racing again returns to the main menu instead of restarting.
        if (!isTutorial)
            control.RestartGame();
        else
        {
            control.QuitToMain();
        }
    }

    private void RaceAgain()
    {
        Time.timeScale = 1;
        control.RestartGame();
    }

    private void SettingsAction()
    {
        control.ToggleSettings();
        foreach (GameObject obj in buttonsToHideWithSettings)
            obj.SetActive(!obj.activeSelf);
    }

    private void AuxCamAction()
    {
        control.ToggleAuxCam();
    }

    private void StopRecordingAction()
    {
        control.StopRecording();
    }

    private void ResetCarAction()
    {
        // Resets are refused until SetForRaceStarted has run, and after each reset for one second
        // until MakeResetAvailable runs.
        if (!resetAvailable)
            return;
        control.ResetPlayerCar();

        resetAvailable = false;
        this.Invoke(MakeResetAvailable, 1);
    }

    private void MakeResetAvailable()
    {
        resetAvailable = true;
    }

    private void BackToMenuAction()
    {
        instance.loader.SetActive(true);
        AdManager.CameBackFromGame(control.QuitToMain);
    }

    private void HelpAction()
    {
        ingameHelp.SetActive(!ingameHelp.activeSelf);
    }

    private void OnEnable()
    {
        EscapeButtonHandler.Register(this);
    }

    private void OnDisable()
    {
        EscapeButtonHandler.Deregister(this);
    }

    public void EscapeButtonAction()
    {
        // The race-finished overlay takes precedence over the exit overlay; otherwise Escape opens
        // or closes the pause menu.
        if(raceFinishedOverlay.gameObject.activeSelf)
            BackToMenuAction();
        else if(exitOverlay.activeSelf)
            CancelExitAction();
        else
            MenuAction();
    }
}
