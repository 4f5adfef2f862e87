/*
 * Drives the 2D menu as a state machine over the int menuState, where Update turns each Escape
 * press into a screen change for the current state. ShowScreen and HideScreen fade UiElement
 * panels and their direct children, and freeze input through inputBlocker; a 0.3 s clickable timer
 * on real time debounces sounds and Escape. The shop flow is GetItem, which checks the balance and
 * fills either a short-of-coins message or a confirmation, and then GetItemConfirm, which charges
 * the stored price and applies the stored SKU. Leaderboard rows are filled by the GetScoresData
 * download, and PostScoresData uploads the best score and then calls SendScore to record it.
 * Settings and share methods write Globals and hand off to Sys.
 */
using UnityEngine; 
using System.Collections; 
using UnityEngine.UI;

[System.Serializable]
public class Menu2D : MonoBehaviour 
{
	/// <summary>
	/// Panels switched by ShowScreen and HideScreen, both from the Escape handler in Update and
	/// from UI callbacks.
	/// </summary>
	public UiElement mainScreen;
	public UiElement settingsScreen;
	public UiElement scoresScreen;
	public UiElement exitScreen;
	public UiElement bonusInfoScreen;
	public UiElement ingameMenuScreen;
	public UiElement ammoScreen;
	public UiElement shopScreen; 
	public UiElement mainMenuConfirmScreen;	
	public UiElement liveBonusUseScreen;
	public UiElement liveBonusGetScreen;
	public UiElement purchaseMessageScreen;
	public UiElement getItemConfirmScreen;
	
	public RewardedScreen rewScr;
	
	public GameObject lockedLevelLabel;
	public GameObject soonLevelLabel;
	public GameObject rateThisLabel;
	
	/// <summary>
	/// Shown or hidden as a group through ShowElements.
	/// </summary>
	public Elements mainElements;
	
	/// <summary>
	/// On cancel from either keyboard state, Update calls RestoreName here so an unfinished edit is
	/// dropped.
	/// </summary>
	public NameLabelUpdater nameLabel;
	public UiElement	nameConfirmPanel;
	public GameObject btnNoAds;

	
	public UiElement backGradient;

	/// <summary>
	/// ShowScreen moves currentScreen into previousScreen on each call, and Start and
	/// SetPreviousScreen also write it.
	/// </summary>
	private UiElement previousScreen;
	private UiElement currentScreen;
	
	/// <summary>
	/// Turned on for 0.3 s on every ShowScreen or HideScreen so that taps during a fade are
	/// swallowed.
	/// </summary>
	public UiElement inputBlocker;
	
	public Keyboard		keyboard;
	
	public GameObject	leaderboard;
	/// <summary>
	/// Period already loaded into the leaderboard: 0 for none yet, 1 for today, 2 for month, 3 for
	/// alltime; GetScoresDataUI uses it to skip reloading the same period, and UploadConfirmHide
	/// uses it to reload.
	/// </summary>
	private int leaderboardState;
	public UploadWindow uploadWindow;
	public PurchaseMessage purchaseMessage;
	public GetItemInfo getItemInfo;
	
	public HUD hudScreen;

	/// <summary>
	/// Enabled only when the best score is positive and higher than the last one sent; SendScore
	/// disables it again.
	/// </summary>
	public UnityEngine.UI.Button btnSend;

	public int	menuScore;
	
	/// <summary>
	/// Holds a MenuState value as an int; each Escape branch in Update checks it and sets the next
	/// state.
	/// </summary>
	public int	menuState;
	public int	oldMenuState;
	
	/// <summary>
	/// Raised by one at the start of each GetScoresData call.
	/// </summary>
	private int coroutineNums;
	
	/// <summary>
	/// Time of the last accepted transition, as Time.realtimeSinceStartup, so the debounce keeps
	/// running while the game is paused through timeScale.
	/// </summary>
	private float clickableTimer = 0;
	private bool clickable = false;
	
	/// <summary>
	/// The menu opens on mainScreen, with exitScreen as the screen to go back to.
	/// </summary>
	public void Start ()
	{
		previousScreen = exitScreen;
		currentScreen = mainScreen;
		menuState = (int)MenuState.mainMenu;
	}

