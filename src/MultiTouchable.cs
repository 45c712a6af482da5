using UnityEngine;

/// <summary>
/// Like Touchable, but hands on the pointer's screen position.
/// </summary>
public class MultiTouchable : MonoBehaviour {
	
	public virtual void OnTouchDown(Vector2 position) {}
	public virtual void OnTouchDrag(Vector2 position) {}
	public virtual void OnTouchUp() {}
	
	protected void OnMouseDown() {
		OnTouchDown((Vector2)Input.mousePosition);
	}
	
	protected void OnMouseDrag() {
		OnTouchDrag((Vector2)Input.mousePosition);
	}
	
	protected void OnMouseUp() {
		OnTouchUp();
	}
}
