using UnityEngine;
using System.Collections;
using MIVEFEN.MoPubLib;

/// <summary>
/// Persists across the level load, waits a bounded time for an entry interstitial, then destroys
/// itself.
/// </summary>
public class LoaderExample : MonoBehaviour {

	public UnityEngine.UI.Text waitLabel;
	private float adLoadTimeout = 5f;

	void Awake() {
		// Prevent screen from sleeping
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		// Must survive LoadLevelAsync, otherwise the coroutine waiting for the ad would die with
		// the loader scene.
		DontDestroyOnLoad(gameObject);
	}

	void Start () {
		// This scene loads the level and starts caching the interstitial
		// Since this scene is small it loads fast, allowing the ad to cache
		// Put as many things in this scene as you can to ensure that the ad is loaded and ready to show
		Application.backgroundLoadingPriority = ThreadPriority.Low;
		StartCoroutine("Load");
	}

	IEnumerator Load () {
		// Load the main level
		AsyncOperation asyncOp = Application.LoadLevelAsync("MenuSceneExample");
		
		// Wait until the level finished loading
		while(!asyncOp.isDone) {
			yield return null;
		}

		// The ad wait only starts after the menu scene has fully loaded.
		yield return StartCoroutine("WaitForInterstitialCache");
	}

	IEnumerator WaitForInterstitialCache () {
		float timeout = adLoadTimeout;
		if (AdManagerBase<MIVEFEN.MoPub.Implementation.AdManager200>.Instance.ShouldWaitForAd ())
		{
		// Stops as soon as an ad is ready or after adLoadTimeout (5 s); the label shows the
		// rounded seconds left.
		while (!AdManagerBase<MIVEFEN.MoPub.Implementation.AdManager200>.IsInterstitialReady() && timeout > 0f) {
			waitLabel.text = Mathf.RoundToInt(timeout).ToString();
			timeout -= Time.deltaTime;
			yield return null;
		}

		// Checked again because the loop may have ended on the timeout with no ad loaded.
		if (AdManagerBase<MIVEFEN.MoPub.Implementation.AdManager200>.IsInterstitialReady())
		   MIVEFEN.MoPub.Implementation.AdManager200.ShowEntryAd();
		}

		if (InstantVideo.instance != null)
		InstantVideo.instance.Refresh();

		Autodestroy();
	}

	private void Autodestroy(){

		// Promos are allowed only after the entry-ad window has ended, whether or not an ad was
		// shown.
		InstantVideo.CanShowPromo (true);
		Destroy(gameObject);
	}
}
