/*
 * Launches waves of moving targets one by one and limits the shots per wave. StartMode queues a
 * full wave. Each frame, CheckLaunch fires a random target that has not yet been launched once
 * launchTimer and a 0.15–0.3 s stagger have passed. It queues a new wave once no active target is
 * within restartDistance of startPoint. LaunchTargets refills shots; Update spends them on clicks
 * and keeps the current UsualGun disabled while none are left.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class PentaKillMode : MonoBehaviour, IMode {
	public float minSpeed;
	public float maxSpeed;
	public float restartDistance;
	public float restartDelay;
	public int shotsPerLaunch;

	public Transform startPoint;
	public MovingTarget[] targets;	

	private bool modeStarted;
	private float launchTimer;
	private float delayTimer;
	private bool needToLaunch;
	private int shots;
	private List<MovingTarget> targetsToLaunch = new List<MovingTarget>();
	private int targetIndex;
	private bool fireButtonPressed;

	void Start() {
		GameManager.getInstance.weaponsManager.Initialize(new int[] { 2 }, 0);
	}

	public void StartMode() {
		needToLaunch = true;
		// ToList copies the array, so removing launched entries leaves targets untouched.
		targetsToLaunch = targets.ToList();
		modeStarted = true;
	}

	public void StopMode() {
		for (int i = 0; i < targets.Length; i++) {
			targets[i].Deactivate();
			if (GameManager.getInstance.difficulty != 3) {
				// Scale is reset on stop: 130, 110 and 90 for difficulty 0 to 2, or
				// customParams[1] at difficulty 3.
				targets[i].transform.localScale = new Vector3(130 - 20 * GameManager.getInstance.difficulty, 130 - 20 * GameManager.getInstance.difficulty, 130 - 20 * GameManager.getInstance.difficulty);
			} else {
				targets[i].transform.localScale = new Vector3(GameManager.getInstance.customParams[1], GameManager.getInstance.customParams[1], GameManager.getInstance.customParams[1]);
			}
		}

		modeStarted = false;
	}

	private void BreakMode() {
		StopMode();
		GameManager.getInstance.StopMode();
	}

	void Update() {
		if (!modeStarted) {
			return;
		}

		CheckLaunch();

		// Only spending a shot is skipped while paused; the empty click and the gun toggle below
		// still run.
		if (!GameManager.getInstance.Pause) {
			if (Input.GetMouseButtonDown(0) ||
				(OptionsManager.getInstance.gamepadActive && GamepadInput.getInstance.FireButtonDown())) {

				// Each unpaused shot costs one. At zero, a new wave is queued after restartDelay,
				// unless one is already queued or launching, and the gun is disabled until the next
				// launch refills shots.
				shots--;
				if (shots <= 0 && !needToLaunch) {
					launchTimer = Time.time + restartDelay;
					needToLaunch = true;
					targetsToLaunch = targets.ToList();
				}

				if (shots <= 0) {
					WeaponsManager.getInstance.weapons[WeaponsManager.getInstance.currentWeapon].GetComponent<UsualGun>().SetActive(false);
				} else {
					WeaponsManager.getInstance.weapons[WeaponsManager.getInstance.currentWeapon].GetComponent<UsualGun>().SetActive(true);
				}
			}
		}

		if (Input.GetMouseButtonDown(0) ||
			(OptionsManager.getInstance.gamepadActive && GamepadInput.getInstance.FireButtonDown())) {
			// This runs after the decrement above, so the shot that brings shots to zero also
			// plays the empty click.
			if (shots <= 0) {
				AudioControl.getInstance.PlaySound("empty_click");
			}
		}

		// This runs every frame, so the gun state follows shots without a click too, for example
		// after a launch refills them.
		if (shots <= 0) {
			WeaponsManager.getInstance.weapons[WeaponsManager.getInstance.currentWeapon].GetComponent<UsualGun>().SetActive(false);
		} else {
			WeaponsManager.getInstance.weapons[WeaponsManager.getInstance.currentWeapon].GetComponent<UsualGun>().SetActive(true);
		}
	}

	void CheckLaunch() {
		if (launchTimer < Time.time && needToLaunch && delayTimer < Time.time) {
			LaunchTargets();
		}

		// A new wave is queued only once every active target is at least restartDistance from
		// startPoint.
		for (int i = 0; i < targets.Length; i++) {
			if (targets[i].gameObject.activeSelf) {
				if (Vector3.Distance(targets[i].transform.position, startPoint.position) < restartDistance) {
					return;
				}
			}
		}

		// needToLaunch stops a wave from being queued again while it is still launching.
		if (!needToLaunch) {
			launchTimer = Time.time + restartDelay;
			needToLaunch = true;

			targetsToLaunch = targets.ToList();
		}
	}

	void LaunchTargets() {
		shots = shotsPerLaunch;

		// The start sound plays only for the first target of a wave, before anything has been
		// removed from the list.
		if (targetsToLaunch.Count == targets.Length) {
			AudioControl.getInstance.PlaySound("start_game");
		}

		targetIndex = Random.Range(0, targetsToLaunch.Count);
		if (GameManager.getInstance.difficulty != 3) {
			// Normal difficulties launch at maxSpeed; difficulty 3 launches at customParams[2].
			targetsToLaunch[targetIndex].Activate(maxSpeed);
		} else {
			targetsToLaunch[targetIndex].Activate(GameManager.getInstance.customParams[2]);
		}
		targetsToLaunch.Remove(targetsToLaunch[targetIndex]);

		// A random stagger before the next target of the same wave can launch.
		delayTimer = Time.time + Random.Range(0.15f, 0.3f);

		if (targetsToLaunch.Count <= 0) {
			needToLaunch = false;
		}
	}
}
