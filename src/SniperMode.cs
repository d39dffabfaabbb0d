/*
 * Activates one random target at a time and waits pauseBetweenTargets after each NextTargetReady
 * call before picking the next. StartMode sets readyForNext while timer is zero or already past,
 * so the first target appears at once. After each activation readyForNext stays false until
 * NextTargetReady is called again.
 */
using UnityEngine;

public class SniperMode : MonoBehaviour, IMode {
	public float pauseBetweenTargets;
	public Target[] targets;

	private bool modeStarted;
	private float timer;
	private bool readyForNext;
	
	void Start() {
		GameManager.getInstance.weaponsManager.Initialize(new int[] { 0, 2 }, 0);

		for (int i = 0; i < targets.Length; i++) {
			targets[i].InitTarget();
		}
	}

	public void StartMode() {
		modeStarted = true;
		readyForNext = true;
	}

	public void StopMode() {
		for (int i = 0; i < targets.Length; i++) {
			targets[i].Deactivate();
		}

		modeStarted = false;
	}

	private void BreakMode() {
		StopMode();
		GameManager.getInstance.StopMode();
	}

	public void NextTargetReady() {
		readyForNext = true;
		timer = pauseBetweenTargets + Time.time;
	}

	void Update() {
		if (!modeStarted) {
			return;
		}

		Timer();
	}

	void Timer() {
		if (readyForNext) {
			if (timer < Time.time) {
				// The same target can be picked twice in a row.
				int rand = Random.Range(0, targets.Length);
				targets[rand].ActivateRandom();

				readyForNext = false;
			}
		}
	}
}