	public void Update () {
		// Debounce: if a transition set clickableTimer to 10.0, clickable becomes true again on
		// the first frame after 10.3.
		if( Time.realtimeSinceStartup > clickableTimer + 0.3f )
		{
			clickable = true;
		}
	
		// A state not matched by any branch changes nothing, but the swoosh and the debounce reset
		// below still run.
		if( Input.GetKeyDown(KeyCode.Escape) && clickable )
		{
			if( menuState == (int)MenuState.mainMenu )
			{
				HideScreen( mainScreen );
				ShowScreen( exitScreen );
				menuState = (int)MenuState.exitMenu;
			}
			else if( menuState == (int)MenuState.exitMenu )
			{
				HideScreen( exitScreen );
				ShowScreen( mainScreen );
				menuState = (int)MenuState.mainMenu;
			}
			else if( menuState == (int)MenuState.shop )
			{				
				HideScreen( shopScreen );
				// Leaving the shop goes back to where it was opened from: the pause menu while
				// paused, the live-bonus screen after game over, and the main menu otherwise.
				if( Globals.gameState == State.pause )
				{
					ShowScreen( ingameMenuScreen );
					menuState = (int)MenuState.pauseMenu;			
				}
				else if( Globals.gameState == State.gameOver )
				{
					ShowLiveBonusScr();
					menuState = (int)MenuState.liveBonus;
				}
				else
				{
					ShowScreen( mainScreen );					
					menuState = (int)MenuState.mainMenu;
				}
			}
			else if( menuState == (int)MenuState.bonusInfo )
			{				
				HideScreen( bonusInfoScreen );
				ShowScreen( mainScreen );
				menuState = (int)MenuState.mainMenu;
			}
			else if( menuState == (int)MenuState.rewardedRev )
			{				
				// The rewarded screen is turned off at once, with no fade and no input freeze.
				rewScr.gameObject.SetActive(false);
				menuState = (int)MenuState.mainMenu;
			}
			else if( menuState == (int)MenuState.liveBonus)
			{
				// Escape in the live-bonus state goes to the player object and leaves menuState as
				// it is here.
				Globals.player.ChangeContinueState(false);
			}
			else if( menuState == (int)MenuState.purchaseMessage)
			{
				// The purchase message and item confirmation lie over the shop, so only the
				// overlay is hidden and the state drops back to shop.
				HideScreen( purchaseMessageScreen );
				menuState = (int)MenuState.shop;
			}
			else if( menuState == (int)MenuState.getItemConfirm)
			{
				HideScreen( getItemConfirmScreen );
				menuState = (int)MenuState.shop;
			}
			else if( menuState == (int)MenuState.scoresUI )
			{
				HideScreen( scoresScreen );
				ShowScreen( mainScreen );
				menuState = (int)MenuState.mainMenu;
			}
			else if( menuState == (int)MenuState.keyboardVisible )
			{
				// Both keyboard states close the keyboard and go back to the scores state without
				// saving what was typed.
				if( keyboard.isVisible )
				{
					keyboard.Hide();
				}
				nameLabel.RestoreName();
				menuState = (int)MenuState.scoresUI;
			}
			else if( menuState == (int)MenuState.keyboardConfirmVisible )
			{
				if( keyboard.isVisible )
				{
					keyboard.Hide();
				}
				nameLabel.RestoreName();
				HideScreen( nameConfirmPanel );
				menuState = (int)MenuState.scoresUI;
			}
			else if( menuState == (int)MenuState.settingsUI )
			{
				// Settings are saved each time the settings screen is left with Escape from the
				// main menu.
				SettingsSave();
				HideScreen( settingsScreen );
				ShowScreen( mainScreen );
				menuState = (int)MenuState.mainMenu;
			}
			else if( menuState == (int)MenuState.inGame )
			{				
				// Pausing shows the pause menu over a gradient and asks the game controller to
				// pause with a 0.3 value, and ScoreInfo is refreshed so the pause menu shows
				// current values.
				ShowScreen( ingameMenuScreen );
				ShowScreen( backGradient );
				Globals.gameController.PauseGame(true, 0.3f);
				ScoreInfo.Refresh();
				menuState = (int)MenuState.pauseMenu;
			}
			else if( menuState == (int)MenuState.pauseMenu )
			{
				HideScreen( ingameMenuScreen );
				HideScreen( backGradient );
				Globals.gameController.PauseGame(false, 0.3f);
				menuState = (int)MenuState.inGame;
			}
			else if( menuState == (int)MenuState.pauseMenuSettings )
			{
				HideScreen( settingsScreen );
				ShowScreen( ingameMenuScreen );
				menuState = (int)MenuState.pauseMenu;
			}
			else if( menuState == (int)MenuState.pauseMenuShop )
			{
				HideScreen( shopScreen );
				ShowScreen( ingameMenuScreen );
				menuState = (int)MenuState.pauseMenu;
			}
			else if( menuState == (int)MenuState.pauseMenuMainMenu )
			{
				HideScreen( mainMenuConfirmScreen );
				ShowScreen( ingameMenuScreen );
				menuState = (int)MenuState.pauseMenu;
			}	
			// PlaySwoosh checks only the sound setting, so it plays here even when ShowScreen or
			// HideScreen above already played the clip.
			PlaySwoosh();
			clickable = false;
			clickableTimer = Time.realtimeSinceStartup;
		}
	}
	
	/// <summary>
	/// Picks the use screen when at least one live bonus is held, and the get screen otherwise; the
	/// screen not chosen is turned off at once with no fade.
	/// </summary>
	public void ShowLiveBonusScr()
	{
		if( Globals.liveBonus > 0 )
		{		
			Globals.menu.liveBonusGetScreen.gameObject.SetActive( false );
			ShowScreen( Globals.menu.liveBonusUseScreen );			
		}
		else
		{
			Globals.menu.liveBonusUseScreen.gameObject.SetActive( false );
			ShowScreen( Globals.menu.liveBonusGetScreen );
		}
	}
	
