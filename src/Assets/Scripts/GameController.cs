/*
 * Drives a run's lifecycle by pushing state into the shared Globals objects. StartGame resets the
 * timer, track, level generator, audio, cooldown and HUD, then sets the game state. PauseGame
 * freezes or restores Time.timeScale and fades track speed and audio in step. StopGame returns
 * everything to menu mode and saves score and coins. SetGameScene applies one entry of Data.scenes
 * to fog, skybox, tube material, environment, music and menu labels, and the weapon methods
 * compare Globals.weaponID with Weapon.currentWeapon to pick an animation. Every call relies on
 * Globals.Awake having resolved the references first.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;

[Serializable]
public class GameController : MonoBehaviour
{
	/// <summary>
	/// Time scale in effect just before the last pause; the resume branch of PauseGame writes it
	/// back.
	/// </summary>
	public float timeScale;
	
	/// <summary>
	/// Handles of the running track speed, music pause and effects pause fades. The next PauseGame
	/// call uses them to stop a fade still in progress before starting the opposite one, so two
	/// fades never write the same value at once.
	/// </summary>
	Coroutine trackSetSpeedCor;
	Coroutine sndtrackPauseCor;
	Coroutine sndEffectsPauseCor;
	Coroutine fadeTimeCor;


	public void Start ()
	{
		timeScale = Time . timeScale;
	}
	
	public void Update ()
	{
	
	}

	public void StartGame ()
	{
		Globals . gameState = State . game;
		
		Globals . timer . ResetTimer ();

		// Clearing the track's coroutines first ends any menu speed or dilation fade still
		// running, which would otherwise keep overwriting the speed set here.
		Globals . track . StopAllCoroutines ();
		Globals . track . StartCoroutine (Globals . track . SetSpeed (5.0f, 1.0f));
		Globals . track . StartCoroutine (Globals . track . TimeDilation (false, 0.5f));
		// ObstaclesPush runs on this controller, not on the track, so StopAllCoroutines on the
		// track does not stop it.
		StartCoroutine (Globals . track . ObstaclesPush (false, 0));

		Globals . hud . timeDilation . Reset ();

		Globals . levelGen . StartLevel ();

		Globals . timer . StartCoroutine (Globals . timer . Show (0.15f));
		// Music and effects are touched only when their setting is 1.
		if (Globals . music == 1) {
			Globals . soundtrack . StopAllCoroutines ();
			Globals . soundtrack . StartCoroutine (Globals . soundtrack . Pause (false, 0.3f));
		}
		if (Globals . sound == 1) {
			Globals . soundEffects . StopAllCoroutines ();
			Globals . soundEffects . RestoreVolume ();
		}

		Globals . cooldown . Reset ();

		Globals . hud . Show (true);
		Globals . hud . ShowItems (true);

		// Control type 1 brings up the on-screen controls and resets the player turn to 0.
		if (Globals . controlType == 1) {
			Globals . hud . ShowControls (true);
			Globals . cameraControl . TurnPlayer (0);
		}

		if (Sys . CheckCoinsFailed ())
			Globals . ch = 1;
	}

	public void PauseGameUI (bool state)
	{
		PauseGame (state, 0.3f);
	}

	public void PauseGame (bool state, float speedFade)
	{
		if (state) {
			// Saved before zeroing so the resume branch can restore whatever scale was active.
			timeScale = Time . timeScale;
			Time . timeScale = 0;

			// Stopping the previous handle means a pause that interrupts an unfinished resume fade
			// ends that fade first.
			if (trackSetSpeedCor != null)
				Globals . track . StopCoroutine (trackSetSpeedCor);
			trackSetSpeedCor = Globals . track . StartCoroutine (Globals . track . SetSpeed (0, 0));

			Globals . timer . StartCoroutine (Globals . timer . Hide (0.2f));

			Globals . gameState = State . pause;

			if (Globals . music == 1) {
				if (sndtrackPauseCor != null)
					Globals . soundtrack . StopCoroutine (sndtrackPauseCor);
				sndtrackPauseCor = Globals . soundtrack . StartCoroutine (Globals . soundtrack . Pause (true, 0.1f));
			}

			if (Globals . sound == 1) {
				if (sndEffectsPauseCor != null)
					Globals . soundEffects . StopCoroutine (sndEffectsPauseCor);
				sndEffectsPauseCor = Globals . soundEffects . StartCoroutine (Globals . soundEffects . Pause (true, 0.1f));
			}

			Globals . hud . Show (false);
			Globals . cooldown . Pause (true);

			if (Globals . controlType == 1) {
				Globals . hud . ShowControls (false);
				Globals . cameraControl . TurnPlayer (0);
			}
		} else {
			// Resume restores the saved scale and fades the track back to speed 5 over speedFade.
			Time . timeScale = timeScale;

			if (trackSetSpeedCor != null)
				Globals . track . StopCoroutine (trackSetSpeedCor);
			trackSetSpeedCor = Globals . track . StartCoroutine (Globals . track . SetSpeed (5.0f, speedFade));

			Globals . timer . StartCoroutine (Globals . timer . Show (0.2f));

			Globals . gameState = State . game;

			if (Globals . music == 1) {
				if (sndtrackPauseCor != null)
					Globals . soundtrack . StopCoroutine (sndtrackPauseCor);
				// Audio returns three times faster than the track: PauseGameUI passes 0.3, so
				// music and effects fade over 0.1 while speed rises over 0.3.
				sndtrackPauseCor = Globals . soundtrack . StartCoroutine (Globals . soundtrack . Pause (false, speedFade / 3));
			}

			if (Globals . sound == 1) {
				if (sndEffectsPauseCor != null)
					Globals . soundEffects . StopCoroutine (sndEffectsPauseCor);
				sndEffectsPauseCor = Globals . soundEffects . StartCoroutine (Globals . soundEffects . Pause (false, speedFade / 3));
			}

			Globals . hud . Show (true);
			Globals . cooldown . Pause (false);

			if (Globals . controlType == 1)
				Globals . hud . ShowControls (true);
		}
	}
	
	public void StopGame ()
	{
		Globals . gameState = State . menu;
		// Track coroutines are cleared, then the track slows to the menu speed of 0.8 over 0.5.
		Globals . track . StopAllCoroutines ();
		Globals . track . StartCoroutine (Globals . track . SetSpeed (0.8f, 0.5f));
		Globals . track . StartCoroutine (Globals . track . TimeDilation (false, 0.0f));
		StartCoroutine (Globals . track . ObstaclesPush (false, 0));
		Globals . track . Clear ();
		Globals . track . SetDefaultColors ();
		Globals . gameColors . nextChangeDistance = 10000;
		Globals . gameColors . nextColorPoint = 0;

		// Set to 1 whether the run ended paused at 0 or not, so menus animate at normal speed.
		Time . timeScale = 1;

		Globals . timer . StopAllCoroutines ();
		Globals . timer . StartCoroutine (Globals . timer . Hide (0.01f));

		Globals . levelGen . StopAllCoroutines ();

		// Copied before SaveScore so the finished run's score stays available afterwards.
		Globals . lastScore = Globals . score;

		// Coroutines are stopped before Reset so none can change the cooldown after it is reset.
		Globals . cooldown . StopAllCoroutines ();
		Globals . cooldown . Reset ();

		Globals . hud . Show (false);

		if (Globals . controlType == 1) {
			Globals . hud . ShowControls (false);
			Globals . cameraControl . TurnPlayer (0);
		}

		// Incremented once per StopGame call, so it counts finished runs.
		Globals . gameCounter ++;
		
		Sys . SaveScore ();
		Sys . SaveCoins ();
	}

	public void RefreshGameScene ()
	{
		SetGameScene (Globals . mainScene . id);
	}

	/// <summary>
	/// scene is an index into Data.scenes. Indices 0 to 3 set the time dilation color and HUD
	/// background; any other index leaves both unchanged.
	/// </summary>
	public void SetGameScene (int scene)
	{
		Globals . mainScene = Globals . data . scenes [scene];

		switch (scene) {
		case 0:
			Globals . hud . timeDilation . SetColor (new Color (0.345f, 0.345f, 0.345f));
			Globals . hud3D . SetBGState (false);
			break;
		case 1:
			Globals . hud . timeDilation . SetColor (new Color (0.345f, 0.345f, 0.345f));
			Globals . hud3D . SetBGState (false);
			break;
		case 2:
			Globals . hud . timeDilation . SetColor (new Color (0.8f, 0.8f, 0.8f));
			Globals . hud3D . SetBGState (true);
			break;
		case 3:
			Globals . hud . timeDilation . SetColor (new Color (0.8f, 0.8f, 0.8f));
			Globals . hud3D . SetBGState (false);
			break;
		}	

		RenderSettings . fog = Globals . mainScene . fogEnabled;
		RenderSettings . fogColor = Globals . mainScene . fogColor;
		RenderSettings . fogDensity = Globals . mainScene . fogDensity;

		// Every child of the track's segments object gets the scene's tube material, so each child
		// needs a Renderer.
		foreach (Transform child in Globals . track . segments . transform) {
			child . GetComponent<Renderer> () . material = Globals . mainScene . tube;
		}
		RenderSettings . skybox = Globals . mainScene . skybox;

		// Destroy takes effect at the end of the frame, so the old environment and the new clone
		// coexist until then.
		foreach (Transform envChild in Globals . envContainer) {
			Destroy (envChild . gameObject);
		}
		// A new environment is created only when the scene has a prefab and graphics is above 0;
		// at graphics 0 the container stays empty.
		if ((Globals . mainScene . envObjects) && (Globals . graphics > 0)) {
			GameObject envClone = Instantiate (Globals . mainScene . envObjects, Vector3 . zero, Quaternion . identity);
			envClone . transform . parent = Globals . envContainer;
			envClone . transform . localPosition = Vector3 . zero;
		}
		GameObject . Find ("MusicTheme") . GetComponent<AudioSource> () . clip = Globals . data . scenes [scene] . soundtrack;

		Globals . track . SetDefaultColors ();

		// A locked scene shows the locked label and hides the main menu elements.
		if (!Globals . mainScene . unlocked) {
			Globals . menu . lockedLevelLabel . SetActive (true);
			Globals . menu . mainElements . Show (false);
		} else {
			Globals . menu . lockedLevelLabel . SetActive (false);
			Globals . menu . mainElements . Show (true);
		}
	
		// Index 4 overrides the lock result: the locked label and main elements are hidden and the
		// coming-soon label is shown.
		if (scene == 4) {
			Globals . menu . lockedLevelLabel . SetActive (false);
			Globals . menu . mainElements . Show (false);
			Globals . menu . soonLevelLabel . SetActive (true);
		} else
			Globals . menu . soonLevelLabel . SetActive (false);
	}

	public void SetAmmo ()
	{
		// When the requested id differs from the current one, weapon slot 1 plays its Show
		// animation, whatever the id, and the id is recorded as current.
		if (Globals . weaponID != Weapon . currentWeapon) {
			Globals . data . weapons [1] . gameObject . SetActive (true);
			Globals . data . weapons [1] . StopAllCoroutines ();
			Globals . data . weapons [1] . StartCoroutine (Globals . data . weapons [1] . Show ());
			Weapon . currentWeapon = Globals . weaponID;
		}
	}
	
	/// <summary>
	/// A value of -1 means no weapon. Weapon to weapon runs Switch on the current one, weapon to
	/// none runs Hide on it, and none to weapon runs Show on the new one.
	/// </summary>
	public void SwitchWeapon ()
	{
		if (Globals . weaponID != Weapon . currentWeapon) {
			if (Weapon . currentWeapon >= 0) {
				if (Globals . weaponID >= 0) {
					Globals . data . weapons [Weapon . currentWeapon] . gameObject . SetActive (true);
					Globals . data . weapons [Weapon . currentWeapon] . StopAllCoroutines ();
					StartCoroutine (Globals . data . weapons [Weapon . currentWeapon] . Switch (Globals . weaponID));
				} else
					StartCoroutine (Globals . data . weapons [Weapon . currentWeapon] . Hide ());
			} else if (Globals . weaponID >= 0) {
				Globals . data . weapons [Globals . weaponID] . gameObject . SetActive (true);
				Globals . data . weapons [Globals . weaponID] . StopAllCoroutines ();
				StartCoroutine (Globals . data . weapons [Globals . weaponID] . Show ());
			}
			// Recorded after the animation starts, so the next call compares against the new
			// weapon.
			Weapon . currentWeapon = Globals . weaponID;
		}
	}
}
