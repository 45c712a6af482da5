/*
 * Runs the start countdown on a text display through chained delayed calls and tells
 * GameController.instance when it reaches GO.
 */
using UnityEngine;

public class Countdown : MonoBehaviour
{
    public TextMesh display;
    private int step;

    public void Init()
    {
        display.gameObject.SetActive(false);
    }

    /// <summary>Shows 3, 2, 1, GO one second apart; the race starts at GO.</summary>
    public void Play()
    {
        step = 0;
        display.gameObject.SetActive(true);
        Step();
    }

    private void Step()
    {
        // step counts the numbers already shown: 0 shows "3", 1 shows "2", 2 shows "1", and 3
        // reaches GO, hides the text a second later and tells the controller to start.
        if (step < 3)
        {
            display.text = (3 - step++).ToString();
            Invoke("Step", 1f);
        }
        else
        {
            display.text = "GO";
            GameController.instance.CountdownFinished();
            Invoke("Hide", 1f);
        }
    }

    private void Hide()
    {
        display.gameObject.SetActive(false);
    }
}
