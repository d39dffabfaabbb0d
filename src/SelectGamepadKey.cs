/*
 * Captures which gamepad control the player wants to fire with and writes its name into a label.
 * PrepareSetup saves the current label, shows a prompt and enables the component, so Update polls
 * input each frame until one control or another key is seen, then disables it again.
 */
using UnityEngine.UI;
using UnityEngine;
using XInputDotNetPure;

/// <summary>
/// Label texts for the capturable fire controls; the chosen one becomes the fire button text that
/// OptionsWindow saves.
/// </summary>
public static class GamepadFireButtons {
	public static string Button_A = "Button A";
	public static string Button_B = "Button B";
	public static string Button_X = "Button X";
	public static string Button_Y = "Button Y";
	public static string Left_Trigger = "Left Trigger";
	public static string Right_Trigger = "Right Trigger";
	public static string Left_Bumper = "Left Bumper";
	public static string Right_Bumper = "Right Bumper";
}

public class SelectGamepadKey : MonoBehaviour {
	public Text fireButtonText;

	private string previousKey;

	public void PrepareSetup() {
		previousKey = fireButtonText.text;
		fireButtonText.text = "PRESS ANY BUTTON";
		enabled = true;
	}
	

	/// <summary>
	/// Checks run in a fixed order and the first match wins, so pressing A and B together picks A.
	/// Any trigger value above 0 counts as pressed. Any other key or mouse button restores the
	/// saved label and ends the capture.
	/// </summary>
	void Update () {
		if (GamepadInput.getInstance.state.Buttons.A == ButtonState.Pressed) {
			fireButtonText.text = GamepadFireButtons.Button_A;
			enabled = false;
		} else if (GamepadInput.getInstance.state.Buttons.B == ButtonState.Pressed) {
			fireButtonText.text = GamepadFireButtons.Button_B;
			enabled = false;
		} else if (GamepadInput.getInstance.state.Buttons.X == ButtonState.Pressed) {
			fireButtonText.text = GamepadFireButtons.Button_X;
			enabled = false;
		} else if (GamepadInput.getInstance.state.Buttons.Y == ButtonState.Pressed) {
			fireButtonText.text = GamepadFireButtons.Button_Y;
			enabled = false;
		} else if (GamepadInput.getInstance.state.Triggers.Right > 0) {
			fireButtonText.text = GamepadFireButtons.Right_Trigger;
			enabled = false;
		} else if (GamepadInput.getInstance.state.Triggers.Left > 0) {
			fireButtonText.text = GamepadFireButtons.Left_Trigger;
			enabled = false;
		} else if (GamepadInput.getInstance.state.Buttons.LeftShoulder == ButtonState.Pressed) {
			fireButtonText.text = GamepadFireButtons.Left_Bumper;
			enabled = false;
		} else if (GamepadInput.getInstance.state.Buttons.RightShoulder == ButtonState.Pressed) {
			fireButtonText.text = GamepadFireButtons.Right_Bumper;
			enabled = false;
		} else if (Input.anyKey) {
			fireButtonText.text = previousKey;
			enabled = false;
		}
	}
}
