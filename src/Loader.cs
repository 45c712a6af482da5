using UnityEngine;

/// <summary>
/// The "Loader" scene's script: offers the entry ad, then opens the main menu.
/// </summary>
public class Loader : MonoBehaviour {
	
	public static bool loaderDone;
	
	void Start() {
		loaderDone = true;
		if(AdManager.ShouldWaitForAd())
			AdManager.ShowAd(LoadMain, false);
		else
			LoadMain();
	}
	
	void LoadMain() {
		Application.LoadLevel("Main");
	}
}
