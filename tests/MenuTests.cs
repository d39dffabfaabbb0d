/*
 * Drives the mode select window through Play.Run commands and reads back its texts, sliders,
 * GameManager fields and saved files. Rows joins the input texts of whichever of Param0 to Param3
 * are active into one space-separated string such as "180 4 140 0.45", and RowsLocked requires
 * every slider and input of the customParams rows to be locked. Each test starts with Play.Fresh,
 * which deletes saved options, custom values and scores before launching, and some relaunch with
 * Host.Launch to check what was stored.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
	GameManager game { get { return GameManager.getInstance; } }

	static string Rows()
	{
		// Only active rows count, so the sniper mode with its time limit alone gives "180"; rows
		// past Param3 are never read.
		return string.Join(" ", Enumerable.Range(0, 4).Where(i => Host.Find("Param" + i).activeSelf).Select(i => Play.Text("Param" + i + "/Input/Text")));
	}

	static bool RowsLocked()
	{
		// Rows are counted by customParams.Length, not by which are active, and both the slider
		// and the input of each must be non-interactable.
		return Enumerable.Range(0, GameManager.getInstance.customParams.Length)
			.All(i => !Play.Get<Slider>("Param" + i + "/Slider").interactable && !Play.Get<InputField>("Param" + i + "/Input").interactable);
	}

	[Fact]
	public void EveryModeOpensAtMediumWithItsRowsDescriptionPreviewAndBestScore()
	{
		Play.Fresh();
		Play.Run("close MainMenu", "open ModeSelectWindow");
		// Captions of Param1 onward joined by spaces; TIME LIMIT is Param0 in every mode and is
		// checked on its own, and the sniper entry is empty.
		Dictionary<GameMode, string> captions = new Dictionary<GameMode, string>
		{
			{ GameMode.classic, "PLAYER DISTANCE MAX TARGET SIZE SCALING TIME" }, { GameMode.fast_aim, "PLAYER DISTANCE TARGETS SIZE RATE" },
			{ GameMode.lightning_gun, "X SPEED Y SPEED" }, { GameMode.penta, "TARGET SIZE TARGET SPEED" },
			{ GameMode.reflex, "PLAYER DISTANCE TARGET SIZE TARGET DELAY" }, { GameMode.simple, "TARGETS SPEED TARGET SIZE" },
			{ GameMode.sniper, "" }, { GameMode.strafing, "TARGET SPEED TARGET SIZE" },
		};
		foreach (ModeMaps maps in game.modeMaps)
		{
			Play.Run("click ModeSelectWindow ShowGameMode " + (int)maps.mode);
			Assert.Equal(maps.modeName, Play.Text("ModeSelectWindow/Title"));
			Assert.Equal(maps.menu_names, Enumerable.Range(0, maps.menu_names.Count).Select(i => Play.Text("Map" + i + "/Name")));
			Assert.Equal(maps.menu_names[0], Play.Text("ModeSelectWindow/Map"));
			Assert.Equal("MEDIUM", Play.Text("ModeSelectWindow/Difficulty"));
			Assert.Equal("TIME LIMIT", Play.Text("Param0/Caption"));
			Assert.Equal("180", Rows().Split(' ')[0]);
			Assert.Equal(captions[maps.mode], string.Join(" ", Enumerable.Range(1, game.customParams.Length - 1).Select(i => Play.Text("Param" + i + "/Caption"))));
			Assert.False(string.IsNullOrEmpty(Play.Text("ModeSelectWindow/Description")));
			Assert.Equal(maps.mode + "_preview", Play.Get<Image>("ModeSelectWindow/Preview").sprite.name);
			Assert.Equal("BEST SCORE: 0", Play.Text("ModeSelectWindow/BestScore"));
			Assert.True(RowsLocked());
		}
	}

	[Fact]
	public void PresetsSetEachModesValuesAndLockTheRows()
	{
		Play.Fresh();
		// Indexed [mode, difficulty], with modes by the integer ShowGameMode takes and Low,
		// Medium, High in that order; row 4 at Medium is the "180 4 140 0.45" that Custom starts
		// from in the next test.
		string[,] presets =
		{
			{ "180 0 450 2", "180 4 325 3", "180 8 200 2" }, { "180 0 170 0.5", "180 4 140 0.4", "180 8 110 0.3" },
			{ "180 7 1.5", "180 17 2.25", "180 27 3" }, { "180 130 4.5", "180 110 4.5", "180 90 4.5" },
			{ "180 0 170 0.5", "180 4 140 0.45", "180 8 110 0.4" }, { "180 2.5 170", "180 3.5 140", "180 4.5 110" },
			{ "180 2.5 170", "180 3.5 140", "180 4.5 110" }, { "180 2 130", "180 3 110", "180 4 90" },
		};
		string[] names = { "Low", "Medium", "High" };
		for (int mode = 0; mode < 8; mode++)
			for (int difficulty = 0; difficulty < 3; difficulty++)
			{
				// Mode 6 is never clicked, so the window still shows mode 5 while its presets are
				// applied, which is why rows 5 and 6 of presets are equal.
				if (mode != 6) Play.Run("click ModeSelectWindow ShowGameMode " + mode);
				// Custom makes the rows editable, as the next test shows, so choosing it first
				// lets RowsLocked prove that the preset locks them again.
				Play.Run("click ModeSelectWindow SetCustomDifficulty", "click ModeSelectWindow Set" + names[difficulty] + "Difficulty");
				Assert.Equal(presets[mode, difficulty], Rows());
				Assert.Equal(difficulty, game.difficulty);
				Assert.Equal(names[difficulty].ToUpper(), Play.Text("ModeSelectWindow/Difficulty"));
				Assert.True(RowsLocked());
			}
	}

	[Fact]
	public void CustomValuesAreEditedSavedAndReadBackAfterARelaunch()
	{
		Play.Fresh();
		Play.Run("click ModeSelectWindow ShowGameMode 4", "click ModeSelectWindow SetCustomDifficulty");
		Assert.Equal(3, game.difficulty);
		Assert.Equal("CUSTOM", Play.Text("ModeSelectWindow/Difficulty"));
		Assert.Equal("180 4 140 0.45", Rows());
		Assert.True(Play.Get<Slider>("Param1/Slider").interactable);
		// The slider is set first and SetParamSlider 1 then takes its value; after both,
		// customParams[1] holds 10.
		Play.Run("set Param1/Slider 10", "click ModeSelectWindow SetParamSlider 1");
		Assert.Equal(10, game.customParams[1]);
		Play.Run("set Param0/Input 90", "click ModeSelectWindow SetParamInput 0");
		// The word "fast" is no number, yet Param3 ends at 0.2 both in customParams and on the
		// slider.
		Play.Run("set Param3/Input fast", "click ModeSelectWindow SetParamInput 3");
		Assert.Equal(0.2f, game.customParams[3]);
		Assert.Equal(0.2f, Play.Get<Slider>("Param3/Slider").value);
		Assert.True(File.Exists(Application.dataPath + "/custom_modes.dat"));

		Host.Launch();
		// Mode 0 was never edited, so Custom shows its Medium values, while mode 4 reads back the
		// saved 90, 10 and 0.2 beside its unchanged 140.
		Play.Run("click ModeSelectWindow ShowGameMode 0", "click ModeSelectWindow SetCustomDifficulty");
		Assert.Equal("180 4 325 3", Rows());
		Play.Run("click ModeSelectWindow ShowGameMode 4", "click ModeSelectWindow SetCustomDifficulty");
		Assert.Equal("90 10 140 0.2", Rows());
	}

	[Fact]
	public void TheMapListShowsTheModesMapsAndPicksOne()
	{
		Play.Fresh();
		Play.Run("click ModeSelectWindow ShowGameMode 0", "close MainMenu", "open ModeSelectWindow", "click ModeSelectWindow MapsDropdownVisibilit true");
		Image[] rows = Enumerable.Range(0, 4).Select(i => Play.Get<Image>("Map" + i + "/Background")).ToArray();
		Assert.All(rows, r => Assert.True(r.gameObject.activeInHierarchy));
		// Classic lists four maps: the two end rows take the one-sided sprite, the middle rows the
		// square one, and row 0 is mirrored by a localScale.y of -1.
		Assert.Equal("dropdown_one_sided dropdown_square dropdown_square dropdown_one_sided", string.Join(" ", rows.Select(r => r.sprite.name)));
		Assert.Equal(-1, rows[0].transform.localScale.y);
		// The score is stored before SetMap 3, so picking classic_hall at Medium, difficulty 1,
		// makes the caption read 50.
		HighScoresManager.instance.SetScore(GameMode.classic, 1, "classic_hall", 50);
		Play.Run("click ModeSelectWindow SetMap 3");
		Assert.Equal("HALL", Play.Text("ModeSelectWindow/Map"));
		Assert.Equal("BEST SCORE: 50", Play.Text("ModeSelectWindow/BestScore"));
		Play.Run("click ModeSelectWindow OnPointerDown");
		Assert.All(rows, r => Assert.False(r.gameObject.activeInHierarchy));
		Play.Run("open DifficultyList", "click DifficultyList OnPointerDown");
		Assert.False(Host.Find("DifficultyList").activeSelf);

		Play.Run("click ModeSelectWindow ShowGameMode 4", "click ModeSelectWindow MapsDropdownVisibilit true");
		Assert.Equal("dropdown_rounded", rows[0].sprite.name);
		Assert.False(rows[1].gameObject.activeInHierarchy);
	}

	[Fact]
	public void StartSceneSavesCustomValuesAndTheMenuComesBackOnTheSameSelection()
	{
		Play.Fresh();
		Play.Run("click ModeSelectWindow ShowGameMode 3", "click ModeSelectWindow SetMap 2", "click ModeSelectWindow SetCustomDifficulty",
			"set Param1/Slider 60", "click ModeSelectWindow StartScene", "wait 0.1");
		Assert.Equal("penta_box_long", game.map);
		Assert.Equal(GameMode.penta, game.gameMode);
		Assert.Equal(60, game.customParams[1]);
		float[] saved;
		Assert.True(CustomModeManager.getInstance.GetCustomDifficulty(GameMode.penta, out saved));
		Assert.Equal(60, saved[1]);
		Assert.NotNull(GameObject.FindGameObjectWithTag("ModeController").GetComponent<PentaKillMode>());

		// Back from the round, the main menu stays closed and the mode window returns with the
		// same mode, map and Custom values.
		Play.Run("click GameManager ToMainMenu", "wait 0.1");
		Assert.False(Host.Find("MainMenu").activeSelf);
		Assert.True(Host.Find("ModeSelectWindow").activeSelf);
		Assert.Equal("PENTA", Play.Text("ModeSelectWindow/Title"));
		Assert.Equal("BOX LONG", Play.Text("ModeSelectWindow/Map"));
		Assert.Equal("CUSTOM", Play.Text("ModeSelectWindow/Difficulty"));
		Assert.Equal("180 60 4.5", Rows());
	}

	[Fact]
	public void TheSniperModeOpenedFirstShowsTheTimeLimitAloneAndPlaysItsCustomLength()
	{
		Play.Fresh();
		Play.Run("click ModeSelectWindow ShowGameMode 6", "click ModeSelectWindow SetCustomDifficulty");
		Assert.Equal("180", Rows());
		// After R the countdown takes about three seconds, as Play.Round waits 3.1, so a 40 second
		// limit ends between 42 and 43.2 seconds, which the two waits pin down.
		Play.Run("set Param0/Input 40", "click ModeSelectWindow SetParamInput 0", "click ModeSelectWindow StartScene", "wait 0.1", "key R", "wait 42");
		Assert.False(game.resultWindow.gameObject.activeSelf);
		Play.Run("wait 1.2");
		Assert.Equal("SNIPER", Play.Text("ResultWindow/Mode"));
		Assert.Equal("CUSTOM", Play.Text("ResultWindow/Difficulty"));
	}

	[Fact]
	public void TheMainMenuOpensTheOptionsAndQuits()
	{
		Play.Fresh();
		Play.Run("click MainMenu ShowOptions");
		Assert.True(Host.Find("OptionsWindow").activeSelf);
		Play.Run("click MainMenu CloseApllication");
		Assert.True(Application.quitRequested);
	}
}
