/*
 * Grows a target from scaleMin to scaleMax over scaleSpeed seconds after Activate places it. With
 * deactivate set, it then shrinks back over the same time. When the shrink ends, it sends
 * DecreaseLifes to targetMode if set and hides itself. Hit reports to GameManager and hides it.
 */
using UnityEngine;

/// <summary>
/// Масштабирующаяся цель
/// </summary>
public class ScalingTarget : MonoBehaviour
{
	public float scaleMin;
	public float scaleMax;
	
	public GameObject targetMode;

	/// <summary>
	/// Used as a duration: each grow or shrink phase lasts this many seconds.
	/// </summary>
	private float scaleSpeed;
	private float timer;

	private bool scalingUp;
	private bool deactiveAfterScale;

	// Активация
	public void Activate (float speed, Vector3 pos, bool deactivate)
	{
		transform.localPosition = pos;
		transform.localScale = new Vector3 (scaleMin, scaleMin, scaleMin);

		deactiveAfterScale = deactivate;

		scaleSpeed = speed;
		timer = Time.time;
		scalingUp = true;
			
		gameObject.SetActive (true);
	}
	// Попадание
	public void Hit ()
	{
		GameManager.getInstance.DestroyTarget (transform);
		gameObject.SetActive (false);
	}

	void Update () 
	{
		if (Time.time > timer + scaleSpeed && scalingUp && deactiveAfterScale)
		{
			scalingUp = false;
			timer = Time.time;
		} 
		else if (Time.time > timer + scaleSpeed && !scalingUp)
		{
			if (targetMode != null) targetMode.SendMessage ("DecreaseLifes");
			gameObject.SetActive(false);
		}

		if (scalingUp)
		{
			// Lerp clamps its factor at 1, so without deactivate the target stays at scaleMax.
			transform.localScale = Vector3.Lerp (new Vector3 (scaleMin, scaleMin, scaleMin),
				new Vector3 (scaleMax, scaleMax, scaleMax), (Time.time - timer) / scaleSpeed);
		}
		else
		{
			transform.localScale = Vector3.Lerp (new Vector3 (scaleMax, scaleMax, scaleMax),
				new Vector3 (scaleMin, scaleMin, scaleMin), (Time.time - timer) / scaleSpeed);
		}
	}
}
