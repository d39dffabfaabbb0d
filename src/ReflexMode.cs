/*
 * Shows one target at a random point on a plane for a timed span, hides it, then shows it again
 * after a pause. Update hides an active target when timer expires and calls ResetTarget once the
 * pause of the hidden target has run out. The public TargetHitted hides the target early and
 * starts the pause. The shown span and the hidden span both take their length from notActiveTime
 * and the difficulty, or from customParams[3].
 */
using UnityEngine;

public class ReflexMode : MonoBehaviour, IMode {
	public Transform centerPoint;
	public Vector2 planeSize;
	public GameObject target;
	public Transform player;
	public GameObject missPrefab;

	public float activeTime;
	public float notActiveTime;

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
		target.SetActive(false);
		modeStarted = true;

		if (GameManager.getInstance.difficulty != 3) {
			// Scale is 170, 140 and 110 for difficulty 0 to 2.
			target.transform.localScale = new Vector3(170 - 30 * GameManager.getInstance.difficulty, 170 - 30 * GameManager.getInstance.difficulty, 170 - 30 * GameManager.getInstance.difficulty);
		} else {
			target.transform.localScale = new Vector3(GameManager.getInstance.customParams[2], GameManager.getInstance.customParams[2], GameManager.getInstance.customParams[2]);
		}
	}

	public void StopMode() {
		modeStarted = false;
		target.SetActive(false);
	}

	private void BreakMode() {
		StopMode();
		GameManager.getInstance.StopMode();
	}

	void Update() {
		if (!modeStarted) {
			return;
		}

		// If the span expires while the target is shown, the target is hidden and the pause
		// begins; the check below then fails on this frame because timer was just pushed forward.
		if (Time.time > timer) {
			if (target.activeSelf) {
				target.SetActive(false);
				if (GameManager.getInstance.difficulty != 3) {
					// The span shrinks by 0.05 s per difficulty step; with notActiveTime 0.8 it is
					// 0.8, 0.75 and 0.7 s.
					timer = Time.time + notActiveTime - 0.05f * GameManager.getInstance.difficulty;
				} else {
					timer = Time.time + GameManager.getInstance.customParams[3];
				}
			}
		}

		if (!target.activeSelf) {
			if (Time.time > timer) {
				ResetTarget();
			}
		}

		CheckMiss();
	}

	public void TargetHitted() {
		target.SetActive(false);
		if (GameManager.getInstance.difficulty != 3) {
			timer = Time.time + notActiveTime - 0.05f * GameManager.getInstance.difficulty;
		} else {
			timer = Time.time + GameManager.getInstance.customParams[3];
		}
	}

	void ResetTarget() {
		// The offset starts from the world position of centerPoint, not its local position.
		var pos = centerPoint.position;
		pos.y += Random.Range(-planeSize.y / 2f, planeSize.y / 2f);
		pos.z += Random.Range(-planeSize.x / 2f, planeSize.x / 2f);

		target.transform.position = pos;
		target.SetActive(true);

		if (GameManager.getInstance.difficulty != 3) {
			timer = Time.time + notActiveTime - 0.05f * GameManager.getInstance.difficulty;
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
			// A click that hits the backdrop spawns a miss marker that lasts 4 seconds.
			if (hit.transform == centerPoint) {
				var miss = Instantiate(missPrefab);
				miss.SetActive(true);
				miss.transform.position = hit.point;

				Destroy(miss, 4f);
			}
		}
	}
}
