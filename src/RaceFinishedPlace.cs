/*
 * Shows one finisher's row on the race results board. Set stores both time strings, colours the
 * row and fills in the name, and the time field then shows either the total time or the best lap.
 * SwapDisplays toggles between the two, and Hide deactivates the row.
 */
using UnityEngine;

public class RaceFinishedPlace : MonoBehaviour
{
    public TextMesh nameDisplay;
    public TextMesh timeDisplay;
    public TextMesh placeDisplay;
    public Color playerColor;
    private string totalTime;
    private string bestLapTime;
    private string playerName;
    /// <summary>
    /// Guards RefreshDisplay so that a swap before Set leaves the time text untouched.
    /// </summary>
    private bool isSet;

    private bool showingTotal = true;

    public void Set(string name, bool isPlayer, string totalTime, string bestLapTime)
    {
        this.totalTime = totalTime;
        this.bestLapTime = bestLapTime;
        nameDisplay.color = placeDisplay.color = timeDisplay.color = isPlayer ? playerColor : Color.white;
        nameDisplay.text = name;
        isSet = true;
        RefreshDisplay();
    }

    public void RefreshDisplay()
    {
        if (isSet)
        {
            if (showingTotal)
            {
                timeDisplay.text = this.totalTime;
            }
            else
            {
                timeDisplay.text = this.bestLapTime;
            }
        }
    }

    public void SwapDisplays()
    {
        showingTotal = !showingTotal;
        RefreshDisplay();
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
