/*
 * Options menu controller that copies settings from the OptionsManager singleton into sliders,
 * toggles, text fields and color swatches, lets the user edit them, and writes them back.
 * PrepareWindow loads every widget, then calls the Refresh methods so captions and text fields
 * match the slider values, and then activates the window. Set methods read a typed text field,
 * clamp it to the slider's range and move the slider; Refresh methods go the other way and rebuild
 * text from sliders. Sound, music and the chosen game reach OptionsManager as soon as they change,
 * while the rest waits for SaveOptions, which stores all values, calls SaveCFG and refreshes the
 * in-game crosshair.
 */
using System.Collections.Generic;
using UnityEngine;
using XboxCtrlrInput;
using UnityEngine.UI;
using System;

public class OptionsWindow : MonoBehaviour {

	public float minCrosshairScale;
	public float maxCrosshairScale;

	public List<Image> colors;

	/// <summary>
	/// Five panels; each Show method leaves exactly one of them active.
	/// </summary>
	[Header("Sections")]
	//SELECTION BUTTONS
	public GameObject sensitivitySection;
	public GameObject crosshairSection;
	public GameObject audioSection;
	public GameObject videoSection;
	public GameObject gameSection;

	[Header("Sensitivity")]
	//SENS
	public Text game;
	public Slider sensitivitySlider;
	public InputField sensitivityText;
	public Toggle mouseInvertionX;
	public Toggle mouseInvertionY;
	//GAMEPAD
	public Toggle enableGamepad;
	public InputField gamepadSens;
	/// <summary>
	/// Shows the stored gamepad sensitivity multiplied by 30, and SaveOptions divides by 30 again,
	/// so a stored 0.5 appears here as 15.
	/// </summary>
	public Slider gamepadSensSlider;
	public Text gamepadFireButton;

	//AUDIO
	[Header("Volume")]
	public Slider soundSlider;
	public Slider musicSlider;
	public InputField soundText;
	public InputField musicText;
	public Toggle lightningGunSound;


	//CROSHAIR
	[Header("Crosshair")]
	public Image crosshairPreview;
	public Slider crosshairScaleSlider;
	public InputField crosshairScaleText;
	public Text crosshairName;
	/// <summary>
	/// Indexed by the crosshair number; SetCrosshair falls back to index 0 for numbers outside this
	/// list.
	/// </summary>
	public List<Sprite> crosshairSprites;
	public Image crosshairColorImage;

	[Header("Video")]
	//VIDEO
	public Text aspectCaption;
	public Slider aspectSlider;
	public Text resolutionCaption;
	public Slider resolutionSlider;
	public Toggle modeToggle;
	public Text qualityCaption;
	public Slider qualitySlider;
	public Text fovCaption;
	public Slider fovSlider;
	public Toggle verticalSync;
	public Slider fpsLimit;
	public InputField fpsLimitInput;

	[Header("Game")]
	//GAME
	public Text weaponText;
	public Toggle weaponToggle;
	public Toggle destroyEffectToggle;

	public Image wallsColorImage;
	public Image wallsColor2Image;
	public Image targetsColorImage;
	public Image targetsColor2Image;
	public Image missColorImage;


	/// <summary>
	/// Game whose sensitivity the slider shows; SaveOptions stores the slider value under this
	/// game.
	/// </summary>
	private Game gameType;
	/// <summary>
	/// Selected crosshair index, kept inside the sprite list by SetCrosshair and sent to
	/// OptionsManager only by SaveOptions.
	/// </summary>
	private int crosshair;

