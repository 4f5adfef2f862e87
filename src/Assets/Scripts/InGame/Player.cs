/*
 * Checks each frame for what the player touches by casting a short ray from the screen centre. An
 * obstacle hit explodes it and saves score and coins. It then either pauses on a continue offer or
 * ends the run. A coin hit collects the coin. ChangeContinueState settles the offer: it either
 * spends a live bonus and unpauses, or ends the run through StopGame. StopGame and DestroyGame
 * reset the track, timer, cooldown, HUD and menu through Globals and increment
 * Globals.gameCounter, which ScoreInfo watches.
 */
using UnityEngine;

[System.Serializable]
public class Player : MonoBehaviour
{
	private Vector3 positionBeforeCollision;
	private Vector3 rotationBeforeCollision;
	private Ray ray;
	private RaycastHit hit;
	public Weapon weapon;

	public void Start()
	{

	}


	public void Update()
	{
		// The ray starts one unit behind its screen-point origin along the camera's forward axis
		// and is cast 1.8 units, so it reaches only about 0.8 units past that origin.
		ray = Camera.main.ScreenPointToRay(new Vector2(Screen.width / 2, Screen.height / 2));
		ray.origin = ray.origin - Camera.main.transform.forward.normalized * 1f;

		// Requiring State.game means a crash, which moves the state to gameOver or menu, stops
		// further hits from being handled.
		if (Physics.Raycast(ray, out hit, 1.8f) && Globals.gameState == State.game)
		{
			// Layer 8 hits are handled as crashes, and layer 13 hits below as coins.
			if (hit.transform.gameObject.layer == 8)
			{
				Explode();
				Sys.SaveScore();
				Sys.SaveCoins();

				// Worked case: with no live bonus and bestScore 100, a score of 40 still gets the
				// offer because 40 <= 50, and it sees the purchase screen. With bestScore 0 and
				// score 1, both tests fail and the run stops.
				if ((Globals.liveBonus > 0 && Globals.score > 1) || Globals.score <= Globals.bestScore/2) //если есть бонус жизни и количество очков за игру больше 1 ИЛИ половина и менее от рекорда
				{
					if (Globals.liveBonus > 0) //если есть бонус жизни, покажем возможность его использовать
					{
						Globals.menu.liveBonusGetScreen.gameObject.SetActive(false);
						Globals.menu.ShowScreen(Globals.menu.liveBonusUseScreen);
					}
					else //иначе показываем кнопку покупки бонуса
					{
						Globals.menu.liveBonusUseScreen.gameObject.SetActive(false);
						Globals.menu.ShowScreen(Globals.menu.liveBonusGetScreen);
					}
						

					Globals.menu.ShowScreen(Globals.menu.backGradient);
					Globals.gameController.PauseGame(true, 0.3f);
					// While the state is gameOver, the raycast branch above is skipped for as long
					// as the offer is open.
					Globals.gameState = State.gameOver;

					ScoreInfo.Refresh();
					Globals.menu.SetMenuState((int)MenuState.liveBonus);
				}
				else
				{
					print("stop game");
					StopGame();
				}
			}
			else //bonus
				if (hit.transform.gameObject.layer == 13)
				{
					Coin bonusScript = (Coin) (hit.transform.GetComponent (typeof(Coin)));
					bonusScript.GetCoin();
				}
		}
	}


	public void FixedUpdate()
	{
		positionBeforeCollision = transform.position;
		rotationBeforeCollision = transform.eulerAngles;
	}


	/// <summary>
	/// Spawns a short fire-only explosion parented to the player, one unit ahead on its local z
	/// axis, and plays the crash clip only when sound is on. It then kills the obstacle found from
	/// the hit field stored by Update, so it must run after that raycast.
	/// </summary>
	public void Explode()
	{
		GameObject explosionGo = Instantiate(Globals.data.other.explosion, Vector3.zero, Quaternion.identity);
		Explosion explode = (Explosion) (explosionGo.GetComponent (typeof(Explosion)));
		explode.lifeTime = 0.167f; //1/6 sec
		explode.fireSize = 1;
		explode.fire = true;
		explode.smoke = false;
		explosionGo.transform.parent = Globals.player.transform;
		explosionGo.transform.localPosition = new Vector3(0, 0, 1);
		explosionGo.transform.localEulerAngles = Vector3.zero;
		explosionGo.GetComponent<AudioSource>().pitch = 1.0f;
		if (Globals.sound != 0)
		{
			explosionGo.GetComponent<AudioSource>().clip = Globals.data.sound.crash;
			explosionGo.GetComponent<AudioSource>().Play();
		}

		Obstacle destoyedObstacle;
		destoyedObstacle = GetObstacle(hit);
		destoyedObstacle.Kill();
	}


	/// <summary>
	/// Walks up from the hit collider's transform through its parents and returns the first
	/// Obstacle component found. A collider nested at any depth under an obstacle therefore
	/// resolves to that obstacle.
	/// </summary>
	public Obstacle GetObstacle(RaycastHit hit)
	{
		bool goalIsFound = false;
		Obstacle destroyedObstacle = null;
		Transform parentTr = hit.collider.transform;

		while (!goalIsFound)
		{
			if (parentTr.GetComponent(typeof(Obstacle)))
			{
				destroyedObstacle = (Obstacle) (parentTr.GetComponent (typeof(Obstacle))); 
				goalIsFound = true;
			}
			else
				parentTr = parentTr.parent;
		}

		return destroyedObstacle;
	}


