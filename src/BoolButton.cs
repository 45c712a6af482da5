/*
 * Touch button whose isPressed is true while touched and returns to keepPressed on release, so
 * keepPressed makes it stay pressed.
 */
using UnityEngine;

public class BoolButton : MultiTouchable {
    public bool isPressed;
    public bool keepPressed = false;

    void Awake()
    {
        isPressed = keepPressed;
    }

	override public void OnTouchUp () {
        isPressed = keepPressed;
	}

    override public void OnTouchDown(Vector2 touchPosition)
    {
        isPressed = true;
    }
}
