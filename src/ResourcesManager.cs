using UnityEngine;

/// <summary>
/// Класс, отвечающий за кеширование ресурсов игры
/// </summary>
public class ResourcesManager : MonoBehaviour {
	/// <summary>
	/// Both methods are static and empty, so calling them has no effect.
	/// </summary>
	public static void FillDictionaries () {
		
	}

	public static void FillScenes () {

	}
}
