using UnityEngine;

public class RaceFinishedOverlay : MonoBehaviour
{
    public RaceFinishedPlace[] places;
    public TextMesh raceAgainLabel;

    /// <summary>In a tutorial the race-again button goes on to the menu (see UIControl.RaceAgainAction).</summary>
    public void SetForTutorial()
    {
        raceAgainLabel.text = "CONTINUE";
    }

    /// <summary>Place 0 (the debug finish) counts as first; rows without a time are hidden.</summary>
    public void Show(int place, float totalTime, float bestLapTime)
    {
        gameObject.SetActive(true);
        int row = place > 0 ? place - 1 : 0;
        for (int i = 0; i < places.Length; i++)
        {
            if (i == row)
                places[i].Set(Global.raceData.playerCar.name, true, GameController.FormatTime(totalTime), GameController.FormatTime(bestLapTime));
            else
                places[i].Hide();
        }
    }

    private void SwapAction()
    {
        foreach (RaceFinishedPlace p in places)
            p.SwapDisplays();
    }
}
