// The menu side, through the scenes as example/ builds them.
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using static Run;

public class MenuTests
{
	/// <summary>
	/// The candidate screens in a fixed order. Screens joins the names of those that On reports
	/// shown with spaces and compares that against the expected string, so an expectation must list
	/// screens in this order: "MainPane ExitOverlay" passes, "ExitOverlay MainPane" never can.
	/// </summary>
	static readonly string[] screens = { "MainPane", "CarSelectPane", "TrackSelectPane", "ControlsPopup", "OptionsPage", "CreditsPage", "ExitOverlay", "StorePage", "GpsPopup", "NoNetPopup" };
	static void Screens(string shown) => Assert.Equal(shown, string.Join(" ", screens.Where(On)));
	/// <summary>
	/// The material name on the named object's renderer; the tests read it to tell a button's
	/// visual state, such as TabActive against TabInactive.
	/// </summary>
	static string MatOf(string name) => Run.Find<Renderer>(name).material.name;
	/// <summary>
	/// The loading overlay counts as up while its renderer is enabled; the tests check it right
	/// after a race is asked for.
	/// </summary>
	static bool Overlay => Run.Find<Renderer>("LoadingOverlay").enabled;

	// From the loader to the main menu; trained: no training race left.
	static void Menu(bool trained = false, string prefs = null, Action setup = null)
	{
		// trained sets PlayerData.trainingRaces to 0 inside the setup handed to Run.Start, ahead
		// of any setup the caller passes.
		Run.Start(setup: () => { if (trained) PlayerData.trainingRaces = 0; setup?.Invoke(); }, prefs: prefs);
		// One second of run time takes the loader through to the main menu, which
		// Start_LoaderOpensMainMenu checks by the "level Main loaded" line.
		Run.Commands("wait 1");
	}

	[Fact]
	public void Start_LoaderOpensMainMenu()
	{
		Menu();
		Screens("MainPane");
		// Ad fill starts off unless a test turns it on, so the loader's banner request fails.
		Assert.True(Run.Logged("level Main loaded") && Run.Logged("ad: banner not filled"));
		Assert.Equal("1 training\nrace left!", Text("TrainingRaceCount"));
		Run.Commands("key escape");
		Screens("MainPane ExitOverlay");
		// Without the loader: no banner and no Escape.
		Run.Start("MenuSceneExample");
		Run.Commands("wait 0.1", "key escape");
		Screens("MainPane");
		Assert.False(Run.Logged("ad: banner"));
	}

	[Fact]
	public void PlayFlow()
	{
		Menu();
		Run.Commands("tap PlayButton");
		Screens("MainPane ControlsPopup");
		Run.Commands("tap SwipeButton");
		// With one training race left, choosing the controls goes straight to loading, with no car
		// or track screen; the race is Monza with a Tsunami.
		Assert.True(!Options.SteeringWithGyro && Overlay);
		Run.Commands("wait 2");
		Assert.True(Run.Logged("level Monza loaded"));
		Assert.Equal(CarModel.Tsunami, Global.raceData.playerCar.model);

		// With no training race left, the same Play and control taps lead to car selection
		// instead, starting on BLAZE.
		Menu(trained: true);
		Assert.False(On("TrainingRaceCount"));
		Run.Commands("tap PlayButton", "tap TiltButton");
		Screens("CarSelectPane");
		Assert.True(Options.SteeringWithGyro);
		Assert.Equal("BLAZE", Text("CarName"));
		Run.Commands("tap CarLeftButton");
		Assert.Equal("VICE", Text("CarName"));
		// Two taps right from VICE pass BLAZE to the car after it; going back and returning keeps
		// that car, so Continue picks Bullet.
		Run.Commands("tap CarRightButton", "tap CarRightButton", "tap CarBackButton");
		Screens("MainPane");
		Run.Commands("tap PlayButton", "tap TiltButton", "tap CarContinueButton");
		Screens("TrackSelectPane");
		Assert.Equal(CarModel.Bullet, Global.raceData.playerCar.model);
		// Track name, overview material, and which button shows: race when RaceButton is on,
		// unlock when TrackUnlockButton is.
		string Track() => Text("TrackName") + " " + MatOf("TrackOverview") + " " + (On("RaceButton") ? "race" : On("TrackUnlockButton") ? "unlock" : "");
		// Concatenated indices of the four track buttons showing TrackButtonSelected, so "0" means
		// only the first.
		string Selected() => string.Concat(Enumerable.Range(0, 4).Select(i => MatOf("TrackButton" + i) == "TrackButtonSelected" ? i.ToString() : ""));
		Assert.Equal("MONZA MonzaOverview race 0", Track() + " " + Selected());
		Run.Commands("tap TrackLeftButton");
		// Left from the first track wraps to the last, RAVINE on button 3.
		Assert.Equal("RAVINE RavineOverview unlock 3", Track() + " " + Selected());
		Run.Commands("tap TrackRightButton", "tap TrackRightButton");
		// Two steps right from RAVINE wrap past MONZA to CANYON, button 1.
		Assert.Equal("CANYON CanyonOverview race 1", Track() + " " + Selected());
		Run.Commands("tap TrackButton2");
		// A track button selects its track directly, here AZNOM.
		Assert.Equal("AZNOM AznomOverview unlock 2", Track() + " " + Selected());
		Run.Commands("tap TrackButton1", "tap TrackBackButton");
		Screens("CarSelectPane");
		// Offline, Race opens the no-net popup instead of loading.
		Run.Commands("tap CarContinueButton", "net off", "tap RaceButton");
		Screens("TrackSelectPane NoNetPopup");
		Run.Commands("tap NoNetCancelButton", "tap RaceButton");
		// Cancel only closes the popup: the next Race asks again and the overlay stays off.
		Screens("TrackSelectPane NoNetPopup");
		Assert.False(Overlay);
		Run.Commands("tap NoNetContinueButton");
		Assert.True(Overlay);
		Run.Commands("wait 2");
		// Continue loads the track chosen last, button 1, so Canyon, forward, with three
		// opponents.
		Assert.True(Run.Logged("level Canyon loaded"));
		var race = Global.raceData;
		Assert.True(race.trackInfo.track == TrackInfo.Track.Canyon && !race.trackInfo.reverse && race.opponents.Length == 3);
		// Back in the menu, still offline: Continue was remembered.
		Application.LoadLevel("Main");
		// A short wait lets Main load before the taps; Race then loads with no popup although the
		// network is still off.
		Run.Commands("wait 0.1", "tap PlayButton", "tap TiltButton", "tap CarContinueButton", "tap RaceButton");
		Screens("TrackSelectPane");
		Assert.True(Overlay);
	}

