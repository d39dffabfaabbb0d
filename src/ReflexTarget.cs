/*
 * Static target that, when hit, reports to GameManager, hides itself and tells its ReflexMode if
 * one is set.
 */
using UnityEngine;

/// <summary>
/// Статичная реакция
/// </summary>
public class ReflexTarget : MonoBehaviour
{
    public ReflexMode mode;

	void Start () 
    {
	}

	// Попадание
	public void Hit()
	{
		GameManager.getInstance.DestroyTarget(transform);
		gameObject.SetActive(false);

		if (mode != null)
        {
			mode.TargetHitted();
		}
	}
}
