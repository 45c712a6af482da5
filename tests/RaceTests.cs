// The race scene, reached through the menu as a player does.
using UnityEngine;
using Xunit;
using static Run;

public class RaceTests
{
	/// <summary>
	/// Returns s unchanged when it already ends with c, so repeated samples of one state collapse
	/// into a single entry: sampling "3 ", "3 ", "2 " gives "3 2 ", and bits 1,1,0,0,1 after a
	/// leading "1" give "101".
	/// </summary>
	static string Add(string s, string c) => s.EndsWith(c) ? s : s + c;
	/// <summary>
	/// Looked up by the clone's name on every access, so it always reads whichever player car the
	/// current scene holds.
	/// </summary>
	static Transform Car => Run.Find("PlayerCar(Clone)").transform;
	static UIControl UI => UIControl.instance;

	// A new player's training race: Play, Tilt (or Swipe), straight to Monza with a Tsunami.
	static void Training(string controls = "Tilt")
	{
		Run.Start();
		Run.Commands("wait 1", "tap PlayButton", "tap " + controls + "Button", "wait 2");
	}

	// A regular race (training spent): car and track chosen in the menu.
	static void Regular(System.Action setup, params string[] choices)
	{
		// TrainingRaces is set to 0 before the caller's setup runs, so the setup can still change
		// it; with no training left the menu leads through car and track selection.
		Run.Start(setup: () => { PlayerPrefs.SetInt("TrainingRaces", 0); setup?.Invoke(); });
		Run.Commands("wait 1", "tap PlayButton", "tap SwipeButton");
		// The caller's taps run between the control choice and the RaceButton, so they pick the
		// car and the track.
		Run.Commands(choices);
		Run.Commands("tap RaceButton", "wait 2");
	}

	[Fact] // 13
	public void HudRunsTheTrainingRace()
	{
		// Fill lets ads load, which the in-game interstitial check at the end of this method
		// relies on.
		Run.Start(setup: () => MIVEFEN.MoPub.Implementation.AdManager200.Fill = true);
		Run.Commands("wait 1", "tap PlayButton", "tap TiltButton", "wait 1");
		// The car is moved by hand during the countdown; a reset at this point is expected to
		// leave it where it is.
		Car.position = new Vector3(5, 0, 0);
		Run.Commands("tap ResetCarButton");
		Assert.Equal(5, Car.position.x);
		string count = "", blink = "1";
		// The wait sits in the loop's increment, so the first sample is taken before any wait; 28
		// samples 0.25 apart cover 7 seconds.
		for (int i = 0; i < 28; i++, Run.Commands("wait 0.25"))
		{
			// A hidden countdown is recorded as "-", so after collapsing, the expected string
			// reads as three, two, one, GO, then the display gone.
			count = Add(count, (UI.countdown.display.gameObject.activeSelf ? UI.countdown.display.text : "-") + " ");
			// blink starts with "1", so a first sample of "1" merges into it; "1010101" then needs
			// six changes, starting and ending with the labels shown.
			blink = Add(blink, UI.tutorialLabels.activeSelf ? "1" : "0");
		}
		Assert.Equal("3 2 1 GO - ", count);
		Assert.Equal("1010101", blink);
		Assert.False(On("LapPanel") || On("BestLapDisplay") || On("SteeringSlider"));
		// The reset that follows is expected to bring the car to the origin at rest; both are
		// checked in one assertion through the sum of position and velocity.
		Car.GetComponent<Rigidbody>().velocity = new Vector3(9, 0, 0);
		Run.Commands("tap ResetCarButton");
		Assert.Equal(Vector3.zero, Car.position + Car.GetComponent<Rigidbody>().velocity);
		// A second reset right after the first leaves the car at x = 5, and one a second later
		// moves it back to 0.
		Car.position = new Vector3(5, 0, 0);
		Run.Commands("tap ResetCarButton");
		Assert.Equal(5, Car.position.x);
		Run.Commands("wait 1", "tap ResetCarButton");
		Assert.Equal(0, Car.position.x);

		// rec is held by reference, so reading Count after the extra wait shows whether the list
		// kept growing.
		var rec = GameController.instance.recordedRun;
		Run.Commands("tap StopRecordingButton");
		int n = rec.Count;
		Run.Commands("wait 1");
		// More than 100 entries were recorded up to the stop, and none were added in the following
		// second.
		Assert.True(n > 100 && rec.Count == n);
		Run.Commands("tap SettingsButton");
		Assert.True(On("SettingsPage") && !On("AuxCamButton") && !On("HelpButton"));
		// The second SettingsButton tap closes the page before the two buttons it was hiding are
		// used.
		Run.Commands("tap SettingsButton", "tap AuxCamButton", "tap HelpButton", "tap HelpCloseButton");
		Assert.True(!On("SettingsPage") && On("ResetCarButton") && Run.Find<Camera>("AuxCamera").enabled);
		Assert.True(On("IngameHelp") && !On("FirstTimeHelp"));

		Run.Commands("tap MenuButton", "wait 1");
		// The time is read while the exit overlay has time frozen, so a wait of 1 must leave the
		// display unchanged.
		string time = Text("TimeDisplay");
		Run.Commands("wait 1");
		Assert.True(On("ExitOverlay") && Time.timeScale == 0 && Text("TimeDisplay") == time);
		Run.Commands("tap CancelExitButton", "wait 0.1");
		Assert.True(!On("ExitOverlay") && Time.timeScale == 1 && Text("TimeDisplay") != time);
		// The loader object is taken from the race UI before exiting, and is expected to be active
		// once the exit is confirmed.
		var loader = UI.loader;
		Run.Commands("tap MenuButton", "tap ConfirmExitButton", "wait 0.1");
		Assert.True(loader.activeSelf && Run.Logged("ad: in-game interstitial shown"));
		Assert.True(On("PlayButton") && Time.timeScale == 1);
	}

