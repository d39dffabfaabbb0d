using UnityEngine;

/// <summary>
/// Класс, регулирующий цвет целей
/// </summary>
public class TargetsColorController : MonoBehaviour {
	/// <summary>
	/// Both callbacks are empty, so target colours are not set by this component.
	/// </summary>
	void Start () {
		
	}

	void Update () {
		
	}
}