	public void StopGame()
	{
		Globals.gameState = State.menu;

		// Stopping all track coroutines first cancels running effects before the speed ramp and
		// the switched-off TimeDilation and ObstaclesPush coroutines start fresh.
		Globals.track.StopAllCoroutines();
		Globals.track.StartCoroutine(Globals.track.SetSpeed(0.8f, 0.5f));
		Globals.track.StartCoroutine(Globals.track.TimeDilation(false, 0));
		Globals.track.StartCoroutine(Globals.track.ObstaclesPush(false, 0));
		Globals.track.Clear();
		Globals.track.SetDefaultColors();
		// Resets the colour cycle: the next change moves out to distance 10000 and the colour
		// index returns to 0.
		Globals.gameColors.nextChangeDistance = 10000;
		Globals.gameColors.nextColorPoint = 0;

		// Restores normal time speed, whatever scale the run left behind.
		Time.timeScale = 1;

		Globals.timer.StopAllCoroutines();
		Globals.timer.StartCoroutine(Globals.timer.Hide(0.01f));
		Globals.levelGen.StopAllCoroutines();
		Globals.lastScore = Globals.score;

		Globals.cooldown.StopAllCoroutines();
		Globals.cooldown.Reset();

		if (Globals.music != 0)
			Globals.musicTheme.Pause();

		Globals.hud.Show(false);

		if (Globals.controlType == 1)
		{
			Globals.hud.ShowControls(false);
			Globals.cameraControl.TurnPlayer(0);
		}

		// ScoreInfo.Update detects this increment and redraws its labels.
		Globals.gameCounter++;

		Sys.SaveScore();
		Sys.SaveCoins();

		Globals.menu.menuState = (int)MenuState.mainMenu;

		Globals.hud.timeBonusValue.transform.parent.gameObject.SetActive (false);
		Globals.hud.pushBonusValue.transform.parent.gameObject.SetActive (false);
		Globals.menu.ShowScreen(Globals.menu.mainScreen);
		Globals.menu.ShowScreen (Globals.menu.backGradient);
	}


	/// <summary>
	/// Ends the run like StopGame, but also tints the light red, empties Obstacle.gunTargetList and
	/// ramps the track speed over 2 instead of 0.5. It reads the stored hit's grandparent, so the
	/// last raycast must have struck a child two levels under an obstacle.
	/// </summary>
	public void DestroyGame()
	{
		Obstacle destroyObstacle = (Obstacle)(hit.transform.parent.parent.GetComponent(typeof(Obstacle)));
		float gameTimeScale = Time.timeScale;

		Globals.gameState = State.menu;
		Globals.lastScore = Globals.score;
		Globals.menu.menuState = (int)MenuState.mainMenu;
		
		Globals.lightColor = Color.red;
		Globals.track.StopAllCoroutines();		
		Globals.track.StartCoroutine(Globals.track.SetSpeed(0.8f, 2f));
		Globals.track.Clear();
		Obstacle.gunTargetList = new Transform[0];
		Globals.track.SetDefaultColors();
		Globals.gameColors.nextChangeDistance = 10000;
		Globals.gameColors.nextColorPoint = 0;

		Globals.timer.StopAllCoroutines();
		Globals.timer.StartCoroutine(Globals.timer.Hide(0.1f));
		Globals.cooldown.StopAllCoroutines();
		Globals.cooldown.Reset();
		Globals.levelGen.StopAllCoroutines();

		if (Globals.music != 0)
			Globals.musicTheme.Pause();

		Globals.hud.Show(false);
		if (Globals.controlType == 1)
		{
			Globals.hud.ShowControls(false);
			Globals.cameraControl.TurnPlayer(0);
		}

		Globals.gameCounter++;

		Sys.SaveScore();
		Sys.SaveCoins();

		Globals.menu.ShowScreen(Globals.menu.mainScreen);
		Globals.menu.ShowScreen (Globals.menu.backGradient);

	}

	/// <summary>
	/// On accept, hides the offer and gradient, unpauses with argument 2f, sets the menu state to
	/// inGame, and spends one live bonus before saving. On decline, hides whichever offer screen is
	/// active and ends the run through StopGame.
	/// </summary>
	public void ChangeContinueState(bool state) //0 -decline, 1 - accept
	{
		if (state == true)
		{
			Globals.menu.HideScreen(Globals.menu.liveBonusUseScreen);
			Globals.menu.HideScreen (Globals.menu.backGradient);
			Globals.gameController.PauseGame(false, 2f);

			Globals.menu.SetMenuState((int)MenuState.inGame);

			Globals.liveBonus--;
			Sys.SaveCoins();
		}
		else
		{
			if (Globals.menu.liveBonusUseScreen.gameObject.activeSelf)
				Globals.menu.HideScreen(Globals.menu.liveBonusUseScreen);

			if (Globals.menu.liveBonusGetScreen.gameObject.activeSelf)
				Globals.menu.HideScreen(Globals.menu.liveBonusGetScreen);

			Globals.menu.HideScreen (Globals.menu.backGradient);
			StopGame();
		}
	}

	public void StartLiveBonus() 
	{
	}

}