	[Fact]
	public void Options_SavedOnCloseAndReadOnNextStart()
	{
		// Both Menu calls get the same temporary file, so the second start sees what the first
		// left there.
		string prefs = Path.GetTempFileName();
		Menu(prefs: prefs);
		var audio = AudioControl.instance;
		// The sources' volumes before the sliders move; the checks below expect them multiplied by
		// the new option values.
		float sound = audio.buttonSound.volume, music = audio.music.volume;
		Run.Commands("tap OptionsButton");
		Assert.True(On("SoundPage") && !On("ControlsPage") && MatOf("SwitchToSoundPageButton") == "TabActive");
		// Slider from x -2 to 2, 72 px a unit: 712 is x 1 (0.75), 604 is x -0.5 (0.375).
		Run.Commands("drag SoundSlider 712 0", "release", "drag MusicSlider 604 0", "release");
		Assert.Equal(0.75f, Options.SoundVolume, 3);
		Assert.Equal(0.375f, Options.MusicVolume, 3);
		Assert.Equal(sound * 0.75f, audio.buttonSound.volume, 3);
		Assert.Equal(music * 0.375f, audio.music.volume, 3);
		Assert.Equal(1f, Run.Find("SoundSlider").transform.localPosition.x, 3);
		Run.Commands("tap SwitchToControlsPageButton");
		Assert.True(!On("SoundPage") && On("ControlsPage") && MatOf("SwitchToControlsPageButton") == "TabActive");
		Assert.Equal("TiltActive SwipeInactive", MatOf("TiltChosenButton") + " " + MatOf("SwipeChosenButton"));
		Run.Commands("tap SwipeChosenButton");
		Assert.Equal("TiltInactive SwipeActive", MatOf("TiltChosenButton") + " " + MatOf("SwipeChosenButton"));
		// A second tap on Options closes the page; the restart below then shows the new values.
		Run.Commands("tap OptionsButton");

		Menu(prefs: prefs);
		Assert.True(Options.SoundVolume == 0.75f && Options.MusicVolume == 0.375f && !Options.SteeringWithGyro);
		Assert.Equal(music * 0.375f, AudioControl.instance.music.volume, 3);
		Run.Commands("tap OptionsButton", "wait 0.02");
		// The saved 0.375 maps back to x -0.5 by the slider rule above.
		Assert.Equal(-0.5f, Run.Find("MusicSlider").transform.localPosition.x, 3);
		Run.Commands("tap SwitchToControlsPageButton");
		Assert.Equal("SwipeActive", MatOf("SwipeChosenButton"));
	}

