/*
 * Moves a target in a straight line along one of its own axes. Awake records the spawn position.
 * Activate sizes the target by difficulty, returns it there, shows it and sets the speed that
 * Update applies each frame. Deactivate returns it with speed zero, and Hit reports to GameManager
 * and hides it.
 */
using UnityEngine;

public class MovingTarget : MonoBehaviour
{
	public MovingAxis axis;

	private float speed;
	private Vector3 startPoint;

	private void Awake()
	{
		startPoint = transform.position;
	}

	// Активация
	public void Activate (float inSpeed) 
	{
		if (GameManager.getInstance.difficulty != 3)
		{
			// Difficulty 0, 1 and 2 give scale 170, 140 and 110, and difficulty 3 uses
			// customParams[1].
			transform.localScale = new Vector3 (170f - 30f * GameManager.getInstance.difficulty, 170f - 30f * GameManager.getInstance.difficulty, 170f - 30f * GameManager.getInstance.difficulty);
		}
		else
		{
			transform.localScale = new Vector3 (GameManager.getInstance.customParams[1], GameManager.getInstance.customParams[1], GameManager.getInstance.customParams[1]);
		}

		transform.position = startPoint;
		gameObject.SetActive (true);

		speed = inSpeed;
	}
	// Деактивация
	public void Deactivate () 
	{
		transform.position = startPoint;
		speed = 0;
	}

	// Попадание
	public void Hit () 
	{
		GameManager.getInstance.DestroyTarget (transform);
		gameObject.SetActive (false);
	}

	void Update()
	{
		switch (axis)
		{
			case MovingAxis.x:
				{
					transform.position += transform.right * speed * Time.deltaTime;
					break;
				}
			case MovingAxis.y:
				{
					transform.position += transform.up * speed * Time.deltaTime;
					break;
				}
			case MovingAxis.z:
				{
					transform.position += transform.forward * speed * Time.deltaTime;
					break;
				}
		}
	}
}