	/// <summary>
	/// Widget values are assigned first and the Refresh calls follow, because each Refresh reads
	/// the sliders and toggles to rebuild its caption or text field.
	/// </summary>
	public void PrepareWindow() {
		gameType = (Game)OptionsManager.getInstance.currentGame;
		crosshair = OptionsManager.getInstance.crosshair;

		// Also shows the sensitivity stored for that game.
		SetGame (OptionsManager.getInstance.currentGame);

		soundSlider.value = OptionsManager.getInstance.soundVolume;
		musicSlider.value = OptionsManager.getInstance.musicVolume;
		SetCrosshair (OptionsManager.getInstance.crosshair);
		crosshairScaleSlider.value = OptionsManager.getInstance.crosshairScale;
		aspectSlider.value = OptionsManager.getInstance.aspectRatio;
		weaponToggle.isOn = OptionsManager.getInstance.weaponVisibility;
		destroyEffectToggle.isOn = OptionsManager.getInstance.showDestroyEffect;
		// Colors are copied channel by channel from OptionsManager's ColorRGBA values into Unity
		// colors; SaveOptions does the reverse.
		crosshairColorImage.color = new Color (OptionsManager.getInstance.crosshairColor.r, OptionsManager.getInstance.crosshairColor.g, OptionsManager.getInstance.crosshairColor.b, OptionsManager.getInstance.crosshairColor.a);
		wallsColorImage.color = new Color (OptionsManager.getInstance.wallsColor.r, OptionsManager.getInstance.wallsColor.g, OptionsManager.getInstance.wallsColor.b, OptionsManager.getInstance.wallsColor.a);
		wallsColor2Image.color = new Color (OptionsManager.getInstance.linesColor.r, OptionsManager.getInstance.linesColor.g, OptionsManager.getInstance.linesColor.b, OptionsManager.getInstance.linesColor.a);
		targetsColorImage.color = new Color (OptionsManager.getInstance.targetColor.r, OptionsManager.getInstance.targetColor.g, OptionsManager.getInstance.targetColor.b, OptionsManager.getInstance.targetColor.a);
		targetsColor2Image.color = new Color (OptionsManager.getInstance.targetColor2.r, OptionsManager.getInstance.targetColor2.g, OptionsManager.getInstance.targetColor2.b, OptionsManager.getInstance.targetColor2.a);
		missColorImage.color = new Color (OptionsManager.getInstance.missesColor.r, OptionsManager.getInstance.missesColor.g, OptionsManager.getInstance.missesColor.b, OptionsManager.getInstance.missesColor.a);

		enableGamepad.isOn = OptionsManager.getInstance.gamepadActive;
		// The slider and its text field both get the stored value times 30, e.g. 0.5 becomes 15.
		gamepadSensSlider.value = OptionsManager.getInstance.gamepadSensitivity * 30;
		gamepadSens.text = (OptionsManager.getInstance.gamepadSensitivity * 30).ToString ();
		gamepadFireButton.text = OptionsManager.getInstance.fireButton;
		lightningGunSound.isOn = OptionsManager.getInstance.lightningGunSound;
		modeToggle.isOn = OptionsManager.getInstance.fullScreen;
		verticalSync.isOn = OptionsManager.getInstance.vertSync;
		mouseInvertionX.isOn = OptionsManager.getInstance.mouseInversionX;
		mouseInvertionY.isOn = OptionsManager.getInstance.mouseInversionY;
		fovSlider.value = OptionsManager.getInstance.fov;
		fpsLimit.value = OptionsManager.getInstance.fpsLimit;
		qualitySlider.value = OptionsManager.getInstance.quality;


		// RefreshSound and RefreshMusic also push the loaded volumes back to OptionsManager.
		RefreshSensitivity ();
		RefreshMusic ();
		RefreshSound ();
		RefreshCrosshairPreview ();

		// RefreshAspect sets the resolution slider's maximum to the last index of the chosen
		// aspect's resolution set, so the stored index is set after it.
		RefreshAspect ();
		resolutionSlider.value = OptionsManager.getInstance.resolutionIndex;
		RefreshResolution ();
		RefreshMode ();
		RefreshQuality ();
		RefreshFOV ();

		RefreshGamepadSection ();
		RefreshFPSLimit ();
		RefreshCrosshairPreview ();

		// The window becomes visible only after every widget holds the stored values.
		gameObject.SetActive (true);
	}

	/// <summary>
	/// Resets the stored options through OptionsManager, passing false, then reloads every widget
	/// from the reset values.
	/// </summary>
	public void ResetOptions() {
		OptionsManager.getInstance.ResetOptions (false);
		PrepareWindow ();
	}
 
	/// <summary>
	/// Each Show method hides all five sections and then activates one; ShowCrosshair also
	/// reapplies the current crosshair so its sprite and name are shown.
	/// </summary>
	public void ShowSensitivity() {
		sensitivitySection.SetActive (false);
		crosshairSection.SetActive (false);
		audioSection.SetActive (false);
		videoSection.SetActive (false);
		gameSection.SetActive (false);
		sensitivitySection.SetActive (true);
	}

	public void ShowCrosshair() {
		sensitivitySection.SetActive (false);
		crosshairSection.SetActive (false);
		audioSection.SetActive (false);
		videoSection.SetActive (false);
		gameSection.SetActive (false);
		crosshairSection.SetActive (true);
		SetCrosshair (crosshair);
	}

	public void ShowAudio() {
		sensitivitySection.SetActive (false);
		crosshairSection.SetActive (false);
		audioSection.SetActive (false);
		videoSection.SetActive (false);
		gameSection.SetActive (false);
		audioSection.SetActive (true);
	}

