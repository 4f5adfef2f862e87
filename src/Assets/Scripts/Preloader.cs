/*
 * Loads saved settings, balances, purchases and scores from PlayerPrefs into Globals and
 * PurchasedItems, and writes defaults first when no launch counter is saved. Owned levels unlock
 * scenes and hide their shop entries; owned bonuses and no-ads hide theirs too. The launch counter
 * and both scores are checked against a stored MD5, and a mismatch clears scoreHash and sets
 * Globals.ch to 1. Later launches then bump the counter and re-sign it only while ch is 0.
 */
using UnityEngine;

[System.Serializable]
public class Preloader : MonoBehaviour
{
	//loads what the game saves; called last in Globals.Awake
	public void Preload ()
	{
		// These are set first because the first-launch branch copies them into the live settings,
		// and PlayerName falls back to defaultPlayerName below.
		Globals.defaultPlayerName = "Player";
		Globals.defaultControlType = 0;
		Globals.defaultSensivity = 0.5f;
		Globals.defaultSound = 1;
		Globals.defaultMusic = 1;
		Globals.defaultGraphics = 1;

		// A missing SystemCounter key marks a first launch, and that launch's counter is neither
		// incremented nor re-signed below.
		bool firstLaunch = !PlayerPrefs.HasKey ("SystemCounter");
		if (firstLaunch) {
			Sys.GlobalReset ();
			Globals.controlType = Globals.defaultControlType;
			Globals.sensivity = Globals.defaultSensivity;
			Globals.sound = Globals.defaultSound;
			Globals.music = Globals.defaultMusic;
			Globals.graphics = Globals.defaultGraphics;
			Sys.SaveParameters ();
			Sys.SaveCoins ();
		}
		Sys.CancelChangeParameters ();

		// PlayerPrefs.GetInt returns 0 for a missing key, so an absent balance or bonus loads as
		// 0.
		Globals.coins = PlayerPrefs.GetInt ("PlayerCoins");
		Globals.tokens = PlayerPrefs.GetInt ("PlayerTokens");
		Globals.timeBonus = PlayerPrefs.GetInt ("TimeBonus");
		Globals.pushBonus = PlayerPrefs.GetInt ("PushBonus");
		Globals.liveBonus = PlayerPrefs.GetInt ("LiveBonus");
		Globals.regHash2 = PlayerPrefs.GetString ("SystemHash2");

		PurchasedItems.levelHex = Sys.IntToBool (PlayerPrefs.GetInt ("Purchase_LevelHex"));
		PurchasedItems.levelPlastic = Sys.IntToBool (PlayerPrefs.GetInt ("Purchase_LevelPlastic"));
		PurchasedItems.levelSnow = Sys.IntToBool (PlayerPrefs.GetInt ("Purchase_LevelSnow"));
		PurchasedItems.timeInfinity = Sys.IntToBool (PlayerPrefs.GetInt ("Purchase_TimeBonusInf"));
		PurchasedItems.warpInfinity = Sys.IntToBool (PlayerPrefs.GetInt ("Purchase_WarpBonusInf"));
		bool[] levels = { PurchasedItems.levelHex, PurchasedItems.levelPlastic, PurchasedItems.levelSnow };
		// Level i maps to scene i + 1. For example, a bought plastic level (index 1) unlocks
		// scenes[2] and hides staticPurchases[1].
		for (int i = 0; i < levels.Length; i++) {
			if (levels [i]) {
				Globals.data.scenes [i + 1].unlocked = true;
				Globals.shopController.staticPurchases [i].HideContent ();
			}
		}
		if (PurchasedItems.timeInfinity)
			Globals.shopController.staticTime.HideContent ();
		if (PurchasedItems.warpInfinity)
			Globals.shopController.staticWarp.HideContent ();

		Globals.noads = PlayerPrefs.GetInt ("Purchase_NoAds") == 1;
		if (Globals.noads)
			Globals.menu.btnNoAds.SetActive (false);

		Globals.bestScore = PlayerPrefs.GetInt ("PlayerBestScore");
		Globals.lastSendedScore = PlayerPrefs.GetInt ("PlayerLastSendedScore");
		Globals.playerName = PlayerPrefs.GetString ("PlayerName", Globals.defaultPlayerName);
		Globals.nameChanged = PlayerPrefs.GetInt ("NameChanged");
		Globals.launchCounter = PlayerPrefs.GetInt ("SystemCounter");
		Globals.rateCounter = PlayerPrefs.GetInt ("RateCounter", 5);	//launches before the rate label shows

		//the saved best score is trusted only when its hash is the one Sys writes
		if (PlayerPrefs.GetString ("SystemHash").Equals (MD5.MD5Sum (Globals.launchCounter.ToString () + Globals.bestScore.ToString () +
			Globals.lastSendedScore.ToString () + "REG_SECRET_PLACEHOLDER"))) {
			// The score hash is built from the best score alone, with a different salt than
			// SystemHash.
			Globals.scoreHash = MD5.MD5Sum (string.Empty + Globals.bestScore + "ANTICHEAT_SALT_PLACEHOLDER");
		} else {
			Globals.scoreHash = string.Empty;
			Globals.ch = 1;
		}

		if (!firstLaunch) {
			// The counter is bumped only after the check, which used the old value. The new hash
			// must then cover the new value, or the next launch's check fails.
			Globals.launchCounter++;
			PlayerPrefs.SetInt ("SystemCounter", Globals.launchCounter);
			if (Globals.ch == 0)	//a hash that failed is not signed again
				PlayerPrefs.SetString ("SystemHash", MD5.MD5Sum (Globals.launchCounter.ToString () + Globals.bestScore.ToString () +
					Globals.lastSendedScore.ToString () + "REG_SECRET_PLACEHOLDER"));
		}

		// This runs after the increment, and a negative rateCounter keeps the label hidden. With
		// the default of 5, the label first shows once the counter reaches 5.
		if (Globals.rateCounter >= 0 && Globals.launchCounter >= Globals.rateCounter)
			Globals.menu.rateThisLabel.SetActive (true);
	}
}
