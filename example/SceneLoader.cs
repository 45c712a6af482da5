// The loader scenes: "Loader" (the persistent objects, the privacy popup, then the menu), "LoaderExample" and the ad debug screen.
using MIVEFEN.NoInternetPopUp;
using MIVEFEN.Other.Info;
using MIVEFEN.Rater.Implementation;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
	// The objects kept across scenes: ads, audio, the rewarded-video promo, the rater and the no-internet popup.
	static void Persistent()
	{
		// Created before the other persistent objects; every one of them is a root object, and
		// some of them (the rater and the no-internet popup) hold inactive popups built as
		// children.
		Add<AdManager>("AdManager");
		var audio = Add<AudioControl>("AudioControl");
		audio.buttonSound = Sound("ButtonSound", audio.transform, 0.8f);
		audio.magicSound = Sound("MagicSound", audio.transform, 1f);
		audio.music = Sound("Music", audio.transform, 0.6f);
		Promo();
		var rater = Add<RaterManager>("Rater");
		// The popup starts inactive, and its label and three buttons are built inside it, so they
		// appear only when the popup is activated.
		rater.popup = Obj("RaterPopup", rater.transform, false);
		Label("RaterText", rater.popup.transform, "Enjoying the game? Rate us!");
		Btn("RateButton", rater.popup.transform, rater, "RateAction");
		Btn("LaterButton", rater.popup.transform, rater, "LaterAction");
		Btn("NeverButton", rater.popup.transform, rater, "NeverAction");

		var noNet = Add<NoInternetPopUpManager>("NoInternet");
		noNet.popUp = Obj("NoInternetPopup", noNet.transform, false);
		Label("NoInternetText", noNet.popUp.transform, "No internet connection.");
		Btn("NoInternetCloseButton", noNet.popUp.transform, noNet, "CloseAction");
	}

	// The rewarded-video promo, sliding in from the right with its shines and glow.
	static void Promo()
	{
		// Also used by the AdDebug scene, which builds the promo without the rest of the
		// persistent objects.
		var promo = Obj("Promo");
		var video = Add<InstantVideo>("InstantVideo", promo.transform);
		// The video starts at x = 10, to the right of the view, and xMoveOffset is the shift it
		// moves by.
		video.transform.localPosition = new Vector3(10f, -3.5f, 0);
		video.xMoveOffset = -3;
		video.gameObject.AddComponent<MeshRenderer>().material = Mat("PromoVideo");
		// A tap on the video calls PlayVideo on the InstantVideo component.
		var tap = video.gameObject.AddComponent<ButtonNew>();
		tap.control = video;
		tap.methodToCall = "PlayVideo";
		// Runs twice, making Shine1 and Shine2 as children of the video with one-second shines;
		// the glow below has a two-second cycle.
		for (int i = 1; i <= 2; i++)
		{
			var shine = Add<ShineAdColony>("Shine" + i, video.transform);
			shine.shineTime = 1;
			shine.gameObject.AddComponent<MeshRenderer>().material = Mat("PromoShine");
		}
		var glow = Add<Glow>("Glow", video.transform);
		glow.glowTime = 2;
		glow.gameObject.AddComponent<MeshRenderer>().material = Mat("PromoGlow");
	}

	static void Loader()
	{
		// The persistent objects come first, and then the privacy popup, the example and the
		// Loader script, which opens the menu.
		Persistent();
		var policy = Add<PrivacyPolicy>("PrivacyPolicy");
		var p = policy.transform;
		policy.persistent = true;
		policy.initialTextObject = Add<Text>("PolicyText", p);
		policy.initialTextObject.text = "We use device identifiers to personalise content and ads. See details.";
		// The error text, the progress bar and the scrollbar start hidden; only the policy text,
		// the show and close buttons and the scroll area start visible.
		policy.errorTextObject = Add<Text>("PolicyError", p, false);
		policy.startButton = Btn("PolicyShowButton", p, policy, "Show");
		Btn("PolicyCloseButton", p, policy, "Close");
		policy.progressBar = Add<Scrollbar>("PolicyProgress", p, false);
		policy.scroll = Add<Scrollbar>("PolicyScrollbar", p, false);
		policy.stoppableScroll = Add<StoppableScroll>("PolicyScroll", p);
		// The content RectTransform sits under the StoppableScroll and is given to both the policy
		// and the scroll, so both work on the same content.
		policy.contentRect = Obj("PolicyContent", policy.stoppableScroll.transform, false).AddComponent<RectTransform>();
		policy.stoppableScroll.content = policy.contentRect;
		// The paragraph template's parent is inactive, so the template itself never shows.
		policy.paragraphPrefab = Add<Text>("PolicyParagraph", Obj("PolicyPrefabs", p, false).transform).gameObject;
		// The event system is a child of the policy object rather than a root object of its own.
		policy.eventSystem = Add<EventSystem>("EventSystem", p).gameObject;
		policy.currentMin = 0;
		policy.currentMax = 3;
		Add<PrivacyPolicyExample>("PrivacyPolicyExample");
		Add<DebugSkipRace>("DebugSkipRace");
		Add<Loader>("Loader");
	}

	static void LoaderExample()
	{
		// Builds the same persistent objects as Loader, but then only a LoaderExample with its
		// wait label.
		Persistent();
		var loader = Add<LoaderExample>("LoaderExample");
		loader.waitLabel = Add<Text>("WaitLabel", loader.transform);
	}

	static void AdDebug()
	{
		// The debug scene makes its own camera, because it does not call Persistent.
		Cam("Camera");
		Promo();
		var debug = Add<AdManagerDebug>("AdManagerDebug");
		var d = debug.transform;
		debug.videoAdNetwork = Label("VideoAdNetwork", d);
		debug.videoAdReward = Label("VideoAdReward", d);
		// These three labels start at "00:00"; the two labels above start empty.
		debug.timeSinceLastTouch = Label("TimeSinceLastTouch", d, "00:00");
		debug.adShwodelay = Label("AdShowDelay", d, "00:00");
		debug.timeToShow = Label("TimeToShow", d, "00:00");
	}
}
