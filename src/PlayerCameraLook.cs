/*
 * Turns the player's body and camera through a MouseLook from mouse or gamepad input. Each frame,
 * while GameManager is paused, it frees the cursor and stops. Otherwise it locks the cursor once
 * the scene is loaded, rotates, and then hands MouseLook a sensitivity from OptionsManager, scaled
 * by field of view and the inversion settings.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using UnityStandardAssets.Characters.FirstPerson;

/// <summary>
/// Класс, отвечающий за поворот камеры игрока
/// </summary>
public class PlayerCameraLook : MonoBehaviour
{
    public Camera playerCamera;

	public Vector2 sensitivity;					// Чувствительность мыши
	
    [SerializeField] private MouseLook mouseLook;	// Поворот
	/// <summary>
	/// Set to -1 or 1 every frame from the options, and multiplied into the sensitivity.
	/// </summary>
	private float xInverse;							// Инверсивность по X
	private float yInverse;							// Инверсивность по Y


    private void Start()
    {
		// Инициализация
        mouseLook.Init (transform, playerCamera.transform);

		// Установка режима FoV
		Camera.main.fieldOfView = OptionsManager.getInstance.fov;
    }

	
    private void Update()
    {
		// Если игра на паузе
		if (GameManager.getInstance.Pause) {
			mouseLook.SetCursorLock (false);
			return;
		} else {
			if (GameManager.getInstance.sceneLoaded) { // Если сцена загружена
				mouseLook.SetCursorLock (true);
			}
		}


		// Поворота мыши
        mouseLook.LookRotation (transform, playerCamera.transform);


		// Инверторы мыши
		if (OptionsManager.getInstance.mouseInversionX)
			xInverse = -1f;
		else
			xInverse = 1f;

		if (OptionsManager.getInstance.mouseInversionY)
			yInverse = -1f;
		else
			yInverse = 1f;


		// Установка чувствительности поворота
		if (!OptionsManager.getInstance.gamepadActive) {
			// Sensitivity scales with the current field of view over the configured one, so a
			// narrower view turns slower: with fov 60 and the camera at 30, a sensitivity of 2
			// becomes 1. Since this runs after LookRotation, the new value takes effect next
			// frame.
			mouseLook.SetSensitivity (OptionsManager.getInstance.GetSensitivity () * (Camera.main.fieldOfView / OptionsManager.getInstance.fov) * xInverse,
				OptionsManager.getInstance.GetSensitivity () * (Camera.main.fieldOfView / OptionsManager.getInstance.fov) * yInverse, false);
		} else {
			mouseLook.SetSensitivity (OptionsManager.getInstance.gamepadSensitivity * (Camera.main.fieldOfView / OptionsManager.getInstance.fov) * xInverse,
				OptionsManager.getInstance.gamepadSensitivity * (Camera.main.fieldOfView / OptionsManager.getInstance.fov) * yInverse, true);
		}
		
    }
}