	[Fact] // 13: Escape opens the exit prompt, then closes it; on the results it leaves for the menu.
	public void EscapeFollowsTheRaceState()
	{
		Training();
		Run.Commands("key escape");
		Assert.True(On("ExitOverlay") && Time.timeScale == 0);
		Run.Commands("key escape");
		Assert.True(!On("ExitOverlay") && Time.timeScale == 1);
		// Escape on the results screen leaves for the menu, and the finished race is logged as
		// game count 1.
		Run.Commands("click Finish Race", "key escape", "wait 0.1");
		Assert.True(On("PlayButton") && Run.Logged("ad: game count 1"));
	}

	[Fact] // 14
	public void PlayerCarSpawnsWithItsSkin()
	{
		Training();
		// The default training car is a Tsunami: its skin texture is on both body and wheel, with
		// no cubemap, skidmarks present, and no shadow or ghost.
		var car = Car.GetComponent<Car>();
		var body = Run.Find<Renderer>("Body").material;
		Assert.Equal(CarModel.Tsunami, car.type);
		Assert.Equal("TsunamiSkin1", body.mainTexture.name);
		Assert.Equal("TsunamiSkin1", Run.Find<Renderer>("Wheel").material.mainTexture.name);
		Assert.Null(body.GetTexture("_Cube"));
		Assert.NotNull(car.GetComponent<CarDynamics>().skidmarks);
		Assert.False(On("Shadow") || On("GhostCar(Clone)"));
	}

	[Fact] // 14: Canyon cubemap, no skidmarks on weak hardware, R18 shadow off Android, named ghosts.
	public void CarsFollowTrackDeviceAndModel()
	{
		// Platform and device model are set before the first scene is built; two CarRight taps are
		// expected to reach the R18, and one TrackRight tap gives a track whose body cubemap is
		// CanyonCubemap.
		Regular(() => { Application.platform = RuntimePlatform.IPhonePlayer; SystemInfo.deviceModel = "iPhone3,1"; },
			"tap CarRightButton", "tap CarRightButton", "tap CarContinueButton", "tap TrackRightButton");
		var car = Car.GetComponent<Car>();
		Assert.Equal(CarModel.R18, car.type);
		Assert.Equal("CanyonCubemap", Run.Find<Renderer>("Body").material.GetTexture("_Cube").name);
		Assert.Null(car.GetComponent<CarDynamics>().skidmarks);
		Assert.Equal(1.35f, Run.Find("Shadow").transform.localScale.x);
		var ghost = Run.Find<Car>("GhostCar(Clone)");
		// The ghost's name tag comes from the first opponent in the race data, and the ghost
		// carries no drag component.
		Assert.Equal(Global.raceData.opponents[0].name, ghost.nameTag.text);
		Assert.Null(ghost.GetComponent<AerodynamicResistance>());
	}

