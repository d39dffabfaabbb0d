/*
 * Plays rounds to their end and checks the result window and the best scores HighScoresManager
 * keeps per mode, difficulty and map, across relaunches and after a highscores.dat that cannot be
 * parsed. Result reads a text under ResultWindow by name.
 */
using System.IO;
using System.Linq;
using Xunit;

public class ResultTests
{
	static string Result(string name) { return Play.Text("ResultWindow/" + name); }

	[Fact]
	public void RoundEndShowsTheResultsAndKeepsTheBestScore()
	{
		Play.Fresh();
		// A 15 second custom round of the simple mode with two hits and one miss.
		Play.Run("click ModeSelectWindow ShowGameMode 5", "click ModeSelectWindow SetCustomDifficulty", "set Param0/Input 15", "click ModeSelectWindow SetParamInput 0",
			"click ModeSelectWindow StartScene", "wait 0.1", "key R", "wait 3.1",
			"aim Target", "mouse 0", "wait 0.3", "aim Target", "mouse 0", "wait 0.3", "aim Floor", "mouse 0", "wait 15");
		Assert.Equal("SIMPLE", Result("Mode"));
		Assert.Equal("CUSTOM", Result("Difficulty"));
		Assert.Equal("3", Result("Shots"));
		Assert.Equal("2", Result("Hits"));
		Assert.Equal("1", Result("Misses"));
		Assert.Equal("66.67 %", Result("Accuracy"));
		// The custom TIME LIMIT is the round's length.
		Assert.Equal(System.Math.Round((15 - GameManager.getInstance.timer) / 3, 2) + " SEC.", Result("AverageTime"));
		// With the timer near 0 at the end, (15 - timer) / 3 is about 5.
		Assert.StartsWith("5", Result("AverageTime"));
		Assert.Equal("15", Result("Score"));
		Assert.Equal("15", Result("BestScore"));

		// R restarts from the result window; one miss scores -5 and leaves the best at 15.
		Play.Run("key R", "wait 3.1", "aim Floor", "mouse 0", "wait 15");
		Assert.Equal("-5", Result("Score"));
		Assert.Equal("15", Result("BestScore"));

		Host.Launch();
		Play.Run("click ModeSelectWindow ShowGameMode 5", "click ModeSelectWindow SetCustomDifficulty");
		Assert.Equal("BEST SCORE: 15", Play.Text("ModeSelectWindow/BestScore"));
	}

	[Fact]
	public void AFullRoundOf60ShotsAveragesThreeSeconds()
	{
		Play.Fresh();
		Play.Round(5, "High");
		// The High round lasts 180 seconds, so 60 shots give 180 / 60 = 3 SEC.
		for (int shot = 0; shot < 60; shot++)
			Play.Run("aim Floor", "mouse 0", "wait 2.95");
		Play.Run("wait 2");
		Assert.Equal("60", Result("Shots"));
		Assert.Equal("3 SEC.", Result("AverageTime"));
		Assert.Equal("HIGH", Result("Difficulty"));
	}

	[Fact]
	public void TheBestScoreIsAddedRaisedOnlyByAHigherScoreAndReadBack()
	{
		Play.Fresh();
		HighScoresManager.instance.SetScore(GameMode.reflex, 3, "reflex_hall", 40);
		// A lower 30 leaves 40, and the 70 for difficulty 0 is kept apart; Low is difficulty 0, so
		// the window shows 70.
		Assert.Equal(40, HighScoresManager.instance.GetHighscore(GameMode.reflex, 3, "reflex_hall"));
		HighScoresManager.instance.SetScore(GameMode.reflex, 3, "reflex_hall", 30);
		Assert.Equal(40, HighScoresManager.instance.GetHighscore(GameMode.reflex, 3, "reflex_hall"));
		HighScoresManager.instance.SetScore(GameMode.reflex, 0, "reflex_hall", 70);
		Host.Launch();
		Assert.Equal(40, HighScoresManager.instance.GetHighscore(GameMode.reflex, 3, "reflex_hall"));
		Assert.Equal(70, HighScoresManager.instance.GetHighscore(GameMode.reflex, 0, "reflex_hall"));
		Play.Run("click ModeSelectWindow ShowGameMode 4", "click ModeSelectWindow SetLowDifficulty");
		Assert.Equal("BEST SCORE: 70", Play.Text("ModeSelectWindow/BestScore"));
	}

	[Fact]
	public void AnUnreadableFileStartsAFreshTableForEveryMap()
	{
		Play.Fresh();
		HighScoresManager.instance.SetScore(GameMode.reflex, 1, "reflex_hall", 40);
		// After the unparsable file the launch starts over: the old 40 is gone and each map of
		// every mode appears three times in the new file.
		File.WriteAllText(Play.HighScores, "{ not json");
		Host.Launch();
		Assert.Equal(0, HighScoresManager.instance.GetHighscore(GameMode.reflex, 1, "reflex_hall"));
		string table = File.ReadAllText(Play.HighScores);
		foreach (ModeMaps maps in GameManager.getInstance.modeMaps)
			foreach (string map in maps.scene_names)
				Assert.Equal(3, table.Split("\"map\":\"" + map + "\"").Length - 1);
	}

	[Fact]
	public void BackToTheMenuFromTheResultsLeavesOnlyTheModeWindow()
	{
		Play.Fresh();
		Play.Round(1);
		Play.Run("wait 181");
		Assert.Equal("FAST AIM", Result("Mode"));
		Play.Run("click GameManager ToMainMenu", "wait 0.1");
		// Every shown line is under ModeSelectWindow, so nothing of the result window stays shown.
		Assert.All(Host.Show().Split('\n'), line => Assert.StartsWith("ModeSelectWindow/", line));
	}

	[Fact]
	public void ASniperRoundNamesItsMode()
	{
		Play.Fresh();
		Play.Round(6);
		// After the countdown the Medium sniper round lasts 180 seconds, so 181 reach its end.
		Play.Run("wait 181");
		Assert.Equal("SNIPER", Result("Mode"));
	}
}
