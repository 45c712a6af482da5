/*
 * Moves a UI element's x position once, on Awake, from a 16:9 design layout to the current
 * screen's width-to-height range, then removes this component.
 */
using UnityEngine;

public class UIFloatingElement : MonoBehaviour 
{
	public UIFloatSide side;
	public UIFloatType type;

	private float designLimit = 1.7777f;

	void Awake () 
	{
		AdjustPosition();
	}

	public void AdjustPosition()
	{
		Vector3 pos = transform.localPosition;

		if(type == UIFloatType.Relative)
		{
			float direction = (side == UIFloatSide.Left) ? -1 : 1;	//-1 is Left, 1 is Right
			float xOffset = Device.UIRange * direction;

			// Relative keeps the distance to the screen edge: a Right element with UIRange 1.3333
			// moves by 1.3333 - 1.7777 = -0.4444.
			pos.x = transform.localPosition.x - designLimit * direction + xOffset;
		}
		else
		{
			// Proportional scales x by UIRange / designLimit.
			pos.x = transform.localPosition.x / designLimit * Device.UIRange;		
		}

		transform.localPosition = pos;

		Destroy(this);
	}

	public enum UIFloatSide
	{
		Left,
		Right
	}

	public enum UIFloatType
	{
		Relative,
		Proportional
	}
}