	/// <summary>
	/// Runs after the player confirms, using tempSku and tempCoinsForPay that GetItem stored; the
	/// balance is not checked again here. The three level SKUs are paid in tokens and every other
	/// SKU in coins.
	/// </summary>
	public void GetItemConfirm()
	{
		int messageType = 0;
		
		if( getItemInfo.tempSku.Equals("levelhex") || getItemInfo.tempSku.Equals("levelplastic") || 
			getItemInfo.tempSku.Equals("levelsnow") )
		{
			Globals.tokens -= getItemInfo.tempCoinsForPay;
			PlayerPrefs.SetInt("PlayerTokens", Globals.tokens);
		}
		else
		{
			Globals.coins -= getItemInfo.tempCoinsForPay;	
			PlayerPrefs.SetInt("PlayerCoins", Globals.coins);
		}			
		
		// Bonus counts are copied to locals, changed by the switch, and written back together
		// below, so SKUs that don't touch a count write back the same value.
		int	timeB = Globals.timeBonus;
		int	pushB = Globals.pushBonus;
		int liveB = Globals.liveBonus;
					
		switch(getItemInfo.tempSku)
		{
		// Each level SKU sets its purchase flag, unlocks one scene (indices 1 to 3), hides its
		// shop entry (staticPurchases 0 to 2) and refreshes the game scene.
		case "levelhex":
			PlayerPrefs.SetInt("Purchase_LevelHex", 1);
			PurchasedItems.levelHex = true;
			Globals.data.scenes[1].unlocked = true;
			Globals.shopController.staticPurchases[0].HideContent();
			Globals.gameController.RefreshGameScene();			
			break;
		
		case "levelplastic":
			PlayerPrefs.SetInt("Purchase_LevelPlastic", 1);
			PurchasedItems.levelPlastic = true;
			Globals.data.scenes[2].unlocked = true;
			Globals.shopController.staticPurchases[1].HideContent();
			Globals.gameController.RefreshGameScene();						
			break;
		
		case "levelsnow":
			PlayerPrefs.SetInt("Purchase_LevelSnow", 1);
			PurchasedItems.levelSnow = true;
			Globals.data.scenes[3].unlocked = true;
			Globals.shopController.staticPurchases[2].HideContent();
			Globals.gameController.RefreshGameScene();						
			break;
		
		// Adds to the current count: with timeBonus at 5, timebonus_20 leaves 25.
		case "timebonus_20":
			print("Congratulations! You got Time Bonus X20!");
			timeB = timeB + 20;
			break;
		
		case "timebonus_100":			
			timeB = timeB + 100;
			break;
		
		case "timebonus_300":			
			timeB = timeB + 300;
			break;
		
		// The infinity items set their PurchasedItems flag, reset the count to 0 and hide their
		// shop entry.
		case "timebonus_infinity":
			PurchasedItems.timeInfinity = true;
			timeB = 0;
			Globals.shopController.staticTime.HideContent();
			break;
		
		case "warpbonus_20":
			pushB = pushB + 20;		
			break;

		case "warpbonus_100":
			pushB = pushB + 100;		
			break;

		case "warpbonus_300":
			pushB = pushB + 300;		
			break;

		case "warpbonus_infinity":
			PurchasedItems.warpInfinity = true;
			pushB = 0;
			Globals.shopController.staticWarp.HideContent();
			break;
		
		case "livebonus_10":
			liveB = liveB + 10;
			break;
		
		case "livebonus_50":
			liveB = liveB + 50;
			break;
		
		case "livebonus_150":
			liveB = liveB + 150;
			break;	
		
		// Only noads and the two 200 rewards pick a message type; every other SKU shows type 0.
		case "noads":
			Globals.noads = true;
			PlayerPrefs.SetInt("Purchase_NoAds", 1);					
			Globals.menu.btnNoAds.SetActive(false);
			messageType = (int)MessageType.NoAdsLabel;
			break;	
		
		// This SKU is not a level, so the price above came from coins, while the 200 goes to
		// tokens.
		case "rewTokens200":
			Globals.tokens += 200;
			messageType = (int)MessageType.GoodLabel;
			break;
			
		case "rewCoins200":
			Globals.coins += 200;
			messageType = (int)MessageType.GoodLabel;
			break;
		}
		
		Globals.timeBonus = timeB;
		Globals.pushBonus = pushB;
		Globals.liveBonus = liveB;

		// Called after the bonus counts are written back.
		Sys.SaveCoins();
		
		ScoreInfo.Refresh();
		
		purchaseMessage.Clear();
		purchaseMessage.ShowMessage(messageType);
		
		// The icon copy made in GetItem moves from the confirmation panel into the purchase
		// message.
		purchaseMessage.tempItemIcon = getItemInfo.tempItemIcon;
		RectTransform rt = (RectTransform) purchaseMessage.tempItemIcon.GetComponent(typeof(RectTransform));
		rt.SetParent( purchaseMessage.itemIconPlacer.transform );
		
		// The two steps leave anchoredPosition at (0, 0), which puts the icon on its new parent's
		// anchor point.
		int v = 0;		
		
		Vector2 r = rt.anchoredPosition;
				
		r.x = v;		
		rt.anchoredPosition = r;
		
		v = 0;
		r = rt.anchoredPosition;
		r.y = v;		
		rt.anchoredPosition = r;
		
		ShowScreen(purchaseMessageScreen);		
		menuState = (int)MenuState.purchaseMessage;
	}
	
	/// <summary>
	/// Called from a shop item. Level SKUs use confirmation style 1 and check tokens; others use
	/// style 0 and check coins. Example: with 50 tokens and a levelhex price of 100, the
	/// short-of-coins message is shown in place of the confirmation.
	/// </summary>
	public void GetItem(IAB_Info info)
	{
		bool isShowAppMessage = false;
		
		switch( info.sku )
		{
			case "levelhex":
			case "levelplastic":
			case "levelsnow":
				getItemInfo.SetStyle(1);
				if( Globals.tokens < info.coinsPrice)
				{
					isShowAppMessage = true;
				}
				break;
			
			default:
				getItemInfo.SetStyle(0);
				if( Globals.coins < info.coinsPrice)
				{
					isShowAppMessage = true;
				}
				break;
		}
		
		if( isShowAppMessage )
		{
			purchaseMessage.Clear();
			purchaseMessage.ShowMessage((int)MessageType.FewCoinsLabel);
			// The short-of-coins message shows the item's real-money price and currency texts, and
			// its SKU is kept in purchaseMessage.
			purchaseMessage.fewCoinsPrice.text = info.price.text;
			purchaseMessage.fewCoinsCurrency.text = info.currency.text;
			purchaseMessage.tempSku = info.sku;			
			ShowScreen(purchaseMessageScreen);
			menuState = (int)MenuState.purchaseMessage;
		}
		else
		{
			// Clear runs before a new icon copy is made and stored in tempItemIcon.
			getItemInfo.Clear();
			
			// The item's third child is taken as its icon, so a shop item needs at least three
			// children.
			GameObject tempObj = info.transform.GetChild(2).gameObject;		
			getItemInfo.tempItemIcon = (GameObject) Instantiate(tempObj, Vector3.zero, Quaternion.identity);
			RectTransform rt = (RectTransform) getItemInfo.tempItemIcon.GetComponent(typeof(RectTransform));
			rt.SetParent(getItemInfo.itemIconPlacer.transform);
			
			int v = 0;		
		
			Vector2 r = rt.anchoredPosition;
				
			r.x = v;		
			rt.anchoredPosition = r;
		
			v = 0;
			r = rt.anchoredPosition;
			r.y = v;		
			rt.anchoredPosition = r;
				
			ShowScreen(getItemConfirmScreen);			
			menuState = (int)MenuState.getItemConfirm;
			// The price and SKU are stored here so that GetItemConfirm charges and grants exactly
			// what was shown.
			getItemInfo.getItemConfirmPrice.text = info.coinsPrice.ToString();
			getItemInfo.tempCoinsForPay = info.coinsPrice;	
			getItemInfo.tempSku = info.sku;
		}
	}
	
