/*
 * Tapping plays the button sound and passes this button's trackNum to the track select pane.
 */
using UnityEngine;

public class TrackSelectButton : Touchable {
	
	public TrackSelectPane control;
	public int trackNum;
	
	public override void OnTouchDown() {
		AudioControl.instance.Play(SoundType.Button);
		control.TrackSelectAction(trackNum);
	}
}
