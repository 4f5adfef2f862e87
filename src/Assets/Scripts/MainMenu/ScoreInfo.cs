/*
 * Shows score, best score, coins, tokens and bonus counts in the menu. Labels are redrawn at
 * Start, and again when Update sees Globals.gameCounter change or finds the static flag set by
 * Refresh. RefreshLabels then picks the panels to show and where the coin and token panels sit.
 * That choice depends on whether a game has been counted and whether a best score exists.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class ScoreInfo : MonoBehaviour
{
	public Text labScore;
	public Text labBest;
	public Text labBestscore;
	public Text labCoins;
	public Text labTokens;
	public Text[] labTimeBonus;
	public Text[] labPushBonus;
	public Text[] labLiveBonus;
	private int oldGameCounter;
	private RectTransform coinsRT;
	private RectTransform tokensRT;


	[System.NonSerialized]
	public static bool refreshFlag;

	public void Start()
	{
		coinsRT = (RectTransform) (labCoins.transform.parent.GetComponent (typeof(RectTransform)));
		tokensRT = (RectTransform) (labTokens.transform.parent.GetComponent (typeof(RectTransform)));

		RefreshLabels();
	}
	
	
	public void Update()
	{
		// The non-short-circuit | evaluates both sides. Either a finished game or a Refresh call
		// triggers the redraw, after which the flag is cleared.
		if (oldGameCounter != Globals.gameCounter | refreshFlag)
		{
			oldGameCounter = Globals.gameCounter;
			RefreshLabels();
			refreshFlag = false;
		}
	}

	/// <summary>
	/// Lets code without a reference to this component, such as Player's crash handling, request a
	/// redraw on the next Update.
	/// </summary>
	public static void Refresh()
	{
		refreshFlag = true;
	}


	public void RefreshLabels()
	{		
		// Every optional panel is hidden first, and the branches below re-enable only the ones
		// that apply.
		labScore.transform.parent.gameObject.SetActive (false);
		labBest.transform.parent.gameObject.SetActive (false);
		labBestscore.transform.parent.gameObject.SetActive (false);

		labCoins.transform.parent.gameObject.SetActive (true);
		labTokens.transform.parent.gameObject.SetActive (true);

		labScore.text = Sys.NormalizeTextScore (Globals.score.ToString ());
		labBest.text = Sys.NormalizeTextScore (Globals.bestScore.ToString ());
		labBestscore.text = Sys.NormalizeTextScore (Globals.bestScore.ToString ());
		labCoins.text = Sys.NormalizeTextScore (Globals.coins.ToString ());
		labTokens.text = Sys.NormalizeTextScore (Globals.tokens.ToString ());
		
		foreach (Text lab in labTimeBonus)
		{
			lab.text = Sys.NormalizeTextScore(Globals.timeBonus.ToString());

			// A purchased infinite bonus replaces the count with ∞ in a tinted colour.
			if (PurchasedItems.timeInfinity)
			{
				lab.text = "∞";
				lab.color = new Color32(214, 255, 175, 185);
			}
		}
		
		foreach (Text lab in labPushBonus)
		{
			lab.text = Sys.NormalizeTextScore(Globals.pushBonus.ToString());

			if (PurchasedItems.warpInfinity)
			{
				lab.text = "∞";
				lab.color = new Color32(135, 195, 255, 185);
			}
		}
		

		foreach (Text lab in labLiveBonus)
			lab.text = Sys.NormalizeTextScore(Globals.liveBonus.ToString());



		// Once gameCounter is positive, the score and best panels show, with coins at (0, 0) and
		// tokens 60 below. Before that, a positive best score shows the best-score panel and
		// shifts coins and tokens to (37, 54) and (37, -6). Otherwise coins and tokens are hidden
		// as well.
		if (Globals.gameCounter > 0)
		{
			labScore.transform.parent.gameObject.SetActive (true);
			labBest.transform.parent.gameObject.SetActive (true);

			coinsRT.anchoredPosition = new Vector2(0, 0);
			tokensRT.anchoredPosition = new Vector2(0, -60);
		}
		else
		{
			if (Globals.bestScore > 0)
			{
				labBestscore.transform.parent.gameObject.SetActive (true);

				coinsRT.anchoredPosition = new Vector2(37, 54);
				tokensRT.anchoredPosition = new Vector2(37, -6);
			}
			else
			{
				labCoins.transform.parent.gameObject.SetActive (false);
				labTokens.transform.parent.gameObject.SetActive (false);
			}
		}
	}
}
