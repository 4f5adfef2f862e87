/*
 * Clicks the OnGUI menu's textures and checks the Globals each click sets. One test changes every
 * setting, relaunches to find them kept, then restores the defaults. The other plays, pauses,
 * resumes, quits to the menu and exits.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The old OnGUI menu (Menu.cs), played with clicks where `gui` says each button is drawn.
public class GuiMenuTests : Game
{
	[Fact]
	public void SettingsTogglesTheSliderOkAndDefault()
	{
		// Each of these clicks moves one setting off its default, hence control 1 and sound, music
		// and graphics all 0 below.
		Launch(gui: true);
		Click("settings.texNormal");
		Click("tilt.texNormal");
		Click("soundOn.texNormal");
		Click("musicOn.texNormal");
		Click("graphicsHigh.texNormal");
		Assert.Equal(new[] { 1, 0, 0, 0 }, new[] { Globals.controlType, Globals.sound, Globals.music, Globals.graphics });
		Assert.Equal(0, Globals.envContainer.childCount);
		// The press at (400, 170) lands on the sensitivity slider, and its value is kept to
		// compare after the relaunch.
		Run("mouse down 400 170", "mouse up 400 170", "frames 2");
		Assert.True(Globals.sensivity > 0.8f);
		float sensivity = Globals.sensivity;
		Click("ok.texNormal");
		Assert.Contains(Run("gui").Split('\n'), l => l.StartsWith("texture play.texNormal"));

		Launch(gui: true);
		Assert.Equal(new[] { 1, 0, 0, 0 }, new[] { Globals.controlType, Globals.sound, Globals.music, Globals.graphics });
		Assert.Equal(sensivity, Globals.sensivity);
		Click("settings.texNormal");
		Click("defaultBtn.texNormal");
		Assert.Equal(new[] { 0, 1, 1, 1 }, new[] { Globals.controlType, Globals.sound, Globals.music, Globals.graphics });
		Assert.Equal(1, Globals.envContainer.childCount);
		Assert.Empty(errors);
	}

	[Fact]
	public void PlayPauseResumeAndQuitToTheMenuThenExit()
	{
		Launch(gui: true);
		Click("play.texNormal");
		Assert.Equal(State.game, Globals.gameState);
		Run("frames 60", "key Escape", "frames 30");
		Assert.Equal(0f, Time.timeScale);
		Click("resume.texNormal");
		Assert.Equal(1f, Time.timeScale);
		Run("key Escape", "frames 30");
		Click("mainMenu.texNormal");
		// Read before Yes, since the menu then shows this score normalized and has stored it as
		// the best.
		int score = Globals.score;
		Click("yes.texNormal");
		Assert.Equal(State.menu, Globals.gameState);
		Assert.Contains(Run("gui").Split('\n'), l => l.StartsWith("label \"" + Sys.NormalizeTextScore(score.ToString()) + "\""));
		Assert.Equal(score, Globals.bestScore);

		Click("exit.texNormal");
		Click("yes.texNormal");
		Assert.True(PlayerLoop.quit);
		Assert.Empty(errors);
	}
}
