/*
 * Collects a static helper class and a few small UI behaviours for a Unity game. Sys supplies
 * math, color and text-formatting helpers. It reads and writes settings, currency, purchases,
 * scores and the player name through PlayerPrefs, pairing each saved group with an MD5 check value
 * built from the same fields in a fixed order plus a salt string. Its coroutines call a score
 * server and open share pages, and ChangeQuality swaps materials and scene decoration to match
 * Globals.graphics. Because this state lives in static Globals and PurchasedItems fields, every
 * writer and checker of a hash must build its input string identically.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityScript.Lang;
using Boo.Lang.Runtime;
using UnityEngine.UI;

/// <summary>
/// Apart from empty Start, Update and Main, Sys holds only static members, so callers use them as
/// Sys.Method without an instance, as TimeDilationEffect does.
/// </summary>
[System.Serializable]
public class Sys : MonoBehaviour
{
	public virtual void Start() {}

	public virtual void Update() {}

	/// <summary>
	/// Eases t with a sine. The clamped t maps to an angle from -π/2 to π/2, and (sin+1)/2 runs
	/// from 0 to 1 with zero slope at both ends. For t=0.5 the angle is 0 and the result is the
	/// midpoint of a and b; t outside 0..1 gives a or b.
	/// </summary>
	public new static float SmoothLerp(float a, float b, float t)
	{
		float c = Mathf.Lerp(-(Mathf.PI / 2), (Mathf.PI / 2), Mathf.Clamp01(t));
		return Mathf.Lerp(a, b, ((Mathf.Sin(c) + 1.0f) / 2.0f));
	}

	/// <summary>
	/// Builds a new Array holding the same elements in the same order by pushing each item the
	/// runtime enumerator yields. Later pushes or removals on the result leave the source's length
	/// unchanged.
	/// </summary>
	public new static UnityScript.Lang.Array CopyArray(UnityScript.Lang.Array arr)
	{
		UnityScript.Lang.Array copy = new UnityScript.Lang.Array();
		System.Object item;
		for (IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(arr); enumerator.MoveNext(); UnityRuntimeServices.Update(enumerator, item))
		{
			item = enumerator.Current;
			copy.Push(item);
		}
		return copy;
	}

	/// <summary>
	/// Converts hue, saturation and value, each expected in 0..1, to an opaque Color. Zero
	/// saturation gives the grey v,v,v and zero value gives black, both before any sector math.
	/// </summary>
	public new static Color HSV(float h, float s, float v)
	{
		float tempOutH;
		Color h2rgb;
		if (s == 0)
		{
			h2rgb = new Color(v, v, v);
		}
		else if (v == 0)
		{
			h2rgb = Color.black;
		}
		else 
		{
			Color temp = Color.black;
			float varH;
			// h*6 picks the sector and var_1 is the position inside it; var_2, var_3 and var_4 are
			// the low, falling and rising channel levels. Example: h=0.1, s=1, v=1 gives varH=0.6,
			// varI=0, var_1=0.6, var_2=0, var_3=0.4 and var_4=0.6.
			varH = h * 6.0f;
			int varI;
			varI = Mathf.FloorToInt(varH);
			float var_1;
			var_1 = varH - varI;
			float var_2;
			var_2 = v * (1.0f - s);
			float var_3;
			var_3 = v * (1.0f - s * var_1);
			float var_4;
			var_4 = v * (1.0f - s * (1.0f - var_1));
			// The sector index is shifted up by one, so cases 1 to 6 cover hues from 0 to just
			// under 1. Case 7 treats h=1 like red, and case 0 treats hues just below 0 as the last
			// sector. Continuing the example, tempOutH=1 gives r=1, g=0.6, b=0. A sector outside
			// 0..7 leaves temp black.
			tempOutH = varI + 1.0f;
			if (tempOutH == 0)
			{
				temp.r = v;
				temp.g = var_2;
				temp.b = var_3;
			}
			else if (tempOutH == 1)
			{
				temp.r = v;
				temp.g = var_4;
				temp.b = var_2;
			}
			else if (tempOutH == 2)
			{
				temp.r = var_3;
				temp.g = v;
				temp.b = var_2;
			}
			else if (tempOutH == 3)
			{
				temp.r = var_2;
				temp.g = v;
				temp.b = var_4;
			}
			else if (tempOutH == 4)
			{
				temp.r = var_2;
				temp.g = var_3;
				temp.b = v;
			}
			else if (tempOutH == 5)
			{
				temp.r = var_4;
				temp.g = var_2;
				temp.b = v;
			}
			else if (tempOutH == 6)
			{
				temp.r = v;
				temp.g = var_2;
				temp.b = var_3;
			}
			else if (tempOutH == 7)
			{
				temp.r = v;
				temp.g = var_4;
				temp.b = var_2;
			}
			// Clamping keeps each channel in 0..1 when s or v are passed above 1.
			temp.r = Mathf.Clamp(temp.r, 0, 1);
			temp.g = Mathf.Clamp(temp.g, 0, 1);
			temp.b = Mathf.Clamp(temp.b, 0, 1);
			h2rgb = temp;
		}
		return h2rgb;
	}

	/// <summary>
	/// Returns 1 or -1 with about equal chance; a Random.value of 0.5 or above gives 1.
	/// </summary>
	public new static int RandomSign()
	{
		int result = 1;
		if (!(UnityEngine.Random.value >= 0.5f))
		{
			result = -1;
		}
		return result;
	}

	/// <summary>
	/// Rounds the angle's magnitude to the nearest multiple of step, subtracts whole turns counted
	/// from the unrounded angle, then restores the sign. Example: angle=-100, step=45 gives
	/// round(2.22)*45=90 with no turns removed, so -90. Angle=370 with step=45 gives 360-360=0.
	/// Mathf.Sign treats 0 as positive.
	/// </summary>
	public new static float StepAngle(float angle, float step)
	{
		float result = default(float);
		int sign;
		sign = (int) Mathf.Sign(angle);
		angle = Mathf.Abs(angle);
		result = Mathf.Round(angle / step) * step;
		result -= 360.0f * Mathf.Floor(angle / 360.0f);
		return result * sign;
	}

	/// <summary>
	/// Reads the angle in degrees clockwise from up: 0 gives (0,1) and 90 gives (1,0).
	/// </summary>
	public new static Vector2 AngleToVector2(float angle)
	{
		return new Vector2(Mathf.Sin(angle * Mathf.Deg2Rad), Mathf.Cos(angle * Mathf.Deg2Rad));
	}

	/// <summary>
	/// Formats seconds as minutes:seconds:hundredths, padding each part to two digits. Example:
	/// 125.37 gives minutes=2, seconds=5 and hundredths=12537-500-12000=37, so "02:05:37". Minutes
	/// of 100 or more print with three digits.
	/// </summary>
	public new static string ScoreString(float score)
	{
		int minutes = (int) Mathf.Floor(score / 60);
		int seconds = (int) Mathf.Floor(score - (minutes * 60));
		int mseconds = (int) (Mathf.Floor(score * 100) - (seconds * 100) - (minutes * 60 * 100));
		// A null prefix concatenates as nothing, so only values below 10 get a leading zero.
		string minprefix = null;
		string secprefix = null;
		string mniprefix = null;
		if (minutes < 10)
		{
			minprefix = "0";
		}
		if (seconds < 10)
		{
			secprefix = "0";
		}
		if (mseconds < 10)
		{
			mniprefix = "0";
		}
		return minprefix + minutes + ":" + secprefix + seconds + ":" + mniprefix + mseconds;
	}

	/// <summary>
	/// Finds which side of each edge the point lies on from the sign of a 2D cross product. The
	/// point counts as inside when all three signs match, which works for either vertex winding. A
	/// point exactly on an edge gives 0, which Mathf.Sign reports as positive.
	/// </summary>
	public new static bool PointInTriangle(Vector2 point, Vector2 v1, Vector2 v2, Vector2 v3)
	{
		bool result = false;
		int sign1;
		sign1 = (int) Mathf.Sign((v1.x - point.x) * (v2.y - v1.y) - (v2.x - v1.x) * (v1.y - point.y));
		int sign2;
		sign2 = (int) Mathf.Sign((v2.x - point.x) * (v3.y - v2.y) - (v3.x - v2.x) * (v2.y - point.y));
		int sign3;
		sign3 = (int) Mathf.Sign((v3.x - point.x) * (v1.y - v3.y) - (v1.x - v3.x) * (v3.y - point.y));
		if (sign1.Equals(sign2) && sign1.Equals(sign3))
		{
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Groups digits in threes from the right with spaces. Insert positions come from the unchanged
	/// input length and move leftward, so earlier inserts never shift later ones. Example:
	/// "1234567" gives ceil(7/3)=3, so inserts at 4 then 1 produce "1 234 567"; "123456" becomes
	/// "123 456". Strings of three or fewer characters come back unchanged.
	/// </summary>
	public new static string NormalizeTextScore(string score)
	{
		string result = score;
		for (int j = 1; j < Mathf.Ceil(score.Length / 3f); j++)
		{
			result = result.Insert(score.Length - j * 3, " ");
		}
		return result;
	}

	public new static int BoolToInt(bool val)
	{
		int result = 0;
		if (val)
		{
			result = 1;
		}
		return result;
	}

	/// <summary>
	/// Any value above 0.5 counts as true, so positive ints give true and zero or negatives give
	/// false, which inverts BoolToInt for 0 and 1.
	/// </summary>
	public new static bool IntToBool(int val)
	{
		bool result = false;
		if (!(val <= 0.5f))
		{
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Takes channels on a 0..255 scale, clamps them and divides into Unity's 0..1 range with full
	/// alpha, so 128 becomes about 0.502. RGBA does the same for alpha as well.
	/// </summary>
	public new static Color RGB(float r, float g, float b)
    {
        return new Color(Mathf.Clamp(r, 0, 255) / 255, Mathf.Clamp(g, 0, 255) / 255, Mathf.Clamp(b, 0, 255) / 255, 1);
    }

    public new static Color RGBA(float r, float g, float b, float a)
    {
        return new Color(Mathf.Clamp(r, 0, 255) / 255, Mathf.Clamp(g, 0, 255) / 255, Mathf.Clamp(b, 0, 255) / 255, Mathf.Clamp(a, 0, 255) / 255);
    }

	/// <summary>
	/// Sets every setting field back to its default and applies the graphics level at once through
	/// ChangeQuality. Nothing is written to PlayerPrefs until SaveParameters runs.
	/// </summary>
	public new static void SetDefaultParameters()
    {
        Globals.controlType = Globals.defaultControlType;
        Globals.sensivity = Globals.defaultSensivity;
        Globals.sound = Globals.defaultSound;
        Globals.music = Globals.defaultMusic;
        Globals.graphics = Globals.defaultGraphics;
        ChangeQuality();
    }

    /// <summary>
    /// Persists the five setting fields under the same keys that CancelChangeParameters reads back.
    /// </summary>
    public new static void SaveParameters()
    {
        PlayerPrefs.SetInt("SettingsControlType", Globals.controlType);
        PlayerPrefs.SetFloat("SettingsSensivity", Globals.sensivity);
        PlayerPrefs.SetInt("SettingsSound", Globals.sound);
        PlayerPrefs.SetInt("SettingsMusic", Globals.music);
        PlayerPrefs.SetInt("SettingsGraphics", Globals.graphics);
    }

    /// <summary>
    /// Returns the in-memory settings to their last saved values; a key that was never saved reads
    /// as 0, the PlayerPrefs default. Only the Globals fields change here.
    /// </summary>
    public new static void CancelChangeParameters()
    {
        Globals.controlType = PlayerPrefs.GetInt("SettingsControlType");
        Globals.sensivity = PlayerPrefs.GetFloat("SettingsSensivity");
        Globals.sound = PlayerPrefs.GetInt("SettingsSound");
        Globals.music = PlayerPrefs.GetInt("SettingsMusic");
        Globals.graphics = PlayerPrefs.GetInt("SettingsGraphics");
    }

	/// <summary>
	/// Stores currency, bonus counts and purchase flags, writing each flag as 0 or 1 through
	/// BoolToInt.
	/// </summary>
	public new static void SaveCoins()
    {
        PlayerPrefs.SetInt("PlayerCoins", Globals.coins);
        PlayerPrefs.SetInt("PlayerTokens", Globals.tokens);
        PlayerPrefs.SetInt("TimeBonus", Globals.timeBonus);
        PlayerPrefs.SetInt("PushBonus", Globals.pushBonus);
        PlayerPrefs.SetInt("LiveBonus", Globals.liveBonus);
        PlayerPrefs.SetInt("Purchase_LevelHex", BoolToInt(PurchasedItems.levelHex));
        PlayerPrefs.SetInt("Purchase_LevelPlastic", BoolToInt(PurchasedItems.levelPlastic));
        PlayerPrefs.SetInt("Purchase_LevelSnow", BoolToInt(PurchasedItems.levelSnow));
        PlayerPrefs.SetInt("Purchase_TimeBonusInf", BoolToInt(PurchasedItems.timeInfinity));
        PlayerPrefs.SetInt("Purchase_WarpBonusInf", BoolToInt(PurchasedItems.warpInfinity));
        // Hash for cheat protect
        Globals.regHash2 = MD5.MD5Sum(Globals.coins.ToString()
            + Globals.tokens.ToString()
            + Globals.timeBonus.ToString()
            + Globals.pushBonus.ToString()
            + Globals.liveBonus.ToString()
            + BoolToInt(PurchasedItems.timeInfinity)
            + BoolToInt(PurchasedItems.warpInfinity)
            + BoolToInt(PurchasedItems.levelHex)
            + BoolToInt(PurchasedItems.levelPlastic)
            + BoolToInt(PurchasedItems.levelSnow)
            + "REG_SECRET_2_PLACEHOLDER");
        // The check value is kept both in Globals.regHash2 and under SystemHash2. Its input lists
        // the infinity flags before the level flags, unlike the writes above. CheckCoinsFailed
        // rebuilds it in exactly this order with the same salt, so any change must be made in both
        // methods.
        PlayerPrefs.SetString("SystemHash2", Globals.regHash2);
    }

    /// <summary>
    /// Returns true when the MD5 of the current Globals and PurchasedItems values, built as in
    /// SaveCoins, differs from Globals.regHash2. It compares against whatever the in-memory field
    /// holds at call time, not the stored SystemHash2. The unsalted input string is also printed
    /// between marker lines.
    /// </summary>
    public new static bool CheckCoinsFailed()
    {
        bool result = false;
        print("-----------------------SYS CHECK-----------------------");
        print(Globals.coins.ToString()
            + Globals.tokens.ToString()
            + Globals.timeBonus.ToString()
            + Globals.pushBonus.ToString()
            + Globals.liveBonus.ToString()
            + BoolToInt(PurchasedItems.timeInfinity)
            + BoolToInt(PurchasedItems.warpInfinity)
            + BoolToInt(PurchasedItems.levelHex)
            + BoolToInt(PurchasedItems.levelPlastic)
            + BoolToInt(PurchasedItems.levelSnow));
        print("-----------------------SYS CHECK-----------------------");
        if (!MD5.MD5Sum(Globals.coins.ToString()
            + Globals.tokens.ToString()
            + Globals.timeBonus.ToString()
            + Globals.pushBonus.ToString()
            + Globals.liveBonus.ToString()
            + BoolToInt(PurchasedItems.timeInfinity)
            + BoolToInt(PurchasedItems.warpInfinity)
            + BoolToInt(PurchasedItems.levelHex)
            + BoolToInt(PurchasedItems.levelPlastic)
            + BoolToInt(PurchasedItems.levelSnow)
            + "REG_SECRET_2_PLACEHOLDER").Equals(Globals.regHash2))
        {
            result = true;
            Debug.LogError("Check Coins Failed!");
        }
        return result;
    }

    /// <summary>
    /// Updates the best score only when the new score is strictly higher, then refreshes scoreHash
    /// and the stored SystemHash. SystemHash covers launchCounter, bestScore and lastSendedScore
    /// concatenated in that order with a salt. SendScore, PostScoresData and GlobalReset write the
    /// same key with the same formula.
    /// </summary>
    public new static void SaveScore()
    {
        if (Globals.score > Globals.bestScore)
        {
            Globals.bestScore = Globals.score;
            Globals.scoreHash = MD5.MD5Sum(string.Empty + Globals.bestScore + "ANTICHEAT_SALT_PLACEHOLDER");
            PlayerPrefs.SetInt("PlayerBestScore", Globals.bestScore);
            PlayerPrefs.SetString("SystemHash", MD5.MD5Sum(Globals.launchCounter.ToString() + Globals.bestScore.ToString() + Globals.lastSendedScore.ToString() + "REG_SECRET_PLACEHOLDER"));
        }
    }

    /// <summary>
    /// Marks the current best as sent and saves it with the name. SystemHash is recomputed because
    /// lastSendedScore is part of its input. No network request is made here.
    /// </summary>
    public new static void SendScore()
    {
        Globals.lastSendedScore = Globals.bestScore;
        PlayerPrefs.SetString("PlayerName", Globals.playerName);
        PlayerPrefs.SetInt("PlayerLastSendedScore", Globals.lastSendedScore);
        PlayerPrefs.SetString("SystemHash", MD5.MD5Sum(Globals.launchCounter.ToString() + Globals.bestScore.ToString() + Globals.lastSendedScore.ToString() + "REG_SECRET_PLACEHOLDER"));
    }

    /// <summary>
    /// Saves the name with its salted MD5 and sets the changed flag in both PlayerPrefs and
    /// Globals.
    /// </summary>
    public new static void SaveName()
    {
        PlayerPrefs.SetString("PlayerName", Globals.playerName);
        PlayerPrefs.SetString("PlayerNameHash", MD5.MD5Sum(Globals.playerName.ToString() + "NAME_HASH_SALT_PLACEHOLDER"));
        PlayerPrefs.SetInt("NameChanged", 1);
        Globals.nameChanged = 1;
    }

    /// <summary>
    /// Stores the default name with its hash, sets the in-memory name to the literal "Player" and
    /// clears the changed flag in both places.
    /// </summary>
    public new static void ResetPlayerName()
    {
        PlayerPrefs.SetString("PlayerName", Globals.defaultPlayerName);
        PlayerPrefs.SetString("PlayerNameHash", MD5.MD5Sum(Globals.defaultPlayerName.ToString() + "NAME_HASH_SALT_PLACEHOLDER"));
        PlayerPrefs.SetInt("NameChanged", 0);
        Globals.playerName = "Player";
        Globals.nameChanged = 0;
    }

	/// <summary>
	/// Resets the counter, scores and name in PlayerPrefs and Globals together.
	/// </summary>
	public new static void GlobalReset()
    {
        PlayerPrefs.SetInt("SystemCounter", 1);
        PlayerPrefs.SetInt("PlayerBestScore", 0);
        PlayerPrefs.SetInt("PlayerLastSendedScore", 0);
        PlayerPrefs.SetString("PlayerName", Globals.defaultPlayerName);
        PlayerPrefs.SetInt("NameChanged", 0);
        Globals.launchCounter = 1;
        Globals.bestScore = 0;
        Globals.lastSendedScore = 0;
        Globals.playerName = Globals.defaultPlayerName;
        Globals.nameChanged = 0;
        // The literal "100" is the SystemHash input for these reset values: launchCounter 1,
        // bestScore 0 and lastSendedScore 0 concatenate to "1"+"0"+"0".
        PlayerPrefs.SetString("SystemHash", MD5.MD5Sum("100" + "REG_SECRET_PLACEHOLDER"));
    }

    /// <summary>
    /// This is a coroutine, so it must run through StartCoroutine; it reports progress only through
    /// the ScrollingList fields. dataIsLoaded stays false on any failure, and message carries a
    /// status text.
    /// </summary>
    public new static IEnumerator GetScoresData(ScrollingList list, string period)
    {
        list.dataIsLoaded = false;
        list.message = "Notify!Loading...";
        string highscoreUrl = "http://scores.example/showuserstats.php";
        // The period string is appended directly after "show=game", so callers pass the suffix the
        // server expects.
        WWW hs_get = new WWW(highscoreUrl + "?game=deathpipe" + "&show=game" + period);
        string text = null;
        yield return hs_get;
        if (!string.IsNullOrEmpty(hs_get.error))
        {
            list.message = "Error!Connection Error";
        }
        else
        {
            text = hs_get.text;
            // A successful reply starts with the six characters "true01". The rest becomes the
            // player list, with each '#' widened to two spaces.
            if (text.StartsWith("true01", System.StringComparison.Ordinal))
            {
                text = text.Substring(6);
                text = text.Replace("#", "  ");
                list.players = text;
                list.dataIsLoaded = true;
            }
            else
            {
            list.message = "Warning!Connection Filed";
            }
        }
    }

    /// <summary>
    /// Coroutine that uploads the best score with the player name, the version and an MD5 over
    /// name, score, salt and version. uploadingScoreState reads 1 while waiting and 2 after a reply
    /// starting with "true01". It reads 3 after a network error or any other reply.
    /// </summary>
    public new static IEnumerator PostScoresData()
    {
        string addScoreUrl = "http://scores.example/adduserstats.php";
        string hash = MD5.MD5Sum(string.Empty + Globals.playerName + Globals.bestScore + "POST_SECRET_PLACEHOLDER" + Globals.version);
        string highscore_url = addScoreUrl + "?game=deathpipe" + "&name=" + WWW.EscapeURL(Globals.playerName) + "&score=" + Globals.bestScore + "&ver=" + Globals.version + "&hash=" + hash;
        WWW hs_post = new WWW(highscore_url);
        string text = null;
        Globals.uploadingScoreState = 1;
        yield return hs_post;
        if (!string.IsNullOrEmpty(hs_post.error))
        {
            Globals.uploadingScoreState = 3;
        }
        else
        {
            text = hs_post.text;
            if (text.StartsWith("true01", System.StringComparison.Ordinal))
            {
                // On success the sent score is recorded exactly as SendScore does it, including
                // the SystemHash refresh.
                Globals.lastSendedScore = Globals.bestScore;
                PlayerPrefs.SetString("PlayerName", Globals.playerName);
                PlayerPrefs.SetInt("PlayerLastSendedScore", Globals.lastSendedScore);
                PlayerPrefs.SetString("SystemHash", MD5.MD5Sum(Globals.launchCounter.ToString() + Globals.bestScore.ToString() + Globals.lastSendedScore.ToString() + "REG_SECRET_PLACEHOLDER"));
                Globals.uploadingScoreState = 2;
            }
            else
            {
                Globals.uploadingScoreState = 3;
            }
        }
    }

	/// <summary>
	/// Coroutine that asks the score server for a share image address, using a fixed fallback image
	/// on an error or an empty reply. It then opens the VK share page with every value URL-escaped.
	/// </summary>
	public new static IEnumerator ShareVk(string url, string title, string description)
    {
		string imageUrl = "http://scores.example/getimage.php";
        WWW hs_get = new WWW(imageUrl + "?game=deathpipe");
        string image = null;
        yield return hs_get;
        if (!string.IsNullOrEmpty(hs_get.error))
        {
            image = "http://www.scores.example/img/socialscreenshots/deathpipe/DeathPipe_Promo_1.png";
        }
        else
        {
        	image = hs_get.text;
        	if (image.Length == 0)
        	{
        		image = "http://www.scores.example/img/socialscreenshots/deathpipe/DeathPipe_Promo_1.png";
        	}
        }
		string vkUrl = "http://vk.com/share.php";
        Application.OpenURL(vkUrl + "?url=" + WWW.EscapeURL(url) + "&title=" + WWW.EscapeURL(title) + "&description=" + WWW.EscapeURL(description) + "&image=" + WWW.EscapeURL(image) + "&noparse=true");
    }

    /// <summary>
    /// Makes the same image request as ShareVk. An empty reply ends the coroutine, and any other
    /// reply or an error leaves image set to the fixed fallback address.
    /// </summary>
    public new static IEnumerator ShareTwitter()
    {
		string imageUrl = "http://scores.example/getimage.php";
        WWW hs_get = new WWW(imageUrl + "?game=deathpipe");
        string image = null;
        yield return hs_get;
        if (!string.IsNullOrEmpty(hs_get.error))
        {
            image = "http://www.scores.example/img/socialscreenshots/deathpipe/DeathPipe_Promo_1.png";
        }
        else
        {
        	image = hs_get.text;
        	if (image.Length == 0)
        	{
        		yield break;
        	}
        	image = "http://www.scores.example/img/socialscreenshots/deathpipe/DeathPipe_Promo_1.png";
        }
    }

    /// <summary>
    /// Uses the same image lookup and fallback as ShareVk, then opens the Facebook feed dialog.
    /// appId is inserted without escaping, so it must already be URL-safe.
    /// </summary>
    public new static IEnumerator ShareFacebook(string appId, string url, string title, string caption, string description)
    {
    	string imageUrl = "http://scores.example/getimage.php";
        WWW hs_get = new WWW(imageUrl + "?game=deathpipe");
        string image = null;
        yield return hs_get;
        if (!string.IsNullOrEmpty(hs_get.error))
        {
            image = "http://www.scores.example/img/socialscreenshots/deathpipe/DeathPipe_Promo_1.png";
        }
        else
        {
        	image = hs_get.text;
        	if (image.Length == 0)
        	{
        		image = "http://www.scores.example/img/socialscreenshots/deathpipe/DeathPipe_Promo_1.png";
        	}
        }
		string FACEBOOK_URL = "http://www.facebook.com/dialog/feed";
        Application.OpenURL(FACEBOOK_URL + "?" + "app_id=" + appId + "&" + "link=" + WWW.EscapeURL(url) + "&" + "name=" + WWW.EscapeURL(title) + "&" + "caption=" + WWW.EscapeURL(caption) + "&" + "description=" + WWW.EscapeURL(description) + "&" + "picture=" + WWW.EscapeURL(image) + "&" + "redirect_uri=" + WWW.EscapeURL("http://www.facebook.com/"));
    }

    /// <summary>
    /// Applies Globals.graphics. 0 selects low materials and removes decoration, and 1 selects high
    /// materials and rebuilds it; 2 or any other value changes nothing.
    /// </summary>
    public new static void ChangeQuality()
    {
        int quality = Globals.graphics;
        if (quality == 0)
        {
            GfxMaterials[] materials = Globals.data.gfxMaterials;
            for (int i = 0, count = materials.Length; i < count; i++)
            {
                // CopyPropertiesFromMaterial overwrites every property, so _LightColor is read
                // first and written back to keep the light color the main material already had.
                Color lc = materials[i].main.GetColor("_LightColor");
                materials[i].main.shader = materials[i].low.shader;
                materials[i].main.CopyPropertiesFromMaterial(materials[i].low);
                materials[i].main.SetColor("_LightColor", lc);
            }
            // Every child of envContainer is destroyed. Object.Destroy takes effect at the end of
            // the frame, so destroying children during the loop does not disturb the iteration.
            IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(Globals.envContainer);
            while (enumerator.MoveNext())
            {
                object item = enumerator.Current;
                if (!(item is Transform))
                {
                    item = RuntimeServices.Coerce(item, typeof(Transform));
                }
                Transform each = (Transform) item;
                UnityEngine.Object.Destroy(each.gameObject);
                UnityRuntimeServices.Update(enumerator, each);
            }
            // Clouds and both shadow systems are switched off for the low setting and back on for
            // the high one.
            Cloud.TurnOff();
            ShadowProjector.TurnOff();
            ShadowPlane.TurnOff();
        }
        else if (quality == 1) 
        {
            GfxMaterials[] materials = Globals.data.gfxMaterials;
            for (int i = 0, count = materials.Length; i < count; i++)
            {
                Color lc = materials[i].main.GetColor("_LightColor");
                materials[i].main.shader = materials[i].high.shader;
                materials[i].main.CopyPropertiesFromMaterial(materials[i].high);
                materials[i].main.SetColor("_LightColor", lc);
            }
            // Old decoration is cleared before a fresh copy of envObjects is made, so repeated
            // calls do not stack copies.
            foreach (Transform each in Globals.envContainer)
                UnityEngine.Object.Destroy(each.gameObject);
            // Instantiation is skipped when mainScene.envObjects is unassigned; the copy is
            // parented to envContainer at the local origin.
            if (Globals.mainScene.envObjects)
            {
                GameObject go = UnityEngine.Object.Instantiate(Globals.mainScene.envObjects, Vector3.zero, Quaternion.identity);
                go.transform.parent = Globals.envContainer;
                go.transform.localPosition = Vector3.zero;
            }
            Cloud.TurnOn();
            ShadowProjector.TurnOn();
            ShadowPlane.TurnOn();
        }
        else if (quality == 2)
        {
            return;
        }
    }

    public new virtual void Main() {}
}

[System.Serializable]
public class TextCaret : MonoBehaviour
{
	public virtual void Start() {}

	/// <summary>
	/// Blinks the attached Image. PingPong on doubled time climbs from 0 to 0.8 and back in 0.8
	/// seconds, so the caret has alpha 0 for the lower half of that range and 0.6 for the upper
	/// half. Color is a struct, so the modified copy must be assigned back.
	/// </summary>
	public virtual void Update()
	{
		float alpha;
		alpha = ((Mathf.PingPong(Time.time * 2.0f, 0.8f) <= 0.4f) ? 0.0f : 0.6f);
		Color color = ((UnityEngine.UI.Image) GetComponent(typeof(UnityEngine.UI.Image))).color;
		color.a = alpha;
		((UnityEngine.UI.Image) GetComponent(typeof(UnityEngine.UI.Image))).color = color;
	}

	public new virtual void Main() {}
}

[System.Serializable]
public class UploadWindow : MonoBehaviour
{
	public RectTransform[] scalableObjects;

	public virtual void Start() {}

	public virtual void Update() {}

	public new virtual void Main() {}
}

[System.Serializable]
public class VkHider : MonoBehaviour
{
	/// <summary>
	/// Keeps this object active only when the device's system language is Russian; on any other
	/// language it is deactivated once at start.
	/// </summary>
	public virtual void Start()
	{
		if (Application.systemLanguage != SystemLanguage.Russian)
		{
			gameObject.SetActive(false);
		}
	}

	public virtual void Update() {}

	public new virtual void Main() {}
}

[System.Serializable]
public class Test : MonoBehaviour
{
    public GameObject cam;
    public GameObject projector;
    public Transform t;

	public virtual void Start() {}

	public virtual void Update()
	{
	}
    /// <summary>
    /// Coroutine that waits about one second of real time. Mathf.Lerp clamps its factor, so it
    /// returns exactly 1 once elapsed reaches 1 and the loop breaks; on every other frame it yields
    /// null.
    /// </summary>
    public virtual IEnumerator Parallel()
    {
        float timer;
        timer = Time.realtimeSinceStartup;
        while (true)
        {
            float elapsed;
            elapsed = Time.realtimeSinceStartup - timer;
            if (Mathf.Lerp(0, 1, elapsed) == 1)
            {
                break;
            }
            yield return null;
        }
    }

	public new virtual void Main() {}
}

[System.Serializable]
public class TimeDilationEffect : MonoBehaviour
{
	public UnityEngine.UI.Image img;

	public virtual void Start() {}

	/// <summary>
	/// Fades the overlay by how close Time.timeScale is to Globals.slowTime: equal values give full
	/// alpha and a timeScale of 1 gives zero. Example: slowTime 0.2 and timeScale 0.6 give
	/// 0.4/0.8=0.5, so alpha is 0.5.
	/// </summary>
	public virtual void Update()
	{
		float alpha = Mathf.Lerp(1, 0, Mathf.Abs(Time.timeScale - Globals.slowTime) / (1 - Globals.slowTime));
		// The pulse between 1 and 0.6 runs on unscaled real time, so it keeps its two-second cycle
		// while the game is slowed.
		float phase = Sys.SmoothLerp(1, 0.6f, Mathf.PingPong(Time.realtimeSinceStartup, 1));
		float resAlpha = alpha * phase;
		Color color = img.color;
		color.a = resAlpha;
		img.color = color;
	}

    /// <summary>
    /// Copies only red, green and blue from c and keeps the image's current alpha, which Update
    /// rewrites each frame.
    /// </summary>
    public new virtual void SetColor(Color c)
    {
        Color red = img.color;
        red.r = c.r;
        img.color = red;
        Color green = img.color;
        green.g = c.g;
        img.color = green;
        Color blue = img.color;
        blue.b = c.b;
        img.color = blue;
    }

    /// <summary>
    /// Sets the image alpha to zero; the next Update recomputes alpha from the time scale, so this
    /// holds only until then.
    /// </summary>
    public new virtual void Reset()
    {
        Color color = img.color;
        color.a = 0;
        img.color = color;
    }

	public new virtual void Main() {}

}
