using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Точка пути цели
[System.Serializable]
public class TargetWaypoint
{
	public float pause;													// Задержка
	public AnimationCurve posX;											// Движение по X
	public AnimationCurve posY;											// Движение по Y
}

// Поведения цели
[System.Serializable]
public class TargetBehaviour
{
    public string name;
	public TargetWaypoint[] waypoints;									// Набор точек пути
}

/// <summary>
/// Класс, описывающий цель
/// </summary>
public class Target : MonoBehaviour
{
	// Режим, для которого используется цель
	public SniperMode sniperMode;

	// Набор поведений цели
	public TargetBehaviour[] behaviours;
	
	// Текущее поведение цели
	private int behIndex;
	// Текущая точка пути
	private int wpIndex;							// Индекс точки пути

	// Таймер задержки
	private float pauseTimer;						// Таймер задержки
	// Таймер кривой
	private float curveTimer;

	// Базовая позиция
	private Vector3 basePos;

    /// <summary>
    /// Инициализация цели
    /// </summary>
	public void InitTarget()
	{
		// Must run before ActivateRandom, since curve values are offsets from this position.
		basePos = transform.localPosition;
	}

	/// <summary>
	/// Активация цели на случайном поведении
	/// </summary>
    public void ActivateRandom()
    {
        // Random.Range with ints excludes the upper bound, so the index is valid whenever
        // behaviours is non-empty.
        behIndex = Random.Range(0, behaviours.Length);

        gameObject.SetActive (true);

		StartCoroutine (RunBehaviour ());
		wpIndex = 0;
    }

	/// <summary>
	/// Деактивация цели
	/// </summary>
	public void Deactivate()
	{
		StopCoroutine (RunBehaviour ());
		// Deactivating the object also stops every coroutine running on it, and OnDisable then
		// notifies sniperMode.
		gameObject.SetActive (false);
	}

	/// <summary>
	/// Событие "Попадание"
	/// </summary>
	public void Hit()
	{
		GameManager.getInstance.DestroyTarget (transform);
		gameObject.SetActive (false);
	}

	/// <summary>
	/// Событие "Деактивация цели"
	/// </summary>
	void OnDisable()
	{
		// Runs on every deactivation, including Hit and Deactivate, so sniperMode must be
		// assigned.
		sniperMode.NextTargetReady ();
	}

	/// <summary>
	/// Корутин цели
	/// </summary>
	IEnumerator RunBehaviour()
	{
		wpIndex = 0;

		// Цикл выполнения поведения
		while (wpIndex < behaviours [behIndex].waypoints.Length)
		{
			// Инициализация переменных для прохождения точки пути
			pauseTimer = behaviours[behIndex].waypoints [wpIndex].pause;

			curveTimer = 0f;
			
			// Цикл обработки смещения по кривой
			while (curveTimer <= 1f) 
			{
				// X and Y follow the curves as offsets from basePos. Z keeps its current local
				// value.
				transform.localPosition = new Vector3 (behaviours[behIndex].waypoints [wpIndex].posX.Evaluate (curveTimer) + basePos.x,
					behaviours[behIndex].waypoints [wpIndex].posY.Evaluate (curveTimer) + basePos.y,
					transform.localPosition.z);
				
				// Each curve plays in 1/(difficulty + 1) seconds: 1 s at difficulty 0 and about
				// 0.33 s at 2.
				curveTimer += Time.deltaTime * (GameManager.getInstance.difficulty + 1);
				yield return 0;
			}

			// Цикл обработки задержки
			while (pauseTimer > 0f) 
			{
				// Then holds still for the waypoint's pause, in seconds.
				pauseTimer -= Time.deltaTime;
				yield return 0;
			}

			// Переход к следующей точке пути
			yield return 0;
			wpIndex++;
		}

		// Цель достигла последней точки пути

		// Уведомление об этом в скрипт режима
		sniperMode.NextTargetReady ();
		
		// Деактивация цели
		gameObject.SetActive (false);
		
		yield break;
	}
}