	public void ShowVideo() {
		sensitivitySection.SetActive (false);
		crosshairSection.SetActive (false);
		audioSection.SetActive (false);
		videoSection.SetActive (false);
		gameSection.SetActive (false);
		videoSection.SetActive (true);
	}

	public void ShowGame() {
		sensitivitySection.SetActive (false);
		crosshairSection.SetActive (false);
		audioSection.SetActive (false);
		videoSection.SetActive (false);
		gameSection.SetActive (false);
		gameSection.SetActive (true);
	}

	/// <summary>
	/// Values 0 to 3 pick the label. Any other value leaves the label as it was but is still
	/// stored. The game goes to OptionsManager at once, not on SaveOptions, and the slider shows
	/// the sensitivity stored for it.
	/// </summary>
	public void SetGame(int newValue) {
		this.gameType = (Game)newValue;

		switch (newValue) {
		case 0:
			this.game.text = "CS:GO";
            
			break;
		case 1:
			this.game.text = "Overwatch";
			break;
		case 2:
			this.game.text = "Battlefield 4";
			break;
		case 3:
			this.game.text = "Paladins";
			break;
		}

		OptionsManager.getInstance.SetCurrentGame (newValue);
		sensitivitySlider.value = OptionsManager.getInstance.GetSensitivity (gameType);
		RefreshSensitivity ();
	}

	/// <summary>
	/// Indices outside the sprite list fall back to 0, so 7 with five sprites shows sprite 0 and
	/// "Crosshair #1". Only indices 0 to 4 set a name, so a valid higher index keeps the previous
	/// name.
	/// </summary>
	public void SetCrosshair(int value) {
		if (value >= crosshairSprites.Count || value < 0) {
			crosshair = 0;
		} else {
			crosshair = value;
		}
		
		crosshairPreview.sprite = crosshairSprites [crosshair];

		switch (crosshair) {
		case 0:
			crosshairName.text = "Crosshair #1";
			break;
		case 1:
			crosshairName.text = "Crosshair #2";
			break;
		case 2:
			crosshairName.text = "Circle";
			break;
		case 3:
			crosshairName.text = "Dot";
			break;
		case 4:
			crosshairName.text = "Disabled";
			break;
		}
	}

	/// <summary>
	/// Empty text counts as 0, text that is not a number makes float.Parse throw before anything
	/// changes, and the result is clamped to the slider range, so typing 5 on a slider with maximum
	/// 1 gives 1.
	/// </summary>
	public void SetCrosshairScale() {
		float value;

		if (crosshairScaleText.text != string.Empty) {
			value = float.Parse (crosshairScaleText.text);			
		} else {
			value = 0;
		}

		value = Mathf.Clamp (value, crosshairScaleSlider.minValue, crosshairScaleSlider.maxValue);

		// The field shows two decimals while the slider keeps the unrounded value.
		crosshairScaleText.text = Math.Round (value, 2).ToString ();
		crosshairScaleSlider.value = value;
	}

	public void RefreshCrosshairPreview() {
		// The preview side is Screen.height / (50 - 40 × scale), so it grows with the scale: on a
		// 1080 pixel screen, scale 0.5 gives 1080 / 30 = 36 px and scale 1 gives 1080 / 10 = 108
		// px.
		crosshairPreview.rectTransform.sizeDelta = new Vector2 (Screen.height / (50f - 40f * crosshairScaleSlider.value), Screen.height / (50f - 40f * crosshairScaleSlider.value));
		crosshairScaleText.text = Math.Round (crosshairScaleSlider.value, 2).ToString ();
		// Tints the preview with the color chosen in the crosshair swatch.
		crosshairPreview.color = crosshairColorImage.color;
	}

	/// <summary>
	/// Same parse, empty-as-zero and clamp steps as SetCrosshairScale, but the text keeps the full
	/// value without rounding.
	/// </summary>
	public void SetSensitivity() {
		float value;

		if (sensitivityText.text != string.Empty) {
			value = float.Parse (sensitivityText.text);			
		} else {
			value = 0;
		}
			
		value = Mathf.Clamp (value, sensitivitySlider.minValue, sensitivitySlider.maxValue);

		sensitivityText.text = value.ToString ();
		sensitivitySlider.value = value;
	}

	/// <summary>
	/// Only rewrites the text; the sensitivity reaches OptionsManager through SaveOptions.
	/// </summary>
	public void RefreshSensitivity() {
		sensitivityText.text = sensitivitySlider.value.ToString ();
	}

