using UnityEngine;

public class Button : Touchable {
	
	public MonoBehaviour control;
	
	public string action;
	
	/// <summary>
	/// Calls action by name on control, private methods included, as ButtonNew does.
	/// </summary>
	public override void OnTouchDown() {
		control.Invoke(action, 0f);
	}
}
