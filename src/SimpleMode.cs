/*
 * Keeps one target visible at a time and picks a new random one as soon as all are hidden. Awake
 * sets up the weapon and initializes each target with factor plus difficulty, or with
 * customParams[1] at difficulty 3. StartMode hides all targets, and Update handles the rest.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class SimpleMode : MonoBehaviour, IMode {
	public SimpleTarget[] targets;
	public bool modeStarted;
	/// <summary>
	/// This starts at 0, so the first pick never chooses index 0.
	/// </summary>
	private int prevTarget;

	public float factor = 2.5f;

	void Awake() {
		GameManager.getInstance.weaponsManager.Initialize(new int[] { 2 }, 0);

		for (int i = 0; i < targets.Length; i++) {
			if (GameManager.getInstance.difficulty != 3) {
				targets[i].Init(factor + GameManager.getInstance.difficulty);
			} else {
				targets[i].Init(GameManager.getInstance.customParams[1]);
			}
		}
	}

	public void StartMode() {
		for (int i = 0; i < targets.Length; i++) {
			targets[i].gameObject.SetActive(false);
		}

		modeStarted = true;
	}

	public void StopMode() {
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

		// A new target appears only after every target is inactive.
		for (int i = 0; i < targets.Length; i++) {
			if (targets[i].gameObject.activeSelf) {
				return;
			}
		}

		targets[GetRandomTarget()].Activate();
	}

	int GetRandomTarget() {
		// Builds the indices 0 to n-1 by making a list of n zeros and setting each slot to its own
		// index.
		var indices = new List<int>(new int[targets.Length]);

		for (int i = 0; i < indices.Count; i++) {
			indices[i] = i;
		}

		// This drops the previous index, so the same target never comes twice in a row. This needs
		// at least two targets, or indices ends up empty.
		indices.Remove(prevTarget);

		int rand = indices[Random.Range(0, indices.Count)];
		prevTarget = rand;

		return rand;
	}
}