	/// <summary>
	/// Works like SetSensitivity on the gamepad slider, whose values are the stored sensitivity
	/// times 30.
	/// </summary>
	public void SetSensitivityGamepad() {
		float value;

		if (gamepadSens.text != string.Empty) {
			value = float.Parse (gamepadSens.text);			
		} else {
			value = 0;
		}

		value = Mathf.Clamp (value, gamepadSensSlider.minValue, gamepadSensSlider.maxValue);

		gamepadSens.text = value.ToString ();
		gamepadSensSlider.value = value;
	}

	public void RefreshSensitivityGamepad() {
		gamepadSens.text = gamepadSensSlider.value.ToString ();
	}

	/// <summary>
	/// Hides the gamepad sensitivity row (the slider's parent) and the fire button row (the label's
	/// grandparent) while the gamepad toggle is off.
	/// </summary>
	public void RefreshGamepadSection() {
		gamepadSensSlider.transform.parent.gameObject.SetActive (enableGamepad.isOn);
		gamepadFireButton.transform.parent.parent.gameObject.SetActive (enableGamepad.isOn);
	}

	/// <summary>
	/// Same parse, empty-as-zero and clamp steps as the other Set methods, shown with two decimals.
	/// </summary>
	public void SetSound() {
		float value;

		if (soundText.text != string.Empty) {
			value = float.Parse (soundText.text);			
		} else {
			value = 0;
		}

		value = Mathf.Clamp (value, soundSlider.minValue, soundSlider.maxValue);

		soundText.text = Math.Round (value, 2).ToString ();
		soundSlider.value = value;
	}

	/// <summary>
	/// Applies the volume to OptionsManager right away, so it takes effect before SaveOptions,
	/// which sends it once more.
	/// </summary>
	public void RefreshSound() {
		OptionsManager.getInstance.SetSoundVolume (soundSlider.value);
		soundText.text = Math.Round (soundSlider.value, 2).ToString ();
	}

	public void SetMusic() {
		float value;

		if (musicText.text != string.Empty) {
			value = float.Parse (musicText.text);			
		} else {
			value = 0;
		}

		value = Mathf.Clamp (value, musicSlider.minValue, musicSlider.maxValue);

		musicText.text = Math.Round (value, 2).ToString ();
		musicSlider.value = value;
	}

	/// <summary>
	/// Like RefreshSound, the music volume reaches OptionsManager at once.
	/// </summary>
	public void RefreshMusic() {
		OptionsManager.getInstance.SetMusicVolume (musicSlider.value);
		musicText.text = Math.Round (musicSlider.value, 2).ToString ();
	}

	/// <summary>
	/// Only aspect values 0, 1 and 2 are handled; others keep the previous caption and resolution
	/// maximum. The resolution caption is rebuilt afterwards because the same slider index now
	/// points into a different set.
	/// </summary>
	public void RefreshAspect() {
		switch ((int)aspectSlider.value) {
		case 0:
			aspectCaption.text = "4 : 3";
			resolutionSlider.maxValue = ResolutionSets.mode4_3.Length-1;
			break;
		case 1:
			aspectCaption.text = "16 : 9";
			resolutionSlider.maxValue = ResolutionSets.mode16_9.Length-1;
			break;
		case 2:
			aspectCaption.text = "16 : 10";
			resolutionSlider.maxValue = ResolutionSets.mode16_10.Length-1;
			break;
		}

		RefreshResolution ();
	}

	/// <summary>
	/// Reads the resolution set of the current aspect at the slider index; RefreshAspect sets the
	/// slider maximum to that set's last index, so a set of five sizes gives indices 0 to 4, shown
	/// as width x height.
	/// </summary>
	public void RefreshResolution() {
		switch ((int)aspectSlider.value) {
		case 0:
			resolutionCaption.text = ResolutionSets.mode4_3 [(int)resolutionSlider.value].x + " x " + ResolutionSets.mode4_3 [(int)resolutionSlider.value].y;
			break;
		case 1:
			resolutionCaption.text = ResolutionSets.mode16_9 [(int)resolutionSlider.value].x + " x " + ResolutionSets.mode16_9 [(int)resolutionSlider.value].y;
			break;
		case 2:
			resolutionCaption.text = ResolutionSets.mode16_10 [(int)resolutionSlider.value].x + " x " + ResolutionSets.mode16_10 [(int)resolutionSlider.value].y;
			break;
		}
	}

	public void RefreshMode () {
		
	}

	/// <summary>
	/// Values 0 to 2 map to LOW, MEDIUM and HIGH; other values leave the caption unchanged.
	/// </summary>
	public void RefreshQuality() {
		switch ((int)qualitySlider.value) {
		case 0:
			qualityCaption.text = "LOW";
			break;
		case 1:
			qualityCaption.text = "MEDIUM";
			break;
		case 2:
			qualityCaption.text = "HIGH";
			break;
		}
	}

