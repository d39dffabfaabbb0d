/*
 * Runs a mode where a growing number of scaling targets appear at random points on a plane while
 * the player has a set number of lives. StartMode resets the state. Each frame, Update refills
 * every slot up to activeTargetsCount from targetsPool, raises that count on a timer, and spawns a
 * miss marker when a click lands on the center backdrop. The public DecreaseLifes hands off to
 * GameManager.StopMode once lives reach zero. Each level-up restores lives to 5.
 */
using UnityEngine;
using System.Collections.Generic;

public class ClassicTrainingMode : MonoBehaviour, IMode {
	[Header("Targets parameters")]
	public float sizeX;
	public float sizeY;
	public Transform center;
	public float targetScaleRate;
	
	[Header("Other mode parameters")]
	public ScalingTarget[] targetsPool;
	public GameObject missPrefab;
	public int lifes;
	public int startTargetsCount;
	public int finalTargetsCount;
	public float difficultyIncreaseTime;
	public GameObject player;
	public TextMesh lifesText;
	public TextMesh levelText;

	private int activeTargetsCount;
	private float difficultyTimer;
	private bool modeStarted;

	private List<ScalingTarget> activeTargets = new List<ScalingTarget>();

	void Start() {
		GameManager.getInstance.weaponsManager.Initialize(new int[] { 2 }, 0);

		if (GameManager.getInstance.difficulty != 3) {
			// Player x is -10 plus 4 per difficulty step, so difficulty 2 gives x = -2; difficulty
			// 3 uses customParams[1] as the offset instead.
			player.transform.position = new Vector3(-10 + 4 * GameManager.getInstance.difficulty, 4.061f, -0.337f);
		} else {
			player.transform.position = new Vector3(-10 + GameManager.getInstance.customParams[1], 4.061f, -0.337f);
		}
	}

	public void StartMode() {
		activeTargetsCount = startTargetsCount;
		difficultyTimer = Time.time + difficultyIncreaseTime;
		modeStarted = true;

		activeTargets.Clear();

		gameObject.SetActive(true);

		// Lives restart at 5 on every start, overwriting whatever value lifes held before.
		lifes = 5;
		lifesText.text = "Lifes: " + lifes.ToString();
	}

	public void StopMode() {
		print("asdasd");
		modeStarted = false;

		for (int i = 0; i < activeTargets.Count; i++) {
			activeTargets[i].gameObject.SetActive(false);
		}
	}

	public void BreakMode() {
		GameManager.getInstance.StopMode();
	}

	public void DecreaseLifes() {
		lifes--;
		lifesText.text = "Lifes: " + lifes.ToString();

		if (lifes <= 0) {
			BreakMode();
		}
	}

	void Update() {
		if (!modeStarted) {
			return;
		}
		
		ActivatingTargets();
		IncreasingDifficulty();
		CheckMiss();
	}

	void ActivatingTargets() {
		for (int i = 0; i < activeTargetsCount; i++) {
			// The list grows lazily: it gets a null entry for each new index so that slot i can be
			// assigned below.
			if (activeTargets.Count <= i) {
				activeTargets.Add(null);
			}

			// A slot is refilled when it is empty or its target has gone inactive; slot i always
			// takes targetsPool[i], so the pool needs at least finalTargetsCount entries.
			if (activeTargets[i] == null || !activeTargets[i].gameObject.activeSelf) {
				activeTargets[i] = targetsPool[i];
				if (GameManager.getInstance.difficulty != 3) {
					// Max scale drops by 125 per difficulty step: 450, 325 and 200 for levels 0 to
					// 2. The position spreads y within half of sizeY and z within half of sizeX
					// around zero.
					activeTargets[i].scaleMax = 450 - 125 * GameManager.getInstance.difficulty;
					activeTargets[i].Activate(targetScaleRate, new Vector3(0.1f, Random.Range(-sizeY / 2f, sizeY / 2f), Random.Range(-sizeX / 2f, sizeX / 2f)), true);
				} else {
					activeTargets[i].scaleMax = GameManager.getInstance.customParams[2];
					activeTargets[i].Activate(GameManager.getInstance.customParams[3], new Vector3(0.1f, Random.Range(-sizeY / 2f, sizeY / 2f), Random.Range(-sizeX / 2f, sizeX / 2f)), true);
				}
			}
		}
	}

	void IncreasingDifficulty() {
		if (Time.time > difficultyTimer) {
			// Once finalTargetsCount is reached the timer is no longer pushed forward, so the
			// count and the lives stay as they are.
			if (activeTargetsCount < finalTargetsCount) {
				difficultyTimer = Time.time + difficultyIncreaseTime;
				activeTargetsCount++;
				lifes = 5;
				lifesText.text = "Lifes: " + lifes.ToString();
			}
		}

		// Levels count from 1: with startTargetsCount 2 and four active targets, this shows Level:
		// 3.
		levelText.text = "Level: " + (activeTargetsCount - startTargetsCount + 1).ToString();
	}

	void CheckMiss() {
		if (!Input.GetMouseButtonDown(0)) {
			return;
		}

		RaycastHit hit;
		// The ray goes through the middle of the screen; only a hit on the center transform counts
		// as a miss.
		var ray = Camera.main.ScreenPointToRay(new Vector2(Screen.width / 2, Screen.height / 2));
		if (Physics.Raycast(ray, out hit, 100f)) {
			if (hit.transform == center) {
				var miss = Instantiate(missPrefab);
				miss.SetActive(true);
				miss.transform.position = hit.point;

				// Each miss marker is destroyed after 4 seconds.
				Destroy(miss, 4f);
			}
		}
	}
}