	[Fact]
	public void CreditsExitPromptAndEscapeOnEveryScreen()
	{
		// With sign-in refused, the Ranking button below opens GpsPopup.
		Menu(trained: true, setup: () => Prime31.PlayGameServices.RefuseSignIn = true);
		Run.Commands("tap CreditsButton", "tap OptionsButton");
		Screens("MainPane OptionsPage CreditsPage");
		// Each Escape closes the topmost page first, credits then options; on the bare main menu
		// Escape opens the exit prompt, and the next one closes it.
		foreach (var shown in new[] { "MainPane OptionsPage", "MainPane", "MainPane ExitOverlay", "MainPane" })
		{
			Run.Commands("key escape");
			Screens(shown);
		}
		Run.Commands("key escape", "tap CancelExitButton");
		Screens("MainPane");
		// Each popup opened from the main menu closes on Escape and leaves only MainPane.
		foreach (var (tap, shown) in new[] { ("PlayButton", "ControlsPopup"), ("UnlockButton", "StorePage"), ("RankingButton", "GpsPopup") })
		{
			Run.Commands("tap " + tap);
			Screens("MainPane " + shown);
			Run.Commands("key escape");
			Screens("MainPane");
		}
		// Escape steps back one pane at a time: track selection to car selection, then to the main
		// menu.
		Run.Commands("tap PlayButton", "tap TiltButton", "tap CarContinueButton", "key escape");
		Screens("CarSelectPane");
		Run.Commands("key escape");
		Screens("MainPane");
		Run.Commands("key escape", "tap ConfirmExitButton");
		// Confirming exit calls Application.Quit, which logs "quit" and sets Host.quitRequested.
		Assert.True(Run.Logged("quit") && Host.quitRequested);
	}

	[Fact]
	public void OpponentNames()
	{
		Menu(trained: true);
		Run.Commands("tap PlayButton", "tap TiltButton", "tap CarContinueButton");
		// Base names, one per line, from the resource file.
		var bases = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources/Common/Text/names.txt")).Split('\n');
		// Seeding before the draw makes the 300 extra names the same on every run.
		UnityEngine.Random.InitState(7);
		var names = Global.raceData.opponents.Select(o => o.name).Concat(NameManager.GetRandomNames(300)).ToArray();
		// The single base a name comes from: that base in any case, optional trailing digits, and
		// the same run of x or of o on both ends; for a base ab, xXxAB3xXx matches. Single throws
		// if none or several match.
		string Base(string n) => bases.Single(b => Regex.IsMatch(n, "^(x*|o*)" + b + @"\d*\1$", RegexOptions.IgnoreCase));
		var picked = names.Select(Base).ToArray();
		// No base may repeat among the up to five names just before it.
		for (int i = 1; i < picked.Length; i++)
			Assert.DoesNotContain(picked[i], picked.Skip(Math.Max(0, i - 5)).Take(Math.Min(i, 5)));
		// The pool must show each form at least once: the base untouched, its case changed,
		// trailing digits, and an xXx or oOo prefix.
		Assert.Contains(names, n => n == Base(n));
		Assert.Contains(names, n => n != Base(n) && n.Equals(Base(n), StringComparison.OrdinalIgnoreCase));
		Assert.Contains(names, n => Regex.IsMatch(n, @"\d$"));
		Assert.Contains(names, n => Regex.IsMatch(n, "^(xXx|oOo)"));
	}

	[Theory]
	[InlineData(1024, 768, ScreenRatio.Ratio43)]
	[InlineData(1080, 720, ScreenRatio.Ratio32)]
	[InlineData(1280, 800, ScreenRatio.Ratio1610)]
	[InlineData(1280, 720, ScreenRatio.Ratio169)]
	[InlineData(720, 720, ScreenRatio.Ratio43)]
	public void ScreenAdaptation(int width, int height, ScreenRatio ratio)
	{
		// The screen size is set through Run.Start's setup.
		Run.Start(setup: () => (Screen.width, Screen.height) = (width, height));
		Run.Commands("wait 0.1");
		float r = (float)width / height;
		// A square screen, ratio 1, still falls in the 4:3 class, the narrowest of the four.
		Assert.Equal(ratio, Device.ScreenAspect);
		// Relative keeps its distance from the left edge; Proportional scales with the width.
		Assert.Equal(-7 + 1.7777f - r, Run.Find("RankingButton").transform.localPosition.x, 3);
		// At 1280x720, r is 1.7778, so RankingButton stays at x -7 and AchievsButton at -5; at
		// 1024x768, r is 1.3333, giving -6.556 and -3.750, and Background width 12.
		Assert.Equal(-5 * r / 1.7777f, Run.Find("AchievsButton").transform.localPosition.x, 3);
		Assert.Equal(16 * r / 1.7777778f, Run.Find("Background").transform.localScale.x, 3);
	}

