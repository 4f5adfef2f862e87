/*
 * Visits each menu screen, every level and a run with slow time, recording the MonoBehaviour types
 * found active at each stop. It then requires every listed effect type to be among them, with no
 * error logged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class SceneryTests : Game
{
	readonly HashSet<Type> ran = new HashSet<Type>();

	void Look()
	{
		foreach (GameObject root in PlayerLoop.Roots())
			Collect(root.transform);
	}

	void Collect(Transform t)
	{
		// An inactive object hides its whole subtree, so scripts under it are not counted.
		if (!t.gameObject.activeInHierarchy) return;
		foreach (MonoBehaviour b in t.gameObject.GetComponents<MonoBehaviour>()) ran.Add(b.GetType());
		foreach (Transform child in t) Collect(child);
	}

	[Fact]
	public void TheLevelsSceneryTheMenusAndTheEffectsRunWithoutAnError()
	{
		Launch();
		Transform switcher = Host.Find("Menu/Main/LevelSwitcher").transform;
		Vector3 at = switcher.position;
		Run("call Menu HideScreen @Menu/Main", "frames 5");
		Assert.NotEqual(at, switcher.position);	// the screen's elements slide out and back
		Run("frames 30", "call Menu ShowScreen @Menu/Main", "frames 30");
		Assert.Equal(at, switcher.position);
		// Showing these screens makes their scripts active for the first Look.
		foreach (string screen in new[] { "Scores", "Shop", "NameConfirm", "BonusInfo" })
			Run("call Menu ShowScreen @Menu/" + screen, "frames 20");
		Look();
		// Levels 1 to 4 are reached one step at a time, and each one's scenery is recorded.
		for (int level = 1; level < 5; level++)
		{
			Run("call Menu/Main/LevelSwitcher SetButtonNext 1", "frames 60");
			Assert.Equal(level, Globals.mainScene.id);
			Look();
		}
		Run("call Menu/Main/LevelSwitcher SetButtonNext -4", "frames 60");
		Globals.timeBonus = 1;
		Sys.SaveCoins();
		Play();
		// The time bonus saved above lets this call start the slow-time effect.
		Run("call Track/Motor/CameraPivot TimeDilationActive", "frames 30");
		Look();
		Run("frames 200");
		Look();
		Type[] effects =
		{
			typeof(Lightning), typeof(ObstacleRotator), typeof(ObstacleSelfIlluminController), typeof(GlowPlaneController),
			typeof(LODController), typeof(LookAtCamera), typeof(PineTreeRotator), typeof(Cloud), typeof(ShadowProjector), typeof(ShadowPlane),
			typeof(Enemy), typeof(TextCaret), typeof(TimeDilationEffect), typeof(Button2D), typeof(UiElement), typeof(ScoresContentScaler),
			typeof(TextRestorer), typeof(Filler), typeof(ObstaclePushOutEffect), typeof(Button2DVector), typeof(Coin)
		};
		Assert.Empty(effects.Except(ran));
		Assert.Empty(errors);
	}
}