	public void ShowElements(bool state)
	{
		mainElements.Show(state);
	}
		
	/// <summary>
	/// A counter of -1 is written both when the player rates and when they pick never.
	/// </summary>
	public void RateThis_Rate()
	{
			PlayerPrefs.SetInt("RateCounter", -1);
			Globals.rateCounter = -1;
			Application.OpenURL("market://details?id=com.VelvaVan.DeathPipeFree");
	}
	
	public void RateThis_Later()
	{
			// Adds 4 to the counter: for example, 3 becomes 7, and that value is saved.
			Globals.rateCounter+=4;				
			PlayerPrefs.SetInt("RateCounter", Globals.rateCounter);    	
	}
	
	public void RateThis_Never()
	{
			PlayerPrefs.SetInt("RateCounter", -1);
			Globals.rateCounter = -1;
	}
	
	public void SetWeapon(int id)
	{	
		Globals.weaponID = id;
	}

	/// <summary>
	/// Needs an AudioSource on this same object; a sound setting of 0 mutes it.
	/// </summary>
	public void PlaySwoosh()
	{
		if( Globals.sound != 0 ) GetComponent<AudioSource>().Play();
	}
	
	public void SetMenuState(int state)
	{
		menuState = state;
	}
	
	public void SetOldMenuState(int state)
	{
		oldMenuState = state;
	}
	
	public void SetPreviousScreen(UiElement scr)
	{
		previousScreen = scr;
	}
	
	public void SetCurrentScreen(UiElement scr)
	{
		currentScreen = scr;
	}
		
	/// <summary>
	/// Sound plays only if clickable was still true, so when HideScreen and ShowScreen run back to
	/// back only the first call plays it. The object is turned on before coroutines start on it,
	/// because Unity cannot start coroutines on an inactive object. Running fades are stopped so a
	/// new fade can't fight an old one; the alpha goes to 0 over 0.25 s and DisableDelay turns the
	/// object off after the same 0.25 s.
	/// </summary>
	public void HideScreen(UiElement scr)
	{
		if( scr )
		{
			if( Globals.sound != 0 && clickable )
			{
				GetComponent<AudioSource>().Play();
			}
			clickable = false;
			clickableTimer = Time.realtimeSinceStartup;
			
			inputBlocker.gameObject.SetActive(true);
			scr.gameObject.SetActive(true);
			inputBlocker.StopAllCoroutines();
			scr.StopAllCoroutines();
			inputBlocker.StartCoroutine(inputBlocker.FreezeInput(0.3f));
			scr.StartCoroutine(scr.CanvasGroupAlpha(0,0.25f));
			// Only direct children are visited; a child with a UiElement gets its Hide, otherwise
			// one with a Button2D does, and others are left alone.
			foreach( Transform child in scr.transform )	
			{
				UiElement uiScript = (UiElement) child.GetComponent(typeof(UiElement));
				Button2D btnScript = (Button2D) child.GetComponent(typeof(Button2D));
				
				if( uiScript )
				{
					uiScript.Hide();
				}
				else if( btnScript )
				{
					btnScript.Hide();
				}
			}
			scr.StartCoroutine( ((UiElement)scr.GetComponent(typeof(UiElement))).DisableDelay(0.25f) );
		}
	}
	
	/// <summary>
	/// Same start as HideScreen, but the alpha fades to 1 and nothing is turned off afterward.
	/// </summary>
	public void ShowScreen(UiElement scr)
	{
		if( scr )
		{
			if( Globals.sound != 0 && clickable )
			{
				GetComponent<AudioSource>().Play();
			}
			clickable = false;
			clickableTimer = Time.realtimeSinceStartup;
			
			inputBlocker.gameObject.SetActive(true);
			scr.gameObject.SetActive(true);
			inputBlocker.StopAllCoroutines();
			scr.StopAllCoroutines();
			scr.gameObject.SetActive(true);
			inputBlocker.StartCoroutine(inputBlocker.FreezeInput(0.3f));
			scr.StartCoroutine(scr.CanvasGroupAlpha(1,0.25f));
			
			// Showing mainScreen always sets previousScreen back to exitScreen, whatever was shown
			// before it.
			previousScreen = currentScreen;
			currentScreen = scr;
			if( scr.Equals(mainScreen) )
			{
				previousScreen = exitScreen;
			}
			else if( scr.Equals(scoresScreen) && Globals.bestScore > Globals.lastSendedScore &&
				 Globals.bestScore > 0 )
			{
				btnSend.interactable = true;
			}
			
			foreach( Transform child in scr.transform )	
			{
				UiElement uiScript = (UiElement) child.GetComponent(typeof(UiElement));
				Button2D btnScript = (Button2D) child.GetComponent(typeof(Button2D));
				
				if( uiScript )
				{
					uiScript.Show();
				}
				else if( btnScript )
				{
					btnScript.Show();
				}
			}
		}
	}
	
