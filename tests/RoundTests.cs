/*
 * Plays scripted rounds of each game mode and checks the score counters, UI text and target
 * objects left behind. Each test calls Play.Fresh, then Play.Round with a mode index, then feeds
 * commands such as aim, mouse, hold, key and wait through Play.Run, so each assertion sees the
 * state after simulated time has passed. HitAndMiss is the shared first step: one shot on a target
 * and one on the floor.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RoundTests
{
	/// <summary>
	/// Read on every access, so a test never keeps a reference from before its own Play.Fresh call.
	/// </summary>
	GameManager game { get { return GameManager.getInstance; } }

	void HitAndMiss()
	{
		// The asserts expect exactly one hit, one miss and two shots, so this must run while the
		// round's counters are still at zero.
		Play.Run("aim Target", "mouse 0", "wait 0.3", "aim Floor", "mouse 0", "wait 0.3");
		Assert.Equal(1, game.positiveScore);
		Assert.Equal(1, game.negativeScore);
		Assert.Equal(2, game.totalShots);
	}

	[Fact]
	public void ClassicLosesALifeForEachVanishedTargetAndLevelsUp()
	{
		Play.Fresh();
		Play.Round(0, "Low");
		Assert.Equal("Lifes: 5", Play.Get<TextMesh>("Lifes").text);
		Transform first = Play.Targets.Single().transform;
		Play.Run("wait 1");
		// The position is taken after the one-second wait, so only a move caused by the hit is
		// compared.
		Vector3 spot = first.localPosition;
		HitAndMiss();
		Assert.NotEqual(spot, first.localPosition);
		Assert.Contains(Engine.Objects, g => g.name == "DestroyEffect(Clone)" && g.activeInHierarchy);
		// Four more seconds with no hit cost a life, taking 5 down to 4.
		Play.Run("wait 4");
		Assert.Equal("Lifes: 4", Play.Get<TextMesh>("Lifes").text);
		// Ten more seconds reach level 2, which puts lives back to 5 and shows two targets.
		Play.Run("wait 10");
		Assert.Equal("Level: 2", Play.Get<TextMesh>("Level").text);
		Assert.Equal("Lifes: 5", Play.Get<TextMesh>("Lifes").text);
		Assert.Equal(2, Play.Targets.Length);
	}

	[Fact]
	public void FastAimEndsWhenThePoolIsFull()
	{
		Play.Fresh();
		Play.Round(1);
		HitAndMiss();
		// The round ends by itself: still running 4 s after the shots, stopped by 7 s, with the
		// result window naming the mode.
		Play.Run("wait 4");
		Assert.True(game.gameStarted);
		Play.Run("wait 3");
		Assert.False(game.gameStarted);
		Assert.True(game.resultWindow.gameObject.activeSelf);
		Assert.Equal("FAST AIM", Play.Text("ResultWindow/Mode"));
	}

	[Fact]
	public void LightningGunScoresBeamTimeWhileTheButtonIsHeld()
	{
		Play.Fresh();
		Play.Round(2);
		// Score counts beam time, not clicks, so a 0.25 s hold is checked against a range rather
		// than an exact value.
		Play.Run("aim Target", "hold 0", "wait 0.25", "release 0");
		Assert.InRange(game.positiveScore, 2, 3);
		Play.Run("aim Floor", "hold 0", "wait 0.5", "release 0", "wait 1");
		Assert.InRange(game.negativeScore, 4, 5);
		// Every scored tick is either a hit or a miss, so the two together must equal totalShots.
		Assert.Equal(game.positiveScore + game.negativeScore, game.totalShots);
	}

	[Fact]
	public void PentaGivesEachWaveItsShots()
	{
		Play.Fresh();
		Play.Round(3);
		UsualGun gun = Play.Get<UsualGun>("UsualGun");
		Play.Run("wait 2");
		HitAndMiss();
		// Five clicks here plus the two in HitAndMiss make seven, after which the gun is disabled.
		for (int shot = 2; shot < 7; shot++)
			Play.Run("mouse 0");
		Assert.False(gun.enabled);
		// Clicks with no shots left don't put the next wave off.
		Play.Run("wait 0.5", "mouse 0", "wait 0.5", "mouse 0", "wait 0.5");
		Assert.True(gun.enabled);
	}

	[Fact]
	public void ReflexTargetHidesAfterAHitAndByItself()
	{
		Play.Fresh();
		Play.Round(4);
		GameObject target = Play.Targets.Single();
		HitAndMiss();
		// The hit hides the target at once. It returns within 0.5 s and hides again by itself
		// within another second.
		Assert.False(target.activeSelf);
		Play.Run("wait 0.5");
		Assert.True(target.activeSelf);
		Play.Run("wait 1");
		Assert.False(target.activeSelf);
	}

	[Fact]
	public void SimpleShowsAnotherTargetAfterAHit()
	{
		Play.Fresh();
		Play.Round(5);
		GameObject first = Play.Targets.Single();
		HitAndMiss();
		// Single() also checks that only one target is shown after the hit.
		Assert.NotSame(first, Play.Targets.Single());
	}

	[Fact]
	public void SniperShowsTheNextTargetAfterThePause()
	{
		Play.Fresh();
		Play.Round(6);
		// The next target appears between 0.9 and 1.1 s after the shot.
		Play.Run("key Alpha2", "aim Target", "mouse 0");
		Assert.Empty(Play.Targets);
		Play.Run("wait 0.9");
		Assert.Empty(Play.Targets);
		Play.Run("wait 0.2");
		Assert.Single(Play.Targets);
		Assert.Equal(1, game.positiveScore);
	}

	[Fact]
	public void SniperModeSwitchesWeaponsAndTheRifleCountsFromZeroEachRound()
	{
		Play.Fresh();
		Play.Round(6);
		WeaponsManager weapons = WeaponsManager.getInstance;
		Camera camera = Camera.main;
		Assert.Equal(0, weapons.currentWeapon);
		Play.Run("aim Target", "mouse 0");
		Assert.Equal(1, game.positiveScore);
		// Right clicks step the zoom from 60 to 30 to 15. Switching weapon hides weapon 0, and the
		// next shot puts the view back to 60.
		Play.Run("mouse 1");
		Assert.Equal(30, camera.fieldOfView);
		Play.Run("mouse 1");
		Assert.Equal(15, camera.fieldOfView);
		Play.Run("key Alpha2");
		Assert.Equal(2, weapons.currentWeapon);
		Assert.False(weapons.weapons[0].activeSelf);
		Play.Run("aim Floor", "mouse 0");
		Assert.Equal(60, camera.fieldOfView);
		Play.Run("key Alpha1");
		Assert.True(weapons.weapons[0].activeSelf);

		// The 3.2 s wait covers the restart countdown, so the floor shot is the new round's only
		// miss.
		Play.Run("key R", "wait 3.2", "aim Floor", "mouse 0");
		Assert.Equal(0, game.positiveScore);
		Assert.Equal(1, game.negativeScore);
	}

	[Fact]
	public void StrafingTargetMovesSidewaysAndStaysWhenHit()
	{
		Play.Fresh();
		Play.Round(7);
		GameObject target = Play.Targets.Single();
		Vector3 start = target.transform.position;
		HitAndMiss();
		Assert.True(target.activeSelf);
		Play.Run("wait 2");
		Vector3 moved = target.transform.position;
		Assert.True(Vector3.Distance(start, moved) > 0.1f);
		Assert.Equal(start.y, moved.y, 2);
	}

	[Fact]
	public void CountdownStartsTheRoundAndTheTimerEndOpensTheResults()
	{
		Play.Fresh();
		// Three seconds after R the round runs, and the results open between 179.5 and 180.1 s
		// after that.
		Play.Run("click ModeSelectWindow ShowGameMode 5", "click ModeSelectWindow StartScene", "wait 0.1");
		Assert.Equal("PRESS R TO START", Play.Text("GameUI/Message"));
		Play.Run("key R");
		Assert.Equal("GAME START IN: 3", Play.Text("GameUI/Message"));
		Play.Run("wait 1");
		Assert.Equal("GAME START IN: 2", Play.Text("GameUI/Message"));
		Play.Run("wait 2.1");
		Assert.True(game.gameStarted);
		Assert.False(Host.Find("GameUI/Message").activeSelf);
		Play.Run("wait 179.5");
		Assert.False(game.resultWindow.gameObject.activeSelf);
		Play.Run("wait 0.6");
		Assert.True(game.resultWindow.gameObject.activeSelf);
		Assert.Equal("0", Play.Text("GameUI/Timer"));
	}

	[Fact]
	public void RestartZeroesTheRound()
	{
		Play.Fresh();
		Play.Round(5);
		HitAndMiss();
		// Restart zeroes the counters at once. After the 3 s countdown the round runs again with
		// the timer back at 180.
		Play.Run("wait 2", "key R");
		Assert.Equal(0, game.positiveScore);
		Assert.Equal(0, game.negativeScore);
		Assert.Equal(0, game.totalShots);
		Assert.False(game.gameStarted);
		Assert.Equal("0", Play.Text("GameUI/Hits"));
		Play.Run("wait 3.1");
		Assert.True(game.gameStarted);
		Assert.Equal(180, game.timer, 0);
	}

	[Fact]
	public void PauseFreezesTheRoundAndLeadsBackToTheMenu()
	{
		Play.Fresh();
		Play.Round(0);
		GameObject target = Play.Targets.Single();
		// While paused, the timer, target scale and lives stay fixed and the cursor is shown.
		// Resuming lets the timer fall by more than 0.9 in one second.
		Play.Run("key Escape");
		Assert.True(Host.Find("PauseMenu").activeSelf);
		float timer = game.timer;
		Vector3 scale = target.transform.localScale;
		Play.Run("wait 3");
		Assert.Equal(timer, game.timer);
		Assert.Equal(scale.x, target.transform.localScale.x);
		Assert.Equal("Lifes: 5", Play.Get<TextMesh>("Lifes").text);
		Assert.True(Cursor.visible);
		Play.Run("key Escape", "wait 1");
		Assert.False(Host.Find("PauseMenu").activeSelf);
		Assert.True(game.timer < timer - 0.9f);

		// Leaving for the menu must set timeScale back to 1 and hide the game UI and every weapon.
		Play.Run("key Escape", "click GameManager ToMainMenu", "wait 0.1");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(game.sceneLoaded);
		Assert.False(game.gameUI.gameObject.activeSelf);
		Assert.True(Host.Find("ModeSelectWindow").activeSelf);
		Assert.All(WeaponsManager.getInstance.weapons, w => Assert.False(w.activeSelf));
	}
}
