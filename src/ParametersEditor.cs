using UnityEngine;

/// <summary>
/// Класс, характеризующий параметрический элемент
/// </summary>
public class Parameter {
	public string variableName; // Отображаемое имя в файле конфигурации
	public float value;			// Значение параметра
	public string uiName; 		// Имя вывода в GUI

	
}

/// <summary>
/// Класс, отвечающий за редакторование параметров игры
/// </summary>
public class ParametersEditor : MonoBehaviour {
	/// <summary>
	/// Both Unity callbacks are empty, so this component changes no game state.
	/// </summary>
	void Start () {
		
	}

	void Update () {
		
	}
}
