/*
 * Checks the options window and how its stored values act in a round: the defaults it shows, one
 * section shown at a time, clamping of typed values, the resolutions each aspect offers, saving
 * and relaunching, the gamepad fire button, and mouse and pad look. The options property and Value
 * look up the current objects on each call, so they follow a relaunch. Each test starts with
 * Play.Fresh, and the look tests play rounds through Play.Round.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using XInputDotNetPure;
using Xunit;

public class OptionsTests
{
	static OptionsManager options { get { return OptionsManager.getInstance; } }

	static float Value(string slider) { return Play.Get<Slider>(slider).value; }

	[Fact]
	public void TheWindowShowsTheStoredOptionsOneSectionAtATime()
	{
		Play.Fresh();
		Play.Run("click MainMenu ShowOptions");
		Assert.True(Host.Find("OptionsWindow").activeSelf);
		// Defaults after a fresh launch: sensitivity 3 for CS:GO, both volumes 0.7, 16:9 at 1920 x
		// 1080, a 300 FPS limit, FOV 60, and the fire button row hidden while the gamepad is off.
		Assert.Equal("CS:GO", Play.Text("Sensitivity/Game"));
		Assert.Equal("3", Play.Text("SensitivityInput/Text"));
		Assert.Equal("0.7", Play.Text("SoundInput/Text"));
		Assert.Equal("0.7", Play.Text("MusicInput/Text"));
		Assert.Equal("16 : 9", Play.Text("Video/Aspect"));
		Assert.Equal("1920 x 1080", Play.Text("Video/Resolution"));
		Assert.Equal("HIGH", Play.Text("Video/Quality"));
		Assert.Equal("300", Play.Text("FpsLimitInput/Text"));
		Assert.Equal(60, Value("FovSlider"));
		Assert.Equal("3", Play.Text("GamepadSensInput/Text"));
		Assert.Equal("Right Trigger", Play.Text("FireButton/Text"));
		Assert.False(Host.Find("FireButtonRow").activeSelf);
		Assert.Equal("Crosshair #1", Play.Text("Crosshair/Name"));

		string[] sections = { "Sensitivity", "Crosshair", "Audio", "Video", "Game" };
		string[] objects = { "Sensitivity", "Crosshair", "Audio", "Video", "GameSettings" };
		foreach (string section in sections)
		{
			Play.Run("click OptionsWindow Show" + section);
			// The Game section is the GameSettings object, and exactly one of the five objects may
			// be active after each click.
			Assert.Equal(new[] { objects[System.Array.IndexOf(sections, section)] }, objects.Where(o => Host.Find("OptionsWindow/" + o).activeSelf));
		}
		Play.Run("set SensitivityInput 5", "click OptionsWindow SetSensitivity", "click OptionsWindow SaveOptions");
		string[] games = { "CS:GO", "Overwatch", "Battlefield 4", "Paladins" };
		// Counting down ends on CS:GO; the 5 saved for game 0 shows only there and the other games
		// keep 3, so each game holds its own sensitivity.
		for (int game = 3; game >= 0; game--)
		{
			Play.Run("click OptionsWindow SetGame " + game);
			Assert.Equal(games[game], Play.Text("Sensitivity/Game"));
			Assert.Equal(game, options.currentGame);
			Assert.Equal(game == 0 ? "5" : "3", Play.Text("SensitivityInput/Text"));
		}
	}

	[Fact]
	public void TypedValuesStayInRangeAndAnEmptyFieldCountsAsZero()
	{
		Play.Fresh();
		Play.Run("click MainMenu ShowOptions", "set SensitivityInput 50", "click OptionsWindow SetSensitivity");
		// 50 is held at the top of the range, 20; an empty field counts as 0 and is raised to the
		// bottom, 0.1, which the input then shows.
		Assert.Equal(20, Value("SensitivitySlider"));
		Play.Run("set SensitivityInput", "click OptionsWindow SetSensitivity");
		Assert.Equal(0.1f, Value("SensitivitySlider"));
		Assert.Equal("0.1", Play.Text("SensitivityInput/Text"));
		Play.Run("set GamepadSensInput 100", "click OptionsWindow SetSensitivityGamepad", "set FpsLimitInput 10", "click OptionsWindow SetFPSLimit");
		// Gamepad sensitivity tops out at 30 and the FPS limit starts at 30, so 100 and 10 both
		// land on 30.
		Assert.Equal(30, Value("GamepadSensSlider"));
		Assert.Equal(30, Value("FpsLimitSlider"));

		Play.Run("set SoundInput", "click OptionsWindow SetSound", "click OptionsWindow RefreshSound", "set MusicInput 2", "click OptionsWindow SetMusic", "click OptionsWindow RefreshMusic");
		// An empty sound field gives 0 and a music value of 2 is cut to 1, which RefreshMusic
		// carries to the music source.
		Assert.Equal(0, options.soundVolume);
		Assert.Equal(1, options.musicVolume);
		Assert.Equal(1, AudioControl.getInstance.music.volume);

		Play.Run("set ScaleInput 0.456", "click OptionsWindow SetCrosshairScale");
		// The field shows two decimals but the preview uses 0.456: its width is screen height over
		// 50 - 40 × scale, here 1080 / 31.76 ≈ 34.005.
		Assert.Equal("0.46", Play.Text("ScaleInput/Text"));
		Play.Run("click OptionsWindow RefreshCrosshairPreview");
		Image preview = Play.Get<Image>("Crosshair/Preview");
		Assert.Equal(1080f / (50f - 40f * 0.456f), preview.rectTransform.sizeDelta.x, 3);
		Assert.Equal(Play.Get<Image>("Crosshair/Color").color, preview.color);

		Play.Run("click OptionsWindow SetCrosshair 3");
		Assert.Equal("Dot", Play.Text("Crosshair/Name"));
		Assert.Equal("dot", preview.sprite.name);
		Play.Run("click OptionsWindow SetCrosshair 7");
		Assert.Equal("Crosshair #1", Play.Text("Crosshair/Name"));
		Assert.Equal("cross_1", preview.sprite.name);
	}

	[Fact]
	public void TheAspectPicksTheResolutionsOffered()
	{
		Play.Fresh();
		Play.Run("click MainMenu ShowOptions");
		string[] largest = { "2048 x 1536", "3840 x 2160", "2880 x 1800" };
		for (int aspect = 0; aspect < 3; aspect++)
		{
			// 99 is past the end of every list and the slider stops at the last index, so the
			// caption names the aspect's largest resolution; for 16:10, shown last, that index is
			// 10.
			Play.Run("set AspectSlider " + aspect, "click OptionsWindow RefreshAspect", "set ResolutionSlider 99", "click OptionsWindow RefreshResolution");
			Assert.Equal(largest[aspect], Play.Text("Video/Resolution"));
		}
		Assert.Equal(10, Value("ResolutionSlider"));
		Assert.Equal("16 : 10", Play.Text("Video/Aspect"));
		// The stored 4:3 resolution comes back although 16:9, with fewer resolutions, was shown last.
		Play.Run("set AspectSlider 0", "click OptionsWindow RefreshAspect", "set ResolutionSlider 11", "click OptionsWindow SaveOptions",
			"set AspectSlider 1", "click OptionsWindow RefreshAspect", "close OptionsWindow", "click MainMenu ShowOptions");
		Assert.Equal("2048 x 1536", Play.Text("Video/Resolution"));
	}

	[Fact]
	public void TheVideoSectionCaptionsTheFovThatIsStored()
	{
		Play.Fresh();
		Play.Run("click MainMenu ShowOptions");
		Assert.Equal("60", Play.Text("Video/Fov"));
		Play.Run("set FovSlider 90", "click OptionsWindow SaveOptions");
		Host.Launch();
		Play.Run("click MainMenu ShowOptions");
		Assert.Equal("90", Play.Text("Video/Fov"));
	}

	[Fact]
	public void SavedOptionsApplyAndComeBackOnTheNextLaunch()
	{
		Play.Fresh();
		// All settings change before one SaveOptions, which applies them at once; ResolutionSlider
		// 2 under 4:3 gives 1024 x 768, and scale 1 makes the dot 768 / (50 - 40) = 76.8 wide.
		Play.Run("click MainMenu ShowOptions", "set FovSlider 90", "set QualitySlider 0", "set VerticalSync on", "set FpsLimitSlider 144",
			"set AspectSlider 0", "click OptionsWindow RefreshAspect", "set ResolutionSlider 2", "set WeaponModel off", "set DestroyEffectToggle off",
			"click OptionsWindow SetCrosshair 3", "set ScaleSlider 1", "set InvertX on", "set LightningGunSound off", "click OptionsWindow SaveOptions");
		Assert.Equal(0, QualitySettings.qualityLevel);
		Assert.Equal(1, QualitySettings.vSyncCount);
		Assert.Equal(144, Application.targetFrameRate);
		Assert.Equal(1024, Screen.width);
		Assert.Equal(768, Screen.height);
		Image crosshair = GameManager.getInstance.gameUI.targeter;
		Assert.Equal("dot", crosshair.sprite.name);
		Assert.Equal(768f / 10f, crosshair.rectTransform.sizeDelta.x, 3);
		Assert.Equal(0.3897f, crosshair.color.r);
		Assert.All(WeaponsManager.getInstance.GetComponentsInChildren<MeshRenderer>(true), r => Assert.False(r.enabled));

		Host.Launch();
		Assert.NotNull(options.floorColor);
		Assert.Equal(90, options.fov);
		Assert.Equal(0, options.quality);
		Assert.Equal(144, options.fpsLimit);
		Assert.Equal(0, options.aspectRatio);
		Assert.Equal(2, options.resolutionIndex);
		Assert.Equal(3, options.crosshair);
		Assert.False(options.weaponVisibility);
		Assert.False(options.showDestroyEffect);
		Assert.True(options.mouseInversionX);
		Assert.False(options.lightningGunSound);
		Assert.Equal(1024, Screen.width);
		// In a round the stored FOV reaches the main camera, and with the destroy effect off a hit
		// leaves no DestroyEffect(Clone).
		Play.Round(5);
		Assert.Equal(90, Camera.main.fieldOfView);
		Play.Run("aim Target", "mouse 0");
		Assert.DoesNotContain(Engine.Objects, g => g.name == "DestroyEffect(Clone)");

		Play.Run("click GameManager ToMainMenu", "wait 0.1", "click MainMenu ShowOptions", "click OptionsWindow ResetOptions");
		Assert.Equal(60, Value("FovSlider"));
		Assert.Equal("1920 x 1080", Play.Text("Video/Resolution"));
		Assert.Equal("Crosshair #1", Play.Text("Crosshair/Name"));
		Assert.False(Play.Get<Toggle>("InvertX").isOn);
		Assert.True(Play.Get<Toggle>("WeaponModel").isOn);
	}

	[Fact]
	public void TheFireButtonIsTakenFromThePadAndAKeyCancels()
	{
		Play.Fresh();
		Play.Run("click MainMenu ShowOptions", "set EnableGamepad on", "click OptionsWindow RefreshGamepadSection");
		Assert.True(Host.Find("FireButtonRow").activeSelf);
		Assert.True(Host.Find("GamepadSensitivityRow").activeSelf);
		// PrepareSetup asks for a pad button; pad X is taken and turns SelectGamepadKey off, while
		// a keyboard key cancels and leaves Button X.
		Play.Run("click FireButtonRow PrepareSetup");
		Assert.Equal("PRESS ANY BUTTON", Play.Text("FireButton/Text"));
		Play.Run("pad X");
		Assert.Equal("Button X", Play.Text("FireButton/Text"));
		Assert.False(Play.Get<SelectGamepadKey>("FireButtonRow").enabled);
		Play.Run("click FireButtonRow PrepareSetup", "key Space");
		Assert.Equal("Button X", Play.Text("FireButton/Text"));
		Play.Run("click OptionsWindow SaveOptions");
		Assert.Equal("Button X", options.fireButton);
		Assert.True(options.gamepadActive);
	}

	static float Yaw() { return Host.Find("Player").transform.eulerAngles.y; }

	[Fact]
	public void MouseLookFollowsTheGamesSensitivityTheFovAndTheInversion()
	{
		Play.Fresh();
		Play.Round(6);
		float yaw = Yaw();
		Play.Run("look 10 0");
		// Turning is mouse units × sensitivity × the game's factor: 10 × 3 × 0.44 = 13.2 degrees
		// for CS:GO.
		Assert.Equal(yaw + 10 * 3 * 0.44f, Yaw(), 2);
		Play.Run("look 0 5");
		// Moving the mouse by 5 on Y pitches the camera by -6.6 degrees, which eulerAngles wraps
		// to 353.4.
		Assert.Equal(360 - 5 * 3 * 0.44f, Camera.main.transform.localEulerAngles.x, 2);
		float[] factors = { 0.44f, 0.132f, 0.132f, 0.183112f };
		for (int game = 1; game < 4; game++)
		{
			// SetGame is clicked mid-round; after the short wait the next look uses that game's
			// factor.
			Play.Run("click OptionsWindow SetGame " + game, "wait 0.05");
			yaw = Yaw();
			Play.Run("look 10 0");
			Assert.Equal(yaw + 10 * 3 * factors[game], Yaw(), 2);
		}
		// After mouse 1 the turn is halved: 10 × 3 × 0.183112 / 2 ≈ 2.747 degrees.
		Play.Run("mouse 1", "wait 0.05");
		yaw = Yaw();
		Play.Run("look 10 0");
		Assert.Equal(yaw + 10 * 3 * factors[3] / 2, Yaw(), 2);
		options.mouseInversionX = true;
		Play.Run("wait 0.05");
		yaw = Yaw();
		Play.Run("look 10 0");
		Assert.Equal(yaw - 10 * 3 * factors[3] / 2, Yaw(), 2);

		// Escape stops mouse look and frees and shows the cursor.
		Play.Run("key Escape");
		yaw = Yaw();
		Play.Run("look 10 10");
		Assert.Equal(yaw, Yaw());
		Assert.True(Cursor.visible);
		Assert.Equal(CursorLockMode.None, Cursor.lockState);
	}

	[Fact]
	public void WithTheGamepadOnTheMouseIsIgnoredAndThePadsStickTurnsTheView()
	{
		Play.Fresh();
		options.gamepadActive = true;
		Play.Round(5);
		float yaw = Yaw();
		Play.Run("look 10 0", "aim Target", "mouse 0", "wait 0.5");
		// With the pad on, a mouse click at a target fires no shot.
		Assert.Equal(0, GameManager.getInstance.totalShots);
		Play.Run("aim Floor");
		yaw = Yaw();
		Play.Run("pad stick 1 0");
		// A full stick push right in one step turns by gamepadSensitivity degrees.
		Assert.Equal(yaw + options.gamepadSensitivity, Yaw(), 3);
	}

	[Fact]
	public void InARoundThePadFiresRestartsAndPauses()
	{
		Play.Fresh();
		options.gamepadActive = true;
		Play.Run("click ModeSelectWindow ShowGameMode 5", "click ModeSelectWindow StartScene", "wait 0.1");
		GameManager game = GameManager.getInstance;
		Assert.Equal("PRESS A BUTTON TO START", Play.Text("GameUI/Message"));
		// A starts the countdown; RT fires while mouse 0 does not, Start toggles the pause, and A
		// during the round resets the score and the start.
		Play.Run("pad A", "wait 3.2");
		Assert.True(game.gameStarted);
		Play.Run("aim Target", "mouse 0");
		Assert.Equal(0, game.totalShots);
		Play.Run("pad RT");
		Assert.Equal(1, game.positiveScore);
		Play.Run("pad Start", "wait 0.05");
		Assert.True(game.Pause);
		Play.Run("pad Start", "wait 0.05");
		Assert.False(game.Pause);
		Play.Run("pad A", "wait 0.05");
		Assert.Equal(0, game.positiveScore);
		Assert.False(game.gameStarted);

		Play.Run("click GameManager ToMainMenu", "wait 0.1");
		Play.Round(2);
		Play.Run("aim Target");
		for (int press = 0; press < 8; press++)
			Play.Run("pad RT");
		Assert.True(game.positiveScore >= 1);
		GamePadState pad = GamePad.GetState(PlayerIndex.One);
		pad.Triggers.Right = 1;
		// The trigger is held by writing the pad state, so the lightning gun sound plays at the
		// sound volume; it is released below.
		GamePad.SetState(PlayerIndex.One, pad);
		Play.Run("wait 0.05");
		Assert.Equal(options.soundVolume, Play.Get<AudioSource>("LightningGun").volume);
		pad.Triggers.Right = 0;
		GamePad.SetState(PlayerIndex.One, pad);

		Play.Run("click GameManager ToMainMenu", "wait 0.1");
		Play.Round(3);
		Play.Run("wait 2");
		for (int press = 0; press < 7; press++)
			Play.Run("pad RT");
		Assert.False(Play.Get<UsualGun>("UsualGun").enabled);
	}
}
