/*
 * Hides the restore purchases button at start when the store reports that restoring is not
 * available.
 */
using UnityEngine;

public class RestoreButton : ButtonWithSound {
	void Start() {
		if(!StoreManager.CanRestore())
			gameObject.SetActive(false);
	}
}