	public void RefreshFOV() {
		fovCaption.text = fovSlider.value.ToString ();
	}

	/// <summary>
	/// The typed limit may keep two decimals here, while RefreshFPSLimit shows a whole number and
	/// SaveOptions truncates with an int cast, so 59.7 is saved as 59.
	/// </summary>
	public void SetFPSLimit() {
		float value;

		if (fpsLimitInput.text != string.Empty) {
			value = float.Parse (fpsLimitInput.text);
		} else {
			value = 0;
		}

		value = Mathf.Clamp (value, fpsLimit.minValue, fpsLimit.maxValue);

		fpsLimitInput.text = Math.Round (value, 2).ToString ();
		fpsLimit.value = value;
	}

	public void RefreshFPSLimit() {
		fpsLimitInput.text = Math.Round (fpsLimit.value).ToString ();
	}

	public void SetWeaponVisibility() {
		if (weaponToggle.isOn) {
			weaponText.text = "SHOW WEAPON MODEL";
		} else {
			weaponText.text = "SHOW WEAPON MODEL";
		}
	}


	/// <summary>
	/// Copies every widget back into OptionsManager, converting on the way: slider floats become
	/// ints by truncation, colors become ColorRGBA and gamepad sensitivity is divided by 30.
	/// SaveCFG is called only after all fields are set, and the game UI crosshair is refreshed
	/// last.
	/// </summary>
	public void SaveOptions() {
		OptionsManager.getInstance.SetCrosshair (crosshair);
		OptionsManager.getInstance.SetCrosshairScale (crosshairScaleSlider.value);
		OptionsManager.getInstance.SetSoundVolume (soundSlider.value);
		OptionsManager.getInstance.SetMusicVolume (musicSlider.value);
		// Stored under the game selected in this window, not necessarily the one shown when it
		// opened.
		OptionsManager.getInstance.SetSensitivity (gameType, sensitivitySlider.value);
		OptionsManager.getInstance.aspectRatio = (int)aspectSlider.value;
		OptionsManager.getInstance.resolutionIndex = (int)resolutionSlider.value;
		OptionsManager.getInstance.crosshairColor = new ColorRGBA (crosshairColorImage.color.r, crosshairColorImage.color.g, crosshairColorImage.color.b, crosshairColorImage.color.a);
		OptionsManager.getInstance.weaponVisibility = weaponToggle.isOn;
		OptionsManager.getInstance.showDestroyEffect = destroyEffectToggle.isOn;
		OptionsManager.getInstance.fullScreen = modeToggle.isOn;
		OptionsManager.getInstance.vertSync = verticalSync.isOn;
		OptionsManager.getInstance.fov = (int)fovSlider.value;
		OptionsManager.getInstance.mouseInversionX = mouseInvertionX.isOn;
		OptionsManager.getInstance.mouseInversionY = mouseInvertionY.isOn;
		OptionsManager.getInstance.fpsLimit = (int)fpsLimit.value;
		OptionsManager.getInstance.wallsColor = new ColorRGBA (wallsColorImage.color.r, wallsColorImage.color.g, wallsColorImage.color.b, wallsColorImage.color.a);
		OptionsManager.getInstance.linesColor = new ColorRGBA (wallsColor2Image.color.r, wallsColor2Image.color.g, wallsColor2Image.color.b, wallsColor2Image.color.a);
		OptionsManager.getInstance.targetColor = new ColorRGBA (targetsColorImage.color.r, targetsColorImage.color.g, targetsColorImage.color.b, targetsColorImage.color.a);
		OptionsManager.getInstance.targetColor2 = new ColorRGBA (targetsColor2Image.color.r, targetsColor2Image.color.g, targetsColor2Image.color.b, targetsColor2Image.color.a);
		OptionsManager.getInstance.missesColor = new ColorRGBA (missColorImage.color.r, missColorImage.color.g, missColorImage.color.b, missColorImage.color.a);
		OptionsManager.getInstance.gamepadActive = enableGamepad.isOn;
		// A slider value of 15 is saved as 0.5.
		OptionsManager.getInstance.gamepadSensitivity = gamepadSensSlider.value / 30;
		OptionsManager.getInstance.fireButton = gamepadFireButton.text;
		OptionsManager.getInstance.lightningGunSound = lightningGunSound.isOn;
		OptionsManager.getInstance.quality = (int)qualitySlider.value;

		OptionsManager.getInstance.SaveCFG ();

		GameManager.getInstance.gameUI.RefreshCrosshair ();
	}
}
