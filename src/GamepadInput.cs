/*
 * Polls an XInput pad through XInputDotNetPure once per frame and keeps this frame's and the
 * previous frame's state. Fire queries test only the control chosen in OptionsManager.fireButton,
 * while restart is fixed to A and the menu to Start. The Down and Up queries compare prevState
 * with state, so they report an edge only during the frame after Update has shifted the two
 * states.
 */
using UnityEngine;
using XInputDotNetPure; // Required in C#

public class GamepadInput : MonoBehaviour
{
    /// <summary>
    /// Set in Start, so it stays null until this component has started.
    /// </summary>
    public static GamepadInput getInstance;
    public GamePadState state;
    bool playerIndexSet = false;
    /// <summary>
    /// Holds (PlayerIndex)0, the enum's default, until a scan finds a connected pad.
    /// </summary>
    PlayerIndex playerIndex;
    public GamePadState prevState;


    void Start()
    {
        getInstance = this;
    }

    // Update is called once per frame
    void Update()
    {
        // The scan runs while the previous state shows no connection, which covers the first frame
        // and any frame after a disconnect. It keeps the last connected index it finds, so with
        // pads on 0 and 2 it uses 2.
        if (!prevState.IsConnected)
        {
            for (int i = 0; i < 4; ++i)
            {
                PlayerIndex testPlayerIndex = (PlayerIndex)i;
                GamePadState testState = GamePad.GetState(testPlayerIndex);
                if (testState.IsConnected)
                {
                    Debug.Log(string.Format("GamePad found {0}", testPlayerIndex));
                    playerIndex = testPlayerIndex;
                    playerIndexSet = true;
                }
            }
        }

        // Shifting before reading keeps prevState one frame behind state.
        prevState = state;
        state = GamePad.GetState(playerIndex);
    }

