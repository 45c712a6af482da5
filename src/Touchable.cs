using UnityEngine;

/// <summary>
/// Turns the engine's mouse (single touch) messages into overridable touch calls.
/// </summary>
public class Touchable : MonoBehaviour {
	
	public virtual void OnTouchDown() {}
	public virtual void OnTouchDrag() {}
	public virtual void OnTouchUp() {}
	
	protected void OnMouseDown() {
		OnTouchDown();
	}
	
	protected void OnMouseDrag() {
		OnTouchDrag();
	}
	
	protected void OnMouseUp() {
		OnTouchUp();
	}
}
