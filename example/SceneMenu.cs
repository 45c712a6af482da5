// The main menu ("Main", also "MenuSceneExample"): panes, pages, popups, store, car stats and the loading overlay.
using UnityEngine;
using static UIFloatingElement;

public static partial class Scenes
{
	static void Menu()
	{
		// The camera is passed later to the volume sliders and the store unlocker.
		var cam = Cam("MainCamera");
		cam.transform.localPosition = new Vector3(0, 0, -10);
		var bg = Quad("Background", null, "MenuBackground");
		// The background quad is 16 by 9 units and has a ScaleToRatio component added to it.
		bg.transform.localScale = new Vector3(16, 9, 1);
		bg.gameObject.AddComponent<ScaleToRatio>();
		// A second copy destroys itself while the loader's lives; this one lets the menu run alone.
		var audio = Add<AudioControl>("MenuAudio");
		audio.buttonSound = Sound("ButtonSound", audio.transform, 0.8f);
		audio.magicSound = Sound("MagicSound", audio.transform, 1f);
		audio.music = Sound("Music", audio.transform, 0.6f);

		var m = Add<MenuController>("MenuController");
		var mt = m.transform;
		// Makes a button: an empty object when mat is null, otherwise a quad with that material;
		// sound picks ButtonWithSound over a plain Button. Both get the same control and action.
		GameObject B(string name, Transform parent, MonoBehaviour control, string action, bool sound = true, string mat = null)
		{
			var go = mat == null ? Obj(name, parent) : Quad(name, parent, mat).gameObject;
			var b = sound ? go.AddComponent<ButtonWithSound>() : go.AddComponent<Button>();
			b.control = control;
			b.action = action;
			return go;
		}
		// Every page is an inactive child of the menu controller, so pages start hidden until
		// something activates them.
		T Page<T>(string name) where T : Component, new() => Add<T>(name, mt, false);

		// Main pane; two corner buttons float with the screen's width.
		var mp = (m.mainPane = Add<Pane>("MainPane", mt)).transform;
		// Makes the Play, Options, Credits and Unlock buttons; each pass overwrites
		// m.unlockButton, so it ends holding the last one, UnlockButton.
		foreach (var a in new[] { "Play", "Options", "Credits", "Unlock" })
			m.unlockButton = B(a + "Button", mp, m, a + "Action");
		var floats = new[] { UIFloatType.Relative, UIFloatType.Proportional };
		// i = 0 puts RankingButton at (-7, -4) with Relative floating; i = 1 puts AchievsButton at
		// (-5, -4) with Proportional floating.
		for (int i = 0; i < 2; i++)
		{
			var go = B(i == 0 ? "RankingButton" : "AchievsButton", mp, m, i == 0 ? "RankingAction" : "AchievsAction");
			go.transform.localPosition = new Vector3(-7 + 2 * i, -4);
			go.AddComponent<UIFloatingElement>().type = floats[i];
		}
		Label("TrainingRaceCount", mp).gameObject.AddComponent<TrainingRaceCountDisplay>();

		// Options: sound and controls tabs (ButtonNew), two volume sliders, the steering choice.
		var op = Page<OptionsPageSwitcher>("OptionsPage");
		m.optionsPage = op.gameObject;
		(op.buttonActiveMat, op.buttonInactiveMat) = (Mat("TabActive"), Mat("TabInactive"));
		// Both tabs start with the inactive material, and their taps call the named switch method
		// on the options page.
		Renderer Tab(string method)
		{
			var r = Quad(method + "Button", op.transform, "TabInactive");
			var b = r.gameObject.AddComponent<ButtonNew>();
			(b.control, b.methodToCall) = (op, method);
			return r;
		}
		op.soundUnderlay = Tab("SwitchToSoundPage");
		op.controlsUnderlay = Tab("SwitchToControlsPage");
		var sp = (op.soundPage = Obj("SoundPage", op.transform)).transform;
		// i = 0 makes the sound slider at y = 1 with isMusic false; i = 1 makes the music slider
		// at y = -1 with isMusic true.
		for (int i = 0; i < 2; i++)
		{
			string n = i == 0 ? "Sound" : "Music";
			var s = Quad(n + "Slider", sp, "SliderKnob").gameObject.AddComponent<VolumeSlider>();
			(s.isMusic, s.startX, s.endX, s.mainCam) = (i == 1, -2, 2, cam);
			s.bar = Quad(n + "Bar", sp, "SliderBar").transform;
			// The bar is 4 units wide, which matches the knob's range from startX -2 to endX 2
			// around the shared centre.
			s.bar.localScale = new Vector3(4, 0.3f, 1);
			// The chained assignment puts the knob and its bar at the same position.
			s.transform.localPosition = s.bar.localPosition = new Vector3(0, 1 - 2 * i);
		}
		// The controls tab starts inactive, while the sound page starts active.
		var cs = Add<OptionsControlsSwitcher>("ControlsPage", op.transform, false);
		op.controlsPage = cs.gameObject;
		(cs.activeTilt, cs.inactiveTilt, cs.activeSwipe, cs.inactiveSwipe) = (Mat("TiltActive"), Mat("TiltInactive"), Mat("SwipeActive"), Mat("SwipeInactive"));
		// Passing a material makes B build a quad, so GetComponent finds its MeshRenderer, which
		// the switcher then recolours.
		cs.tiltRenderer = B("TiltChosenButton", cs.transform, cs, "TiltChosenAction", true, "TiltInactive").GetComponent<Renderer>();
		cs.swipeRenderer = B("SwipeChosenButton", cs.transform, cs, "SwipeChosenAction", true, "SwipeInactive").GetComponent<Renderer>();

		// Credits (a Popup closed by its cancel) and the exit prompt.
		var cr = Page<Popup>("CreditsPage");
		m.creditsPage = cr.gameObject;
		Label("CreditsText", cr.transform, "CREDITS");
		B("CreditsCancelButton", cr.transform, cr, "CancelAction");
		// The exit overlay is an inactive child of the controller, like the pages.
		var ex = (m.exitOverlay = Obj("ExitOverlay", mt, false)).transform;
		Label("ExitText", ex, "EXIT?");
		B("ConfirmExitButton", ex, m, "ConfirmExitAction");
		B("CancelExitButton", ex, m, "CancelExitAction");

		// Controls popup shown by Play.
		var pc = m.controlsPopup = Page<PopupControls>("ControlsPopup");
		foreach (var a in new[] { "Tilt", "Swipe" }) B(a + "Button", pc.transform, pc, a + "Action");
		B("ControlsCancelButton", pc.transform, pc, "CancelAction");

		// Car select with the car's stats: a mesh bar and a row of stat bars.
		var car = m.carSelectPane = Page<CarSelectPane>("CarSelectPane");
		var ct = car.transform;
		car.carNameDisplay = Label("CarName", ct);
		// The left and right arrows use plain Buttons because CarSelectPane plays its own car-swap
		// sound when the car changes.
		B("CarLeftButton", ct, car, "CarLeftAction", false);
		B("CarRightButton", ct, car, "CarRightAction", false);
		B("CarContinueButton", ct, car, "ContinueAction");
		B("CarBackButton", ct, car, "BackAction");
		var bar = Quad("SpeedBar", ct, "StatBar").gameObject;
		// The four vertices span the unit square from (0, 0) to (1, 1); the MeshBar added next
		// uses this filter.
		bar.AddComponent<MeshFilter>().mesh = new Mesh { name = "BarQuad", vertices = new[] { new Vector3(0, 0), new Vector3(0, 1), new Vector3(1, 0), new Vector3(1, 1) } };
		car.speedBar = bar.AddComponent<MeshBar>();
		var stats = car.handlingBars = Add<StatBars>("HandlingBars", ct);
		// Four bar quads, HandlingBar0 to HandlingBar3, are given to StatBars.
		stats.bars = new GameObject[4];
		for (int i = 0; i < 4; i++) stats.bars[i] = Quad("HandlingBar" + i, stats.transform, "StatBar").gameObject;

		// Track select: four track buttons (forward and reversed), overview, race or unlock.
		var tr = m.trackSelectPane = Page<TrackSelectPane>("TrackSelectPane");
		var tt = tr.transform;
		tr.trackNameDisplay = Label("TrackName", tt);
		// The overview starts with its own Monza material, apart from the four materials the pane
		// switches between.
		tr.trackOverview = Quad("TrackOverview", tt, "MonzaOverview");
		(tr.buttonSelectedMat, tr.buttonUnselectedMat) = (Mat("TrackButtonSelected"), Mat("TrackButtonUnselected"));
		tr.buttonRenderers = new Renderer[4];
		tr.trackOverviewMats = new Material[4];
		string[] tracks = { "Monza", "Canyon", "Aznom", "Ravine" };
		// Each track i gets an overview material and a button whose trackNum is i, from 0 for
		// Monza to 3 for Ravine.
		for (int i = 0; i < 4; i++)
		{
			tr.trackOverviewMats[i] = Mat(tracks[i] + "Overview");
			var r = tr.buttonRenderers[i] = Quad("TrackButton" + i, tt, "TrackButtonUnselected");
			var b = r.gameObject.AddComponent<TrackSelectButton>();
			(b.control, b.trackNum) = (tr, i);
		}
		B("TrackLeftButton", tt, tr, "TrackLeftAction");
		B("TrackRightButton", tt, tr, "TrackRightAction");
		B("TrackBackButton", tt, tr, "BackAction");
		tr.raceButton = B("RaceButton", tt, tr, "RaceAction");
		// This unlock button calls UnlockAction on the menu controller, not on the track pane.
		tr.unlockButton = B("TrackUnlockButton", tt, m, "UnlockAction");

		// Store: slide to unlock, restore (not on Android), back.
		var st = Page<StorePage>("StorePage");
		m.storePage = st.gameObject;
		var un = Quad("StoreUnlocker", st.transform, "UnlockSlider").gameObject.AddComponent<StoreUnlocker>();
		(un.mainCam, un.startX, un.endX, un.control) = (cam, 0, 4, st);
		var rb = Add<RestoreButton>("RestoreButton", st.transform);
		(rb.control, rb.action) = (st, "RestoreAction");
		B("StoreBackButton", st.transform, st, "BackAction");

		// Sign-in refused and no-internet popups.
		var gp = Page<PopupGPS>("GpsPopup");
		var nn = Page<PopupNoNet>("NoNetPopup");
		(m.gcDeniedPopup, m.noNetPopup) = (gp.gameObject, nn.gameObject);
		// Each pass makes one button on each popup, so both popups get a Continue and a Cancel
		// button.
		foreach (var a in new[] { "Continue", "Cancel" })
		{
			B("Gps" + a + "Button", gp.transform, gp, a + "Action");
			B("NoNet" + a + "Button", nn.transform, nn, a + "Action");
		}

		// The loading overlay stays active with its renderer off until FadeIn.
		var lo = Quad("LoadingOverlay", null, "LoadingOverlay");
		// Only the renderer is switched off; the object and its LoadingOverlay component stay
		// active.
		lo.enabled = false;
		lo.gameObject.AddComponent<LoadingOverlay>();
	}
}
