/*
 * Warns about a missing connection before a race. Continuing, by button or by escape, sets the
 * static hasBeenIgnored so later races this session skip the warning.
 */
using UnityEngine;

public class PopupNoNet : MonoBehaviour, IEscapeBackable {
	
	public static bool hasBeenIgnored = false;
	
	#region actions
	void CancelAction() {
		gameObject.SetActive(false);
	}
	
	void ContinueAction() {
		// Set before calling back so ContinueFromTrackSelect loads instead of reopening this
		// popup.
		hasBeenIgnored = true;
		gameObject.SetActive(false);
		MenuController.instance.ContinueFromTrackSelect();
	}
	#endregion
	
	void OnEnable() {
		EscapeButtonHandler.Register(this);
	}
	
	void OnDisable() {
		EscapeButtonHandler.Deregister(this);
	}

	public void EscapeButtonAction() {
		ContinueAction();
	}
}
