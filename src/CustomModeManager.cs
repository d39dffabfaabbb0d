using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// The custom parameter values of one mode.
/// </summary>
[Serializable]
public class CustomDifficulty
{
	public GameMode mode;
	public float[] values;
}

[Serializable]
class CustomDifficultiesData
{
	public List<CustomDifficulty> difficulties;
}

/// <summary>
/// Singleton keeping the custom parameter values per mode. They are saved with JsonUtility in
/// Application.dataPath, beside options.cfg, and read back when it wakes.
/// </summary>
public class CustomModeManager : MonoBehaviour
{
	private List<CustomDifficulty> difficulties = new List<CustomDifficulty>();

	private static CustomModeManager _instance;
	public static CustomModeManager getInstance { get { return _instance; } }

	void Awake()
	{
		if (_instance != null) {
			DestroyImmediate (gameObject);
			return;
		}
		_instance = this;
		LoadCustomDifficulties ();
	}

	/// <summary>
	/// True with the saved values of a mode that has them, else false.
	/// </summary>
	public bool GetCustomDifficulty(GameMode mode, out float[] values)
	{
		CustomDifficulty saved = difficulties.Find (t => t.mode == mode);
		values = saved != null ? saved.values : null;
		return saved != null;
	}

	/// <summary>
	/// Keeps a copy, so later changes to the caller's array are not taken.
	/// </summary>
	public void SetCustomDifficulty(GameMode mode, float[] values)
	{
		difficulties.RemoveAll (t => t.mode == mode);
		difficulties.Add (new CustomDifficulty () { mode = mode, values = (float[])values.Clone () });
	}

	public void SaveCustomDifficulties()
	{
		CustomDifficultiesData data = new CustomDifficultiesData () { difficulties = difficulties };
		File.WriteAllText (Application.dataPath + "/custom_modes.dat", JsonUtility.ToJson (data));
	}

	/// <summary>
	/// A missing or unreadable file leaves no saved values.
	/// </summary>
	void LoadCustomDifficulties()
	{
		if (!File.Exists (Application.dataPath + "/custom_modes.dat"))
			return;
		try
		{
			CustomDifficultiesData data = JsonUtility.FromJson<CustomDifficultiesData> (File.ReadAllText (Application.dataPath + "/custom_modes.dat"));
			if (data != null && data.difficulties != null)
				difficulties = data.difficulties;
		}
		catch (ArgumentException)
		{
		}
	}
}
