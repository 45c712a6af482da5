/*
 * A slide-to-unlock handle for the store. Dragging moves it between startX and endX, and passing
 * 90% of the way triggers StorePage.UnlockAction, which is then blocked for 3 seconds. If released
 * short of that, Update glides the handle back.
 */
using UnityEngine;

public class StoreUnlocker : Touchable {

	public Camera
		mainCam;
	
	public float 
		startX,
		endX;	
	float
		length;
	
	Transform
		tf;
	bool
		unlockTriggered;
	
	public StorePage
		control;
	
	void Awake() {
		tf = transform;
		length = endX - startX;
		enabled = false;
	}
	
	void Update() {
		// Each frame the offset shrinks to 90%, so from halfway it goes 0.5, 0.45, 0.405, then
		// snaps to startX and stops at 1% or less.
		float pos = (tf.localPosition.x - startX) / length;
		if(pos <= 0.01f) {
			enabled = false;
			tf.SetLocalPositionX(startX);
		}
		else {
			tf.SetLocalPositionX(startX+length*pos*0.9f);
		}
	}
	
	public override void OnTouchDown() {
		enabled = false;
	}
	
	public override void OnTouchDrag() {
		Vector3 mouse = mainCam.ScreenToWorldPoint(Input.mousePosition);
		float newPos = Mathf.Clamp(mouse.x,startX,endX);
		tf.SetLocalPositionX(newPos);
		float relat = (newPos - startX) / length;
		if(relat > .9f && !unlockTriggered) {
			TriggerUnlock();
		}
	}
	
	public override void OnTouchUp() {		
		if(!unlockTriggered)
			enabled = true;
	}
	
	void TriggerUnlock() {
		unlockTriggered = true;
		this.Reinvoke(ResetUnlock, 3);
		control.UnlockAction();
	}
	
	void ResetUnlock() {
		unlockTriggered = false;
		enabled = true;
	}
}	