	[Fact] // 15
	public void SteeringSliderAndPedals()
	{
		Training("Swipe");
		var s = Run.Find<SteeringSlider>("SteeringSlider");
		// Screen points are given as x then y; dragging to 712 is expected to give position 0.5
		// with the indicator at x = 1, and dragging to 100 pins the slider at -1 with the wheel at
		// 135 degrees.
		Run.Commands("drag SteeringSlider 712 360");
		Assert.Equal(0.5f, s.currentPosition, 3);
		Assert.Equal(1f, s.indicator.localPosition.x, 3);
		Run.Commands("drag SteeringSlider 100 360");
		Assert.Equal(-1f, s.currentPosition);
		Assert.Equal(135f, s.wheel.localEulerAngles.z);
		// Once released, the slider is expected to drift back: part way after 0.1 seconds and
		// fully centred, wheel included, after 2 more.
		Run.Commands("release", "wait 0.1");
		Assert.InRange(s.currentPosition, -0.9f, -0.1f);
		Run.Commands("wait 2");
		Assert.True(s.currentPosition == 0 && s.wheel.localEulerAngles.z == 0);
		// A drag over the gas pedal presses only that pedal, and the release lets it go.
		Run.Commands("drag GasPedal 900 100");
		Assert.True(Run.Find<BoolButton>("GasPedal").isPressed && !Run.Find<BoolButton>("BrakePedal").isPressed);
		Run.Commands("release");
		Assert.False(Run.Find<BoolButton>("GasPedal").isPressed);
	}

	[Fact] // 16
	public void AerodynamicDragSlowsTheCar()
	{
		Training();
		var body = Car.GetComponent<Rigidbody>();
		// The velocity is set directly, and one 0.02 wait applies one drag step: a force of about
		// 301 lowers the speed by 301 / mass × 0.02, checked to 4 decimals.
		body.velocity = new Vector3(30, 0, 0);
		Run.Commands("wait 0.02");
		Assert.Equal(301f, Car.GetComponent<AerodynamicResistance>().dragForce, 0);
		Assert.Equal(30 - 301f / body.mass * 0.02f, body.velocity.x, 4);
		Assert.Equal("108", Text("SpeedDisplay"));
		// At rest the drag force drops to 0 and the car stays still.
		body.velocity = Vector3.zero;
		Run.Commands("wait 0.02");
		Assert.True(Car.GetComponent<AerodynamicResistance>().dragForce == 0 && body.velocity.sqrMagnitude == 0);
	}

	[Fact] // 17
	public void LapsFinishTheTrainingRace()
	{
		Run.Start();
		// A new player's menu shows one training race left and no Finish Race entry in the log.
		Run.Commands("wait 1", "show");
		Assert.False(Run.Logged("Finish Race"));
		Assert.Equal("1 training\nrace left!", Text("TrainingRaceCount"));
		// The finish line is triggered by hand: after 14 s it starts lap 2, then laps of about 8
		// and 9 s finish the race, with the 8 s lap kept as best.
		Run.Commands("tap PlayButton", "tap TiltButton", "wait 14", "trigger FinishLine PlayerCar(Clone)");
		Assert.Equal("LAP 2/3", UI.lapDisplay.text);
		Run.Commands("wait 8", "trigger FinishLine PlayerCar(Clone)", "wait 9", "trigger FinishLine PlayerCar(Clone)");
		Assert.Equal("0:08.02", UI.bestLapDisplay.text);
		// The results list only the player, and SwapButton switches Time1 from the total time to
		// the best lap.
		Assert.True(Text("Name1") == "You" && Text("Time1") == Text("TimeDisplay") && !On("Place2"));
		Run.Commands("tap SwapButton");
		Assert.Equal("0:08.02", Text("Time1"));
		Assert.Equal("CONTINUE", Text("RaceAgainLabel"));
		// The finished training race brings TrainingRaces to 0, and CONTINUE goes back to the menu
		// with no count label.
		Assert.Equal(0, PlayerPrefs.GetInt("TrainingRaces"));
		Run.Commands("tap RaceAgainButton");
		Assert.True(On("PlayButton") && !On("TrainingRaceCount"));
	}