	/// <summary>
	/// HideLab and ShowLab fade one element and call its own Hide or Show, with no sound, input
	/// freeze, debounce or child loop.
	/// </summary>
	public void HideLab(UiElement lab)
	{
		if( lab )
		{
			lab.gameObject.SetActive(true);
			lab.StopAllCoroutines();
			UiElement uiScript = (UiElement) lab.GetComponent(typeof(UiElement));
			lab.StartCoroutine(lab.CanvasGroupAlpha(0,0.25f));
			uiScript.Hide();
			lab.StartCoroutine( lab.DisableDelay(0.25f) );
		}
	}
	
	public void ShowLab(UiElement lab)
	{
		if( lab )
		{
			lab.gameObject.SetActive(true);
			lab.StopAllCoroutines();
			lab.StartCoroutine(lab.CanvasGroupAlpha(1,0.25f));
			UiElement uiScript = (UiElement) lab.GetComponent(typeof(UiElement));			
			uiScript.Show();
		}
	}
	
	/// <summary>
	/// With Globals.ch at 0, a request for the period already loaded is ignored. Otherwise any
	/// running download is stopped, so only the newest request fills the rows. The state is set
	/// when the request is made, not when it finishes. Any other Globals.ch value clears the rows
	/// and shows the connection error.
	/// </summary>
	public void GetScoresDataUI(string period)
	{
		if( Globals.ch == 0 )
		{
				if( (period.Equals("alltime") && leaderboardState != 3) || 
						(period.Equals("month") && leaderboardState != 2) ||
						(period.Equals("today") && leaderboardState != 1) )
				{
				
					if( coroutineGetScores != null )
					{
						Globals.menu.StopCoroutine(coroutineGetScores);
					}					
					
					// The coroutine runs on the object in Globals.menu, and StopCoroutine above is
					// called on that same object.
					coroutineGetScores = Globals.menu.StartCoroutine( GetScoresData(period) );				
				
					
					if( period.Equals("alltime") )
					{
						leaderboardState = 3;
					}
					
					if( period.Equals("month") )
					{
						leaderboardState = 2;
					}
					
					if( period.Equals("today") )
					{
						leaderboardState = 1;
					}	
				}
			
		}
		else
		{
			ClearLeaderboard();
			LeaderboardInfo( Lang.strConnectionFiled, 1 );
		}
	}
	
	Coroutine coroutineGetScores;
	
	/// <summary>
	/// Waits 3, 2 or 1 s of real time for alltime, month or today, with no wait for other values,
	/// then writes the period into the first row's first text.
	/// </summary>
	public IEnumerator CorTest (string period)
	{
		bool exit = false;
		float timer = Time.realtimeSinceStartup;
		if( period.Equals("alltime") ) timer+=3;
		if( period.Equals("month") ) timer+=2;
		if( period.Equals("today") ) timer+=1;
		while(Time.realtimeSinceStartup < timer)
		{			
			yield return null;
		}
		leaderboard.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = period;
	}
	
	/// <summary>
	/// Clears the rows and shows the loading text before waiting for the request; an HTTP error or
	/// a reply not starting with true01 shows the connection error.
	/// </summary>
	public IEnumerator GetScoresData(string period)
	{
		coroutineNums++;
		int	localCoroutineNums = coroutineNums;
		
		string getScoreUrl = "http://velvavan.example/showuserstats.php";
		WWW hs_get = new WWW(getScoreUrl+"?game=" + Globals.gameInfo.techName + "&show=game" + period );
		string txt = null;
		
		ClearLeaderboard();
		LeaderboardInfo( Lang.strLoading, 0 );
		
		bool isCanceld = false;
		
		yield return hs_get;
		
		if( !isCanceld )
		{
			if( !string.IsNullOrEmpty(hs_get.error) ) LeaderboardInfo( Lang.strConnectionFiled, 1 );
			else
			{						
				txt = hs_get.text;
				if(txt.StartsWith("true01", System.StringComparison.Ordinal))
				{
					// Drops the six-character prefix, turns each # into two spaces and splits on
					// newlines, one line per row.
					txt = txt.Substring(6); 
					txt = txt.Replace("#", "  ");
					string[] users = null;					
					users = txt.Split("\n"[0]);
					
					while(true)
					{					
						// The leaderboard needs at least 100 children, each with two Text
						// children. Lines past the reply's end or without a tab leave a row blank.
						for ( int i = 0; i < 100; i++ )
						{						
							string ind = string.Empty;
							string lbl = string.Empty;
						
							if( i < users.Length )
							{							
								if( users[i].Contains("\t") )
								{
									// Example: "5.Bob\t900" becomes "   5.    Bob" in the first
									// column and "900" in the second. Row index 99 gets no leading
									// spaces, and with no '.' the four spaces go at the start.
									ind = users[i].Remove(users[i].IndexOf("\t"));
									if( i < (100-1) )
									{
										ind = ind.Insert(0, "   ");
									}							
									ind = ind.Insert( ind.IndexOf(".") + 1, "    " );
									lbl = users[i].Substring(users[i].IndexOf("\t") + 1);
								}
							}
							
							leaderboard.transform.GetChild(i).GetChild(0).GetComponent<Text>().text = ind;					
							leaderboard.transform.GetChild(i).GetChild(1).GetComponent<Text>().text = lbl;
						
						}
					
						break;
					}										
					
					// An empty green status line clears the loading text once the rows are filled.
					LeaderboardInfo( string.Empty, 0 );
				}
				else LeaderboardInfo( Lang.strConnectionFiled, 1 );    
			}    
		}
	}
	
