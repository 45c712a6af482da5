/*
 * Asks the player to pick swipe or tilt steering, stores the choice in Options and hands control
 * back to MenuController.ControlsChosen. It listens for the escape button only while enabled, and
 * escape cancels through MenuController.ControlsCancelled.
 */
using UnityEngine;

public class PopupControls : MonoBehaviour, IEscapeBackable {
	
	public void Toggle(bool enable) {
		gameObject.SetActive(enable);
	}
	
	public bool IsActive() {
		return gameObject.activeSelf;
	}
	
	#region actions
	void SwipeAction() {
		Options.SteeringWithGyro = false;
		Continue();
	}
	
	void TiltAction() {
		Options.SteeringWithGyro = true;
		Continue();
	}
	
	void Continue() {
		MenuController.instance.ControlsChosen();
	}
	#endregion
	
	void OnEnable() {
		EscapeButtonHandler.Register(this);
	}
	
	void OnDisable() {
		EscapeButtonHandler.Deregister(this);
	}
	
	void CancelAction() {
		MenuController.instance.ControlsCancelled();
	}

	public void EscapeButtonAction() {
		CancelAction();
	}
}
