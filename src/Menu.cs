/*
 * Runs the game's immediate-mode menus: the main screen, settings, an online score list with a
 * name prompt and an upload window, an exit prompt, and an in-game pause menu with a quit prompt.
 * OnGUI lays out each visible element on every pass, scaled from a 1280-pixel-wide design, and
 * records the control that was hit as an integer code in menuBtn. Update acts on that code once,
 * runs the Escape-key logic and sets menuBtn back to 0. Screen changes are coroutines that ease a
 * per-screen alpha and a set of slide offsets over real time, and OnGUI draws a screen only while
 * its alpha is above zero. The shared clickable flag is cleared when a transition starts and set
 * again when it ends, while settings, scores and the player name live in Globals and are saved
 * through Sys.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class Menu : MonoBehaviour {
	/// <summary>
	/// Last result shown on the main screen; StopGame copies Globals.score into it when a run ends.
	/// </summary>
	public int menuScore;

	private int menuState;
	/// <summary>
	/// Action code for the current frame. OnGUI stores the code of the control that was hit, Update
	/// runs the matching branch and then resets it to 0, so each click acts once. A control tested
	/// later in the same pass overwrites an earlier code.
	/// </summary>
	private int menuBtn;

	private Vector2 btnSize;

	private float bgAlphaScale;

	private Vector2 sliderOffset;

	/// <summary>
	/// Shared button and image sets taken from Globals.data in Start; the controls drawn here are
	/// members of these two.
	/// </summary>
	private ButtonsCollection btn;
	private ImageCollection img;

	/// <summary>
	/// Gates for the two OnGUI blocks. menuEnabled covers main, settings, scores, exit and the name
	/// prompt; gameMenuEnabled covers the pause and quit menus. MenuEnabled and GameMenuEnabled
	/// switch them, often after a delay so that a fade-out finishes before the block stops drawing.
	/// </summary>
	private bool menuEnabled;
	private bool gameMenuEnabled;

	/// <summary>
	/// Opacity of the full-screen gradient behind the main menus (screenGradAlpha) and behind the
	/// pause menu (screenGrad2Alpha). Each is multiplied by alpha08 when drawn and eased by
	/// GradientFade or GradientMenuFade.
	/// </summary>
	private float screenGradAlpha;
	private float screenGrad2Alpha;

	/// <summary>
	/// Per-screen opacity from 0 to 1, eased by the matching Show/Hide coroutine. OnGUI skips a
	/// screen while its value is 0, and the Escape handler treats exactly 1.0 as fully shown.
	/// Mathf.Lerp clamps its parameter, so the last step of a transition lands on exactly 0 or 1.
	/// </summary>
	private float mainAlpha;
	private float settingsAlpha;
	private float scoreAlpha;
	private float nameConfirmAlpha;
	private float uploadingWindowAlpha;
	private float exitAlpha;
	private float gameMenuAlpha;
	private float quitMenuAlpha;

	/// <summary>
	/// Fixed opacity factors set in Start. An element's alpha is one of these times its screen's
	/// alpha; for example, a settings button using alpha08 halfway through a fade gets 0.8 × 0.5 =
	/// 0.4.
	/// </summary>
	private float alpha08;
	private float alpha07;
	private float alpha06;
	private float alpha05;
	private float alpha055;
	private float alpha035;
	private float alpha028;
	private float alpha025;
	private float alpha02;
	private float alpha014;

	/// <summary>
	/// Slide offsets in unscaled pixels, added to element positions. The Show coroutines ease them
	/// from a start displacement to zero and the Hide coroutines ease them back out, so they are
	/// zero while a screen rests fully shown.
	/// </summary>
	private Vector2 ringOffset;
	private Vector2 socialOffset;
	private Vector2 logosOffset;
	private Vector2 mainScoreOffset;
	private Vector2 txtOffset;
	private Vector2 controlOffset;
	private Vector2 soundOffset;
	private Vector2 musicOffset;
	private Vector2 graphOffset;
	private Vector2 sensOffset;
	private Vector2 siteLogoOffset;
	private Vector2 confirmOffset;
	private Vector2 scoreListOffset;
	private Vector2 scoreHeaderOffset;
	private Vector2 scoreBackOffset;
	private Vector2 scorePlayerScoreOffset;
	private Vector2 scoreSendOffset;
	private Vector2 scoreSocialOffset;
	private Vector2 nameConfirmOffset;
	private Vector2 uploadingWindowOffset;
	/// <summary>
	/// Size multiplier for the upload window and its contents: it grows from 0 to 1 when the window
	/// opens and from 1 to 1.5 as it closes.
	/// </summary>
	private Vector2 uploadingWindowScale;
	private Vector2 exitOffset;
    private Vector2 exitLineOffset;
    private Vector2 yesOffset;
	private Vector2 noOffset;
	private Vector2 pauseOffset;
	private Vector2 resumeOffset;
	private Vector2 mainMenuOffset;
	private Vector2 gameMenuGameLogoOffset;
	private Vector2 quitMenuOffset;

	/// <summary>
	/// Set by OpenKeyboard while the on-screen keyboard is open. Update polls keyboard.done and
	/// then takes its text as the player name.
	/// </summary>
	private bool isKeyboard;
	private TouchScreenKeyboard keyboard;

	/// <summary>
	/// Offset of the ring buttons while play is held. AnimRingButtons eases it toward (100, 0) each
	/// frame, which pushes settings and exit to the right and scores to the left, and eases it back
	/// toward zero otherwise.
	/// </summary>
	private Vector2 ringAnimOffset;

	/// <summary>
	/// clickable is the shared click gate for the menu controls: each transition clears it when it
	/// starts and sets it when it ends. clickableUploadWindow gates only the white ok and cancel
	/// buttons. ShowUploadingWindow turns that gate on while leaving clickable off, so nothing
	/// behind the window reacts.
	/// </summary>
	private bool clickable;
	private bool clickableUploadWindow;

	private string testString;
    
	/// <summary>
	/// Puts the menu in its opening state: it slows the track, caches the button and image sets,
	/// sets the opacity constants, shows the background gradient and fades the main screen in.
	/// ShowMain(4, 0) reaches full opacity after 1/4 s of real time, and clickable stays off until
	/// then.
	/// </summary>
	public virtual void Start() {
		
		menuState = 0;
		menuBtn = 0;
		
		btnSize = new Vector2 (512.0f, 128.0f);

		// Stops every coroutine running on the track so the new SetSpeed is the only one driving
		// it.
		Globals.track.StopAllCoroutines ();
		Globals.track.StartCoroutine (Globals.track.SetSpeed (0.3f, 0.5f));
		bgAlphaScale = 1.0f;

		btn = Globals.data.button;
		img = Globals.data.image;

		alpha08 = 0.8f;
		alpha07 = 0.7f;
		alpha06 = 0.6f;
		alpha05 = 0.5f;
		alpha055 = 0.55f;
		alpha035 = 0.35f;
		alpha028 = 0.28f;
		alpha025 = 0.25f;
		alpha02 = 0.2f;
		alpha014 = 0.14f;

		screenGradAlpha = 1.0f;
		screenGrad2Alpha = 0.0f;

		mainAlpha = 1.0f;
		settingsAlpha = 0.0f;
		scoreAlpha = 0.0f;
		nameConfirmAlpha = 0.0f;
		exitAlpha = 0.0f;
		gameMenuAlpha = 0.0f;

		clickable = true;

		menuEnabled = true;
		gameMenuEnabled = false;

		StartCoroutine (ShowMain (4, 0));
	}

	/// <summary>
	/// Lays out and hit-tests the visible controls on each GUI event. It draws images directly,
	/// sets each button's alpha and rect, then asks the button whether it was clicked and writes
	/// the matching code into menuBtn for Update. Positions are design pixels for a 1280-wide
	/// screen multiplied by scrFactor, plus the slide offsets of the current transition.
	/// </summary>
	public virtual void OnGUI() {
		
		// Scale from the 1280-pixel design width. On a 1920-wide screen scrFactor is 1.5, so the
		// 461 × 115 game logo becomes 691.5 × 172.5. Vertical positions use the same factor
		// measured from yCenter, so the layout follows the screen width.
		float scrFactor = Screen.width / 1280.0f;

		float xCenter = Screen.width / 2.0f;
		float yCenter = Screen.height / 2.0f;

		// Size of the thin horizontal rules drawn with whitePix: the full screen width by 3 design
		// pixels.
		Vector2 bPixSize = new Vector2 (Screen.width, 3 * scrFactor);

		// Saved so the rotations used for the ring buttons can be undone before the rest of the
		// layout.
		Matrix4x4 saveMatrix = GUI.matrix;

		if (menuEnabled) {
			
			// The main-menu buttons and the header name take the shared clickable gate on each
			// pass. The upload window's white ok and cancel take clickableUploadWindow instead.
			btn.gameLogo.clickable = clickable;
			btn.siteLogo.clickable = clickable;
			btn.play.clickable = clickable; 
			btn.settings.clickable = clickable;
			btn.scores.clickable = clickable; 
			btn.exit.clickable = clickable;
			btn.twitter.clickable = clickable;
			btn.facebook.clickable = clickable;
			btn.vkontakte.clickable = clickable;
			btn.tilt.clickable = clickable;
			btn.touch.clickable = clickable;
			btn.soundOn.clickable = clickable;
			btn.soundOff.clickable = clickable;
			btn.musicOn.clickable = clickable;
			btn.musicOff.clickable = clickable;
			btn.graphicsHigh.clickable = clickable;
			btn.graphicsLow.clickable = clickable;
			btn.sensSlider.clickable = clickable;
			btn.ok.clickable = clickable;
			btn.cancel.clickable = clickable;
			btn.defaultBtn.clickable = clickable;
			btn.yes.clickable = clickable;
			btn.no.clickable = clickable;
			btn.today.clickable = clickable;
			btn.month.clickable = clickable;
			btn.allTime.clickable = clickable;
			btn.send.clickable = clickable;
			btn.sendDisabled.clickable = clickable;
			btn.back.clickable = clickable;
			btn.sensSlider.clickable = clickable;
			btn.scoreList.clickable = clickable;
			btn.okWhite.clickable = clickableUploadWindow;
			btn.cancelWhite.clickable = clickableUploadWindow;
			img.scorePlayerName.clickable = clickable;

			// The background gradient covers the full screen; its opacity is 0.8 ×
			// screenGradAlpha, which GradientFade moves.
			img.screenGrad.alpha = alpha08 * screenGradAlpha;
			img.screenGrad.rect = new Rect(0, 0, Screen.width, Screen.height);

			if(mainAlpha > 0) {
				//game logo
				Vector2 gameLogoSize = new Vector2 (461 * scrFactor, 115 * scrFactor);
				btn.gameLogo.alpha = 0.4f * mainAlpha;
				btn.gameLogo.maxScale = 1.0f;
				// Anchored from the right edge: at scrFactor 1 the logo's left side is 457 px in
				// from it. logosOffset slides the logo right during HideMain.
				btn.gameLogo.rect = new Rect(Screen.width - 457 * scrFactor + logosOffset.x, yCenter + 182 * scrFactor + logosOffset.y, gameLogoSize.x, gameLogoSize.y);
				if(btn.gameLogo.Clicked()) {	
					// Codes 1001 and 1000 make Update open the game page and the site page.
					menuBtn = 1001;
				}

				//site logo
				Vector2 siteLogoSize = new Vector2 (256 * scrFactor, 42 * scrFactor);
				btn.siteLogo.alpha = alpha08 * mainAlpha;
				btn.siteLogo.rect = new Rect(Screen.width - 278 * scrFactor + logosOffset.x, yCenter + 306 * scrFactor + logosOffset.y, siteLogoSize.x, siteLogoSize.y);
				if(btn.siteLogo.Clicked()) {	
					menuBtn = 1000;
				}

				//score
				mainScoreOffset = Vector2.zero;
				// After at least one finished run, the last score and the best are both shown.
				// With no run yet but a saved best, only the best is shown. With neither, this
				// block draws nothing.
				if(Globals.gameCounter > 0) {
					//score
					Vector2 scoreSize = new Vector2 (182 * scrFactor, 46 * scrFactor);
					img.score.alpha = alpha05 * mainAlpha;
					img.score.rect = new Rect(121 * scrFactor + mainScoreOffset.x, yCenter - 254 * scrFactor + mainScoreOffset.y, scoreSize.x, scoreSize.y);

					//best
					Vector2 lastBestSize = new Vector2 (60 * scrFactor, 19 * scrFactor);
					img.best.alpha = alpha035 * mainAlpha;
					img.best.rect = new Rect(121 * scrFactor + mainScoreOffset.x, yCenter - 170 * scrFactor + mainScoreOffset.y, lastBestSize.x, lastBestSize.y);

					//last score
					img.mainScore.alpha = alpha06 * mainAlpha;
					img.mainScore.text = Sys.NormalizeTextScore(menuScore.ToString());
					img.mainScore.fontSize = 74.0f * scrFactor;
					img.mainScore.position = new Vector2(121 * scrFactor + scoreSize.x + 35 * scrFactor + mainScoreOffset.x, yCenter - 176 * scrFactor + mainScoreOffset.y);

					//best score
					img.mainBest.alpha = alpha05 * mainAlpha;
					img.mainBest.position = new Vector2(121 * scrFactor + lastBestSize.x + 28 * scrFactor + mainScoreOffset.x, yCenter - 136 * scrFactor + mainScoreOffset.y);
					img.mainBest.fontSize = 34.0f * scrFactor;
					img.mainBest.text = Sys.NormalizeTextScore(Globals.bestScore.ToString());


					if(img.mainScore.text.Length > 10) {	//bestScore > 9,999,999,999
						// Long scores use a 60-size font instead of 74, and the whole block moves
						// up; for example, the score label goes from yCenter − 254 to − 290 design
						// pixels.
						img.mainScore.fontSize = 60.0f * scrFactor;
						img.mainScore.position = new Vector2(121 * scrFactor + scoreSize.x + 35 * scrFactor + mainScoreOffset.x, yCenter - 218 * scrFactor + mainScoreOffset.y);
						img.mainBest.position = new Vector2(121 * scrFactor + lastBestSize.x + 25 * scrFactor + mainScoreOffset.x, yCenter - 177 * scrFactor + mainScoreOffset.y);
						img.score.rect = new Rect(121 * scrFactor + mainScoreOffset.x, yCenter - 290 * scrFactor + mainScoreOffset.y, scoreSize.x, scoreSize.y);
						img.best.rect = new Rect(121 * scrFactor + mainScoreOffset.x, yCenter - 210 * scrFactor + mainScoreOffset.y, lastBestSize.x, lastBestSize.y);
					}
					img.mainScore.Draw();
					img.mainBest.Draw();
					img.score.Draw();
					img.best.Draw();
				}
				else if(Globals.bestScore > 0) {
					//best
					Vector2 bestScoreSize = new Vector2 (127 * scrFactor, 19 * scrFactor);
					img.bestScore.alpha = alpha035 * mainAlpha;
					img.bestScore.rect = new Rect(160 * scrFactor + mainScoreOffset.x, yCenter - 220 * scrFactor + mainScoreOffset.y, bestScoreSize.x, bestScoreSize.y);
					img.bestScore.Draw();

					//best score
					img.mainBest.alpha = alpha05 * mainAlpha;
					img.mainBest.position = new Vector2(160 * scrFactor + bestScoreSize.x + 28 * scrFactor + mainScoreOffset.x, yCenter - 186 * scrFactor + mainScoreOffset.y);
					img.mainBest.fontSize = 34.0f * scrFactor;
					img.mainBest.text = testString;	
					img.mainBest.text = Sys.NormalizeTextScore(Globals.bestScore.ToString());
					img.mainBest.Draw();
				}				

				//play
				float playWidth = 256 * scrFactor;
				btn.play.alpha = alpha08 * mainAlpha;
				// Play is a square centred on the screen, 256 design pixels wide, so at scrFactor
				// 1 it spans 128 px on each side of the center.
				btn.play.rect = new Rect(xCenter - playWidth / 2, yCenter - playWidth / 2, playWidth, playWidth);
				if(btn.play.Clicked()) {
					menuBtn = 1;
				}
				// Pressed is tested after Clicked. While the button is held it stores 111, which
				// Update turns into the ring buttons sliding outward.
				if(btn.play.Pressed()) {
					menuBtn = 111;
				}

				// Turns the GUI −45 degrees about the screen center, so the settings button laid
				// out just right of center lands on the ring at that angle.
				GUIUtility.RotateAroundPivot(-45, new Vector2(xCenter, yCenter));

				//settings
				float settingsW = 153 * scrFactor;
				btn.settings.alpha = alpha06 * mainAlpha;
				btn.settings.rect = new Rect(xCenter + 74 * scrFactor + ringAnimOffset.x + ringOffset.x, yCenter - 19 * scrFactor - settingsW / 2 + ringAnimOffset.y + ringOffset.y, settingsW, settingsW);
				if(btn.settings.Clicked()) {
					menuBtn = 2;
				}

				// Adding +90 leaves the frame at +45 degrees, which mirrors the exit button across
				// the horizontal axis from settings.
				GUIUtility.RotateAroundPivot(90, new Vector2(xCenter, yCenter));

				//exit
				float exitW = 150 * scrFactor;
				btn.exit.alpha = alpha06 * mainAlpha;
				btn.exit.rect = new Rect(xCenter + 74 * scrFactor + ringAnimOffset.x + ringOffset.x, yCenter + 19 * scrFactor - exitW / 2 + ringAnimOffset.y + ringOffset.y, exitW, exitW);
				if(btn.exit.Clicked()) {
					menuBtn = 4;
				}

				// Restores the unrotated matrix so scores and everything after it are laid out
				// normally.
				GUI.matrix = saveMatrix;

				//scores
				Vector2 scoresSize = new Vector2 (157 * scrFactor, 180 * scrFactor);
				btn.scores.alpha = alpha06 * mainAlpha;
				// Scores sits left of center, so the ring offsets are subtracted on x here, while
				// settings and exit add them.
				btn.scores.rect = new Rect(xCenter - scoresSize.x - 63 * scrFactor - ringAnimOffset.x - ringOffset.x, yCenter - scoresSize.y / 2 + ringAnimOffset.y + ringOffset.y, scoresSize.x, scoresSize.y);
				if(btn.scores.Clicked()) {
					menuBtn = 3;
				}

				//follow us
				Vector2 followUsSize = new Vector2 (13 * scrFactor, 219 * scrFactor);
				// Outside Russian, the follow-us label is drawn at 80% size.
				if(Application.systemLanguage != SystemLanguage.Russian) followUsSize = followUsSize * 0.8f;
				img.followUs.alpha = alpha014 * mainAlpha;
				img.followUs.rect = new Rect(120 * scrFactor + socialOffset.x, yCenter + 35 * scrFactor + socialOffset.y, followUsSize.x, followUsSize.y);
				img.followUs.Draw();

				//social
				float socialW = 80 * scrFactor;
				Vector2 vkOffset = Vector2.zero;
				Vector2 twOffset = Vector2.zero;
				// Outside Russian, the VK button is not shown and the other two move down. At
				// scrFactor 1 socialW is 80, so facebook moves down 10 px and twitter 30 px.
				if(Application.systemLanguage != SystemLanguage.Russian) {
					vkOffset = new Vector2 (0, socialW / 8);
					twOffset = new Vector2 (0, socialW / 2 - socialW / 8);
				}
				btn.facebook.alpha = alpha05 * mainAlpha;
				btn.facebook.rect = new Rect(0 + socialW / 3.8f + socialOffset.x + vkOffset.x, yCenter + 24 * scrFactor + socialOffset.y + vkOffset.y, socialW, socialW);
				if(btn.facebook.Clicked()) {
					menuBtn = 5;
				}
				btn.twitter.alpha = alpha05 * mainAlpha;
				btn.twitter.rect = new Rect(0 + socialW / 3.8f + socialOffset.x + twOffset.x, yCenter + 104 * scrFactor + socialOffset.y + twOffset.y, socialW, socialW);
				if(btn.twitter.Clicked()) {
					menuBtn = 6;
				}
				if(Application.systemLanguage == SystemLanguage.Russian) {
				btn.vkontakte.alpha = alpha05 * mainAlpha;
					btn.vkontakte.rect = new Rect(0 + socialW / 3.8f + socialOffset.x, yCenter + 184 * scrFactor + socialOffset.y, socialW, socialW);
					if(btn.vkontakte.Clicked()) {
						menuBtn = 7;
					}
				}
			}

			//settings
			if(settingsAlpha > 0) {

				//settings	site logo
				Vector2 siteLogoSize = new Vector2 (256 * scrFactor, 42 * scrFactor);
				btn.siteLogo.alpha = alpha08 * settingsAlpha;
				btn.siteLogo.rect = new Rect(27 * scrFactor + siteLogoOffset.x, yCenter + 306 * scrFactor + siteLogoOffset.y, siteLogoSize.x, siteLogoSize.y);
				if(btn.siteLogo.Clicked()) {	
					menuBtn = 1000;
				}

				//parameters text
				Vector2 parameterTextSize = new Vector2 (323 * scrFactor, 81 * scrFactor);
				img.controls.alpha = alpha028 * settingsAlpha;
				img.controls.rect = new Rect(0 + txtOffset.x, yCenter - 278 * scrFactor + txtOffset.y, parameterTextSize.x, parameterTextSize.y);
				img.controls.Draw();

				img.audio.alpha = alpha028 * settingsAlpha;
				img.audio.rect = new Rect(Screen.width / 2 - parameterTextSize.x / 2 + txtOffset.x, yCenter - 278 * scrFactor + txtOffset.y, parameterTextSize.x, parameterTextSize.y);
				img.audio.Draw();

				img.graphics.alpha = alpha028 * settingsAlpha;
				img.graphics.rect = new Rect(Screen.width - parameterTextSize.x - 35 * scrFactor + txtOffset.x, yCenter - 278 * scrFactor + txtOffset.y, parameterTextSize.x, parameterTextSize.y);
				img.graphics.Draw();

				//control type
				float controlSize = 180 * scrFactor;
				btn.tilt.alpha = alpha08 * settingsAlpha;
				btn.tilt.rect = new Rect(74 * scrFactor + controlOffset.x, yCenter - 142 * scrFactor + controlOffset.y, controlSize, controlSize);
				btn.touch.alpha = alpha08 * settingsAlpha;
				btn.touch.rect = new Rect(74 * scrFactor + controlOffset.x, yCenter - 142 * scrFactor + controlOffset.y, controlSize, controlSize);
				// Example: with controlType 0 only tilt responds. Its code 23 makes Update set
				// controlType to 1; after that only touch responds, and its code 24 sets the value
				// back to 0.
				if(Globals.controlType == 0 && btn.tilt.Clicked()) {			
					menuBtn = 23;
				}
				if(Globals.controlType == 1 && btn.touch.Clicked()) {			
					menuBtn = 24;
				}

				//sound
				float soundSize = 128 * scrFactor;
				btn.soundOn.alpha = alpha08 * settingsAlpha;
				btn.soundOn.rect = new Rect(Screen.width / 2 - soundSize - 27 * scrFactor + soundOffset.x, yCenter - 96 * scrFactor + soundOffset.y, soundSize, soundSize);
				btn.soundOff.alpha = alpha08 * settingsAlpha;
				btn.soundOff.rect = new Rect(Screen.width / 2 - soundSize - 27 * scrFactor + soundOffset.x, yCenter - 96 * scrFactor + soundOffset.y, soundSize, soundSize);
				if(Globals.sound == 1 && btn.soundOn.Clicked()) {
					menuBtn = 25;
				}
				if(Globals.sound == 0 && btn.soundOff.Clicked()) {
					menuBtn = 26;
				}

				//music
				btn.musicOn.alpha = alpha08 * settingsAlpha;
				btn.musicOn.rect = new Rect(Screen.width / 2 + 21 * scrFactor + musicOffset.x, yCenter - 96 * scrFactor + musicOffset.y, soundSize, soundSize);
				btn.musicOff.alpha = alpha08 * settingsAlpha;
				btn.musicOff.rect = new Rect(Screen.width / 2 + 21 * scrFactor + musicOffset.x, yCenter - 96 * scrFactor + musicOffset.y, soundSize, soundSize);
				if(Globals.music == 1 && btn.musicOn.Clicked()) {
					menuBtn = 27;
				}
				if(Globals.music == 0 && btn.musicOff.Clicked()) {
					menuBtn = 28;
				}

				//graphics
				float graphicsSize = 141 * scrFactor;
				btn.graphicsHigh.alpha = alpha08 * settingsAlpha;
				btn.graphicsHigh.rect = new Rect(Screen.width - graphicsSize - 110 * scrFactor + graphOffset.x, yCenter - 99 * scrFactor + graphOffset.y, graphicsSize, graphicsSize);
				btn.graphicsLow.alpha = alpha08 * settingsAlpha;
				btn.graphicsLow.rect = new Rect(Screen.width - graphicsSize - 110 * scrFactor + graphOffset.x, yCenter - 99 * scrFactor + graphOffset.y, graphicsSize, graphicsSize);
				// Graphics uses codes 29 and 2010; for both, Update also calls Sys.ChangeQuality
				// after setting the value.
				if(Globals.graphics == 1 && btn.graphicsHigh.Clicked()) {
					menuBtn = 29;
				}
				if(Globals.graphics == 0 && btn.graphicsLow.Clicked()) {
					menuBtn = 2010;
				}

				//sensivity
				Vector2 textSensSize = new Vector2 (154 * scrFactor, 39 * scrFactor);
				img.sensivity.alpha = alpha05 * settingsAlpha;
				img.sensivity.rect = new Rect(42 * scrFactor + sensOffset.x, yCenter + 120 * scrFactor + sensOffset.y, textSensSize.x, textSensSize.y);
				img.sensivity.Draw();

				Vector2 sliderSensSize = new Vector2 (384 * scrFactor, 128 * scrFactor);
				btn.sensSlider.alpha = 1.0f * settingsAlpha;
 				btn.sensSlider.rect = new Rect(60 * scrFactor + sensOffset.x, yCenter + 127 * scrFactor + sensOffset.y, sliderSensSize.x, sliderSensSize.y);
				btn.sensSlider.thumbSize = sliderSensSize.y / 2;
				// Globals.sensivity is handed to the slider and overwritten with what the slider
				// returns, on every pass while settings is visible.
				Globals.sensivity = btn.sensSlider.Update(Globals.sensivity, new Vector2(0, 1));

				//ok button
				Vector2 okSize = new Vector2 (219 * scrFactor, 82 * scrFactor);
				btn.ok.alpha = alpha05 * settingsAlpha;
				// Ok and default sit side by side, measured from the right edge. Default's left
				// side is one button width plus 90 design px from that edge, and ok's is one more
				// width further left.
				btn.ok.rect = new Rect(Screen.width - okSize.x * 2 - 90 * scrFactor + confirmOffset.x, yCenter + 217 * scrFactor + confirmOffset.y, okSize.x, okSize.y);
				if(btn.ok.Clicked()) {			
					menuBtn = 21;
				}
				
				//default button
				Vector2 defaultSize = new Vector2 (219 * scrFactor, 82 * scrFactor);
				btn.defaultBtn.alpha = alpha05 * settingsAlpha;
				btn.defaultBtn.rect = new Rect(Screen.width - defaultSize.x - 90 * scrFactor + confirmOffset.x, yCenter + 217 * scrFactor + confirmOffset.y, defaultSize.x, defaultSize.y);
				if(btn.defaultBtn.Clicked()) {			
					menuBtn = 22;
				}
			}

			//scores
			if(scoreAlpha > 0) {

				//scores list
				Vector2 scoreListSize = new Vector2 (690 * scrFactor, 592 * scrFactor);
				btn.scoreList.alpha = alpha02 * scoreAlpha;
				btn.scoreList.textAlpha = alpha08 * scoreAlpha;
				btn.scoreList.rect = new Rect(29 * scrFactor + scoreListOffset.x, yCenter - 232 * scrFactor + scoreListOffset.y, scoreListSize.x, scoreListSize.y);
				// The score list handles its own drawing and input in Update. Its period string is
				// also what Update fetches data for.
				btn.scoreList.Update();	

				Vector2 scoreListBorderSize = new Vector2 (3 * scrFactor, 720 * scrFactor);
				img.scoreListBorder.alpha = alpha06 * scoreAlpha;
				// The borders span 720 design px starting at yCenter − 360 and take only the x
				// part of scoreListOffset. Since that offset moves only on y, the list slides
				// while the borders stay put.
				img.scoreListBorder.rect = new Rect(26 * scrFactor + scoreListOffset.x, yCenter - 360 * scrFactor, scoreListBorderSize.x, scoreListBorderSize.y);
				img.scoreListBorder.Draw();
				img.scoreListBorder.alpha = alpha06 * scoreAlpha;
				img.scoreListBorder.rect = new Rect(719 * scrFactor + scoreListOffset.x, yCenter - 360 * scrFactor, scoreListBorderSize.x, scoreListBorderSize.y);
				img.scoreListBorder.Draw();

				//scoreHaeder
				Vector2 scoreHeaderSize = new Vector2 (690 * scrFactor, 113 * scrFactor);
				img.scoreHeader.alpha = alpha035 * scoreAlpha;
				img.scoreHeader.rect = new Rect(29 * scrFactor + scoreHeaderOffset.x, yCenter - 340 * scrFactor + scoreHeaderOffset.y, scoreHeaderSize.x, scoreHeaderSize.y);
				img.scoreHeader.Draw();

				//back button
				Vector2 backSize = new Vector2 (164 * scrFactor, 82 * scrFactor);
				btn.back.alpha = alpha07 * scoreAlpha;
				btn.back.rect = new Rect(Screen.width - backSize.x - 63 * scrFactor + scoreBackOffset.x, yCenter + 217 * scrFactor + scoreBackOffset.y, backSize.x, backSize.y);
				if(btn.back.Clicked()) {			
					menuBtn = 31;
				}

				//today button
				Vector2 todaySize = new Vector2 (229 * scrFactor, 59 * scrFactor);
				btn.today.alpha = alpha07 * scoreAlpha;
				btn.today.rect = new Rect(29 * scrFactor + scoreHeaderOffset.x, yCenter - 294 * scrFactor + scoreHeaderOffset.y, todaySize.x, todaySize.y);
				if(btn.today.Clicked()) {			
					menuBtn = 32;
				}

				//month button
				Vector2 monthSize = new Vector2 (229 * scrFactor, 59 * scrFactor);
				btn.month.alpha = alpha07 * scoreAlpha;
				btn.month.rect = new Rect(260 * scrFactor + scoreHeaderOffset.x, yCenter - 294 * scrFactor + scoreHeaderOffset.y, monthSize.x, monthSize.y);
				if(btn.month.Clicked()) {			
					menuBtn = 33;
				}

				//allTime button
				Vector2 allTimeSize = new Vector2 (229 * scrFactor, 59 * scrFactor);
				btn.allTime.alpha = alpha07 * scoreAlpha;
				btn.allTime.rect = new Rect(490 * scrFactor + scoreHeaderOffset.x, yCenter - 294 * scrFactor + scoreHeaderOffset.y, allTimeSize.x, allTimeSize.y);
				if(btn.allTime.Clicked()) {			
					menuBtn = 34;
				}

				//name
				Vector2 scoreNameSize = new Vector2 (147 * scrFactor, 36 * scrFactor);
				img.name.alpha = alpha028 * scoreAlpha;
				img.name.rect = new Rect(Screen.width - scoreNameSize.x - 365 * scrFactor + scorePlayerScoreOffset.x, yCenter - 267 * scrFactor + scorePlayerScoreOffset.y, scoreNameSize.x, scoreNameSize.y);
				img.name.Draw();

				//player name in header
				img.scorePlayerName.alpha = alpha055 * scoreAlpha;
				img.scorePlayerName.position = new Vector2(Screen.width - 365 * scrFactor + 25 * scrFactor + scorePlayerScoreOffset.x, yCenter - 206 * scrFactor + scorePlayerScoreOffset.y);
				img.scorePlayerName.fontSize = 58 * scrFactor;
				img.scorePlayerName.text = Globals.playerName;
				// Names over 20 characters are cut to their first 16; for example, a 25-character
				// name keeps 16. This rewrites Globals.playerName itself, not only the label.
				if(Globals.playerName.Length > 20) Globals.playerName = Globals.playerName.Substring(0, 16);
				// Measures the name in the label's style. If its right end plus a 20-pixel margin
				// passes the screen edge, one character is removed. The check repeats on every
				// pass, so a name that is too wide loses one character per pass until it fits.
				Vector2 playerNameSize = img.scorePlayerName.style.CalcSize (new GUIContent (Globals.playerName));
				float playerNameXPos = Screen.width - 365 * scrFactor + 25 * scrFactor;
				if(playerNameXPos + playerNameSize.x + 20 * scrFactor > Screen.width)
					Globals.playerName = Globals.playerName.Substring(0, Globals.playerName.Length - 1);
				// Tapping the name stores 39, which opens the on-screen keyboard to edit it.
				if(img.scorePlayerName.Clicked()) {
					menuBtn = 39;
				}

				//score
				Vector2 scoreSize = new Vector2 (142 * scrFactor, 36 * scrFactor);
				img.score.alpha = alpha028 * scoreAlpha;
				img.score.rect = new Rect(Screen.width - scoreSize.x - 371 * scrFactor + scorePlayerScoreOffset.x, yCenter - 180 * scrFactor + scorePlayerScoreOffset.y, scoreSize.x, scoreSize.y);
				img.score.Draw();

				//player's score
				Vector2 labelSize = new Vector2 (Screen.width / 2, 103 * scrFactor);
				img.label.alpha = alpha055 * scoreAlpha;
				img.label.position = new Vector2(Screen.width - 371 * scrFactor + 25 * scrFactor + scorePlayerScoreOffset.x, yCenter - 188 * scrFactor + scorePlayerScoreOffset.y);
				img.label.fontSize = 58 * scrFactor;
				img.label.style.font = Globals.data.fonts.semiBold;
				img.label.style.alignment = TextAnchor.UpperLeft;

				//player's score

				img.label.text = Sys.NormalizeTextScore(Globals.bestScore.ToString());
				// Long score text shrinks the font to 80%: at scrFactor 1, 58 becomes 46.4.
				if(img.label.text.Length > 11) img.label.fontSize = img.label.fontSize * 0.8f;
				img.label.Draw();

				//send button
				Vector2 sendSize = new Vector2 (193 * scrFactor, 79 * scrFactor);
				// Sending is offered only when the best score is above the last score sent;
				// otherwise a disabled image sits in its place.
				if(Globals.bestScore > Globals.lastSendedScore) {
					btn.send.alpha = alpha06 * scoreAlpha;
					btn.send.rect = new Rect(Screen.width - sendSize.x - 62 * scrFactor + scoreSendOffset.x, yCenter - 97 * scrFactor + scoreSendOffset.y, sendSize.x, sendSize.y);
					if(btn.send.Clicked()) {			
						menuBtn = 35;
					}
				}
				else { 
					img.sendDisabled.alpha = alpha035 * scoreAlpha;
					img.sendDisabled.rect = new Rect(Screen.width - sendSize.x - 62 * scrFactor + scoreSendOffset.x, yCenter - 97 * scrFactor + scoreSendOffset.y, sendSize.x, sendSize.y);
					img.sendDisabled.Draw();
				}

				//share
				Vector2 shareSize = new Vector2 (150 * scrFactor, 39 * scrFactor);
				img.share.alpha = alpha025 * scoreAlpha;
				img.share.rect = new Rect(Screen.width / 2 + 126 * scrFactor + scoreSendOffset.x, yCenter + 35 * scrFactor + scoreSendOffset.y, shareSize.x, shareSize.y);
				img.share.Draw();

				//social buttons
				float socialSide = 72 * scrFactor;
				Vector2 vkOffset = Vector2.zero;
				Vector2 twOffset = Vector2.zero;
				// Outside Russian, the VK button is hidden and facebook and twitter shift right by
				// half an icon, 36 px at scrFactor 1.
				if(Application.systemLanguage != SystemLanguage.Russian) {
					vkOffset = new Vector2 (socialSide / 2, 0);
					twOffset = new Vector2 (socialSide / 2, 0);
				}
				btn.facebook.alpha = alpha06 * scoreAlpha;
				btn.facebook.rect = new Rect(Screen.width / 2 + 119 * scrFactor + scoreSocialOffset.x + vkOffset.x, yCenter + 90 * scrFactor + scoreSocialOffset.y + vkOffset.y, socialSide, socialSide);
				if(btn.facebook.Clicked()) {
					menuBtn = 36;
				}
				btn.twitter.alpha = alpha06 * scoreAlpha;
				btn.twitter.rect = new Rect(Screen.width / 2 + 208 * scrFactor + scoreSocialOffset.x + twOffset.x, yCenter + 90 * scrFactor + scoreSocialOffset.y + twOffset.y, socialSide, socialSide);
				if(btn.twitter.Clicked()) {
					menuBtn = 37;
				}
				if(Application.systemLanguage == SystemLanguage.Russian) {
					btn.vkontakte.alpha = alpha06 * scoreAlpha;
					btn.vkontakte.rect = new Rect(Screen.width / 2 + 297 * scrFactor + scoreSocialOffset.x, yCenter + 90 * scrFactor + scoreSocialOffset.y, socialSide, socialSide);
					if(btn.vkontakte.Clicked()) {
						menuBtn = 38;
					}
				}

				//white border
				img.whitePix.color = new Color(1, 1, 1, alpha014 * scoreAlpha);
				img.whitePix.rect = new Rect(0, yCenter - 360 * scrFactor - bPixSize.y, bPixSize.x, bPixSize.y);
				img.whitePix.Draw();
				img.whitePix.rect = new Rect(0.0f, yCenter + 360 * scrFactor, bPixSize.x, bPixSize.y);
				img.whitePix.Draw();

				//uploading background
				Vector2 uploadingWindowSize = new Vector2 (608 * uploadingWindowScale.x * scrFactor, 352 * uploadingWindowScale.y * scrFactor);
				Vector2 uploadingWindowStart = new Vector2 (Screen.width / 2 - uploadingWindowSize.x / 2 + uploadingWindowOffset.x, yCenter - uploadingWindowSize.y / 2 + uploadingWindowOffset.y);
				float uploadingWindowXCenter = uploadingWindowStart.x + uploadingWindowSize.x / 2;
				float uploadingWindowYCenter = uploadingWindowStart.y + uploadingWindowSize.y / 2;

				img.uploadingWindow.alpha = 0.96f * uploadingWindowAlpha;
				img.uploadingWindow.rect = new Rect(uploadingWindowStart.x, uploadingWindowStart.y, uploadingWindowSize.x, uploadingWindowSize.y);

				//uploading text
				Vector2 uploadingTextSize = new Vector2 (261 * uploadingWindowScale.x * scrFactor, 48 * uploadingWindowScale.y * scrFactor);
				img.uploading.alpha = 0.6f * uploadingWindowAlpha;
				img.uploading.rect = new Rect(uploadingWindowXCenter - uploadingTextSize.x / 2, uploadingWindowYCenter - 72 * uploadingWindowScale.y * scrFactor, uploadingTextSize.x, uploadingTextSize.y);

				//uploading complete text
				Vector2 uploadingTextComSize = new Vector2 (382 * uploadingWindowScale.x * scrFactor, 48 * uploadingWindowScale.y * scrFactor);
				img.uploadingComp.alpha = 0.6f * uploadingWindowAlpha;
				img.uploadingComp.rect = new Rect(uploadingWindowXCenter - uploadingTextComSize.x / 2, uploadingWindowYCenter - 72 * uploadingWindowScale.y * scrFactor, uploadingTextComSize.x, uploadingTextComSize.y);

				//failed to load data text
				Vector2 uploadingTextFailSize = new Vector2 (296 * uploadingWindowScale.x * scrFactor, 48 * uploadingWindowScale.y * scrFactor);
				img.uploadingFail.alpha = 0.6f * uploadingWindowAlpha;
				img.uploadingFail.rect = new Rect(uploadingWindowXCenter - uploadingTextFailSize.x / 2, uploadingWindowYCenter - 72 * uploadingWindowScale.y * scrFactor, uploadingTextFailSize.x, uploadingTextFailSize.y);

				//loading indicator
				Vector2 sendIndicatorSize = new Vector2 (64 * uploadingWindowScale.x * scrFactor, 64 * uploadingWindowScale.y * scrFactor);
				img.sendIndicator.color = new Color(1, 1, 1, 1 * uploadingWindowAlpha);
				img.sendIndicator.rect = new Rect(uploadingWindowXCenter - sendIndicatorSize.x / 2 + uploadingWindowOffset.x, yCenter + 9 * uploadingWindowScale.y * scrFactor + uploadingWindowOffset.y, sendIndicatorSize.x, sendIndicatorSize.y);

				//ok send
				Vector2 okWhiteSize = new Vector2 (219 * uploadingWindowScale.x * scrFactor * 0.8f, 82 * uploadingWindowScale.y * scrFactor * 0.8f);
				btn.okWhite.alpha = alpha05 * uploadingWindowAlpha;
				btn.okWhite.rect = new Rect(uploadingWindowXCenter - okWhiteSize.x / 2 + uploadingWindowOffset.x, yCenter + 16 * uploadingWindowScale.y * scrFactor + uploadingWindowOffset.y, okWhiteSize.x, okWhiteSize.y);

				//cancel
				Vector2 cancelWhiteSize = new Vector2 (219 * uploadingWindowScale.x * scrFactor * 0.8f, 82 * uploadingWindowScale.y * scrFactor * 0.8f);
				btn.cancelWhite.alpha = alpha05 * uploadingWindowAlpha;
				btn.cancelWhite.rect = new Rect(uploadingWindowXCenter - cancelWhiteSize.x / 2 + uploadingWindowOffset.x, yCenter + 16 * uploadingWindowScale.y * scrFactor + uploadingWindowOffset.y, cancelWhiteSize.x, cancelWhiteSize.y);


				// Globals.uploadingScoreState picks the window's content. State 1 is while the
				// upload runs, with the indicator and no button. State 2 follows success and shows
				// ok (321). State 3 follows failure and shows cancel (322). Other values draw none
				// of the window, and HideUploadingWindow sets 0 when it finishes.
				switch(Globals.uploadingScoreState) {
				
				case 1:
					//UI
					img.uploadingWindow.Draw();
					img.uploading.Draw();
					img.sendIndicator.Draw(12);
					break;
					
				case 2:
					//UI
					img.uploadingWindow.Draw();
					img.uploadingComp.Draw();
					if(btn.okWhite.Clicked()) {			
						menuBtn = 321;
					}
					break;
					
				case 3:
					//UI
					img.uploadingWindow.Draw();
					img.uploadingFail.Draw();
					if(btn.cancelWhite.Clicked()) {			
						menuBtn = 322;
					}
					break;
				}
			}

			//exit confirm
			if(exitAlpha > 0) {
				
				//exit blur
				Vector2 exitBlurSize = new Vector2 (230 * scrFactor, 185 * scrFactor);
				img.exitBlur.alpha = alpha025 * exitAlpha;
				img.exitBlur.rect = new Rect(Screen.width / 2 - exitBlurSize.x / 2 + exitOffset.x, yCenter - 214 * scrFactor + exitOffset.y, exitBlurSize.x, exitBlurSize.y);
				img.exitBlur.Draw();

				//exit
				Vector2 exitSize = new Vector2 (300 * scrFactor, 177 * scrFactor);
				img.exit.alpha = alpha035 * exitAlpha;
				img.exit.rect = new Rect(Screen.width / 2 - exitSize.x / 2 + exitOffset.x, yCenter - 178 * scrFactor + exitOffset.y, exitSize.x, exitSize.y);
				img.exit.Draw();

				//exit line
				Vector2 exitLineSize = new Vector2 (660 * scrFactor, 3 * scrFactor);
				img.exitLine.alpha = alpha035 * exitAlpha;
				img.exitLine.rect = new Rect(Screen.width / 2 - exitLineSize.x / 2 + exitLineOffset.x, yCenter - 9 * scrFactor + exitLineOffset.y, exitLineSize.x, exitLineSize.y);
				img.exitLine.Draw();

				//white border
				img.whitePix.color = new Color(1, 1, 1, alpha014 * exitAlpha);
				img.whitePix.rect = new Rect(0.0f, yCenter - 340 * scrFactor, bPixSize.x, bPixSize.y);
				img.whitePix.Draw();
				img.whitePix.rect = new Rect(0.0f, yCenter + 340 * scrFactor - bPixSize.y, bPixSize.x, bPixSize.y);
				img.whitePix.Draw();


				//yes
				Vector2 yesSize = new Vector2 (204 * scrFactor, 120 * scrFactor);
				btn.yes.alpha = alpha06 * exitAlpha;
				// At scrFactor 1, yes starts 381 px left of center and is 204 wide, so it ends 177
				// px left of the center; no starts 165 px right of it.
				btn.yes.rect = new Rect(Screen.width / 2 - 381 * scrFactor + yesOffset.x, yCenter + 15 * scrFactor + yesOffset.y, yesSize.x, yesSize.y);
				if(btn.yes.Clicked()) {			
					menuBtn = 41;
				}
				
				//no
				Vector2 noSize = new Vector2 (204 * scrFactor, 120 * scrFactor);
				btn.no.alpha = alpha06 * exitAlpha;
				btn.no.rect = new Rect(Screen.width / 2 + 165 * scrFactor + noOffset.x, yCenter + 15 * scrFactor + noOffset.y, noSize.x, noSize.y);
				if(btn.no.Clicked()) {			
					menuBtn = 42;
				}
			}

			//name confirm
			Vector2 nameConfirmBG = new Vector2 (Screen.width, 360 * scrFactor);

			// The name prompt overlay is laid out on every pass while the menu is enabled, with no
			// alpha check. While nameConfirmAlpha is 0 each of its parts gets zero opacity.
			// nameConfirmOffset slides the whole overlay in from the left by a full screen width.
			img.whitePix.color = new Color(0.2f, 0.2f, 0.2f, 0.7f * nameConfirmAlpha);
			img.whitePix.rect = new Rect(0.0f + nameConfirmOffset.x, yCenter - 360 * scrFactor + nameConfirmOffset.y, nameConfirmBG.x, nameConfirmBG.y);
			img.whitePix.Draw();

			Vector2 nameConfirmWhiteBarSize = new Vector2 (Screen.width, 3 * scrFactor);

			img.whitePix.color = new Color(1, 1, 1, 0.1f * nameConfirmAlpha);
			img.whitePix.rect = new Rect(0.0f + nameConfirmOffset.x, yCenter - 340 * scrFactor + nameConfirmOffset.y, nameConfirmWhiteBarSize.x, nameConfirmWhiteBarSize.y);
			img.whitePix.Draw();
			img.whitePix.rect = new Rect(0.0f + nameConfirmOffset.x, yCenter - 41 * scrFactor + nameConfirmOffset.y, nameConfirmWhiteBarSize.x, nameConfirmWhiteBarSize.y);
			img.whitePix.Draw();

			Vector2 nameConfirmSize = new Vector2 (412 * scrFactor, 39 * scrFactor);
			img.nameConfirm.alpha = 0.4f * nameConfirmAlpha;
			img.nameConfirm.rect = new Rect(Screen.width / 2 - nameConfirmSize.x / 2 + nameConfirmOffset.x, yCenter - 300 * scrFactor + nameConfirmOffset.y, nameConfirmSize.x, nameConfirmSize.y);
			img.nameConfirm.Draw();
			
			//player name in header
			Vector2 confirmPlayerNameSize = img.scorePlayerName.style.CalcSize (new GUIContent (Globals.playerName));
			img.scorePlayerName.alpha = 0.7f * nameConfirmAlpha;
			img.scorePlayerName.position = new Vector2(Screen.width / 2 - confirmPlayerNameSize.x / 2 + nameConfirmOffset.x, yCenter - 140 * scrFactor + nameConfirmOffset.y);
			img.scorePlayerName.fontSize = 58 * scrFactor;
			img.scorePlayerName.text = Globals.playerName;
			// The result of Clicked is not used here, so tapping the name in the prompt stores no
			// action code.
			img.scorePlayerName.Clicked();
		}

		//pause menu
		if(gameMenuEnabled) {

			//config buttons
			btn.gameLogo.clickable = clickable;
			btn.siteLogo.clickable = clickable;
			btn.resume.clickable = clickable;
			btn.mainMenu.clickable = clickable;
			btn.yes.clickable = clickable;
			btn.no.clickable = clickable;

			//background
			img.screenGrad.alpha = alpha08 * screenGrad2Alpha;
			img.screenGrad.rect = new Rect(0, 0, Screen.width, Screen.height);
			// Unlike the main-menu block, this block draws the gradient itself, with its opacity
			// taken from screenGrad2Alpha.
			img.screenGrad.Draw();

			//game logo
			Vector2 gameLogoSize = new Vector2 (368 * scrFactor, 92 * scrFactor);
			btn.gameLogo.alpha = 0.2f * gameMenuAlpha;
			btn.gameLogo.maxScale = 1.0f;
			btn.gameLogo.rect = new Rect(Screen.width - gameLogoSize.x + logosOffset.x, yCenter + 272 * scrFactor + logosOffset.y, gameLogoSize.x, gameLogoSize.y);
			if(btn.gameLogo.Clicked()) {	
				menuBtn = 1001;
			}
			
			//site logo
			Vector2 siteLogoSize = new Vector2 (256 * scrFactor, 42 * scrFactor);
			btn.siteLogo.alpha = 0.5f * gameMenuAlpha;
			btn.siteLogo.rect = new Rect(27 * scrFactor + siteLogoOffset.x, yCenter + 306 * scrFactor + siteLogoOffset.y, siteLogoSize.x, siteLogoSize.y);
			if(btn.siteLogo.Clicked()) {	
				menuBtn = 1000;
			}

			//image.pause
			Vector2 pauseSize = new Vector2 (394 * scrFactor, 115 * scrFactor);
			img.pause.alpha = 0.3f * gameMenuAlpha;
			img.pause.rect = new Rect(xCenter - pauseSize.x / 2 + pauseOffset.x, yCenter - 220 * scrFactor + pauseOffset.y, pauseSize.x, pauseSize.y);
			img.pause.Draw();

			//resume
			Vector2 resumeSize = new Vector2 (190 * scrFactor, 66 * scrFactor);
			btn.resume.alpha = alpha06 * gameMenuAlpha;
			btn.resume.rect = new Rect(xCenter - resumeSize.x / 2 + resumeOffset.x, yCenter + 20 * scrFactor + resumeOffset.y, resumeSize.x, resumeSize.y);
			if(btn.resume.Clicked()) {	
				menuBtn = 9000;
			}
			
			//menu
			Vector2 menuSize = new Vector2 (264 * scrFactor, 66 * scrFactor);
			btn.mainMenu.alpha = alpha06 * gameMenuAlpha;
			btn.mainMenu.rect = new Rect(xCenter - menuSize.x / 2 + mainMenuOffset.x, yCenter + 100 * scrFactor + mainMenuOffset.y, menuSize.x, menuSize.y);
			if(btn.mainMenu.Clicked()) {	
				menuBtn = 9001;
			}

			//quit menu
			Vector2 quitSize = new Vector2 (897 * scrFactor, 96 * scrFactor);
			// The quit confirmation fades by quitMenuAlpha while the pause items fade by
			// gameMenuAlpha, so the two cross-fade when 9001 hides one and shows the other.
			img.quitMainMenu.alpha = alpha05 * quitMenuAlpha;
			img.quitMainMenu.rect = new Rect(Screen.width / 2 - quitSize.x / 2 + quitMenuOffset.x, yCenter - 200 * scrFactor + quitMenuOffset.y, quitSize.x, quitSize.y);
			img.quitMainMenu.Draw();

			//quit line
			Vector2 quitLineSize = new Vector2 (660 * scrFactor, 3 * scrFactor);
			img.exitLine.alpha = alpha02 * quitMenuAlpha;
			img.exitLine.rect = new Rect(Screen.width / 2 - quitLineSize.x / 2 + exitLineOffset.x, yCenter - 50 * scrFactor + quitLineSize.y, quitLineSize.x, quitLineSize.y);
			img.exitLine.Draw();

			//white border
			img.whitePix.color = new Color(1, 1, 1, alpha014 * quitMenuAlpha);
			img.whitePix.rect = new Rect(0.0f, yCenter - 340 * scrFactor, bPixSize.x, bPixSize.y);
			img.whitePix.Draw();
			img.whitePix.rect = new Rect(0.0f, yCenter + 340 * scrFactor - bPixSize.y, bPixSize.x, bPixSize.y);
			img.whitePix.Draw();


			//yes
			Vector2 yesSize = new Vector2 (204 * scrFactor * 0.8f, 120 * scrFactor * 0.8f);
			btn.yes.alpha = alpha06 * quitMenuAlpha;
			// Yes and no are 80% of the exit prompt's size, placed 165 design px on either side of
			// the center.
			btn.yes.rect = new Rect(Screen.width / 2 - 165 * scrFactor - yesSize.x + yesOffset.x, yCenter + 65 * scrFactor + yesOffset.y, yesSize.x, yesSize.y);
			if(btn.yes.Clicked()) {			
				menuBtn = 9002;
			}

			//no
			Vector2 noSize = new Vector2 (204 * scrFactor * 0.8f, 120 * scrFactor * 0.8f);
			btn.no.alpha = alpha06 * quitMenuAlpha;
			btn.no.rect = new Rect(Screen.width / 2 + 165 * scrFactor + noOffset.x, yCenter + 65 * scrFactor + noOffset.y, noSize.x, noSize.y);
			if(btn.no.Clicked()) {			
				menuBtn = 9003;
			}
		}
	}
	

    //Button action
	public virtual void Update() {

		// When the keyboard closes, its text becomes the player name, and code 999 decides whether
		// to only save it or also send the score.
		if(isKeyboard && keyboard.done) {
			isKeyboard = false;
			Globals.playerName = keyboard.text;
			menuBtn = 999;
		}

		// Starts a run: it switches to the game state, resets the timer, speeds the track up,
		// starts the level, shows the timer and unpauses the music. The menu block stays enabled
		// for 0.3 s so the 0.25 s fade-outs of the main screen and the gradient are drawn to the
		// end.
		if(menuBtn == 1) {
			Globals.gameState = State.game;
			Globals.timer.ResetTimer();
			Globals.track.StopAllCoroutines();
			Globals.track.StartCoroutine(Globals.track.SetSpeed(5, 1));
			Globals.levelGen.StartLevel();

			StartCoroutine(Globals.timer.Show(0.15f));
			if(Globals.music != 0) {
				Globals.soundtrack.StopAllCoroutines();
				Globals.soundtrack.StartCoroutine(Globals.soundtrack.Pause(false, 0.3f));
			}
			
			StartCoroutine(HideMain(4, 0));
			StartCoroutine(GradientFade(0, 4, 0));
			StartCoroutine(MenuEnabled(false, 0.3f));
		}

		// Called every frame. While play is held the ring covers 10% of the remaining distance
		// toward (100, 0) per frame, giving 0 → 10 → 19 → 27.1; otherwise it eases back toward
		// zero.
		if(menuBtn == 111) {
			AnimRingButtons(new Vector2(100, 0));	
		}
		else {
			AnimRingButtons(Vector2.zero);
		}

		if(menuBtn == 2) {
			StartCoroutine(HideMain(4, 0));
			StartCoroutine(ShowSettings(4, 0.2f));
		}

		if(menuBtn == 3) {
			StartCoroutine(HideMain(4, 0));
			StartCoroutine(ShowScores(4, 0.2f));
			// Fetches the list for the currently selected period as the scores screen opens.
			StartCoroutine(Sys.GetScoresData(btn.scoreList, btn.scoreList.period));
		}

		if(menuBtn == 21) {
			StartCoroutine(HideSettings(4, 0));
			StartCoroutine(ShowMain(4, 0.2f));
			// Leaving settings through ok saves the parameters; the Escape path below does the
			// same.
			Sys.SaveParameters();
		}
		
		if(menuBtn == 22) {
			// Default only resets the values. The screen stays open, and the paired buttons follow
			// the new values from the next pass.
			Sys.SetDefaultParameters();
		}

		if(menuBtn == 23) {
			Globals.controlType = 1;
		}

		if(menuBtn == 24) {
			Globals.controlType = 0;
		}

		if(menuBtn == 25) {
			Globals.sound = 0;
		}
		
		if(menuBtn == 26) {
			Globals.sound = 1;
		}		

		if(menuBtn == 27) {
			Globals.music = 0;
		}
		
		if(menuBtn == 28) {
			Globals.music = 1;
		}		

		if(menuBtn == 29) {
			Globals.graphics = 0;
			Sys.ChangeQuality();
		}
		
		if(menuBtn == 2010) {
			Globals.graphics = 1;
			Sys.ChangeQuality();
		}
			
		if(menuBtn == 31) {
			StartCoroutine(HideScores(4, 0));
			StartCoroutine(ShowMain(4, 0.2f));
		}

		if(menuBtn == 32) {
			// Each period tab refetches only when the period actually changes, and it clears
			// isPressed on the other two tabs.
			if(!btn.scoreList.period.Equals("today")) {
				btn.scoreList.period = "today";
				StartCoroutine(Sys.GetScoresData(btn.scoreList, btn.scoreList.period));
				btn.month.isPressed = false;
				btn.allTime.isPressed = false;
			}
		}

		if(menuBtn == 33) {
			if(!btn.scoreList.period.Equals("month")) {
				btn.scoreList.period = "month";
				StartCoroutine(Sys.GetScoresData(btn.scoreList, btn.scoreList.period));
				btn.today.isPressed = false;
				btn.allTime.isPressed = false;
			}
		}
		
		if(menuBtn == 34) {
			if(!btn.scoreList.period.Equals("alltime")) {
				btn.scoreList.period = "alltime";
				StartCoroutine(Sys.GetScoresData(btn.scoreList, btn.scoreList.period));
				btn.today.isPressed = false;
				btn.month.isPressed = false;
			}
		}

		if(menuBtn == 35) {
			// While nameChanged is 0, the first send asks for a name through the keyboard and the
			// prompt overlay; otherwise the score is sent at once.
			if (Globals.nameChanged == 0)
				SendScoreAfterKeyboard();
			else
				SendScoreImmediately();
		}
		
		if(menuBtn == 5) {
			Application.OpenURL("https://www.facebook.com/examplestudio");
		}
		
		if(menuBtn == 6) {
			Application.OpenURL("https://twitter.com/ExampleStudio");
		}
		
		if(menuBtn == 7) {
			Application.OpenURL("http://vk.com/examplestudio");
		}
		
		if(menuBtn == 36) {
			// Builds the share text from the formatted best score and passes it, with the app id,
			// link, name and caption, to Sys.ShareFacebook.
			string appid = "YOUR_FACEBOOK_APP_ID";
			string link = "http://www.examplestudio.example";
			string name = "Death Pipe";
			string caption = "ExampleStudio.example";
			string description = "I scored " + Sys.NormalizeTextScore(Globals.bestScore.ToString()) + " points in the game 'Death Pipe'! Can you beat my score?";
			StartCoroutine(Sys.ShareFacebook(appid, link, name, caption, description));
		}

		if(menuBtn == 37) {
			string twitterAddress = "http://twitter.com/intent/tweet";
			Application.OpenURL(twitterAddress + "?text=" + WWW.EscapeURL("I scored " + Sys.NormalizeTextScore(Globals.bestScore.ToString()) + " points in the game 'Death Pipe'! Can you beat my score?") + "&"
			                    + "url=" + WWW.EscapeURL("http://www.examplestudio.example") + "&" + "related=" + WWW.EscapeURL("@ExampleStudio") + "&" + "lang=" + WWW.EscapeURL("en"));
		}

		if(menuBtn == 38) {
			string link = "http://www.examplestudio.example";
			string name = "Death Pipe";
			string description = "I scored " + Sys.NormalizeTextScore(Globals.bestScore.ToString()) + " points in the game 'Death Pipe'! Can you beat my score?";
			StartCoroutine(Sys.ShareVk(link, name, description));
		}

		if(menuBtn == 39) {
			OpenKeyboard();
		} 

		if(menuBtn == 4) {
			StartCoroutine(HideMain(4, 0));
			StartCoroutine(ShowExit(4, 0.2f));
		}
		
		if(menuBtn == 41) {
			Application.Quit();
		}
		
		if(menuBtn == 42) {
			StartCoroutine(HideExit(4, 0));
			StartCoroutine(ShowMain(4, 0.2f));
		}

		if(menuBtn == 1000) {
			Application.OpenURL("http://www.examplestudio.example");
		}
		
		if(menuBtn == 1001) {
			Application.OpenURL("http://examplestudio.example/index.php?page=projects&p=deathpipe");
		}

		// Code 999 runs after the keyboard closes. If the name prompt is fully shown and the name
		// is non-empty, it closes the prompt, saves the name and sends the score; an empty name
		// leaves the prompt open. Without the prompt, a non-empty name is saved and an empty one
		// is replaced by the value stored in PlayerPrefs.
		if(menuBtn == 999) {
			if(nameConfirmAlpha == 1.0f) {
				if(Globals.playerName.Length > 0) {
					StartCoroutine(HideNameConfirm(4, 0));
					Sys.SaveName();
					SendScoreImmediately();
				}
			}
			else {
				if(Globals.playerName.Length > 0)
					Sys.SaveName();
				else
					Globals.playerName = PlayerPrefs.GetString("PlayerName");
			}
		}

		// After a successful upload, the window closes and the list is fetched again for the
		// current period.
		if(menuBtn == 321) {
			StartCoroutine(HideUploadingWindow(4, 0));
			StartCoroutine(Sys.GetScoresData(btn.scoreList, btn.scoreList.period));
		}

		if(menuBtn == 322) {
			StartCoroutine(HideUploadingWindow(4, 0));
		}

		//pause
		if(menuBtn == 9000) {
			PauseGame(false);
		}

		if(menuBtn == 9001) {
			StartCoroutine(HideGameMenu(4, 0));
			StartCoroutine(ShowQuitMenuConfirm(4, 0));
		}

		// Quits to the main menu. It ends the run and drops the quit prompt, and hides the pause
		// gradient at once. The pause block keeps drawing for 0.3 s. The main gradient and menu
		// block return immediately, and the main screen fades in after 0.2 s.
		if(menuBtn == 9002) {
			StopGame();
			StartCoroutine(HideQuitMenuConfirm(4, 0));
			StartCoroutine(GradientMenuFade(0, 0, 0));
			StartCoroutine(GameMenuEnabled(false, 0.3f));
			StartCoroutine(ShowMain(4, 0.2f));
			StartCoroutine(GradientFade(1, 0, 0));
			StartCoroutine(MenuEnabled(true, 0));
		}

		if(menuBtn == 9003) {
			StartCoroutine(HideQuitMenuConfirm(4, 0));
			StartCoroutine(ShowGameMenu(4, 0));
		}

		//back button
		if(Input.GetKeyDown(KeyCode.Escape)) {

			// Escape navigates only while no transition holds clickable off. Each test uses the
			// exact 1.0 that a finished Show coroutine leaves, and the else-if chain handles one
			// main-menu screen per press.
			if(clickable) {
				
				if(mainAlpha == 1.0f) {	
					StartCoroutine(HideMain(4, 0));
					StartCoroutine(ShowExit(4, 0.2f));
				}
				else if(settingsAlpha == 1.0f) {	
					StartCoroutine(HideSettings(4, 0));
					StartCoroutine(ShowMain(4, 0.2f));
					Sys.SaveParameters();
				}
				else if(scoreAlpha == 1.0f) {	
					StartCoroutine(HideScores(4, 0));
					StartCoroutine(ShowMain(4, 0.2f));
				}
				else if(exitAlpha == 1.0f) {	
					StartCoroutine(HideExit(4, 0));
					StartCoroutine(ShowMain(4, 0.2f));
				}

				if(quitMenuAlpha == 1.0f) {	
					StartCoroutine(HideQuitMenuConfirm(4, 0));
					StartCoroutine(ShowGameMenu(4, 0));
				}

				// During a run, Escape toggles the pause menu when it is fully shown or fully
				// hidden; a press during its fade does nothing.
				if(Globals.gameState == State.game) {
					if(gameMenuAlpha == 1.0f) {
						PauseGame(false);
					}
					else if(gameMenuAlpha == 0) {
						PauseGame(true);
					}
				}
			}

			// The name prompt closes on Escape even while clickable is off.
			if(nameConfirmAlpha == 1.0f) {
				StartCoroutine(HideNameConfirm(4, 0));
			}
		}

		// Cleared at the end of every frame so each stored code triggers one pass of the branches
		// above.
		menuBtn = 0;

	}
	
	//STOP GAME
	public virtual void StopGame() {
		Globals.gameState = State.menu;
		Globals.track.StopAllCoroutines();
		Globals.track.StartCoroutine(Globals.track.SetSpeed(0.8f, 0.5f));
		Globals.track.Clear();
		Globals.track.SetDefaultColors();
		Globals.gameColors.nextChangeDistance = 10000;
		Globals.gameColors.nextColorPoint = 0;
		Time.timeScale = 1;
		StartCoroutine(Globals.timer.Hide(0.01f));
		menuScore = Globals.score;
		Globals.gameCounter++;
		Sys.SaveScore ();
	}

	/// <summary>
	/// Eases Time.timeScale from start to end over 1/timeScale real seconds; for example, timeScale
	/// 2 takes 0.5 s. It clears clickable. If Globals.gameState changes it stops early, forcing the
	/// time scale to 0 for menu or pause and to 1 for game.
	/// </summary>
	public virtual IEnumerator TimeLerp(float start, float end, float timeScale) {
		bool whileState = false;
		float timer = Time.realtimeSinceStartup;
		int oldGameState = Globals.gameState;
		bool forceExit = false;
		
		clickable = false;
		
		while (!whileState) {
			// Real time is used here because Time.timeScale itself is what changes.
			float tEnd = (Time.realtimeSinceStartup - timer) * timeScale;
			if (Mathf.Lerp (0, 1.0f, tEnd) == 1.0f)
				whileState = true;
			Time.timeScale = Mathf.Lerp (start, end, tEnd);
			//if game state was changed, exit
			if (Globals.gameState != oldGameState) {
				forceExit = true;
				whileState = true;
				if (Globals.gameState == State.menu || Globals.gameState == State.pause) Time.timeScale = 0;
				if (Globals.gameState == State.game) Time.timeScale = 1;
			}

			yield return null;
		}
	}

	/// <summary>
	/// Waits delay seconds of real time, which keeps counting while the game is paused, then sets
	/// Time.timeScale.
	/// </summary>
	public virtual IEnumerator TimeScaleDelay(float scale, float delay) {
		bool whileState = false;
		float timer = Time.realtimeSinceStartup + delay;
		while (!whileState) {
			if (Time.realtimeSinceStartup > timer)
				whileState = true;
			yield return null;
		}
		
		Time.timeScale = scale;
	
	}

	/// <summary>
	/// With true, it opens the pause menu unless that menu is already enabled: it freezes game time
	/// and the track, fades the pause gradient and menu in, hides the timer and pauses the music.
	/// With false, it resumes: it restores time and track speed and fades both out. The pause block
	/// keeps drawing for 0.3 s so the 0.25 s fade is visible.
	/// </summary>
	public virtual void PauseGame(bool state) {

		if(state) {
			if(!gameMenuEnabled) {
				Time.timeScale = 0;
				Globals.track.StopAllCoroutines();
				Globals.track.StartCoroutine(Globals.track.SetSpeed(0, 0));
				StartCoroutine(ShowGameMenu(4, 0));
				StartCoroutine(GradientMenuFade(1, 4, 0));
				StartCoroutine(GameMenuEnabled(true, 0));
				StartCoroutine(Globals.timer.Hide(0.2f));
				if(Globals.music != 0) {
					Globals.soundtrack.StopAllCoroutines();
					Globals.soundtrack.StartCoroutine(Globals.soundtrack.Pause(true, 0.1f));
				}
			}
		}
		else {
			
			Time.timeScale = 1;
			Globals.track.StopAllCoroutines();
			Globals.track.StartCoroutine(Globals.track.SetSpeed(5, 0.3f));
			StartCoroutine(HideGameMenu(4, 0));
			StartCoroutine(GameMenuEnabled(false, 0.3f));
			StartCoroutine(GradientMenuFade(0, 4, 0));
			StartCoroutine(Globals.timer.Show(0.2f));
			if(Globals.music != 0) {
				Globals.soundtrack.StopAllCoroutines();
				Globals.soundtrack.StartCoroutine(Globals.soundtrack.Pause(false, 0.1f));
			}
		}
	}

	/// <summary>
	/// Opens the keyboard and the name prompt together. The send itself happens in Update's 999
	/// branch after the keyboard closes.
	/// </summary>
	public virtual void SendScoreAfterKeyboard() {
		OpenKeyboard();
		StartCoroutine(ShowNameConfirm(4, 0));
	}

	public virtual void OpenKeyboard() {
		// The keyboard starts with the current name, and isKeyboard makes Update poll it.
		keyboard = TouchScreenKeyboard.Open(Globals.playerName);
		isKeyboard = true;
	}

	/// <summary>
	/// Sends the best score only when a hash of its decimal text, with a fixed suffix appended,
	/// equals Globals.scoreHash; otherwise it calls Sys.GlobalReset. On a match, menu clicks stop
	/// and the upload window opens while Sys.PostScoresData runs.
	/// </summary>
	public virtual void SendScoreImmediately() {
		string scoreHash = MD5.MD5Sum (string.Empty + Globals.bestScore + "ANTICHEAT_SALT_PLACEHOLDER");
		if(scoreHash.Equals(Globals.scoreHash)) {
			clickable = false;
			StartCoroutine(Sys.PostScoresData());
			StartCoroutine(ShowUploadingWindow(4, 0));
		}
		else Sys.GlobalReset();
	}
	
	/// <summary>
	/// Waits delay real seconds, then fetches the score list for the current period.
	/// </summary>
	public virtual IEnumerator GetScoreDelay(float delay) {
		
		bool whileState = false;
		float timer = Time.realtimeSinceStartup + delay;
		while (!whileState) {
			if (Time.realtimeSinceStartup > timer)
				whileState = true;
			yield return null;
		}
		
		StartCoroutine(Sys.GetScoresData (btn.scoreList, btn.scoreList.period));
	}

	/// <summary>
	/// Waits delay real seconds, then sets Globals.gameState.
	/// </summary>
	public virtual IEnumerator SetGameState(int state, float delay) {
		bool whileState = false;
		float timer = Time.realtimeSinceStartup + delay;
		float oldAlpha = screenGradAlpha;
		
		while (!whileState) {
			if (Time.realtimeSinceStartup > timer)
				whileState = true;
			yield return null;
		}
		
		Globals.gameState = state;
	}

	/// <summary>
	/// With delay 0 the loop is skipped and nothing yields, so menuEnabled changes before
	/// StartCoroutine returns. Any other delay waits that many real seconds first.
	/// </summary>
	public virtual IEnumerator MenuEnabled(bool state, float delay) {
		
		bool whileState = false;
		float timer = Time.realtimeSinceStartup + delay;
		if (delay == 0) whileState = true;
		while (!whileState) {
			if (Time.realtimeSinceStartup > timer)
				whileState = true;
			yield return null;
		}
		
		menuEnabled = state;
	}

	/// <summary>
	/// Same timing as MenuEnabled, for the pause block's gameMenuEnabled flag.
	/// </summary>
	public virtual IEnumerator GameMenuEnabled(bool state, float delay) {
		
		bool whileState = false;
		float timer = Time.realtimeSinceStartup + delay;
		if (delay == 0) whileState = true;
		while (!whileState) {
			if (Time.realtimeSinceStartup > timer)
				whileState = true;
			yield return null;
		}
		
		gameMenuEnabled = state;
	}
	
	/// <summary>
	/// Eases screenGradAlpha from its current value to alpha over 1/timeScale real seconds, after
	/// the delay. timeScale 0 sets the value at once, because with 0 the loop's parameter would
	/// stay at 0 and never reach 1.
	/// </summary>
	public virtual IEnumerator GradientFade(float alpha, float timeScale, float delay) {
		
		bool whileState = false;
		float timer = Time.realtimeSinceStartup + delay;
		float oldAlpha = screenGradAlpha;
		if (timeScale == 0) {
			whileState = true;
			screenGradAlpha = alpha;
		}
		while (!whileState) {
			// tEnd is negative during the delay. Mathf.Lerp clamps it to 0, so the value holds at
			// its start until the delay ends.
			float tEnd = (Time.realtimeSinceStartup - timer) * timeScale;
			if (Mathf.Lerp (0, 1.0f, tEnd) == 1.0f)
				whileState = true;
			screenGradAlpha = Mathf.Lerp (oldAlpha, alpha, tEnd);
			yield return null;
		}
	}
	
	/// <summary>
	/// Same as GradientFade, for the pause menu's screenGrad2Alpha.
	/// </summary>
	public virtual IEnumerator GradientMenuFade(float alpha, float timeScale, float delay) {
		
		bool whileState = false;
		float timer = Time.realtimeSinceStartup + delay;
		float oldAlpha = screenGrad2Alpha;
		if (timeScale == 0) {
			whileState = true;
			screenGrad2Alpha = alpha;
		}
		while (!whileState) {
			float tEnd = (Time.realtimeSinceStartup - timer) * timeScale;
			if (Mathf.Lerp (0, 1.0f, tEnd) == 1.0f)
				whileState = true;
			screenGrad2Alpha = Mathf.Lerp (oldAlpha, alpha, tEnd);
			yield return null;
		}
	}

	/// <summary>
	/// Moves ringAnimOffset 10% of the remaining way to the target per call. It runs once per
	/// Update, so the speed depends on the frame rate.
	/// </summary>
	public virtual void AnimRingButtons(Vector2 targetOffset) {
		ringAnimOffset = Vector2.Lerp(ringAnimOffset, targetOffset, 0.1f);
	}

	/// <summary>
	/// Fades the main screen out over 1/timeScale real seconds and slides its parts away. The ring
	/// buttons move 200 px outward from where the press animation left them, the social icons move
	/// down, the logos right and the score block left. When sound is on it first plays this
	/// object's AudioSource, and clickable stays off until the fade ends.
	/// </summary>
	public virtual IEnumerator HideMain(float timeScale, float delay) {
		
		bool whileState = false;
		float timer = Time.realtimeSinceStartup + delay;
		Vector2 startRingAnimOffset = ringAnimOffset;

		if(Globals.sound != 0) 
			GetComponent<AudioSource>().Play();

		clickable = false;

		while (!whileState) {
			// The loop ends on the pass where tEnd reaches 1, because Mathf.Lerp(0, 1, t) clamps t
			// and returns exactly 1. With timeScale 4 that happens 0.25 s after the delay.
			float tEnd = (Time.realtimeSinceStartup - timer) * timeScale;
			if (Mathf.Lerp (0, 1.0f, tEnd) == 1.0f)
				whileState = true;
			
			mainAlpha = Mathf.Lerp (1.0f, 0, tEnd);
			ringAnimOffset = startRingAnimOffset;
			ringOffset = Vector2.Lerp(startRingAnimOffset, ringAnimOffset + new Vector2(200, 0), tEnd);
			socialOffset = Vector2.Lerp(Vector2.zero, new Vector2(0, 200), tEnd);
			logosOffset = Vector2.Lerp(Vector2.zero, new Vector2(200, 0), tEnd);
			mainScoreOffset = Vector2.Lerp(Vector2.zero, new Vector2(-200, 0), tEnd);
			
			yield return null;
		}
		
		clickable = true;
	}
	
	/// <summary>
	/// The reverse of HideMain, with the ring starting from rest: ringAnimOffset is zeroed, and the
	/// parts slide back to zero offset while mainAlpha rises to 1. It plays no sound.
	/// </summary>
	public virtual IEnumerator ShowMain(float timeScale, float delay) {
			
		bool whileState = false;
		float timer = Time.realtimeSinceStartup + delay;

		clickable = false;

		ringAnimOffset = Vector2.zero;

		while (!whileState) {
			float tEnd = (Time.realtimeSinceStartup - timer) * timeScale;
			if (Mathf.Lerp (0, 1.0f, tEnd) == 1.0f)
				whileState = true;
				
			mainAlpha = Mathf.Lerp (0, 1.0f, tEnd);
			ringOffset = Vector2.Lerp(new Vector2(200, 0), Vector2.zero, tEnd);
			socialOffset = Vector2.Lerp(new Vector2(0, 200), Vector2.zero, tEnd);
			logosOffset = Vector2.Lerp(new Vector2(200, 0), Vector2.zero, tEnd);
			mainScoreOffset = Vector2.Lerp(new Vector2(-200, 0), Vector2.zero, tEnd);
			
			yield return null;
		}
		
		clickable = true;
	}

	/// <summary>
	/// Fades the exit prompt out: the title moves up 200 px, the rule down 10, and yes and no move
	/// apart by 100 px each.
	/// </summary>
	public virtual IEnumerator HideExit(float timeScale, float delay) {
		
		bool whileState = false;
		float timer = Time.realtimeSinceStartup + delay;
		
		if(Globals.sound != 0) 
			GetComponent<AudioSource>().Play();
			
		clickable = false;

		while (!whileState) {
			float tEnd = (Time.realtimeSinceStartup - timer) * timeScale;
			if (Mathf.Lerp (0, 1.0f, tEnd) == 1.0f)
				whileState = true;

			exitAlpha = Mathf.Lerp (1.0f, 0, tEnd);
			exitOffset = Vector2.Lerp(Vector2.zero, new Vector2(0, -200), tEnd);
			exitLineOffset = Vector2.Lerp(Vector2.zero, new Vector2(0, 10), tEnd);
			yesOffset = Vector2.Lerp(Vector2.zero, new Vector2(-100, 0), tEnd);
			noOffset = Vector2.Lerp(Vector2.zero, new Vector2(100, 0), tEnd);
			
			yield return null;
		}
		
		clickable = true;
	}
	
	/// <summary>
	/// The reverse of HideExit, bringing the prompt's parts from those displacements to rest.
	/// </summary>
	public virtual IEnumerator ShowExit(float timeScale, float delay) {
			
		bool whileState = false;
		float timer = Time.realtimeSinceStartup + delay;

		clickable = false;

		while (!whileState) {
			float tEnd = (Time.realtimeSinceStartup - timer) * timeScale;
			if (Mathf.Lerp (0, 1.0f, tEnd) == 1.0f)
				whileState = true;
				
			exitAlpha = Mathf.Lerp (0, 1.0f, tEnd);
			exitOffset = Vector2.Lerp(new Vector2(0, -200), Vector2.zero, tEnd);
			exitLineOffset = Vector2.Lerp(new Vector2(0, 10), Vector2.zero, tEnd);
			yesOffset = Vector2.Lerp(new Vector2(-100, 0), Vector2.zero, tEnd);
			noOffset = Vector2.Lerp(new Vector2(100, 0), Vector2.zero, tEnd);
			
			yield return null;
		}
		
		clickable = true;
	}
	
	/// <summary>
	/// Fades scores out: the list slides down 400 px, and the header, back button, player block,
	/// send and social controls move outward by 100 to 200 px.
	/// </summary>
	public virtual IEnumerator HideScores(float timeScale, float delay) {
		
		bool whileState = false;
		float timer = Time.realtimeSinceStartup + delay;
		
		if(Globals.sound != 0) 
			GetComponent<AudioSource>().Play();
			
		clickable = false;

		while (!whileState) {
			float tEnd = (Time.realtimeSinceStartup - timer) * timeScale;
			if (Mathf.Lerp (0, 1.0f, tEnd) == 1.0f)
				whileState = true;
				
			scoreAlpha = Mathf.Lerp (1.0f, 0.0f, tEnd);
			scoreListOffset = Vector2.Lerp(Vector2.zero, new Vector2(0, 400), tEnd);
			scoreHeaderOffset = Vector2.Lerp(Vector2.zero, new Vector2(-200, 0), tEnd);
			scoreBackOffset = Vector2.Lerp(Vector2.zero, new Vector2(200, 0), tEnd);
			scorePlayerScoreOffset = Vector2.Lerp(Vector2.zero, new Vector2(100, -100), tEnd);
			scoreSendOffset = Vector2.Lerp(Vector2.zero, new Vector2(100, 0), tEnd);
			scoreSocialOffset = Vector2.Lerp(Vector2.zero, new Vector2(100, 100), tEnd);

			yield return null;
		}
		
		clickable = true;
	}
	
	/// <summary>
	/// The reverse of HideScores: the list rises 400 px into place while the other parts converge.
	/// </summary>
	public virtual IEnumerator ShowScores(float timeScale, float delay) {
			
		bool whileState = false;
		float timer = Time.realtimeSinceStartup + delay;

		clickable = false;

		while (!whileState) {
			float tEnd = (Time.realtimeSinceStartup - timer) * timeScale;
			if (Mathf.Lerp (0, 1.0f, tEnd) == 1.0f)
				whileState = true;
				
			scoreAlpha = Mathf.Lerp (0.0f, 1.0f, tEnd);
			scoreListOffset = Vector2.Lerp(new Vector2(0, 400), Vector2.zero, tEnd);
			scoreHeaderOffset = Vector2.Lerp(new Vector2(-200, 0), Vector2.zero, tEnd);
			scoreBackOffset = Vector2.Lerp(new Vector2(200, 0), Vector2.zero, tEnd);
			scorePlayerScoreOffset = Vector2.Lerp(new Vector2(100, -100), Vector2.zero, tEnd);
			scoreSendOffset = Vector2.Lerp(new Vector2(100, 0), Vector2.zero, tEnd);
			scoreSocialOffset = Vector2.Lerp(new Vector2(100, 100), Vector2.zero, tEnd);
			
			yield return null;
		}
		
		clickable = true;
	}
	
	/// <summary>
	/// Cross-fades from the name prompt back to scores: scoreAlpha rises while the prompt fades and
	/// slides out to the left by one screen width.
	/// </summary>
	public virtual IEnumerator HideNameConfirm(float timeScale, float delay) {
		
		bool whileState = false;
		float timer = Time.realtimeSinceStartup + delay;

		clickable = false;

		while (!whileState) {
			float tEnd = (Time.realtimeSinceStartup - timer) * timeScale;
			if (Mathf.Lerp (0, 1.0f, tEnd) == 1.0f)
				whileState = true;
				
			scoreAlpha = Mathf.Lerp (0.0f, 1.0f, tEnd);
			nameConfirmAlpha = Mathf.Lerp (1.0f, 0, tEnd);
			nameConfirmOffset = Vector2.Lerp(Vector2.zero, new Vector2(-Screen.width, 0), tEnd);
			
			yield return null;
		}
		
		clickable = true;
	}
	
	/// <summary>
	/// The reverse cross-fade: scores fade out while the prompt slides in from one screen width to
	/// the left.
	/// </summary>
	public virtual IEnumerator ShowNameConfirm(float timeScale, float delay) {
			
		bool whileState = false;
		float timer = Time.realtimeSinceStartup + delay;

		clickable = false;

		while (!whileState) {
			float tEnd = (Time.realtimeSinceStartup - timer) * timeScale;
			if (Mathf.Lerp (0, 1.0f, tEnd) == 1.0f)
				whileState = true;
				
			scoreAlpha = Mathf.Lerp (1.0f, 0.0f, tEnd);
			nameConfirmAlpha = Mathf.Lerp (0, 1.0f, tEnd);
			nameConfirmOffset = Vector2.Lerp(new Vector2(-Screen.width, 0), Vector2.zero, tEnd);
			
			yield return null;
		}
		
		clickable = true;
	}
	
	/// <summary>
	/// Fades the upload window while it grows to 1.5×, with both click gates off. At the end it
	/// sets uploadingScoreState to 0, so the window's content stops drawing, and reopens menu
	/// clicks.
	/// </summary>
	public virtual IEnumerator HideUploadingWindow(float timeScale, float delay) {
		
		bool whileState = false;
		float timer = Time.realtimeSinceStartup + delay;
		
		clickable = false;
		clickableUploadWindow = false;
		
		while (!whileState) {
			float tEnd = (Time.realtimeSinceStartup - timer) * timeScale;
			if (Mathf.Lerp (0, 1.0f, tEnd) == 1.0f)
				whileState = true;
				
			uploadingWindowAlpha = Mathf.Lerp (1.0f, 0, tEnd);
			uploadingWindowScale = Vector2.Lerp(Vector2.one, Vector2.one * 1.5f, tEnd);

			yield return null;
		}
		
		Globals.uploadingScoreState = 0;
		clickable = true;
		clickableUploadWindow = false;
	}
	
	/// <summary>
	/// Fades the window in while it grows from nothing to full size. At the end only the white
	/// buttons become clickable; clickable stays off, so the rest of the menu ignores input until
	/// HideUploadingWindow runs.
	/// </summary>
	public virtual IEnumerator ShowUploadingWindow(float timeScale, float delay) {
			
		bool whileState = false;
		float timer = Time.realtimeSinceStartup + delay;
		
		clickable = false;
		clickableUploadWindow = false;
		
		while (!whileState) {
			float tEnd = (Time.realtimeSinceStartup - timer) * timeScale;
			if (Mathf.Lerp (0, 1.0f, tEnd) == 1.0f)
				whileState = true;
				
			uploadingWindowAlpha = Mathf.Lerp (0, 1.0f, tEnd);
			uploadingWindowScale = Vector2.Lerp(Vector2.zero, Vector2.one, tEnd);
			
			yield return null;
		}
		
		clickable = false;
		clickableUploadWindow = true;
	}

	/// <summary>
	/// Fades settings out: the headings move up, controls and sensitivity left, sound down-left,
	/// music down-right, graphics and confirm right, and the site logo left.
	/// </summary>
	public virtual IEnumerator HideSettings(float timeScale, float delay) {
		
		bool whileState = false;
		float timer = Time.realtimeSinceStartup + delay;

		if(Globals.sound != 0) 
			GetComponent<AudioSource>().Play();

		clickable = false;

		while (!whileState) {
			float tEnd = (Time.realtimeSinceStartup - timer) * timeScale;
			if (Mathf.Lerp (0, 1.0f, tEnd) == 1.0f)
				whileState = true;
				
			settingsAlpha = Mathf.Lerp (1.0f, 0.0f, tEnd);
			txtOffset = Vector2.Lerp(Vector2.zero, new Vector2(0, -100), tEnd);
			controlOffset = Vector2.Lerp(Vector2.zero, new Vector2(-100, 0), tEnd);
			soundOffset = Vector2.Lerp(Vector2.zero, new Vector2(-100, 50), tEnd);
			musicOffset = Vector2.Lerp(Vector2.zero, new Vector2(100, 50), tEnd);
			graphOffset = Vector2.Lerp(Vector2.zero, new Vector2(100, 0), tEnd);
			sensOffset = Vector2.Lerp(Vector2.zero, new Vector2(-200, 0), tEnd);
			siteLogoOffset = Vector2.Lerp(Vector2.zero, new Vector2(-100, 0), tEnd);
			confirmOffset = Vector2.Lerp(Vector2.zero, new Vector2(200, 0), tEnd);

			yield return null;
		}

		clickable = true;
	}

	/// <summary>
	/// The reverse of HideSettings, moving each group from its displacement back to rest.
	/// </summary>
	public virtual IEnumerator ShowSettings(float timeScale, float delay) {
			
		bool whileState = false;
		float timer = Time.realtimeSinceStartup + delay;

		clickable = false;

		while (!whileState) {
			float tEnd = (Time.realtimeSinceStartup - timer) * timeScale;
			if (Mathf.Lerp (0, 1.0f, tEnd) == 1.0f)
				whileState = true;
				
			settingsAlpha = Mathf.Lerp (0.0f, 1.0f, tEnd);
			txtOffset = Vector2.Lerp(new Vector2(0, -100), Vector2.zero, tEnd);
			controlOffset = Vector2.Lerp(new Vector2(-100, 0), Vector2.zero, tEnd);
			soundOffset = Vector2.Lerp(new Vector2(-100, 50), Vector2.zero, tEnd);
			musicOffset = Vector2.Lerp(new Vector2(100, 50), Vector2.zero, tEnd);
			graphOffset = Vector2.Lerp(new Vector2(100, 0), Vector2.zero, tEnd);
			sensOffset = Vector2.Lerp(new Vector2(-200, 0), Vector2.zero, tEnd);
			siteLogoOffset = Vector2.Lerp(new Vector2(-100, 0), Vector2.zero, tEnd);
			confirmOffset = Vector2.Lerp(new Vector2(200, 0), Vector2.zero, tEnd);

			yield return null;
		}
		
		clickable = true;
	}

	/// <summary>
	/// Fades the pause menu out: the title moves up, resume left and main menu right, with the
	/// logos moving 100 px rather than the 200 used in HideMain.
	/// </summary>
	public virtual IEnumerator HideGameMenu(float timeScale, float delay) {
		
		bool whileState = false;
		float timer = Time.realtimeSinceStartup + delay;

		if(Globals.sound != 0) 
			GetComponent<AudioSource>().Play();
		
		clickable = false;

		while (!whileState) {
			float tEnd = (Time.realtimeSinceStartup - timer) * timeScale;
			if (Mathf.Lerp (0, 1.0f, tEnd) == 1.0f)
				whileState = true;
				
			gameMenuAlpha = Mathf.Lerp (1.0f, 0.0f, tEnd);
			pauseOffset = Vector2.Lerp(Vector2.zero, new Vector2(0, -100), tEnd);
			resumeOffset = Vector2.Lerp(Vector2.zero, new Vector2(-100, 0), tEnd);
			mainMenuOffset = Vector2.Lerp(Vector2.zero, new Vector2(100, 0), tEnd);
			logosOffset = Vector2.Lerp(Vector2.zero, new Vector2(100, 0), tEnd);
			siteLogoOffset = Vector2.Lerp(Vector2.zero, new Vector2(-100, 0), tEnd);
			
			yield return null;
		}
		
		clickable = true;
	}
	
	/// <summary>
	/// Fades the pause menu in; unlike ShowMain, it also plays the click sound.
	/// </summary>
	public virtual IEnumerator ShowGameMenu(float timeScale, float delay) {
		
		bool whileState = false;
		float timer = Time.realtimeSinceStartup + delay;
		
		if(Globals.sound != 0) 
			GetComponent<AudioSource>().Play();

		clickable = false;

		while (!whileState) {
			float tEnd = (Time.realtimeSinceStartup - timer) * timeScale;
			if (Mathf.Lerp (0, 1.0f, tEnd) == 1.0f)
				whileState = true;
				
			gameMenuAlpha = Mathf.Lerp (0, 1.0f, tEnd);
			pauseOffset = Vector2.Lerp(new Vector2(0, -100), Vector2.zero, tEnd);
			resumeOffset = Vector2.Lerp(new Vector2(-100, 0), Vector2.zero, tEnd);
			mainMenuOffset = Vector2.Lerp(new Vector2(100, 0), Vector2.zero, tEnd);
			logosOffset = Vector2.Lerp(new Vector2(100, 0), Vector2.zero, tEnd);
			siteLogoOffset = Vector2.Lerp(new Vector2(-100, 0), Vector2.zero, tEnd);
			
			yield return null;
		}
		
		clickable = true;
	}

	/// <summary>
	/// Fades the quit confirmation out: the title moves up 100 px, yes and no move apart, and the
	/// rule moves right by 100 px.
	/// </summary>
	public virtual IEnumerator HideQuitMenuConfirm(float timeScale, float delay) {
		
		bool whileState = false;
		float timer = Time.realtimeSinceStartup + delay;

		if(Globals.sound != 0) 
			GetComponent<AudioSource>().Play();
		
		clickable = false;

		while (!whileState) {
			float tEnd = (Time.realtimeSinceStartup - timer) * timeScale;
			if (Mathf.Lerp (0, 1.0f, tEnd) == 1.0f)
				whileState = true;
				
			quitMenuAlpha = Mathf.Lerp (1.0f, 0.0f, tEnd);
			quitMenuOffset = Vector2.Lerp(Vector2.zero, new Vector2(0, -100), tEnd);
			yesOffset = Vector2.Lerp(Vector2.zero, new Vector2(-100, 0), tEnd);
			noOffset = Vector2.Lerp(Vector2.zero, new Vector2(100, 0), tEnd);
			exitLineOffset = Vector2.Lerp(Vector2.zero, new Vector2(100, 0), tEnd);
			
			yield return null;
		}
		
		clickable = true;
	}
	
	/// <summary>
	/// Fades the quit confirmation in. The rule enters from 100 px to the left, while the hide
	/// moves it to the right.
	/// </summary>
	public virtual IEnumerator ShowQuitMenuConfirm(float timeScale, float delay) {
		
		bool whileState = false;
		float timer = Time.realtimeSinceStartup + delay;

		clickable = false;

		while (!whileState) {
			float tEnd = (Time.realtimeSinceStartup - timer) * timeScale;
			if (Mathf.Lerp (0, 1.0f, tEnd) == 1.0f)
				whileState = true;
				
			quitMenuAlpha = Mathf.Lerp (0, 1.0f, tEnd);
			quitMenuOffset = Vector2.Lerp(new Vector2(0, -100), Vector2.zero, tEnd);
			yesOffset = Vector2.Lerp(new Vector2(-100, 0), Vector2.zero, tEnd);
			noOffset = Vector2.Lerp(new Vector2(100, 0), Vector2.zero, tEnd);
			exitLineOffset = Vector2.Lerp(new Vector2(-100, 0), Vector2.zero, tEnd);
			
			yield return null;
		}
		
		clickable = true;
	}
}
