/*
 * Spawns fixed-size scaling targets one at a time at random points on a plane, on a timer, and
 * ends the run when no pooled target is free. StartMode hides every pooled target and sets its min
 * and max scale to the same value. Update calls ResetTarget whenever timer has passed, then checks
 * for clicks that hit the backdrop. Because timer starts at zero, the first target appears on the
 * first frame after the start.
 */
using UnityEngine;

public class FastAimMode : MonoBehaviour {
	public ScalingTarget[] targetsPool;
	public float rate;
	public float scaleRate;
	public Transform player;
	public GameObject missPrefab;

	public Transform centerPoint;
	public Vector2 planeSize;

	private bool modeStarted;
	private float timer;

	void Start() {
		GameManager.getInstance.weaponsManager.Initialize(new int[] { 2 }, 0);

		if (GameManager.getInstance.difficulty != 3) {
			player.transform.position = new Vector3(-10 + 4 * GameManager.getInstance.difficulty, 4.061f, -0.337f);
		} else {
			player.transform.position = new Vector3(-10 + GameManager.getInstance.customParams[1], 4.061f, -0.337f);
		}
	}

	public void StartMode() {
		for (int i = 0; i < targetsPool.Length; i++) {
			targetsPool[i].gameObject.SetActive(false);

			if (GameManager.getInstance.difficulty != 3) {
				// Equal min and max keep the size constant: 170, 140 and 110 for difficulty 0 to
				// 2; difficulty 3 takes customParams[2].
				targetsPool[i].scaleMax = 170 - 30 * GameManager.getInstance.difficulty;
				targetsPool[i].scaleMin = 170 - 30 * GameManager.getInstance.difficulty;
			} else {
				targetsPool[i].scaleMax = GameManager.getInstance.customParams[2];
				targetsPool[i].scaleMin = GameManager.getInstance.customParams[2];
			}
		}

		modeStarted = true;
	}

	public void StopMode() {
		modeStarted = false;

		for (int i = 0; i < targetsPool.Length; i++) {
			targetsPool[i].gameObject.SetActive(false);
		}
	}

	private void BreakMode() {
		StopMode();
		GameManager.getInstance.StopMode();
	}

	void Update() {
		if (!modeStarted) {
			return;
		}

		if (Time.time > timer) {
			ResetTarget();
		}

		CheckMiss();
	}

	void ResetTarget() {
		ScalingTarget target = null;
		// The loop keeps the last inactive target it finds, not the first.
		for (int i = 0; i < targetsPool.Length; i++) {
			if (!targetsPool[i].gameObject.activeSelf) {
				target = targetsPool[i];
			}
		}

		// With every pooled target still active, the run stops and the result window opens.
		if (target == null) {
			BreakMode();
			GameManager.getInstance.resultWindow.ShowWindow();
			return;
		}

		// The offset starts from centerPoint's local position: y is spread by planeSize.y and z by
		// planeSize.x.
		var pos = centerPoint.localPosition;
		pos.y += Random.Range(-planeSize.y / 2f, planeSize.y / 2f);
		pos.z += Random.Range(-planeSize.x / 2f, planeSize.x / 2f);

		target.Activate(scaleRate, pos, false);

		if (GameManager.getInstance.difficulty != 3) {
			// The spawn interval shrinks by 0.1 s per difficulty step; with rate 1 it is 1, 0.9
			// and 0.8 s.
			timer = Time.time + (rate - 0.1f * GameManager.getInstance.difficulty);
		} else {
			timer = Time.time + GameManager.getInstance.customParams[3];
		}
	}

	void CheckMiss() {
		if (!Input.GetMouseButtonDown(0)) {
			return;
		}
		
		RaycastHit hit;
		var ray = Camera.main.ScreenPointToRay(new Vector2(Screen.width / 2, Screen.height / 2));
		if (Physics.Raycast(ray, out hit, 100f)) {
			if (hit.transform == centerPoint) {
				var miss = Instantiate(missPrefab);
				miss.SetActive(true);
				miss.transform.position = hit.point;

				Destroy(miss, 4f);
			}
		}
	}
}
