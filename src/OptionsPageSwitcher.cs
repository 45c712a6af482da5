/*
 * Switches the options page between its sound and controls tabs. It shows one page and gives its
 * button underlay the active material, while the other page is hidden and gets the inactive one.
 */
using UnityEngine;

public class OptionsPageSwitcher : MonoBehaviour {
	
	public GameObject
		soundPage,
		controlsPage;
	
	public Material 
		buttonActiveMat,
		buttonInactiveMat;
	
	public Renderer
		soundUnderlay,
		controlsUnderlay;
	
	void Awake() {		
		// The sound tab is selected when the object first wakes.
		SwitchToSoundPage();
	}
		
	void SwitchToSoundPage() {
		soundUnderlay.material = buttonActiveMat;
		soundPage.SetActive(true);
		
		controlsUnderlay.material = buttonInactiveMat;		
		controlsPage.SetActive(false);
	}
	
	void SwitchToControlsPage() {
		soundUnderlay.material = buttonInactiveMat;
		controlsPage.SetActive(true);
		
		controlsUnderlay.material = buttonActiveMat;
		soundPage.SetActive(false);		
	}
}
