/*
 * Turns touch drags along a horizontal track into a steering value from -1 to 1. The value
 * positions an indicator along the track and rotates a wheel graphic. After the touch is released,
 * Update eases the value back to zero and then disables the component until the next touch down.
 */
using UnityEngine;

public class SteeringSlider : MultiTouchable
{
    public float startX;
    public float endX;
    private float length;
    private float halfLength;
    public float currentPosition;

    public Transform indicator;

    public Camera mainCam;
    private bool isHeld;

    public Transform wheel;

    private void Awake()
    {
        length = endX - startX;
        halfLength = length / 2;
    }

    private void Start()
    {
        Refresh();
    }

    private void Refresh()
    {
        indicator.SetLocalPositionX(halfLength + currentPosition * halfLength + startX);
        // At full lock (1 or -1) the wheel is rotated 135 degrees, with the sign opposite to the
        // steering value.
        wheel.SetLocalEulerZ(-currentPosition*135);
    }

    private void Update()
    {
        if (!isHeld)
        {
            // The value shrinks by 10% per frame; once it drops below 0.005 it snaps to zero and
            // Update stops running.
            if (Mathf.Abs(currentPosition) > 0.005f)
                currentPosition *= 0.9f;
            else
            {
                currentPosition = 0;
                enabled = false;
            }
            Refresh();
        }
    }

    public override void OnTouchDown(Vector2 position)
    {
        isHeld = true;
        enabled = true;
    }

    public override void OnTouchDrag(Vector2 touchPoint)
    {
        float touchX = indicator.parent.InverseTransformPoint(mainCam.ScreenToWorldPoint(touchPoint)).x;
        // Maps the local X to the range -1..1, dividing by length before doubling; with startX 0
        // and endX 4, touchX 3 gives ((3-0)-2)/4*2 = 0.5.
        currentPosition = ((touchX - startX) - halfLength) / length*2;
        if (currentPosition > 1)
            currentPosition = 1;
        else if (currentPosition < -1)
            currentPosition = -1;
        Refresh();
    }

    public override void OnTouchUp()
    {
        isHeld = false;
    }

    public void Disable()
    {
        gameObject.SetActive(false);
    }
}
