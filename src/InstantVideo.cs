/*
 * Slides a rewarded-video promo button on and off screen, showing it only while both canShow and
 * hasAd are true. hasAd follows the ad manager's network-state event. canShow is set through
 * CanShowPromo or SetCanShow. Each setter calls Refresh, which either starts the slide-in or snaps
 * the button back. A completed slide-in starts the child ShineAdColony effects.
 */
using UnityEngine;
using MIVEFEN.MoPubLib;

public class InstantVideo : MonoBehaviour
{
	public static InstantVideo instance;

	public float xMoveOffset;
	public float yMoveOffset;

	public bool shown;

	public bool isMoving;

	private GameObject targetAnchor;

	private Vector3 initPos;

	public bool canShow, hasAd;

	bool isVisible;
	
	// Use this for initialization
	void Awake () 
	{
		instance = this;
		
		// Keeps the parent, and with it this button, alive across scene loads.
		DontDestroyOnLoad(transform.parent.gameObject);
		
		initPos = transform.localPosition;
		
		// The anchor is a sibling placed at the start position plus the move offsets, and Show
		// tweens to it.
		targetAnchor = new GameObject("TargetAnchor");
		targetAnchor.transform.parent = transform.parent.transform;
		targetAnchor.transform.localPosition = new Vector3(transform.localPosition.x + xMoveOffset, transform.localPosition.y + yMoveOffset, transform.localPosition.z);
		
		SetCanShow(true);

		// hasAd starts false, so the button stays hidden until this event reports a connection
		// with an interstitial ready.
		AdManagerBase<MIVEFEN.MoPub.Implementation.AdManager200>.NetworkStateChangedEvent += ConnectionAvailableState;

	}

	void ConnectionAvailableState(bool connectionAvailable)
	{
		if(connectionAvailable && AdManagerBase<MIVEFEN.MoPub.Implementation.AdManager200>.IsInterstitialReady())
			SetHasAd(true);
		else
			SetHasAd(false);
	}

	public void SetCanShow(bool canShow)
	{
		if(canShow == false)
			CancelInvoke("CheckStateAfterClose");
	
		this.canShow = canShow;
		Refresh();
	}
	
	public void SetHasAd(bool hasAd)
	{
		this.hasAd = hasAd;
		Refresh();
	}
	
	public void Refresh()
	{
		if(canShow && hasAd)
		{
			if(!isVisible)
				Show();
		}
		else if(isVisible)
		{
			Hide(true);
		}
	}
		
	public void Show()
	{
		isVisible = true;
		// Stopping the running tween keeps a pending slide-out from finishing and reporting hidden
		// after this.
		iTween.Stop(gameObject);
		
		iTween.MoveTo(gameObject, iTween.Hash("position", targetAnchor.transform.localPosition, "islocal", true, 
		                                      		"time", 1.0f, 
		                                      		"easetype", iTween.EaseType.easeOutBack, 
		                                      		"oncompletetarget", gameObject, 
		                                      		"oncomplete", "SetVisibleState", 
		                                      		"oncompleteparams", true));
		
		isMoving = true;
	}
	
	void SetVisibleState(bool state)
	{		
		shown = state;
		isMoving = false;

		if(shown)
		{
			// Only effects not yet started are started, so repeated slide-ins do not launch extra
			// shine coroutines.
			ShineAdColony[] shines = GetComponentsInChildren<ShineAdColony>();
			for(int i = 0; i < shines.Length; i++)
			{
				if(!shines[i].started)
					shines[i].StartShining();
			}
		}
	}
	
	public void Hide(bool instant)
	{
		iTween.Stop(gameObject);
		
		isVisible = false;
		
		if(!instant)
		{
			iTween.Stop(gameObject);
			
			iTween.MoveTo(gameObject, iTween.Hash("position", initPos, "islocal", true, 
			                                      "time", 1.0f, 
			                                      "easetype", iTween.EaseType.easeInBack, 
			                                      "oncompletetarget", gameObject, 
			                                      "oncomplete", "SetVisibleState", 
			                                      "oncompleteparams", false));
			
			isMoving = true;

		}
		else
		{
			// The instant path snaps back without calling SetVisibleState, so shown and isMoving
			// keep their last values.
			gameObject.transform.localPosition = initPos;
		}
	}

	void PlayVideo()
	{
		Hide(true);
		SetCanShow(false);
		
		AdManagerBase<MIVEFEN.MoPub.Implementation.AdManager200>.ShowRewardedVideo();
	}

	public static void CanShowPromo(bool canShow)
	{
		// Does nothing when no instance has run Awake yet.
		if(instance)
			instance.SetCanShow(canShow);
	}

	public static void HandleShowResult(bool result)
	{
	}
}
