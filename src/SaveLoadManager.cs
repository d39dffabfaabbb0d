/*
 * Sets itself as the shared instance on Awake, then appends one empty line to options.cfg in the
 * application's data folder, creating the file if absent, and prints that folder's path.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;

/// <summary>
/// Класс, отвечающий за загрузку/выгрузку файла конфигурации
/// </summary>
public class SaveLoadManager : MonoBehaviour {
	private Dictionary<string, string> extractedXml;

	private static SaveLoadManager _instance;
	public static SaveLoadManager getInstance { get { return _instance; } }

	private SaveLoadManager () {}

	void Awake () {
		_instance = this;

		LoadCFG();
	}

	// Загрузка
	private void LoadCFG () {
		print (Application.dataPath);

		StreamWriter writer = new StreamWriter (Application.dataPath + "/options.cfg", true);

		writer.WriteLine ();
		writer.Close ();

		print (writer.ToString ());
	}	
}
