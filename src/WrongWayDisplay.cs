/*
 * Blinks the attached renderer as a wrong-way warning: Play restarts the count, and Blink toggles
 * visibility six times, then hides it.
 */
using UnityEngine;

public class WrongWayDisplay : MonoBehaviour
{

    private Renderer r;

    private int blinkNum;

    private void Awake()
    {
        r = renderer;
    }

    public void Play()
    {
        blinkNum = 0;
        this.ReinvokeRepeating(Blink, 0.2f, 0.5f);
    }

    private void Blink()
    {
        r.enabled = !r.enabled;
        if(++blinkNum >= 6)
        {
            this.CancelInvoke(Blink);
            r.enabled = false;
        }
    }
}
