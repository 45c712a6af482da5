/*
 * Drag slider for music or sound volume. The pointer's x between startX and endX becomes a volume
 * from 0 to 1, which is saved to Options and shown by the indicator position and the bar's width.
 */
using UnityEngine;

public class VolumeSlider : Touchable {
	
	public bool isMusic;
	public float 
		startX,
		endX;	
	float
		length,
		currentVolume;		
	
	Transform
		indicator;
	public Camera
		mainCam;
	
	Material
		barMat;
	public Transform
		bar;
	Vector3
		initialBarScale,
		currentBarScale;
	void Awake() {
		indicator = transform;
		barMat = bar.renderer.material;
		currentBarScale = initialBarScale = bar.localScale;
		length = endX - startX;
	}
	
	void Start() {
		// Read in Start, after Awake has measured length and the bar.
		currentVolume = isMusic ? Options.MusicVolume : Options.SoundVolume;
		SetIndicatorForCurrentVolume();
	}
	
	void SetIndicatorForCurrentVolume() {		
		indicator.SetLocalPositionX(currentVolume*length + startX);
		currentBarScale.x = initialBarScale.x * currentVolume;
		bar.localScale = currentBarScale;
		// The texture x scale equals the volume, the same factor applied to the bar width.
		barMat.mainTextureScale = new Vector2(currentVolume,1);
	}
	
	void ChangeVolume(float vol) {
		currentVolume = vol;
		if(isMusic)
			Options.MusicVolume = currentVolume;
		else
			Options.SoundVolume = currentVolume;			
	}
		
	public override void OnTouchDrag() {
		Vector3 mouse = mainCam.ScreenToWorldPoint(Input.mousePosition);
		// Example: with startX -1 and endX 1, a pointer at 0 gives a volume of 0.5; positions past
		// either end clamp to 0 or 1.
		ChangeVolume( Mathf.Clamp01( (mouse.x - startX)/length ) );
		SetIndicatorForCurrentVolume();
	}	

	public override void OnTouchUp() {
	}
}
