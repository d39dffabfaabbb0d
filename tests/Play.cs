using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts each test from no saved files: options.dat and the custom values under a temporary HOME,
/// highscores.dat and options.cfg removed.
/// </summary>
public static class Play
{
	static readonly string home = Path.Combine(Path.GetTempPath(), "aim-trainer-tests");

	static Play() { Environment.SetEnvironmentVariable("HOME", home); }

	public static string Saves { get { return Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "/My Games/Aim Hero"; } }
	public const string HighScores = "/My Games/Aim Hero/highscores.dat";

	public static void Fresh()
	{
		if (Directory.Exists(home)) Directory.Delete(home, true);
		Directory.CreateDirectory(home + "/Documents");
		File.Delete(HighScores);
		File.Delete(Application.dataPath + "/options.cfg");
		Host.Launch();
	}

	/// <summary>Runs the commands; returns what the last one shows.</summary>
	public static string Run(params string[] commands)
	{
		string shown = "";
		foreach (string command in commands) shown = Host.Run(command);
		return shown;
	}

	public static string Text(string name) { return Host.Find(name).GetComponent<Text>().text; }
}
