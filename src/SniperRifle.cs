using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Класс, отвечающий за поведение снайперской винтовки
/// </summary>
public class SniperRifle : MonoBehaviour {
	public float fireRate;

	private static Dictionary<string, int> ag;
	private int positiveScore;
	private int negativeScore;

	// Установка активности на ввод
	public void SetActive (bool val, float pts = 0) {
		// Disabling the component stops Update, so no shots or scope toggles are read.
		enabled = val;
	}

	void Update () {
		// Если нажата ЛКМ - Выстрел
		if (Input.GetMouseButtonDown (0)) {
			Fire ();
		}
		// Если нажата ПКМ - Режим снайперского прицела
		if (Input.GetMouseButtonDown (1)) {
			GameUI.getInstance.SniperScope ();
			
			// Звук снайперского прицела
			AudioControl.getInstance.PlaySound("snap_shot");
		}
	}

	// Выстрел
	private void Fire () {
		// Counts on from GameManager's totals, which every round starts from zero.
		positiveScore = (int)GameManager.getInstance.positiveScore;
		negativeScore = (int)GameManager.getInstance.negativeScore;
		RaycastHit hit;
		Ray ray = Camera.main.ScreenPointToRay(new Vector2(Screen.width / 2, Screen.height / 2));
		// Only the centre-screen ray within 1000 units counts. A ray that hits nothing or another
		// tag changes no score.
		if (Physics.Raycast(ray, out hit, 1000f)) {
			switch (hit.collider.tag) {
			case "Obstacle":
				negativeScore++;
				break;
			case "Target":
				positiveScore++;
				break;
			}
		}

		// totalShots counts only Obstacle and Target hits.
		GameManager.getInstance.positiveScore = positiveScore;
		GameManager.getInstance.negativeScore = negativeScore;

		GameManager.getInstance.totalShots = positiveScore + negativeScore;
	}
}