	[Fact] // 17: a regular race counts laps only for the player after the start; debug finish; race again.
	public void RegularRaceLapsAndDebugFinish()
	{
		Regular(null, "tap CarContinueButton");
		// A player crossing right at the start and a ghost crossing are expected to count no lap;
		// only the player's next crossing moves the display to LAP 2/3.
		Run.Commands("trigger FinishLine PlayerCar(Clone)", "wait 2", "trigger FinishLine GhostCar(Clone)");
		Assert.Equal("LAP 1/3", Text("LapDisplay"));
		Run.Commands("trigger FinishLine PlayerCar(Clone)");
		Assert.Equal("LAP 2/3", Text("LapDisplay"));
		Assert.Equal("0:00.46", Text("BestLapDisplay"));
		Run.Commands("show", "click Finish Race");
		Assert.True(Run.Logged("GUI: Finish Race") && Text("Name1") == "You" && Text("RaceAgainLabel") == "RACE AGAIN");
		Assert.Equal(0, PlayerPrefs.GetInt("TrainingRaces"));
		Run.Commands("tap RaceAgainButton", "wait 0.1");
		// Splitting the log on "level Monza loaded" gives 3 pieces only when the text appears
		// exactly twice, so race again loaded the track a second time.
		Assert.True(On("FinishLine") && !On("FirstTimeHelp") && Run.Output.ToString().Split("level Monza loaded").Length == 3);
	}

	[Fact] // 17: without tilt sensors the training race goes through car select and lasts one lap.
	public void TrainingFromTrackSelectTakesLapOverride()
	{
		// The chained assignment turns off both sensors before the first scene; PlayButton then
		// goes straight to car select, and one crossing after 4 s finishes the race.
		Run.Start(setup: () => SystemInfo.supportsGyroscope = SystemInfo.supportsAccelerometer = false);
		Run.Commands("wait 1", "tap PlayButton", "tap CarContinueButton", "tap RaceButton", "wait 4", "trigger FinishLine PlayerCar(Clone)");
		Assert.True(On("RaceFinishedOverlay") && Run.Find<Car>("GhostCar(Clone)").type == CarModel.Blaze);
		Assert.Equal(0, PlayerPrefs.GetInt("TrainingRaces"));
	}

	[Fact] // 13, 17: the pause's restart runs the race again; a finish while paused ends the pause.
	public void PauseRestartsAndAFinishEndsIt()
	{
		Regular(null, "tap CarContinueButton");
		// Restart from the pause reloads the track, which is a second load counted the same way as
		// above, and restores time scale 1.
		Run.Commands("tap MenuButton", "tap RestartButton", "wait 2");
		Assert.True(Time.timeScale == 1 && Run.Output.ToString().Split("level Monza loaded").Length == 3);
		// Finishing while paused closes the exit overlay and restores the time scale before the
		// results appear.
		Run.Commands("tap MenuButton", "click Finish Race");
		Assert.True(Time.timeScale == 1 && !On("ExitOverlay") && On("RaceFinishedOverlay"));
	}

	[Theory] // 18: a crossing against the race direction blinks the warning and counts no lap; a reversed track runs the other way.
	[InlineData("TrackButton0", "0 0 -10", "0 0 10")]
	[InlineData("TrackButton2", "0 0 10", "0 0 -10")]
	public void WrongWayCrossingWarnsAndCountsNoLap(string track, string wrong, string right)
	{
		// PremiumVersion is set because TrackButton2 otherwise hides the RaceButton, as the store
		// test shows.
		Regular(() => PlayerPrefs.SetInt("PremiumVersion", 1), "tap CarContinueButton", "tap " + track);
		// The car's velocity is set against the race direction of the chosen track before the
		// crossing.
		Run.Commands("wait 2", "velocity PlayerCar(Clone) " + wrong, "trigger FinishLine PlayerCar(Clone)");
		string seen = "";
		// 16 samples over 4 seconds collapse to "0101010": hidden at first, six changes, hidden at
		// the end, and no lap counted.
		for (int i = 0; i < 16; i++, Run.Commands("wait 0.25"))
			seen = Add(seen, UI.wrongWayDisplay.renderer.enabled ? "1" : "0");
		Assert.Equal("0101010", seen);
		Assert.Equal("LAP 1/3", Text("LapDisplay"));
		Run.Commands("velocity PlayerCar(Clone) " + right, "trigger FinishLine PlayerCar(Clone)");
		Assert.Equal("LAP 2/3", Text("LapDisplay"));
	}
}