	/// <summary>
	/// Stops the parent ScrollRect's motion and blanks both texts in all 100 rows.
	/// </summary>
	public void ClearLeaderboard()
	{
		leaderboard.transform.parent.GetComponent<ScrollRect>().StopMovement();
		
		for ( int i = 0; i < 100; i++ )
		{
			leaderboard.transform.GetChild(i).GetChild(0).GetComponent<Text>().text = string.Empty;					
			leaderboard.transform.GetChild(i).GetChild(1).GetComponent<Text>().text = string.Empty;
		}
	}
	
	/// <summary>
	/// The status Text is the leaderboard parent's second child; type 1 uses the orange error
	/// colour and any other type uses green.
	/// </summary>
	public void LeaderboardInfo( string str, int type )
	{
		
		Color col = new Color(0.4f,0.95f,0.36f,0.6f);
		if( type == 1 ) col = new Color(1,0.39f,0,0.7f);		
		
		(leaderboard.transform.parent.GetChild(1).GetComponent(typeof(Text)) as Text).color = col;
		(leaderboard.transform.parent.GetChild(1).GetComponent(typeof(Text)) as Text).text = str;
	}
	
	/// <summary>
	/// If the stored score hash doesn't match the best score or Sys.CheckCoinsFailed is true,
	/// Globals.ch becomes 1 and the post shows an error. A player whose nameChanged is 0 first gets
	/// the keyboard and name panel, and KeyboardEnter then does the post.
	/// </summary>
	public void PostScoresDataUI()
	{
		if( (Globals.scoreHash.Equals(MD5.MD5Sum(Globals.bestScore + "ANTICHEAT_SALT_PLACEHOLDER")) == false) ||		 
	     	Sys.CheckCoinsFailed() )
		{
			Globals.ch = 1;
		}
		
		if( Globals.nameChanged == 0 )
		{
			ShowKeyboard();
			ShowScreen(nameConfirmPanel);
			menuState = (int)MenuState.keyboardConfirmVisible;
		}
		else if( Globals.ch == 0 ) StartCoroutine( PostScoresData() );
		else ShowPostError();
	}

	/// <summary>
	/// The hash covers name, best score, a fixed string, version and device id, and it goes in the
	/// query with the same values, the name escaped. The upload window opens showing the uploading
	/// text before the wait.
	/// </summary>
	public IEnumerator PostScoresData() 
	{
		string addScoreUrl = "http://velvavan.example/adduserstats.php";

		string hash = MD5.MD5Sum( string.Empty + Globals.playerName + Globals.bestScore + 
                                          "POST_SECRET"    + Globals.version + SystemInfo.deviceUniqueIdentifier );

        string highscore_url =	addScoreUrl 	 + "?game=" 	+ Globals.gameInfo.techName  + 
        						"&name=" 		 + WWW.EscapeURL(Globals.playerName) + "&score="  + Globals.bestScore + 
        						"&ver=" 		 + Globals.version 		             + 
        						"&device=" 		 + SystemInfo.deviceUniqueIdentifier + "&hash="   + hash;
      
		WWW hs_post = new WWW(highscore_url);
		string txt = null; 

		UploadConfirmShow();
		UploadConfirmMessage( Lang.strUploading, (int)TextType.INFO );

		yield return hs_post;

        if (!string.IsNullOrEmpty(hs_post.error)) 
	    {
                UploadConfirmMessage( Lang.strUploadFiled, (int)TextType.ERROR );
		}
        else
		{        
                txt = hs_post.text;
                // Only a reply starting with true01 counts as success; SendScore then records the
                // score as sent.
                if( txt.StartsWith("true01", System.StringComparison.Ordinal) )
                {
                        UploadConfirmMessage( Lang.strUploadComplete, (int)TextType.LOADING );
                        SendScore();
                }
                else
                {
                        UploadConfirmMessage( Lang.strUploadFiled, (int)TextType.ERROR );
                        print("POST SCORES TEST: " + highscore_url);
                }       
		}
	}
	
	/// <summary>
	/// INFO shows the window's second child and hides its third, while LOADING and ERROR do the
	/// reverse. Any type not listed leaves the text white and leaves both children as they are.
	/// </summary>
	public void UploadConfirmMessage( string str, int type )
	{
		Color col1 = new Color(1,1,1,0.8f);
		Color col2 = new Color(0.4f,0.95f,0.36f,0.6f);
		
		if( type == (int)TextType.INFO )
		{
			col1 = new Color(0.4f,0.95f,0.36f,0.6f);
			uploadWindow.transform.GetChild(0).GetChild(1).gameObject.SetActive(true);
			uploadWindow.transform.GetChild(0).GetChild(2).gameObject.SetActive(false);
		}
		
		if( type == (int)TextType.LOADING )
		{
			col1 = new Color(0.4f,0.95f,0.36f,0.6f);
			uploadWindow.transform.GetChild(0).GetChild(1).gameObject.SetActive(false);
			uploadWindow.transform.GetChild(0).GetChild(2).gameObject.SetActive(true);
		}
		
		if( type == (int)TextType.ERROR )
		{
			col1 = new Color(1,0.39f,0,0.7f);
			col2 = new Color(1,0.2f,0,0.7f);
			uploadWindow.transform.GetChild(0).GetChild(1).gameObject.SetActive(false);
			uploadWindow.transform.GetChild(0).GetChild(2).gameObject.SetActive(true);
		}		
		
		(uploadWindow.transform.GetChild(0).GetChild(0).GetComponent(typeof(Text)) as Text).color = col1;
		(uploadWindow.transform.GetChild(0).GetChild(0).GetComponent(typeof(Text)) as Text).text = str;
	}
	
