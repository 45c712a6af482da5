/*
 * Popup for game services sign-in. MenuController.Awake calls Init, and the static Show and Hide
 * do nothing until then.
 */
using UnityEngine;

public class PopupGPS : MonoBehaviour, IEscapeBackable {
	
	static PopupGPS
		instance;
	
	public void Init() {
		instance = this;
	}
	
	public static void Show() {
		if(instance)
			instance.gameObject.SetActive(true);
	}
	
	public static void Hide() {
		if(instance)
			instance.gameObject.SetActive(false);
	}
	
	#region actions
	void CancelAction() {
		gameObject.SetActive(false);
	}
	
	void ContinueAction() {
		// The popup stays open while authentication is retried.
		GameServices.AuthenticatePlayer();
	}
	#endregion
	
	void OnEnable() {
		EscapeButtonHandler.Register(this);
	}
	
	void OnDisable() {
		EscapeButtonHandler.Deregister(this);
	}

	public void EscapeButtonAction() {
		CancelAction();
	}
}
