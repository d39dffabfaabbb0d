/*
 * Checks a first launch from no saved files: options.dat gets the default options, options.cfg has
 * one line, the theme track plays and the main menu shows; then a crosshair saved with SaveCFG
 * comes back after Host.Launch in a new OptionsManager, with options.cfg at two lines.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class LaunchTests
{
	[Fact]
	public void FirstLaunchSavesDefaultsPlaysTheThemeAndShowsTheMenu_SecondReadsTheFile()
	{
		Play.Fresh();
		OptionsManager options = OptionsManager.getInstance;
		Assert.True(File.Exists(Play.Saves + "/options.dat"));
		Assert.Equal(60, options.fov);
		Assert.Equal(0, options.crosshair);
		Assert.Equal(0.7f, options.soundVolume);
		Assert.Equal(0.7f, options.musicVolume);
		Assert.Equal("Right Trigger", options.fireButton);
		Assert.Equal("Track", AudioControl.getInstance.music.clip.name);
		Assert.True(AudioControl.getInstance.music.isPlaying);
		Assert.Single(File.ReadAllLines(Application.dataPath + "/options.cfg"));
		Assert.Contains("MainMenu/Title: AIM TRAINING", Play.Run("show"));

		options.SetCrosshair(3);
		options.SaveCFG();
		Host.Launch();
		Assert.NotSame(options, OptionsManager.getInstance);
		Assert.Equal(3, OptionsManager.getInstance.crosshair);
		Assert.Equal(60, OptionsManager.getInstance.fov);
		Assert.Equal(2, File.ReadAllLines(Application.dataPath + "/options.cfg").Length);
	}
}