	/// <summary>
	/// Scales between 0 and 1 over time seconds of real time. Mathf.Lerp clamps its factor to 0..1,
	/// so the loop ends on the first frame the factor reaches 1, when the size equals the target.
	/// Example: time 0.12 gives a scale of 0.5 after 0.06 s when showing. Hiding turns off both the
	/// panel and the whole upload window at the end.
	/// </summary>
	public IEnumerator ScaleUIPanel( RectTransform panel, bool isShow, float time )
	{
		float		size = 0;
		
		bool 		exit = false;
		float 		timer = Time.realtimeSinceStartup;
		
		float		sizeSrc = 1;
		float		sizeDest = 0;
		
		if( isShow )
		{
			sizeSrc = 0;
			sizeDest = 1;
			panel.gameObject.SetActive(true);
		}
		
		while( !exit )
		{
			float val = ( Time.realtimeSinceStartup - timer ) / time;
			if( Mathf.Lerp(0, 1, val ) == 1 ) exit = true;
			
			size = Mathf.Lerp(sizeSrc, sizeDest, val);
			
			panel.localScale = new Vector2(size, size);
			
			yield return null;
		}	
		
		panel.localScale = new Vector2(size, size);
		
		if( !isShow )
		{
			panel.gameObject.SetActive(false);
			uploadWindow.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// The window is turned on before the scale coroutine so the panel can grow from 0 over 0.12 s.
	/// </summary>
	public void UploadConfirmShow()
	{
		uploadWindow.gameObject.SetActive(true);		
		
		StartCoroutine( ScaleUIPanel( (RectTransform)uploadWindow.transform.GetChild(0).transform, 
											true, 0.12f ) );
	}
	
	/// <summary>
	/// With Globals.ch at 0, the period on display is downloaded again so a new upload can appear;
	/// with leaderboardState 0 nothing is loaded. The panel then shrinks over 0.1 s and
	/// ScaleUIPanel turns the window off.
	/// </summary>
	public void UploadConfirmHide()
	{
		if( Globals.ch == 0 )
		{
			if( coroutineGetScores != null ) StopCoroutine(coroutineGetScores);
			
			if( leaderboardState == 1 ) coroutineGetScores = StartCoroutine( GetScoresData("today") );
			if( leaderboardState == 2 ) coroutineGetScores = StartCoroutine( GetScoresData("month") );
			if( leaderboardState == 3 ) coroutineGetScores = StartCoroutine( GetScoresData("alltime") );
		}
		else
		{		
			ClearLeaderboard();
			LeaderboardInfo( Lang.strConnectionFiled, 1 );
		}
		
		StartCoroutine( ScaleUIPanel( (RectTransform)uploadWindow.transform.GetChild(0).transform, 
									  false, 0.1f ) );
	}
	
	/// <summary>
	/// Waits time seconds of real time, then sets the panel's active state.
	/// </summary>
	public IEnumerator SetStateUIPanel( RectTransform panel, float time, bool state )
	{
		bool 		exit = false;
		float 		timer = Time.realtimeSinceStartup;
		
		while( !exit )
		{
			float val = ( Time.realtimeSinceStartup - timer ) / time;
			if( Mathf.Lerp(0, 1, val ) == 1 ) exit = true;
			yield return null;
		}
		
		panel.gameObject.SetActive(state);
	}
	
	/// <summary>
	/// Saves only a strictly higher score: 1500 over 1200 is stored, and an equal score is not. The
	/// score hash and SystemHash are both recomputed from the new best.
	/// </summary>
	public void SaveScore()
	{
		if( Globals.score > Globals.bestScore )
		{
			Globals.bestScore = Globals.score;		
			Globals.scoreHash = MD5.MD5Sum( string.Empty + Globals.bestScore + "ANTICHEAT_SALT_PLACEHOLDER" );
			PlayerPrefs.SetInt("PlayerBestScore", Globals.bestScore);	
			PlayerPrefs.SetString("SystemHash", MD5.MD5Sum( Globals.launchCounter.ToString() + Globals.bestScore.ToString() + 
			                                                Globals.lastSendedScore.ToString() + "REG_SECRET_PLACEHOLDER") );
		}
	}
	
	/// <summary>
	/// Builds SystemHash from the same inputs as SaveScore, so the two stay in step after a send.
	/// </summary>
	public void SendScore()
	{
		Globals.lastSendedScore = Globals.bestScore;
		
		PlayerPrefs.SetString("PlayerName", Globals.playerName);
		PlayerPrefs.SetInt("PlayerLastSendedScore", Globals.lastSendedScore);	
		PlayerPrefs.SetString("SystemHash", MD5.MD5Sum( Globals.launchCounter.ToString() + Globals.bestScore.ToString() + 
		                                                Globals.lastSendedScore.ToString() + "REG_SECRET_PLACEHOLDER") );
		
		btnSend.interactable = false;
	}
	
	public void ShowPostError()
	{
		UploadConfirmShow();
		UploadConfirmMessage( Lang.strUploadFiled, (int)TextType.ERROR );
	}
	
	/// <summary>
	/// The panel slides from (-640, -360) to (640, -360) in 0.12 s and is turned on at the start.
	/// </summary>
	public void NameConfirmShow()
	{	
		StartCoroutine( MoveUIPanel( nameConfirmPanel.transform as RectTransform, 
														new Vector2(-640,-360),
																new Vector2(640,-360),
                                                                        0.12f, true, true ) );
		menuState = (int)MenuState.keyboardConfirmContinue;
	}	
	
	/// <summary>
	/// Slides back only if the panel is active, and MoveUIPanel turns it off when the slide ends.
	/// </summary>
	public void NameConfirmHide()
	{
		if( nameConfirmPanel.gameObject.activeSelf )
		{	
			StartCoroutine( MoveUIPanel( nameConfirmPanel.transform as RectTransform, 
															new Vector2(640,-360),
																	new Vector2(-640,-360),
                                                                            0.12f, true, false ) );
		}	
	}
	
	public void ShowKeyboard()
	{
		keyboard.gameObject.SetActive(true);
		keyboard.Show();
	}

	/// <summary>
	/// Typed text is saved as the player name only in the two keyboard states; in the confirm state
	/// the panel is hidden and the post goes ahead at once. Empty input sets the keyboard text back
	/// to the current name and changes no state.
	/// </summary>
	public void KeyboardEnter()
	{
		if( Keyboard.keyboardString.Length > 0 )
		{
			if( menuState == (int)MenuState.keyboardVisible )
			{
				Globals.playerName = Keyboard.keyboardString;
				Sys.SaveName();			
			
				if( keyboard.isVisible )
				{
					keyboard.Hide();
				}
			}
			else if( menuState == (int)MenuState.keyboardConfirmVisible )
			{
				Globals.playerName = Keyboard.keyboardString;
				Sys.SaveName();			
			
				if( keyboard.isVisible )
				{
					keyboard.Hide();
				}
			
				HideScreen(nameConfirmPanel);
				menuState = (int)MenuState.scoresUI;
				if(Globals.ch == 0) StartCoroutine( PostScoresData() );
				else ShowPostError();
			}
		}
		else // Input string is empty
		{
			Keyboard.keyboardString = Globals.playerName;
		}
	}
	
	/// <summary>
	/// Turning on happens before the motion and turning off after it, so a hidden panel stays
	/// visible while it slides out. The last line snaps to vecDest because the last frame's factor
	/// may stop just short of it.
	/// </summary>
	public IEnumerator MoveUIPanel( RectTransform panel, Vector2 vecSrc, Vector2 vecDest, float time, bool changeState, bool state )
	{
		bool 		exit = false;
		float 		timer = Time.realtimeSinceStartup;
		
		if( changeState )
		{
			if( state ) panel.gameObject.SetActive(state);
		}
		
		while( !exit )
		{
			float val = ( Time.realtimeSinceStartup - timer ) / time;
			if( Mathf.Lerp(0, 1, val ) == 1 ) exit = true;
			
			Vector2 pos = Vector2.Lerp(vecSrc, vecDest, val);
			
			panel.anchoredPosition = pos;
			
			yield return null;
		}	
		
		panel.anchoredPosition = vecDest;
		
		if( changeState )
		{
			if( !state ) panel.gameObject.SetActive(state);
		}
	}
	
	public void QuitGame()
	{
		Application.Quit();		
	}
	
	public void OpenURL( string url )
	{
		Application.OpenURL(url);		
	}
	
	/// <summary>
	/// Each share method uses the best score formatted by Sys.NormalizeTextScore together with the
	/// game title.
	/// </summary>
	public void ShareFacebook()
	{
		string fbGooglePlayID = Globals.gameInfo.fbID;
		StartCoroutine( Sys.ShareFacebook( fbGooglePlayID,
						"https://play.google.com/store/apps/dev?id=DEVELOPER_ID",  Globals.gameInfo.title, "Google Play",
						"I scored " + Sys.NormalizeTextScore(Globals.bestScore.ToString()) + " points in the game '" + Globals.gameInfo.title + "'! Can you beat my score?" ) );
	}
	
	public void ShareTwitter()
	{
		string twitter_url = "http://twitter.com/intent/tweet";

		// Each query value is escaped separately so that spaces and quotes in the message survive
		// the URL.
		Application.OpenURL( twitter_url 	+
				        	"?text="		+ WWW.EscapeURL
						  ( "I scored " + Sys.NormalizeTextScore(Globals.bestScore.ToString()) + " points in the game '" + Globals.gameInfo.title + "'! Can you beat my score?" )  	+
				       	 	"&url="			+ WWW.EscapeURL("goo.gl/JRWSHA")	+
				        	"&related="	 	+ WWW.EscapeURL("@VelvaVan")	+
				        	"&lang="	 	+ WWW.EscapeURL("en"));
	}
	
	public void ShareVk()
	{
		StartCoroutine( Sys.ShareVk("https://play.google.com/store/apps/details?id=com.VelvaVan.DeathPipeFree",  Globals.gameInfo.title, 
						 "У меня " + Sys.NormalizeTextScore(Globals.bestScore.ToString()) + " очков в игре '" + Globals.gameInfo.title + "'! Кто сможет побить мой рекорд?" ) );
	}
	
	public void SettingsSave()
	{
		// The setters below change only Globals; the values are saved when this runs.
		Sys.SaveParameters();        
	}
	
	public void SettingsDefault()
	{
		Sys.SetDefaultParameters();        
	}
	
	public void SettingsControlType( int type )
	{
		Globals.controlType = type;
	}
	
	public void SettingsSound( int state )
	{
		Globals.sound = state;
	}
	
	public void SettingsMusic( int state )
	{
		Globals.music = state;
	}
	
	public void SettingsGraphics( int type )
	{
		// Graphics is the one setting applied at once, through Sys.ChangeQuality.
		Globals.graphics = type;
		Sys.ChangeQuality();
	}
	
	public void SettingsSensivity( UnityEngine.UI.Slider slider )
	{
		Globals.sensivity = slider.value;
	}
	
	/// <summary>
	/// Only turns the button on, using the same rule as ShowScreen; SendScore is what turns it off.
	/// </summary>
	public void UpdateBtnSend( UnityEngine.UI.Button btn )
	{
		if( Globals.bestScore > Globals.lastSendedScore && Globals.bestScore > 0 )
		{
			btn.interactable = true;
		}
	}
}
