using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts each test from no saved files: options.dat under a temporary HOME; highscores.dat,
/// options.cfg and custom_modes.dat removed.
/// </summary>
public static class Play
{
	static readonly string home = Path.Combine(Path.GetTempPath(), "aim-trainer-tests");

	static Play() { Environment.SetEnvironmentVariable("HOME", home); }

	static readonly string shared = Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments) + "/My Games";

	/// <summary>The folder that the game made for options.dat.</summary>
	public static string Saves { get { return Directory.GetDirectories(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "/My Games").Single(); } }

	/// <summary>highscores.dat, in the folder of the same name under the shared documents.</summary>
	public static string HighScores { get { return shared + "/" + Path.GetFileName(Saves) + "/highscores.dat"; } }

	public static void Fresh()
	{
		if (Directory.Exists(home)) Directory.Delete(home, true);
		Directory.CreateDirectory(home + "/Documents");
		if (Directory.Exists(shared))
			foreach (string scores in Directory.GetFiles(shared, "highscores.dat", SearchOption.AllDirectories)) File.Delete(scores);
		File.Delete(Application.dataPath + "/options.cfg");
		File.Delete(Application.dataPath + "/custom_modes.dat");
		Host.Launch();
		UnityEngine.Random.InitState(1);
	}

	/// <summary>Runs the commands; returns what the last one shows.</summary>
	public static string Run(params string[] commands)
	{
		string shown = "";
		foreach (string command in commands) shown = Host.Run(command);
		return shown;
	}

	public static string Text(string name) { return Host.Find(name).GetComponent<Text>().text; }

	public static T Get<T>(string name) { return Host.Find(name).GetComponent<T>(); }

	public static GameManager Game { get { return GameManager.getInstance; } }

	/// <summary>The active targets of the map.</summary>
	public static GameObject[] Targets { get { return Engine.Objects.Where(g => g.tag == "Target" && g.activeInHierarchy).ToArray(); } }

	/// <summary>Picks the mode, difficulty (Low, Medium, High, Custom) and map, loads it and counts down to the round.</summary>
	public static void Round(int mode, string difficulty = "Medium", int map = 0)
	{
		Run("click ModeSelectWindow ShowGameMode " + mode, "click ModeSelectWindow Set" + difficulty + "Difficulty",
			"click ModeSelectWindow SetMap " + map, "click ModeSelectWindow StartScene", "wait 0.1", "key R", "wait 3.1");
	}
}
