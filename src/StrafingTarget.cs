using UnityEngine;

/// <summary>
/// Класс строфинг цели
/// </summary>
public class StrafingTarget : MonoBehaviour {
	// Инициализация
	void Start () {
		// Установка размера цели в зависимости от сложности

		if (GameManager.getInstance.difficulty != 3)
		{
			// Size is set once in Start: 0 gives 130, 1 gives 110 and 2 gives 90. Later difficulty
			// changes don't resize it.
			transform.localScale = new Vector3 (130f - 20f * GameManager.getInstance.difficulty, 130f - 20f * GameManager.getInstance.difficulty, 130f - 20f * GameManager.getInstance.difficulty);
		}
		else
		{
			transform.localScale = new Vector3 (GameManager.getInstance.customParams[2], GameManager.getInstance.customParams[2], GameManager.getInstance.customParams[2]);
		}
    }
	// Событие "Попадание"
	public void Hit () {
		// A hit reports through HitTarget and leaves the object active.
		GameManager.getInstance.HitTarget (transform);
	}
}
