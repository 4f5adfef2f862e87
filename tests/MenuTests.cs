/*
 * Drives the menu by calling the Menu methods its buttons call, pressing keys and running frames,
 * then checks which screens under Menu are active and what the Globals hold. Each screen is opened
 * by the same three calls: hide Main, show the screen, set its menu state number. Settings and
 * purchases are checked again after a relaunch.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : Game
{
	bool Shows(string screen) => Host.Find("Menu/" + screen).activeSelf;

	// The confirm screen's Buy button.
	static readonly string[] Buy = { "call Menu HideScreen @Menu/GetItemConfirm", "call Menu GetItemConfirm", "frames 30" };

	[Fact]
	public void EscapeAndTheScreensButtonsMoveBetweenTheScreens()
	{
		Launch();
		Run("key Escape", "frames 30");
		Assert.True(Shows("Exit"));
		Assert.False(Shows("Main"));
		Run("key Escape", "frames 30");
		Assert.True(Shows("Main"));
		Assert.False(Shows("Exit"));
		// After 30 frames the exit screen's canvas group is at full alpha.
		Run("call Menu ShowLab @Menu/Exit", "frames 30");
		Assert.Equal(1f, Host.Find("Menu/Exit").GetComponent<CanvasGroup>().alpha);
		Run("call Menu HideLab @Menu/Exit", "frames 30");

		// Each pair is a screen and the state number passed with it, and Escape from each one must
		// hide it and show Main.
		foreach (var (screen, state) in new[] { ("Settings", 4), ("Shop", 6), ("BonusInfo", 7) })
		{
			Run("call Menu HideScreen @Menu/Main", "call Menu ShowScreen @Menu/" + screen, "call Menu SetMenuState " + state, "frames 30");
			Assert.True(Shows(screen));
			Run("key Escape", "frames 30");
			Assert.False(Shows(screen));
			Assert.True(Shows("Main"));
		}

		// GetItem on noads with the launch's coins opens the purchase message, and Escape there
		// goes back to the shop state, not to Main.
		Run("call Menu HideScreen @Menu/Main", "call Menu ShowScreen @Menu/Shop", "call Menu SetMenuState 6", "frames 30",
			"call Menu GetItem @Menu/Shop/noads", "frames 30");
		Assert.True(Shows("PurchaseMessage"));
		Assert.Equal((int)MenuState.purchaseMessage, Globals.menu.menuState);
		Run("key Escape", "frames 30");
		Assert.False(Shows("PurchaseMessage"));
		Assert.Equal((int)MenuState.shop, Globals.menu.menuState);
		Run("key Escape", "frames 30", "key Escape", "frames 30", "call Menu QuitGame");
		Assert.True(PlayerLoop.quit);
		Assert.Empty(errors);
	}

	[Fact]
	public void SettingsChangeSaveAndComeBackOrTakeTheirDefaults()
	{
		Launch();
		// The value is put on the slider before SettingsSensivity is called with that slider as
		// its argument.
		Run("call Menu HideScreen @Menu/Main", "call Menu ShowScreen @Menu/Settings", "call Menu SetMenuState 4",
			"call Menu SettingsControlType 2", "call Menu SettingsSound 0", "call Menu SettingsMusic 0",
			"call Menu/Settings/Sensivity set_value 0.8", "call Menu SettingsSensivity @Menu/Settings/Sensivity", "call Menu SettingsGraphics 0");
		Assert.Equal(new[] { 2, 0, 0, 0 }, new[] { Globals.controlType, Globals.sound, Globals.music, Globals.graphics });
		Assert.Equal(0.8f, Globals.sensivity, 4);
		Assert.Equal("LowQuality", Globals.data.gfxMaterials[0].main.shader.name);
		// The shader switched at once, but the scenery and the cloud and shadow effects are gone
		// only after these frames.
		Run("frames 2");
		Assert.Equal(0, Globals.envContainer.childCount);
		Assert.False(Cloud.visibleState || ShadowProjector.visibleState || ShadowPlane.visibleState);
		Run("frames 30", "key Escape", "frames 30");
		Assert.True(Host.Find("Menu/Main").activeSelf);

		Launch();
		Assert.Equal(new[] { 2, 0, 0, 0 }, new[] { Globals.controlType, Globals.sound, Globals.music, Globals.graphics });
		Assert.Equal(0.8f, Globals.sensivity, 4);
		Assert.Equal(0, Globals.envContainer.childCount);

		// Default gives control 0, sound, music and graphics 1 and sensitivity 0.5, and restores
		// the high quality shader and one scenery object.
		Run("call Menu SettingsDefault", "frames 2");
		Assert.Equal(new[] { 0, 1, 1, 1 }, new[] { Globals.controlType, Globals.sound, Globals.music, Globals.graphics });
		Assert.Equal(0.5f, Globals.sensivity);
		Assert.Equal("HighQuality", Globals.data.gfxMaterials[0].main.shader.name);
		Assert.Equal(1, Globals.envContainer.childCount);
		// Default from high graphics must not add a second scenery object.
		Run("call Menu SettingsGraphics 1", "call Menu SettingsDefault", "frames 2");
		Assert.Equal(1, Globals.envContainer.childCount);
		Assert.True(Cloud.visibleState && ShadowProjector.visibleState && ShadowPlane.visibleState);
		Assert.Empty(errors);
	}

	[Fact]
	public void TheShopSellsForCoinsAndTokensAndKeepsWhatWasBought()
	{
		Launch();
		// Saved so the shop reads 17000 coins and 120 tokens, and each purchase below is checked
		// against these.
		Globals.coins = 17000;
		Globals.tokens = 120;
		Sys.SaveCoins();
		Run("call Menu HideScreen @Menu/Main", "call Menu ShowScreen @Menu/Shop", "call Menu SetMenuState 6", "frames 30");
		Assert.Equal(1f, Host.Find("Menu/Shop/noads/Text").GetComponent<UnityEngine.UI.Text>().color.a);

		// The 20 time bonuses cost 200 coins: 17000 - 200 = 16800.
		Run("call Menu GetItem @Menu/Shop/timebonus_20", "frames 30");
		Assert.True(Host.Find("Menu/GetItemConfirm").activeSelf);
		Assert.Equal("200", Host.Find("Menu/GetItemConfirm/Price").GetComponent<UnityEngine.UI.Text>().text);
		Run(Buy);
		Assert.False(Shows("GetItemConfirm"));
		Assert.Equal(16800, Globals.coins);
		Assert.Equal(20, Globals.timeBonus);
		Assert.True(Host.Find("Menu/PurchaseMessage/Bought").activeSelf);

		// The hex level costs 100 of the 120 tokens, leaving 20. It unlocks scene 1 and hides its
		// shop icon.
		Run("key Escape", "frames 30", "call Menu GetItem @Menu/Shop/levelhex", "frames 30");
		Run(Buy);
		Assert.Equal(20, Globals.tokens);
		Assert.True(Globals.data.scenes[1].unlocked);
		Assert.False(Host.Find("Menu/Shop/levelhex/Icon").activeSelf);

		// The infinite warp costs 10000 coins, taking 16800 to 6800, and the push bonus count then
		// reads ∞.
		Run("key Escape", "frames 30", "call Menu GetItem @Menu/Shop/warpbonus_infinity", "frames 30");
		Run(Buy);
		Assert.Equal(6800, Globals.coins);
		Assert.True(PurchasedItems.warpInfinity);
		Assert.Equal("∞", Host.Find("Menu/BonusInfo/PushBonus/Text").GetComponent<UnityEngine.UI.Text>().text);

		// No ads costs 5000 coins, taking 6800 to 1800, and removes the no-ads button.
		Run("key Escape", "frames 30", "call Menu GetItem @Menu/Shop/noads", "frames 30");
		Run(Buy);
		Assert.Equal(1800, Globals.coins);
		Assert.False(Globals.menu.btnNoAds.activeSelf);
		Assert.True(Host.Find("Menu/PurchaseMessage/NoAds").activeSelf);

		// With 20 tokens left the plastic level can't be bought. The message offers the 0.99
		// price, and nothing is spent or unlocked.
		Run("key Escape", "frames 30", "call Menu GetItem @Menu/Shop/levelplastic", "frames 30");
		Assert.True(Host.Find("Menu/PurchaseMessage/FewCoins").activeSelf);
		Assert.Contains("\"0.99\"", Run("show Menu/PurchaseMessage/FewCoins"));
		Assert.Equal(20, Globals.tokens);
		Assert.False(Globals.data.scenes[2].unlocked);

		Launch();
		Assert.Equal(new[] { 1800, 20, 20 }, new[] { Globals.coins, Globals.tokens, Globals.timeBonus });
		Assert.False(Globals.menu.btnNoAds.activeSelf);
		Assert.True(Globals.data.scenes[1].unlocked && PurchasedItems.warpInfinity);
		Assert.False(Globals.data.scenes[2].unlocked);
		Assert.False(Host.Find("Menu/Shop/levelhex/Icon").activeSelf);
		Assert.False(Host.Find("Menu/Shop/warpbonus_infinity/Icon").activeSelf);
		Assert.Equal(0, Globals.ch);
		Assert.Empty(errors);
	}

	[Fact]
	public void TheLevelArrowsSetTheLevelsSceneAndItsLock()
	{
		Launch();
		// One step right selects scene 1, whose tube material, skybox, fog density, music and
		// scenery all take over. The level is locked, so the locked label shows and Play is
		// hidden.
		Run("call Menu/Main/LevelSwitcher SetButtonNext 1", "frames 60");
		GameScene hex = Globals.data.scenes[1];
		Assert.Equal(hex, Globals.mainScene);
		Assert.Equal(hex.tube, Globals.track.segments.transform.GetChild(0).GetComponent<Renderer>().sharedMaterial);
		Assert.Equal(hex.skybox, RenderSettings.skybox);
		Assert.Equal(hex.fogDensity, RenderSettings.fogDensity);
		Assert.Equal(hex.soundtrack, Globals.musicTheme.clip);
		Assert.Equal("HexScenery(Clone)", Globals.envContainer.GetChild(0).name);
		Assert.True(Globals.menu.lockedLevelLabel.activeSelf);
		Assert.False(Host.Find("Menu/Main/Play").activeSelf);

		// Three more steps reach id 4, which shows the soon label instead of the locked one.
		Run("call Menu/Main/LevelSwitcher SetButtonNext 3", "frames 60");
		Assert.Equal(4, Globals.mainScene.id);
		Assert.True(Globals.menu.soonLevelLabel.activeSelf);
		Assert.False(Globals.menu.lockedLevelLabel.activeSelf);
		// Releasing after the content is dragged past the last level keeps id 4.
		Run("mouse down 640 600");
		Host.Find("Menu/Main/LevelSwitcher/Content").transform.localPosition = new Vector3(-1700, 0, 0);	// the scroll rect dragged past the last level
		Run("mouse up 640 600", "frames 60");
		Assert.Equal(4, Globals.mainScene.id);

		// Four steps back return to the first level, which is open, so Play shows and neither
		// label does.
		Run("call Menu/Main/LevelSwitcher SetButtonNext -4", "frames 60");
		Assert.Equal(0, Globals.mainScene.id);
		Assert.False(Globals.menu.soonLevelLabel.activeSelf || Globals.menu.lockedLevelLabel.activeSelf);
		Assert.True(Host.Find("Menu/Main/Play").activeSelf);
		Assert.Empty(errors);
	}

	[Fact]
	public void TheDeveloperScriptsRunInTheScene()
	{
		// The launch logs a RectTransform scale line and moves the Developer object off the
		// origin, and pressing Q later leaves it in place.
		Launch();
		Assert.Contains("RectTransform : (1.0, 1.0, 1.0)", log);
		GameObject go = Host.Find("Developer");
		Vector3 moved = go.transform.position;
		Assert.NotEqual(Vector3.zero, moved);
		Run("key Q", "frames 30");
		Assert.Equal(moved, go.transform.position);
		Assert.Empty(errors);
	}
}