	[Fact]
	public void Audio_SoundsMusicFadeAndMute()
	{
		// Muted while the entry ad is on screen.
		Run.Start(setup: () => { PlayerData.trainingRaces = 0; MIVEFEN.MoPub.Implementation.AdManager200.Fill = true; });
		// Fill is on and no training race is left, so the entry interstitial shows at start.
		Run.Commands("wait 0.02");
		Assert.True(AudioListener.pause && AudioListener.volume == 0 && Run.Logged("ad: entry interstitial shown"));
		Run.Commands("wait 1");
		Assert.True(!AudioListener.pause && AudioListener.volume == 1);
		var audio = AudioControl.instance;
		float music = audio.music.volume;
		Assert.True(Run.Logged("sound Music plays") && audio.music.isPlaying);
		Run.Commands("tap PlayButton");
		Assert.True(Run.Logged("sound ButtonSound plays"));
		Run.Commands("tap TiltButton", "tap CarRightButton");
		Assert.True(Run.Logged("sound MagicSound plays"));
		// Starting a race fades the music out: after 0.14 s it is near half volume, and 0.2 s
		// later it has stopped.
		Run.Commands("tap CarContinueButton", "tap RaceButton", "wait 0.14");
		Assert.InRange(audio.music.volume / music, 0.4f, 0.55f);
		Run.Commands("wait 0.2");
		Assert.True(Run.Logged("sound Music stops") && !audio.music.isPlaying);
	}

	[Fact]
	public void Buttons()
	{
		Menu();
		Run.Commands("tap CreditsButton");
		Assert.True(On("CreditsPage") && Run.Logged("sound ButtonSound plays"));
		Run.Commands("tap CreditsCancelButton");
		Assert.False(On("CreditsPage"));
		Run.Commands("tap OptionsButton", "tap SwitchToControlsPageButton", "tap SwipeChosenButton");
		Assert.Equal("SwipeActive", MatOf("SwipeChosenButton"));
	}

	[Fact]
	public void ProgressBars()
	{
		Menu(trained: true);
		Run.Commands("tap PlayButton", "tap TiltButton");
		var mesh = Run.Find<MeshFilter>("SpeedBar").mesh;
		string bars = "";
		// Blaze, Vice, Blaze: the speed bar's width at progress p is (p + 0.01) * (1 + 0.035), from any earlier progress.
		foreach (var (p, next) in new[] { (0.6f, "tap CarLeftButton"), (0.9f, "tap CarRightButton"), (0.6f, "") })
		{
			// Vertices come in pairs, and pair k / 2 must sit at x = (k / 2) * (p + 0.01) * 1.035:
			// for p 0.6 that is 0 for vertices 0 and 1 and 0.63135 for 2 and 3; for p 0.9 it is
			// 0.94185.
			Assert.All(mesh.vertices.Select((v, k) => v.x - k / 2 * (p + 0.01f) * 1.035f), d => Assert.InRange(d, -1e-4f, 1e-4f));
			// Appends the number of active handling bars for each car in turn; BLAZE, VICE, BLAZE
			// give 3, 1, 3.
			bars += Run.Find<StatBars>("HandlingBars").bars.Count(b => b.activeSelf);
			Run.Commands(next);
		}
		Assert.Equal("313", bars);
	}

	// A device that cannot tilt skips the controls popup, even with a training race left: that race is one lap
	// with equal cars. Offline, Escape on the no-net popup starts the race, and Escape no longer goes back while it loads.
	[Fact]
	public void NoTiltDeviceTrainingRaceOfflineEscape()
	{
		Menu(setup: () => SystemInfo.supportsGyroscope = SystemInfo.supportsAccelerometer = false);
		Run.Commands("tap PlayButton");
		Screens("CarSelectPane");
		Run.Commands("tap CarContinueButton", "net off", "tap RaceButton", "key escape");
		Screens("TrackSelectPane");
		Assert.True(Overlay);
		Run.Commands("key escape");
		Screens("TrackSelectPane");
		Run.Commands("wait 1");
		var race = Global.raceData;
		Assert.True(Run.Logged("level Monza loaded") && race.trackInfo.lapOverride == 1);
		Assert.All(race.opponents, o => Assert.Equal(race.playerCar.model, o.model));
	}
}