    /// <summary>
    /// Reports whether the chosen control is held. A trigger counts as held at any value above 0.
    /// </summary>
    public bool FireButtonPressed()
    {
        if (state.Buttons.A == ButtonState.Pressed && OptionsManager.getInstance.fireButton == GamepadFireButtons.Button_A)
        {
            return true;
        }
        if (state.Buttons.B == ButtonState.Pressed && OptionsManager.getInstance.fireButton == GamepadFireButtons.Button_B)
        {
            return true;
        }
        if (state.Buttons.X == ButtonState.Pressed && OptionsManager.getInstance.fireButton == GamepadFireButtons.Button_X)
        {
            return true;
        }
        if (state.Buttons.Y == ButtonState.Pressed && OptionsManager.getInstance.fireButton == GamepadFireButtons.Button_Y)
        {
            return true;
        }
        if (state.Triggers.Left > 0 && OptionsManager.getInstance.fireButton == GamepadFireButtons.Left_Trigger)
        {
            return true;
        }
        if (state.Triggers.Right > 0 && OptionsManager.getInstance.fireButton == GamepadFireButtons.Right_Trigger)
        {
            return true;
        }
        if (state.Buttons.LeftShoulder == ButtonState.Pressed &&
            OptionsManager.getInstance.fireButton == GamepadFireButtons.Left_Bumper)
        {
            return true;
        }
        if (state.Buttons.RightShoulder == ButtonState.Pressed &&
            OptionsManager.getInstance.fireButton == GamepadFireButtons.Right_Bumper)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Reports true on every frame the chosen control is up, not only on the release frame. A
    /// trigger counts as up only at exactly 0.
    /// </summary>
    public bool FireButtonReleased()
    {
        if (state.Buttons.A == ButtonState.Released && OptionsManager.getInstance.fireButton == GamepadFireButtons.Button_A)
        {
            return true;
        }
        if (state.Buttons.B == ButtonState.Released && OptionsManager.getInstance.fireButton == GamepadFireButtons.Button_B)
        {
            return true;
        }
        if (state.Buttons.X == ButtonState.Released && OptionsManager.getInstance.fireButton == GamepadFireButtons.Button_X)
        {
            return true;
        }
        if (state.Buttons.Y == ButtonState.Released && OptionsManager.getInstance.fireButton == GamepadFireButtons.Button_Y)
        { 
            return true; 
        }
        if (state.Triggers.Left == 0 && OptionsManager.getInstance.fireButton == GamepadFireButtons.Left_Trigger)
        {
            return true;
        }
        if (state.Triggers.Right == 0 && OptionsManager.getInstance.fireButton == GamepadFireButtons.Right_Trigger)
        {
            return true;
        }
        if (state.Buttons.LeftShoulder == ButtonState.Released && OptionsManager.getInstance.fireButton == GamepadFireButtons.Left_Bumper)
        {
            return true;
        }
        if (state.Buttons.RightShoulder == ButtonState.Released && OptionsManager.getInstance.fireButton == GamepadFireButtons.Right_Bumper)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Reports true only on the frame the chosen control goes from up to down. For example, a
    /// trigger that was 0 last frame and is 0.3 now gives true, and on the next frame prevState is
    /// 0.3, so it gives false.
    /// </summary>
    public bool FireButtonDown()
    {
        if (state.Buttons.A == ButtonState.Pressed)
        {
            if (prevState.Buttons.A == ButtonState.Released && OptionsManager.getInstance.fireButton == GamepadFireButtons.Button_A)
            {
                return true;
            } 
        }
        if (state.Buttons.B == ButtonState.Pressed)
        {
            if (prevState.Buttons.B == ButtonState.Released && OptionsManager.getInstance.fireButton == GamepadFireButtons.Button_B)
            {
                return true;
            } 
        }
        if (state.Buttons.X == ButtonState.Pressed)
        {
            if (prevState.Buttons.X == ButtonState.Released && OptionsManager.getInstance.fireButton == GamepadFireButtons.Button_X)
            {
                return true;
            }
        }
        if (state.Buttons.Y == ButtonState.Pressed)
        {
            if (prevState.Buttons.Y == ButtonState.Released && OptionsManager.getInstance.fireButton == GamepadFireButtons.Button_Y)
            {
                return true;

            }
        }
        if (state.Triggers.Left > 0)
        {
            if (prevState.Triggers.Left == 0 && OptionsManager.getInstance.fireButton == GamepadFireButtons.Left_Trigger)
            {
                return true;

            }
        }
        if (state.Triggers.Right > 0)
        {
            if (prevState.Triggers.Right == 0 && OptionsManager.getInstance.fireButton == GamepadFireButtons.Right_Trigger)
            {
                return true;

            }
        }
        if (state.Buttons.LeftShoulder == ButtonState.Pressed)
        {
            if (prevState.Buttons.LeftShoulder == ButtonState.Released && OptionsManager.getInstance.fireButton == GamepadFireButtons.Left_Bumper)
            {
                return true;

            }
        }
        if (state.Buttons.RightShoulder == ButtonState.Pressed)
        {
            if (prevState.Buttons.RightShoulder == ButtonState.Released && OptionsManager.getInstance.fireButton == GamepadFireButtons.Right_Bumper)
            {
                return true;

            }
        }

        return false;
    }
    /// <summary>
    /// A release edge on button A, used by GameManager.Update to restart.
    /// </summary>
    public bool RestartButtonUp()
    {
        if (prevState.Buttons.A == ButtonState.Pressed)
        {
            if (state.Buttons.A == ButtonState.Released)
            {
                return true;
            }
        }

        return false;
    }
    /// <summary>
    /// A press edge on button A, used by the coroutines to abort a countdown or round.
    /// </summary>
    public bool RestartButtonDown()
    {
        if (prevState.Buttons.A == ButtonState.Released)
        {
            if (state.Buttons.A == ButtonState.Pressed)
            {
                return true;
            }
        }
        return false;

    }
    /// <summary>
    /// A press edge on the Start button, used to toggle the pause panel.
    /// </summary>
    public bool MenuButtonDown()
    {
        if (prevState.Buttons.Start == ButtonState.Released)
        {
            if (state.Buttons.Start == ButtonState.Pressed)
            {
                return true;
            }
        }
        return false;

    }

}
