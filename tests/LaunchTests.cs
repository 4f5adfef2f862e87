/*
 * Launches the game over its stored preferences and checks what a first launch sets up. It also
 * checks what a second launch reads back after values are saved, and at which launch counts the
 * rate prompt appears.
 */
using UnityEngine;
using Xunit;

public class LaunchTests : Game
{
	[Fact]
	public void FirstLaunchStoresDefaultsAndTheNextShowsWhatWasSaved()
	{
		Launch();
		Assert.Equal(1, Globals.launchCounter);
		Assert.Equal("Player", Globals.playerName);
		Assert.Equal(new[] { 1, 1, 1 }, new[] { Globals.sound, Globals.music, Globals.graphics });
		Assert.Equal(0, Globals.ch);
		Assert.False(Sys.CheckCoinsFailed());
		Assert.Equal("HighQuality", Globals.data.gfxMaterials[0].main.shader.name);
		Assert.Equal("StormScenery(Clone)", Globals.envContainer.GetChild(0).name);
		Assert.True(Globals.track.GetComponent<Animation>()["MotorAnim"].time > 0.9f, "the track idles");
		GameScene storm = Globals.data.scenes[0];
		Assert.Equal(storm.skybox, RenderSettings.skybox);
		Assert.True(RenderSettings.fog);
		Assert.Equal(storm.soundtrack, Globals.musicTheme.clip);

		// Each value goes through its own Sys save call, and the next Launch must load all of them
		// back.
		Globals.coins = 120;
		Globals.tokens = 7;
		Globals.liveBonus = 2;
		Sys.SaveCoins();
		Globals.playerName = "Zoe";
		Sys.SaveName();
		Globals.score = 4321;
		Sys.SaveScore();
		Globals.graphics = 0;
		Sys.SaveParameters();
		Launch();

		Assert.Equal(2, Globals.launchCounter);
		Assert.Equal("Zoe", Globals.playerName);
		// Saving a name leaves nameChanged at 1 for the following launch.
		Assert.Equal(1, Globals.nameChanged);
		Assert.Equal("2", Host.Find("Menu/BonusInfo/LiveBonus/Text").GetComponent<UnityEngine.UI.Text>().text);
		Assert.Equal(0, Globals.ch);
		Assert.Equal(MD5.MD5Sum("4321ANTICHEAT_SALT_PLACEHOLDER"), Globals.scoreHash);
		Assert.Equal("LowQuality", Globals.data.gfxMaterials[0].main.shader.name);
		Assert.Equal(0, Globals.envContainer.childCount);
		string main = Run("show Menu/Main");
		// The best score is shown with a space between thousands, so 4321 appears as "4 321".
		Assert.Matches("BestScore .*\n +Text \\[Text\\] \"4 321\"", main);
		Assert.Matches("Coins .*\n +Text \\[Text\\] \"120\"", main);
		Assert.Matches("Tokens .*\n +Text \\[Text\\] \"7\"", main);
		Assert.Empty(errors);
	}

	[Fact]
	public void TheRateLabelComesWhenTheLaunchesReachTheRateCounter()
	{
		// Launches 1 to 4 keep the label hidden, and it first shows at launch 5.
		for (int i = 1; i <= 4; i++)
		{
			Launch();
			Assert.False(Globals.menu.rateThisLabel.activeSelf);
		}
		Launch();
		Assert.True(Globals.menu.rateThisLabel.activeSelf);
		// Later hides the label until launch 9, four launches on. Rate at launch 9 opens the store
		// page, and launch 10 no longer shows the label.
		Run("call Menu RateThis_Later", "call Menu/Main/RateThis SetActive false");
		for (int i = 6; i <= 8; i++)
		{
			Launch();
			Assert.False(Globals.menu.rateThisLabel.activeSelf);
		}
		Launch();
		Assert.True(Globals.menu.rateThisLabel.activeSelf);
		Run("call Menu RateThis_Rate");
		Assert.Contains("Application.OpenURL: market://details?id=com.VelvaVan.DeathPipeFree", log);
		Launch();
		Assert.False(Globals.menu.rateThisLabel.activeSelf);
		Assert.Equal(10, Globals.launchCounter);
	}
}
