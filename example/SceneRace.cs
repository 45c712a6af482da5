// The race level (built alike for "Monza" and "Canyon") and the car resources prefab it spawns cars from.
using UnityEngine;

public static partial class Scenes
{
	static void Race()
	{
		var cam = Cam("MainCamera");
		// The controller lives on the finish line, 10 units ahead, and its trigger collider is
		// what counts laps.
		var gc = Add<GameController>("FinishLine");
		gc.transform.localPosition = new Vector3(0, 0, 10);
		gc.gameObject.AddComponent<BoxCollider>().isTrigger = true;
		gc.startPoint = Obj("StartPoint").transform;
		// The settings page is an inactive label, and ToggleSettings flips it on and off.
		gc.settingsPage = Label("SettingsPage", null, "SETTINGS", false).gameObject;
		gc.auxCam = Cam("AuxCamera");
		// The second camera starts off, and ToggleAuxCam switches it on and off.
		gc.auxCam.enabled = false;
		// Three laps, unless the race data's lap override is positive.
		gc.trackLaps = 3;
		var hud = Obj("HUD").transform;
		var ui = gc.uiControl = hud.gameObject.AddComponent<UIControl>();
		// The loading overlay starts inactive.
		ui.loader = Quad("LoaderOverlay", hud, "Loading", false).gameObject;
		ui.countdown = Add<Countdown>("Countdown", hud);
		ui.countdown.display = Label("CountdownText", ui.countdown.transform);
		ui.lapDisplay = Label("LapDisplay", Obj("LapPanel", hud).transform);
		ui.bestLapDisplay = Label("BestLapDisplay", hud);
		ui.timeDisplay = Label("TimeDisplay", hud);
		ui.speedDisplay = Label("SpeedDisplay", hud).gameObject.AddComponent<SpeedDisplay>();
		var acts = new[] { "Menu", "Settings", "AuxCam", "StopRecording", "ResetCar", "Help" };
		// Four slots for six buttons: the Menu and Settings buttons (i = 0 and 1) stay visible,
		// and AuxCam, StopRecording, ResetCar and Help fill slots 0 to 3 through i - 2.
		ui.buttonsToHideWithSettings = new GameObject[4];
		for (int i = 0; i < 6; i++)
		{
			var b = Btn(acts[i] + "Button", hud, ui, acts[i] + "Action").gameObject;
			if (i > 1) ui.buttonsToHideWithSettings[i - 2] = b;
		}
		var fo = ui.raceFinishedOverlay = Add<RaceFinishedOverlay>("RaceFinishedOverlay", hud, false);
		// Four rows: row i gets the name, time and place labels, with the place shown as i + 1, so
		// "1" to "4".
		fo.places = new RaceFinishedPlace[4];
		for (int i = 0; i < 4; i++)
		{
			var p = fo.places[i] = Add<RaceFinishedPlace>("Place" + (i + 1), fo.transform);
			p.nameDisplay = Label("Name" + (i + 1), p.transform);
			p.timeDisplay = Label("Time" + (i + 1), p.transform);
			p.placeDisplay = Label("PlaceNumber" + (i + 1), p.transform, (i + 1).ToString());
			p.playerColor = Color.green;
		}
		Btn("SwapButton", fo.transform, fo, "SwapAction");
		// The race-again button's label is a child of the button, and the overlay keeps it as
		// raceAgainLabel.
		fo.raceAgainLabel = Label("RaceAgainLabel", Btn("RaceAgainButton", fo.transform, ui, "RaceAgainAction").transform, "RACE AGAIN");
		Btn("BackToMenuButton", fo.transform, ui, "BackToMenuAction");
		var ww = Quad("WrongWay", hud, "WrongWay");
		// The wrong-way quad stays active with its renderer off, and WrongWayDisplay is added to
		// it.
		ww.enabled = false;
		ui.wrongWayDisplay = ww.gameObject.AddComponent<WrongWayDisplay>();
		ui.exitOverlay = Obj("ExitOverlay", hud, false);
		Btn("ConfirmExitButton", ui.exitOverlay.transform, ui, "ConfirmExitAction");
		Btn("CancelExitButton", ui.exitOverlay.transform, ui, "CancelExitAction");
		Btn("RestartButton", ui.exitOverlay.transform, ui, "RaceAgain");
		// The in-game help and the tutorial labels start inactive; the first-time help starts
		// active.
		ui.ingameHelp = Quad("IngameHelp", hud, "IngameHelp", false).gameObject;
		ui.firstTimeHelp = Add<FirstTimeHelp>("FirstTimeHelp", hud);
		Btn("HelpCloseButton", ui.firstTimeHelp.transform, ui.firstTimeHelp, "CloseAction");
		ui.tutorialLabels = Label("TutorialLabels", hud, "TILT TO STEER", false).gameObject;
		// The steering knob runs from x = -2 to x = 2 and uses the main camera; GameController
		// disables the slider when gyro steering is chosen.
		var s = gc.steeringSlider = Add<SteeringSlider>("SteeringSlider", hud);
		s.indicator = Obj("SteeringIndicator", s.transform).transform;
		s.wheel = Obj("SteeringWheel", s.transform).transform;
		s.mainCam = cam;
		s.startX = -2;
		s.endX = 2;
		Add<BoolButton>("GasPedal", hud);
		Add<BoolButton>("BrakePedal", hud);
	}

	static Object CarResources()
	{
		var rm = Add<CarResourceManager>("CarResourceManager");
		// One pack per CarModel, indexed by its value: a drivable prefab, a ghost prefab and three
		// skins.
		var packs = new CarResourcePack[6];
		for (int i = 0; i < 6; i++)
		{
			var model = (CarModel)i;
			packs[i] = new CarResourcePack { drivablePrefab = CarPrefab("PlayerCar", model, false), ghostPrefab = CarPrefab("GhostCar", model, true), skins = new Texture2D[3] };
			// Skins are named by model and index, e.g. model Blaze and k = 2 give "BlazeSkin2".
			for (int k = 0; k < 3; k++) packs[i].skins[k] = new Texture2D { name = model + "Skin" + k };
		}
		(rm.blaze, rm.bullet, rm.r18, rm.sunstorm, rm.tsunami, rm.vice) = (packs[0], packs[1], packs[2], packs[3], packs[4], packs[5]);
		rm.baseBodyMat = Mat("CarBody");
		rm.baseWheelMat = Mat("CarWheel");
		rm.monzaCubemap = new Cubemap { name = "MonzaCubemap" };
		rm.canyonCubemap = new Cubemap { name = "CanyonCubemap" };
		rm.basicSkidmarks = Add<Skidmarks>("Skidmarks").gameObject;
		// The manager's GameObject is returned as the object registered for the prefab path.
		return rm.gameObject;
	}

	static GameObject CarPrefab(string name, CarModel model, bool ghost)
	{
		var car = Add<Car>(name);
		car.type = model;
		var go = car.gameObject;
		// Every car gets a 1000 kg Rigidbody, CarDynamics and a box collider; only drivable cars
		// also get AerodynamicResistance.
		go.AddComponent<Rigidbody>().mass = 1000;
		go.AddComponent<CarDynamics>();
		go.AddComponent<BoxCollider>();
		if (!ghost) go.AddComponent<AerodynamicResistance>();
		Quad("Body", car.transform, "Body");
		Quad("Wheel", car.transform, "Wheel");
		// Only ghosts get a name tag, so Car.Init writes a driver name on ghosts alone.
		if (ghost) car.nameTag = Label("NameTag", car.transform);
		return go;
	}
}
