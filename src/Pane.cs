/*
 * Base for menu panes, shown and hidden by activating its game object; the virtual members let a
 * pane change that behaviour.
 */
using UnityEngine;

public class Pane : MonoBehaviour {
	
	public virtual void Toggle(bool enable) {
		gameObject.SetActive(enable);
	}
	
	public virtual bool IsActive() {
		return gameObject.activeSelf;
	}	

	public virtual void CancelButtonAction() {}
}
