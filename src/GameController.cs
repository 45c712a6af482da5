/*
 * Runs one race. Start spawns the player and the opponents from Global.raceData, sets the lap
 * count, and starts the HUD countdown. The countdown calls CountdownFinished, which starts the
 * clock and the position recording. Update shows the elapsed time, FixedUpdate records the
 * player's position, and crossings of this trigger count laps until RaceFinished. The racing and
 * recording flags rise together at the start; finished blocks a second finish or a late start. The
 * other public methods serve the HUD buttons.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs the race. Its GameObject is the finish line trigger.
/// </summary>
public class GameController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it always points at the last controller to wake.
    /// </summary>
    public static GameController instance;

    public UIControl uiControl;
    public SteeringSlider steeringSlider;
    public Transform startPoint;
    public GameObject settingsPage;
    public Camera auxCam;
    public int trackLaps = 3;

    /// <summary>
    /// Filled with one player position per physics step while recording is true.
    /// </summary>
    public List<Vector3> recordedRun = new List<Vector3>();

    private Car playerCar;
    private int laps;
    private int lapsDone;
    private bool racing;
    private bool finished;
    private bool recording;
    private float startTime;
    private float lapStartTime;
    /// <summary>
    /// Zero means that no lap has been completed yet.
    /// </summary>
    private float bestLap;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        CarResourceManager rm = CarResourceManager.Create(transform);
        RaceData data = Global.raceData;
        // The player gets id 0 and the opponents ids 1 onward, in the order of data.opponents.
        playerCar = rm.SpawnCar(0, data.playerCar, true);
        playerCar.transform.position = startPoint.position;
        for (int i = 0; i < data.opponents.Length; i++)
            rm.SpawnCar(i + 1, data.opponents[i], false).transform.position = startPoint.position + new Vector3(3f * (i + 1), 0, 0);
        uiControl.speedDisplay.target = playerCar.rigidbody;

        // A positive lapOverride wins: with an override of 0 and trackLaps of 3 the race runs 3
        // laps and the label reads "LAP 1/3".
        laps = data.trackInfo.lapOverride > 0 ? data.trackInfo.lapOverride : trackLaps;
        uiControl.lapDisplay.text = "LAP 1/" + laps;
        uiControl.timeDisplay.text = FormatTime(0);

        if (Options.SteeringWithGyro)
            steeringSlider.Disable();
        uiControl.Init(this);
        uiControl.PlayCountdown();
    }

    public void CountdownFinished()
    {
        // A countdown that ends after a finish (for example a debug finish during the countdown)
        // must not start the clock again.
        if (finished)
            return;
        uiControl.SetForRaceStarted();
        startTime = lapStartTime = Time.time;
        racing = recording = true;
    }

    private void Update()
    {
        if (racing)
            uiControl.timeDisplay.text = FormatTime(Time.time - startTime);
    }

    private void FixedUpdate()
    {
        if (recording)
            recordedRun.Add(playerCar.transform.position);
    }

    private void OnTriggerEnter(Collider other)
    {
        // Only a collider whose root is the player car counts; opponents and any of their
        // colliders are ignored.
        if (!racing || other.transform.root != playerCar.transform)
            return;
        // The race runs along the finish line's forward direction, against it on a reversed track;
        // a crossing against the race direction counts no lap.
        Vector3 raceDirection = Global.raceData.trackInfo.reverse ? -transform.forward : transform.forward;
        // A negative dot product means the car crosses against the race direction; for example,
        // moving along -forward on a forward track only shows the wrong-way warning.
        if (Vector3.Dot(playerCar.rigidbody.velocity, raceDirection) < 0)
        {
            uiControl.wrongWayDisplay.Play();
            return;
        }
        float lapTime = Time.time - lapStartTime;
        lapStartTime = Time.time;
        if (bestLap == 0 || lapTime < bestLap)
            bestLap = lapTime;
        uiControl.bestLapDisplay.text = FormatTime(bestLap);
        // Ghosts never finish, so the player is always first.
        if (++lapsDone >= laps)
            RaceFinished(1);
        else
            uiControl.lapDisplay.text = "LAP " + (lapsDone + 1) + "/" + laps;
    }

    public void RaceFinished(int place)
    {
        if (finished)
            return;
        finished = true;
        // A finish while paused (the debug Finish Race) ends the pause.
        Time.timeScale = 1;
        uiControl.exitOverlay.SetActive(false);
        // A finish before the countdown reached GO reports a total time of 0.
        float totalTime = racing ? Time.time - startTime : 0;
        racing = false;
        StopRecording();
        // The training race count goes down by one per finished race but never below zero.
        if (PlayerData.trainingRaces > 0)
            PlayerData.trainingRaces--;
        uiControl.timeDisplay.text = FormatTime(totalTime);
        uiControl.raceFinishedOverlay.Show(place, totalTime, bestLap);
    }

    /// <summary>m:ss.ff, e.g. 83.456 gives 1:23.46.</summary>
    public static string FormatTime(float seconds)
    {
        // The time is rounded to whole hundredths first, so 59.996 seconds gives 6000 hundredths
        // and prints as 1:00.00, not 0:60.00.
        int c = Mathf.RoundToInt(seconds * 100);
        return c / 6000 + ":" + (c / 100 % 60).ToString("00") + "." + (c % 100).ToString("00");
    }

    public void QuitToMain()
    {
        Application.LoadLevel("Main");
    }

    public void RestartGame()
    {
        Application.LoadLevel(Application.loadedLevelName);
    }

    public void ToggleSettings()
    {
        settingsPage.SetActive(!settingsPage.activeSelf);
    }

    public void ToggleAuxCam()
    {
        auxCam.enabled = !auxCam.enabled;
    }

    public void StopRecording()
    {
        recording = false;
    }

    public void ResetPlayerCar()
    {
        playerCar.transform.position = startPoint.position;
        playerCar.rigidbody.velocity = Vector3.zero;
    }
}
