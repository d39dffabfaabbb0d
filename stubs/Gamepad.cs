// Stand-ins for the XInput gamepad library (XInputDotNetPure), Standard Assets' MouseLook
// (UnityStandardAssets.Characters.FirstPerson), and the namespaces XboxCtrlrInput and
// UnityStandardAssets.ImageEffects, which the scripts only name in using lines.
using System;
using UnityEngine;
using XInputDotNetPure;

namespace XInputDotNetPure
{
	public enum PlayerIndex { One, Two, Three, Four }
	public enum ButtonState { Released, Pressed }

	public struct GamePadButtons { public ButtonState A, B, X, Y, Start, Back, LeftShoulder, RightShoulder; }
	public struct GamePadTriggers { public float Left, Right; }
	public struct GamePadThumbStick { public float X, Y; }
	public struct GamePadThumbSticks { public GamePadThumbStick Left, Right; }

	public struct GamePadState
	{
		public bool IsConnected;
		public GamePadButtons Buttons;
		public GamePadTriggers Triggers;
		public GamePadThumbSticks ThumbSticks;
	}

	/// <summary>No pad is connected until the host plugs one in and sets its state.</summary>
	public static class GamePad
	{
		static GamePadState[] pads = new GamePadState[4];
		public static GamePadState GetState(PlayerIndex playerIndex) { return pads[(int)playerIndex]; }
		public static void SetState(PlayerIndex playerIndex, GamePadState state) { pads[(int)playerIndex] = state; }
		internal static void Reset() { pads = new GamePadState[4]; }
	}
}

namespace XboxCtrlrInput { /// <summary>Only named in using lines.</summary>
	public static class Placeholder { } }

namespace UnityStandardAssets.ImageEffects { /// <summary>Only named in using lines.</summary>
	public static class Placeholder { } }

namespace UnityStandardAssets.Characters.FirstPerson
{
	/// <summary>Turns the character about y and the camera about x by the mouse, or by the pad's right stick.</summary>
	[Serializable]
	public class MouseLook
	{
		public float XSensitivity = 2f;
		public float YSensitivity = 2f;
		public bool gamepad;

		public void Init(Transform character, Transform camera) { }

		public void SetSensitivity(float x, float y, bool useGamepad)
		{
			XSensitivity = x;
			YSensitivity = y;
			gamepad = useGamepad;
		}

		public void LookRotation(Transform character, Transform camera)
		{
			GamePadThumbStick stick = GamePad.GetState(PlayerIndex.One).ThumbSticks.Right;
			float yRot = (gamepad ? stick.X : Input.GetAxis("Mouse X")) * XSensitivity;
			float xRot = (gamepad ? stick.Y : Input.GetAxis("Mouse Y")) * YSensitivity;
			character.localRotation *= Quaternion.Euler(0f, yRot, 0f);
			camera.localRotation *= Quaternion.Euler(-xRot, 0f, 0f);
		}

		public void SetCursorLock(bool value)
		{
			Cursor.lockState = value ? CursorLockMode.Locked : CursorLockMode.None;
			Cursor.visible = !value;
		}
	}
}
