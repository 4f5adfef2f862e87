/*
 * Drives a HUD of text meshes that fades in and out. While playing, it turns elapsed time into the
 * global score and copies the score, coins and tokens into paired text meshes. Start records each
 * direct child's original color and sets its alpha to zero. Show and Hide are coroutines that
 * scale those recorded alphas over real time. The hided flag gates score updates and decides
 * whether a fade runs at all.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Timer : MonoBehaviour
{
	public float startTime;
	public Transform hud3D;	
	public TextMesh tmScoreValue;
	public TextMesh tmScoreValueClone;
	public TextMesh tmScore;	
	public TextMesh tmScoreClone;
	public TextMesh tmCoins;
	public TextMesh tmCoinsClone;
	public TextMesh tmTokens;
	public TextMesh tmTokensClone;
	public Color[] srcColors;
	bool hided;
	int oldCoinsVal;
	int oldTokensVal;
	int defScore;
	int oldGameState;
	
	public void Start ()
	{
		oldGameState=-2;
		// There is one entry per direct child of hud3D, matched by GetChild index. Show and Hide
		// rely on the child count staying the same.
		srcColors = new Color[hud3D.childCount];
		for(int i=0;i<srcColors.Length;i++)
		{
			Transform tr = hud3D.GetChild(i);
			TextMesh tm = (TextMesh)tr.GetComponent(typeof(TextMesh));
			if(tm)
			{
				srcColors[i]=tm.color;
				Color c = tm.color;
				c.a=0;
				tm.color=c;
			}else{
				// A child without a TextMesh must have a Renderer, or this throws.
				srcColors[i]=tr.GetComponent<Renderer>().material.color;
				Color d = tr.GetComponent<Renderer>().material.color;
				d.a=0;
				tr.GetComponent<Renderer>().material.color=d;
			}
		}
		hided=true;
		tmCoins.text = Globals.coins.ToString();
		tmCoinsClone.text = Globals.coins.ToString();
		tmTokens.text = Globals.tokens.ToString();
		tmTokensClone.text = Globals.tokens.ToString();
	}	

	public void Update ()
	{
		if(Globals.gameState==State.game && !hided)
		{
			// The score is milliseconds since ResetTimer. For example, 2.5 s elapsed gives 2500.
			Globals.score=(int)((Time.time - startTime) * 1000f);
			string strScore = Sys.NormalizeTextScore(Globals.score.ToString());
			tmScoreValue.text = strScore;
			tmScoreValueClone.text = strScore;
			
			// The cached values make the text update only when the count changes.
			if(oldCoinsVal!=Globals.coins)
			{
				oldCoinsVal=Globals.coins;
				tmCoins.text = Globals.coins.ToString();
				tmCoinsClone.text = Globals.coins.ToString();
			}
			if(oldTokensVal!=Globals.tokens)
			{
				oldTokensVal=Globals.tokens;
				tmTokens.text = Globals.tokens.ToString();
				tmTokensClone.text = Globals.tokens.ToString();
			}
		}
		// The score is captured on entering pause, so the check below can compare against it.
		if(Globals.gameState!=oldGameState)
		{
			oldGameState=Globals.gameState;
			if(Globals.gameState==State.pause)
				defScore=Globals.score;
		}
		// Sets Globals.ch to 1 if the score changed while paused, or if it exceeds (elapsed
		// seconds + 500) × 1000.
		if(Globals.gameState==State.pause && (defScore!=Globals.score || !(Globals.score<=(Time.time - startTime + 500) * 1000f)))
		{
			Globals.ch=1;
			Debug.Log("Game Is Broken!");
		}	
	}
	
	public void ResetTimer ()
	{
		startTime=Time.time;
		Globals.gameColors.nextChangeDistance=10000;
	}
	
	public IEnumerator Hide(float time)
	{
		// Real time keeps the fade moving even when Time.timeScale is zero.
		float startTime = Time.realtimeSinceStartup;
		TextMesh tm;
		bool finished = false;
		if(hided)
			finished = true;
		float t;
		while (!finished) {
			t = (Time.realtimeSinceStartup-startTime)/time;
			// The last pass runs with t at or above 1. Lerp clamps t, so alpha ends exactly at
			// zero.
			if (!(t < 1)) finished = true;
			for(int i=0;i<srcColors.Length;i++)
			{
				Transform tr = hud3D.GetChild(i);
				tm = (TextMesh)tr.GetComponent(typeof(TextMesh));
				if(tm)
				{
					float a=srcColors[i].a*Mathf.Lerp(1, 0, t);
					Color c=tm.color;
					c.a=a;
					tm.color=c;
				}else{
					float b=srcColors[i].a*Mathf.Lerp(1, 0, t);
					Color d=tr.GetComponent<Renderer>().material.color;
					d.a=b;
					tr.GetComponent<Renderer>().material.color=d;
				}
			}
			yield return null;
		}
		// hided becomes true only after the fade completes.
		hided=true;
		yield return null;
	}
	
	public void ChangeAlpha(Transform root, float alpha)
	{
		TextMesh tm;
		foreach(Transform tr in root)
		{
			tm = (TextMesh)tr.GetComponent(typeof(TextMesh));
			if(tm)
			{
				Color h=tm.color;
				h.a=alpha;
				tm.color=h;
			}else{
				Color d=tr.GetComponent<Renderer>().material.color;
				d.a=alpha;
				tr.GetComponent<Renderer>().material.color=d;
			}
			// Recurses, so every descendant gets the same absolute alpha, ignoring srcColors.
			ChangeAlpha(tr,alpha);
		}
	}

	public IEnumerator Show(float time)
	{
		float startTime = Time.realtimeSinceStartup;
		bool finished = false;
		if(!hided)
			finished = true;
		// hided is cleared before the fade, so Update resumes scoring at once.
		hided=false;
		float t;
		while (!finished) {
			t = (Time.realtimeSinceStartup-startTime)/time;
			if (!(t < 1f)) finished = true;
			for(int i=0;i<srcColors.Length;i++)
			{
				Transform tr = hud3D.GetChild(i);
				TextMesh _tm = (TextMesh)tr.GetComponent(typeof(TextMesh));
				if(_tm)
				{
					float a=srcColors[i].a*Mathf.Lerp(0, 1, t);
					Color c=_tm.color;
					c.a=a;
					_tm.color=c;
				}else{
					float b=srcColors[i].a*Mathf.Lerp(0, 1, t);
					Color d=tr.GetComponent<Renderer>().material.color;
					d.a=b;
					tr.GetComponent<Renderer>().material.color=d;
				}
			}
			yield return null;
		}
		yield return null;
	}

	public void ClearScoreStrings ()
	{
		// Coins and tokens reappear only when their value next changes, because the cached old
		// values stay as they are.
		tmScoreValue.text=string.Empty;
		tmScoreValueClone.text=string.Empty;
		tmCoins.text=string.Empty;
		tmCoinsClone.text=string.Empty;
		tmTokens.text=string.Empty;
		tmTokensClone.text=string.Empty;
	}
}
