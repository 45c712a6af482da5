/*
 * Highlights the chosen steering mode on the options page from Options.SteeringWithGyro, giving
 * one button its active material and the other its inactive one.
 */
using UnityEngine;

public class OptionsControlsSwitcher : MonoBehaviour {
	
	public Material
		activeTilt,
		inactiveTilt,
		activeSwipe,
		inactiveSwipe;
	
	public Renderer
		tiltRenderer,
		swipeRenderer;
	
	void OnEnable() {
		// Refreshing on enable picks up a choice made elsewhere, such as in the controls popup.
		Refresh();
	}
	
	void Refresh() {
		if(Options.SteeringWithGyro) {
			tiltRenderer.material = activeTilt;
			swipeRenderer.material = inactiveSwipe;
		}
		else {
			tiltRenderer.material = inactiveTilt;
			swipeRenderer.material = activeSwipe;
		}
	}
	
	#region actions
	void SwipeChosenAction() {
		Options.SteeringWithGyro = false;
		Refresh();
	}
	
	void TiltChosenAction() {
		Options.SteeringWithGyro = true;
		Refresh();
	}
	#endregion
}
