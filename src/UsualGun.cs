/*
 * Fires a hitscan shot from the screen center on mouse or gamepad input, counts hits, misses and
 * shots in GameManager, and swaps the weapon material to show whether the fire-rate cooldown has
 * passed. fireTimer holds the time after which the next shot is allowed.
 */
using UnityEngine;
using XboxCtrlrInput;

public class UsualGun : MonoBehaviour {
	public float fireRate;
	public LayerMask targetLayer;

	[Header("Rendering parameters")]
	public MeshRenderer weaponRenderer;
	public Material readyToFire;
	public Material reloading;

	private float fireTimer;

	private bool fireButtonPressed;

	/// <summary>
	/// Disabling shows the reloading material at once; enabling shows the ready material only if
	/// the cooldown has already passed.
	/// </summary>
	public void SetActive(bool val) {
		fireButtonPressed = false;
		enabled = val;

		if(!val)
		weaponRenderer.material = reloading;
		else if (Time.time >= fireTimer)
		weaponRenderer.material = readyToFire;
	}
	
	void Update () {
		if (GameManager.getInstance.Pause || !GameManager.getInstance.gameStarted)
			return;


		// Only one input source is read, chosen by the gamepadActive option, and either needs the
		// cooldown to have passed.
		if (Input.GetMouseButtonDown(0) && Time.time > fireTimer && !OptionsManager.getInstance.gamepadActive) {
			Fire ();
		} else if (GamepadInput.getInstance.FireButtonDown () && Time.time > fireTimer && OptionsManager.getInstance.gamepadActive) {
			Fire ();
		}

		if (Time.time < fireTimer) {
			weaponRenderer.material = reloading;
		} else {
			weaponRenderer.material = readyToFire;
		}
	}

	void Fire() {
		RaycastHit info;
		Ray ray = Camera.main.ScreenPointToRay (new Vector2 (Screen.width/2, Screen.height/2));

		// A ray of 1000 units; hitting a collider not tagged Target, or nothing at all, counts as
		// a miss.
		if (Physics.Raycast (ray, out info, 1000)) {
			if (info.collider.tag == "Target") {
				info.collider.gameObject.SendMessage ("Hit");
				GameManager.getInstance.positiveScore++;
			} else {
				GameManager.getInstance.negativeScore++;
			}
		} else {
			GameManager.getInstance.negativeScore++;
		}

		GameManager.getInstance.totalShots++;

		print ("asdasdasd");
		// With fireRate 0.5, a shot at 10.0 s blocks the next one until after 10.5 s.
		fireTimer = Time.time + fireRate;
		GameUI.getInstance.ResetSniperScope ();
		AudioControl.getInstance.PlaySound ("gun_shot");
		WeaponsManager.getInstance.Recoil ();
	}
}
