/*
 * Plays runs on the track and checks the score, obstacles, coins, controls, the three bonuses,
 * pausing and crashing. Helpers find the obstacles still alive and pick the next one far enough
 * ahead. Steer turns the camera towards a given angle until a condition holds, so crashes and
 * pickups happen by flying into things. Bonuses are saved before Play so the run starts with them.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests : Game
{
	/// <summary>
	/// Obstacle.collection may be null before a run. The Where drops entries whose objects were
	/// destroyed, since a destroyed Unity object tests false.
	/// </summary>
	static Obstacle[] Obstacles => (Obstacle.collection ?? new Obstacle[0]).Where(o => o).ToArray();
	/// <summary>
	/// Distance ahead along the looped track, in points, wrapping at 165: obstacle 2 seen from
	/// point 160 is 7 ahead. Anything within 3 points is skipped, and the nearest of the rest is
	/// taken.
	/// </summary>
	static Obstacle NextObstacle => Obstacles.Where(o => Mathf.Repeat(o.num - Globals.track.nearestPointNumber, 165) > 3).OrderBy(o => Mathf.Repeat(o.num - Globals.track.nearestPointNumber, 165)).First();

	static Coin[] Coins(Transform obstacle) => obstacle.Cast<Transform>().Select(t => t.GetComponent<Coin>()).Where(c => c).ToArray();

	void GiveBonuses(int time, int push, int live)
	{
		Globals.timeBonus = time;
		Globals.pushBonus = push;
		Globals.liveBonus = live;
		Sys.SaveCoins();
	}

	/// <summary>
	/// Waits up to 300 frames for an obstacle more than 3 points ahead, then steers at its first
	/// collider until the run leaves the game state.
	/// </summary>
	void CrashIntoNextObstacle()
	{
		Assert.True(Until(() => Obstacles.Any(o => Mathf.Repeat(o.num - Globals.track.nearestPointNumber, 165) > 3), 300));
		Obstacle ob = NextObstacle;
		Assert.True(Steer(() => AngleOf(ob.colliders.GetChild(0), ob.transform.parent), () => Globals.gameState != State.game), "the obstacle is hit");
	}

	[Fact]
	public void ARunBuildsTheTrackAheadCountsTheScoreAndChangesTheLight()
	{
		Launch();
		GiveBonuses(0, 1, 0);
		Play();
		// The push bonus is spent at the start, which moves the obstacles out of the way, as the
		// swipe-up test checks.
		Run("call Track/Motor/CameraPivot BlocksPushActive", "frames 60");
		Assert.Equal(5f, Globals.track.speed);
		Assert.NotEmpty(Obstacles);
		Assert.All(Obstacles, o => Assert.Equal(Globals.track.points[o.num], o.transform.parent));
		Run("frames 540");
		Assert.Contains(Obstacles, o => o.coin || o.token);
		Assert.Equal(State.game, Globals.gameState);
		Assert.True(Globals.score > 10000);
		Assert.Equal(Sys.NormalizeTextScore(Globals.score.ToString()), Globals.timer.tmScoreValue.text);
		Assert.NotEqual(Color.red, Globals.mainScene.lightMaterials[0].GetColor("_LightColor"));
		Assert.Empty(errors);
	}

	[Fact]
	public void TiltButtonsAndTouchHalvesTurnTheCameraButNotInPause()
	{
		Launch();
		GiveBonuses(0, 1, 0);
		Play();
		Run("call Track/Motor/CameraPivot BlocksPushActive", "frames 30");
		float z = Pivot.localEulerAngles.z;
		Run("tilt 0.5", "frames 10", "tilt 0");
		Assert.NotEqual(z, Pivot.localEulerAngles.z, 0);

		// Control type 1 turns through TurnPlayer, and over 10 frames the pivot turns more than 30
		// degrees.
		Run("call Menu SettingsControlType 1", "call Track/Motor/CameraPivot TurnPlayer 1", "frames 10");
		z = Pivot.localEulerAngles.z;
		Run("frames 10", "call Track/Motor/CameraPivot TurnPlayer 0");
		Assert.True(Turned(z, Pivot.localEulerAngles.z) > 30);

		// Control type 2 turns while a press at x 100 is held.
		Run("call Menu SettingsControlType 2", "mouse down 100 100", "frames 10");
		z = Pivot.localEulerAngles.z;
		Run("frames 10", "mouse up 100 100");
		Assert.True(Turned(z, Pivot.localEulerAngles.z) > 30);

		// In pause, a press at x 1200 leaves the pivot where it was.
		Run("key Escape", "frames 30", "mouse down 1200 100");
		z = Pivot.localEulerAngles.z;
		Run("frames 30", "mouse up 1200 100");
		Assert.Equal(z, Pivot.localEulerAngles.z);
		Assert.Empty(errors);
	}

	[Fact]
	public void FlyingThroughACoinCountsItAndFadesIt()
	{
		Launch();
		GiveBonuses(0, 1, 0);
		Play();
		Run("call Track/Motor/CameraPivot BlocksPushActive");
		// Only a coin more than 5 points ahead is chosen, which gives the steering room to line
		// up.
		System.Func<Obstacle, bool> ahead = o => o.coin && o.num > Globals.track.nearestPointNumber + 5;
		Assert.True(Until(() => Obstacles.Any(ahead), 600));
		Coin coin = Obstacles.First(ahead).coin;
		// Steers at the coin model's angle around its track point until the coin count reaches 1.
		Assert.True(Steer(() => AngleOf(coin.coinModel.transform, coin.transform.parent.parent), () => Globals.coins == 1), "the coin is taken");
		Assert.Equal("1", Globals.timer.tmCoins.text);
		Run("frames 6");
		Assert.Matches(@"colour RGBA\([^)]*, 0\.[0-4]\d*\)", Host.Show(coin.coinModel.transform, ""));	// the coin fades
		Run("frames 90");
		Assert.False(coin, "the taken coin is gone");
		Assert.Empty(errors);
	}

	[Fact]
	public void CrashingEndsTheRunAndSavesTheBestAndTheCoins()
	{
		Launch();
		Play();
		// The 3 coins set during the run are saved by the crash and come back at the relaunch.
		Globals.coins = 3;
		CrashIntoNextObstacle();
		Assert.Contains(Globals.player.transform.Cast<Transform>(), t => t.GetComponent<Explosion>());
		Assert.Equal(State.menu, Globals.gameState);
		Assert.True(Globals.menu.mainScreen.gameObject.activeSelf);
		int best = Globals.bestScore;
		Assert.True(best > 0);
		Launch();
		Assert.Equal(best, Globals.bestScore);
		Assert.Equal(3, Globals.coins);
		Assert.Equal(0, Globals.ch);
		Assert.Contains(Sys.NormalizeTextScore(best.ToString()), Run("show Menu/Main/BestScore"));

		// With a stored best of 100000 and no live bonus, the crash stops at game over on the
		// screen for getting a live bonus.
		Globals.score = 100000;
		Sys.SaveScore();
		Play();
		CrashIntoNextObstacle();
		Assert.Equal(State.gameOver, Globals.gameState);
		Assert.True(Globals.menu.liveBonusGetScreen.gameObject.activeSelf, "a score under half the best may be continued");
		Assert.False(Globals.menu.liveBonusUseScreen.gameObject.activeSelf);
		Assert.Empty(errors);
	}

	[Fact]
	public void WithALiveBonusACrashAsksToContinueAndContinuingSpendsIt()
	{
		Launch();
		GiveBonuses(0, 0, 2);
		Play();
		Run("frames 60");
		CrashIntoNextObstacle();
		Assert.Equal(State.gameOver, Globals.gameState);
		Assert.True(Globals.menu.liveBonusUseScreen.gameObject.activeSelf);
		Assert.Equal(0f, Time.timeScale);
		int score = Globals.score;
		// Continuing resumes the run, spends one of the 2 live bonuses, and the score keeps
		// rising.
		Run("call Track/Motor/CameraPivot/Main Camera ChangeContinueState true", "frames 60");
		Assert.Equal(State.game, Globals.gameState);
		Assert.Equal(1, Globals.liveBonus);
		Assert.True(Globals.score > score);

		CrashIntoNextObstacle();
		Run("call Track/Motor/CameraPivot/Main Camera ChangeContinueState false", "frames 30");
		Assert.Equal(State.menu, Globals.gameState);
		Assert.Equal(1, Globals.liveBonus);
		Assert.True(Globals.menu.mainScreen.gameObject.activeSelf);
		Assert.Empty(errors);
	}

	[Fact]
	public void ASwipeLeftSlowsTimeForItsCooldownAndSpendsATimeBonus()
	{
		Launch();
		GiveBonuses(2, 1, 0);
		Play();
		Run("call Track/Motor/CameraPivot BlocksPushActive", "frames 30");
		// A drag from x 640 to 560 is a left swipe. It sets the time scale to Globals.slowTime,
		// spends one of the 2 time bonuses and takes cooldown slot 0.
		Run("mouse down 640 300", "mouse move 560 300", "mouse up 560 300", "frames 120");
		Assert.Equal(Globals.slowTime, Time.timeScale, 3);
		Assert.Equal(1, Globals.timeBonus);
		Assert.Equal("1", Globals.hud.timeBonusValue.text);
		Assert.True(Globals.hud.timeBonusValue.transform.parent.gameObject.activeSelf);
		Assert.False(Cooldown.isAvailable[0]);
		Assert.True(Until(() => Time.timeScale == 1, 900), "time returns after the cooldown");

		// With no time bonus left, the button changes nothing once the cooldown is free again.
		Globals.timeBonus = 0;
		Sys.SaveCoins();
		Assert.True(Until(() => Cooldown.isAvailable[0], 1800));
		Run("call Track/Motor/CameraPivot TimeDilationActive", "frames 60");
		Assert.Equal(1f, Time.timeScale);
		Assert.Empty(errors);
	}

	[Fact]
	public void ASwipeUpPushesTheObstaclesOutOfTheWayUntilItsCooldownEnds()
	{
		Launch();
		GiveBonuses(0, 1, 0);
		Play();
		Assert.True(Until(() => Obstacles.Length > 5, 300));
		// A drag from y 300 up to 380 is an up swipe. It spends the push bonus, switches the
		// colliders off and raises every model above 1.
		Run("mouse down 640 300", "mouse move 640 380", "mouse up 640 380", "frames 120");
		Assert.True(ObstaclePlacer.isPushOut);
		Assert.Equal(0, Globals.pushBonus);
		Assert.All(Obstacles, o => Assert.False(o.colliders.gameObject.activeSelf));
		Assert.All(Obstacles, o => Assert.True(o.GetComponent<ObstaclePlacer>().model.localPosition.y > 1));
		Obstacle ob = Obstacles.First();
		Assert.True(Steer(() => AngleOf(ob.colliders.GetChild(0), ob.transform.parent), () => !ob, 300), "flying through a pushed obstacle");
		Assert.Equal(State.game, Globals.gameState);
		Assert.True(Until(() => !ObstaclePlacer.isPushOut, 900), "the obstacles come back after the cooldown");
		Run("frames 120");
		Assert.All(Obstacles, o => Assert.True(o.colliders.gameObject.activeSelf));

		Launch();
		GiveBonuses(0, 1, 0);
		Play();
		Run("call Track/Motor/CameraPivot BlocksPushActive", "frames 10", "call Track/Motor/CameraPivot BlocksPushActive");	// the warp button again ends it early
		// After the early end, cooldown slot 1 frees within 120 frames, and of the lines after the
		// first only the next one stays drawn.
		Assert.True(Until(() => Cooldown.isAvailable[1], 120));
		Run("frames 30");
		Assert.Equal(new[] { true, false, false }, Host.Find("Track/Motor/CameraPivot/Main Camera/HUD3D/CooldownController").GetComponent<Cooldown>().lines.Skip(1).Select(l => l.GetComponent<Renderer>().enabled));
		Assert.Empty(errors);
	}

	[Fact]
	public void EscapePausesTheRunAndResumesIt()
	{
		Launch();
		GiveBonuses(0, 1, 0);
		Play();
		// Pausing stops time, hides the HUD and shows the in-game menu. Score and motor animation
		// time stay put for the 60 frames.
		Run("call Track/Motor/CameraPivot BlocksPushActive", "frames 60", "key Escape", "frames 30");
		Assert.Equal(State.pause, Globals.gameState);
		Assert.Equal(0f, Time.timeScale);
		Assert.False(Globals.hud.gameObject.activeSelf);
		Assert.True(Globals.menu.ingameMenuScreen.gameObject.activeSelf);
		int score = Globals.score;
		float motor = Globals.track.GetComponent<Animation>()["MotorAnim"].time;
		Run("frames 60");
		Assert.Equal(score, Globals.score);
		Assert.Equal(motor, Globals.track.GetComponent<Animation>()["MotorAnim"].time);
		Assert.Equal(0, Globals.ch);

		Run("key Escape", "frames 30");
		Assert.Equal(State.game, Globals.gameState);
		Assert.True(Globals.hud.gameObject.activeSelf);
		Assert.True(Globals.score > score);

		// Confirms the quit to the main menu by hand, and StopGame leaves the menu with time at 1
		// and one game counted.
		Run("key Escape", "frames 30", "call Menu HideScreen @Menu/IngameMenu", "call Menu ShowScreen @Menu/MainMenuConfirm", "call Menu SetMenuState 10",
			"call Menu HideScreen @Menu/MainMenuConfirm", "call GameController StopGame", "call Menu ShowScreen @Menu/Main", "call Menu SetMenuState 0", "frames 30");
		Assert.Equal(State.menu, Globals.gameState);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Globals.menu.mainScreen.gameObject.activeSelf);
		Assert.Equal(1, Globals.gameCounter);

		// The score is raised by hand in the menu and again during a pause, after which ch reads
		// 1.
		Globals.score += 1000;
		Play();
		Run("frames 30", "key Escape", "frames 2");
		Globals.score += 1000;
		Run("frames 2");
		Assert.Equal(1, Globals.ch);
		Assert.Empty(errors);
	}

	[Fact]
	public void ACoinLineFillsThePointsBackToTheLastCoinOrIsTakenAway()
	{
		Launch();
		GiveBonuses(0, 0, 100);
		Random.InitState(2);	// a run whose random sequence draws a wide obstacle, which leaves room for a line
		Play();
		Assert.True(Until(() =>
		{
			// Each game over is continued with one of the 100 live bonuses, so the wait of up to
			// 630 frames stays in play.
			if (Globals.gameState == State.gameOver) Run("call Track/Motor/CameraPivot/Main Camera ChangeContinueState true");
			return Obstacles.Any(o => Coins(o.transform).Length > 1);
		}, 630), "the generator lays a coin line");
		Run("call GameController StopGame", "frames 30");

		Globals.gameState = State.game;
		ObstacleSequence sequence = Globals.mainScene.obstacleSequences[0];
		GameObject block = sequence.availableObstacles[0];
		// Coins at points 40 and 43 joined with 2 give 6 coins on the second obstacle, all past
		// its first within 7 units of point 40.
		Coin first = Globals.levelGen.CreateCoin(0, sequence.CreateObstacle(block, 40, 1));
		Coin last = Globals.levelGen.CreateCoin(0, sequence.CreateObstacle(block, 43, 1));
		Globals.levelGen.CreateCoinLine(first, last, 2);
		Coin[] line = Coins(last.transform.parent);
		Assert.Equal(6, line.Length);
		Assert.All(line.Skip(1), c => Assert.True(Vector3.Distance(c.transform.position, Globals.track.points[40].position) < 7));

		Coin alone = Globals.levelGen.CreateCoin(0, sequence.CreateObstacle(block, 60, 1));
		// This obstacle at 55 sits between 50 and 60. A frame later the obstacle at 60 holds only
		// its own coin, so the line is taken away.
		sequence.CreateObstacle(block, 55, 1);
		Globals.levelGen.CreateCoinLine(Globals.levelGen.CreateCoin(0, sequence.CreateObstacle(block, 50, 1)), alone, 2);
		Run("frames 1");
		Assert.Single(Coins(alone.transform.parent));
		Assert.Empty(errors);
	}
}
