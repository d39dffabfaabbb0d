/*
 * Fills the end-of-round summary from GameManager's counters and records the score. Labels come
 * from the difficulty and mode, the average time and accuracy divide by at least one shot, and the
 * score uses the point values of the ModeMaps entry for the current mode. The score is submitted
 * to HighScoresManager before the best score is read, so the shown best already takes this round
 * into account.
 */
using UnityEngine.UI;
using System;
using UnityEngine;

public class ResultWindow : MonoBehaviour {
	public Text totalShots;
	public Text totalHits;
	public Text totalMisses;
	public Text accuracy;
	public Text avgTimePerHit;
	public Text totalScore;
	public Text bestScore;
	public Text difficulty;
	public Text mode;

	public void ShowWindow() {
		print (GameManager.getInstance.positiveScore);
		gameObject.SetActive (true);

		// Difficulty 3 is the custom setting; values outside 0 to 3 leave the label as it was.
		switch (GameManager.getInstance.difficulty) {
		case 0:
			difficulty.text = "LOW";
			break;
		case 1:
			difficulty.text = "MEDIUM";
			break;
		case 2:
			difficulty.text = "HIGH";
			break;
		case 3:
			difficulty.text = "CUSTOM";
			break;
		}

		switch (GameManager.getInstance.gameMode) {
		case GameMode.classic:
			mode.text = "CLASSIC";
			break;
		case GameMode.fast_aim:
			mode.text = "FAST AIM";
			break;
		case GameMode.lightning_gun:
			mode.text = "LIGHTNING GUN";
			break;
		case GameMode.penta:
			mode.text = "PENTA";
			break;
		case GameMode.reflex:
			mode.text = "REFLEX";
			break;
		case GameMode.simple:
			mode.text = "SIMPLE";
			break;
		case GameMode.sniper:
			mode.text = "SNIPER";
			break;
		case GameMode.strafing:
			mode.text = "STRAFING";
			break;
		}

		totalShots.text = ((int)GameManager.getInstance.totalShots).ToString ();
		totalHits.text = ((int)GameManager.getInstance.positiveScore).ToString ();
		totalMisses.text = ((int)GameManager.getInstance.negativeScore).ToString ();

		if (GameManager.getInstance.difficulty != 3) {
			// Elapsed time is the start value minus the time left. The start is 180, or
			// customParams[0] for difficulty 3. For example, 60 left after 40 shots gives 120 / 40
			// = 3 SEC.
			avgTimePerHit.text = Math.Round ((180 - GameManager.getInstance.timer) / Math.Max (GameManager.getInstance.totalShots, 1), 2).ToString () + " SEC.";
		} else {
			avgTimePerHit.text = Math.Round ((GameManager.getInstance.customParams [0] - GameManager.getInstance.timer) / Math.Max (GameManager.getInstance.totalShots, 1), 2).ToString () + " SEC.";
		}

		// 30 hits out of 40 shots shows 75 %; with no shots the divisor becomes 1 and the result
		// is 0 %.
		accuracy.text = Math.Round (GameManager.getInstance.positiveScore / Math.Max (GameManager.getInstance.totalShots, 1) * 100, 2).ToString () + " %";

		ModeMaps map = GameManager.getInstance.modeMaps.Find (t => t.mode == GameManager.getInstance.gameMode);

		// Hits and misses are cast to int before being weighted: 30 hits at 10 points minus 10
		// misses at 5 points gives 300 - 50 = 250.
		totalScore.text = ((int)GameManager.getInstance.positiveScore * map.pointsPerHit - (int)GameManager.getInstance.negativeScore * map.pointsPerMiss).ToString ();

		// Same formula as the shown total, stored under the current mode, difficulty and map.
		HighScoresManager.instance.SetScore (GameManager.getInstance.gameMode, GameManager.getInstance.difficulty, GameManager.getInstance.map, (int)GameManager.getInstance.positiveScore * map.pointsPerHit - (int)GameManager.getInstance.negativeScore * map.pointsPerMiss);

		bestScore.text = HighScoresManager.instance.GetHighscore (GameManager.getInstance.gameMode, GameManager.getInstance.difficulty, GameManager.getInstance.map).ToString ();
	}

	void Update () {
	}
}
