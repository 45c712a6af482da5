/*
 * Minimal popup whose cancel action simply deactivates its game object.
 */
using UnityEngine;

public class Popup : MonoBehaviour {
	
	void Hide() {
		gameObject.SetActive(false);
	}
	
	void CancelAction() {
		Hide();
	}
}
