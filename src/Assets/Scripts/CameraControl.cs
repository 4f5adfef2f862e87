/*
 * Turns this object about its local Z axis while the game is running or paused, using the scheme
 * chosen by Globals.controlType: 0 follows device tilt, 1 follows the factor given to TurnPlayer,
 * and 2 follows a pointer held on the lower-left or lower-right screen quarter. Swipes read by
 * SwapVector and taps on the upper screen half toggle time dilation and obstacle push. Those
 * toggles start or stop slot 0 or 1 of Globals.cooldown and run their coroutines on Globals.track.
 * rotationSpeed is the target rate, lerpSpeed eases toward it over frames, and angSpeed is the
 * turn applied this frame.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

[Serializable]
public class CameraControl : MonoBehaviour 
{
    private float rotationSpeed;
    /// <summary>
    /// Last seen game state, compared each frame so the menu-entry step at the end of Update runs
    /// once per change.
    /// </summary>
    private int oldGameState;
    /// <summary>
    /// Smoothed rate that chases rotationSpeed; set back to zero when input stops or TurnPlayer is
    /// called, so each turn ramps up from rest.
    /// </summary>
    private float lerpSpeed;

    private bool keybControl;
    private bool mouseControl;

    /// <summary>
    /// Degrees passed to the last Rotate call; zeroed when input stops and on entering the menu.
    /// </summary>
    public float angSpeed;

    /// <summary>
    /// Direction and size of steering for control type 1, set only through TurnPlayer.
    /// </summary>
    private int speedFactor;

    #region Functions
    public CameraControl () 
    {
    }

    public virtual void Start () 
    {
        oldGameState = Globals.gameState;
    }

    /// <summary>
    /// Pointer position at the previous SwapVector call, so its deltas are measured per frame, not
    /// since the press.
    /// </summary>
    private Vector2 oldMousePosition;
    /// <summary>
    /// Real time before which SwapVector reports no swipe; moved 0.5 s ahead after each detected
    /// swipe.
    /// </summary>
    private float swapTimer;
    private Vector2 swap;

    public virtual void Update () 
    {
        if (Globals.gameState == State.game || Globals.gameState == State.pause) 
        {
            keybControl = false;
            mouseControl = false;

            if (keybControl) 
            {
                if (Input.GetKey (KeyCode.LeftArrow)) rotationSpeed = 6f * Mathf.Lerp (0.6f, 1.9f, Globals.sensivity);
                else
                if (Input.GetKey (KeyCode.RightArrow)) rotationSpeed = -6f * Mathf.Lerp (0.6f, 1.9f, Globals.sensivity);
                else 
                {
                    rotationSpeed = 0;
                    lerpSpeed = 0;
                    angSpeed = 0;
                }

                lerpSpeed = Mathf.Lerp (lerpSpeed, rotationSpeed, 20 * Time.deltaTime);
                angSpeed = lerpSpeed * 60 * Time.deltaTime;

                transform.Rotate (new Vector3 (0, 0, angSpeed));

                swap = SwapVector ();
                if (swap == -Vector2.right) 
                {
                    if (!Globals.isTimeDilation) TimeDilationActive ();
                } 
                else
                if (swap == Vector2.right) 
                {
                    if (Globals.isTimeDilation)	TimeDilationActive ();
                }

                if (swap == Vector2.up) 
                {
                    if (!ObstaclePlacer.isPushOut) BlocksPushActive ();
                }
                else
                if (swap == -Vector2.up) 
                {
                    if (ObstaclePlacer.isPushOut) BlocksPushActive ();
                }
            }

            if (mouseControl) 
            {
                rotationSpeed = -(Input.mousePosition.x - Screen.width / 2f) * 0.01f * Mathf.Lerp (0.7f, 2f, Globals.sensivity);
                if (Time.timeScale < 1) rotationSpeed *= Time.timeScale;

                angSpeed = rotationSpeed * 60 * Time.deltaTime;
                transform.Rotate (new Vector3 (0, 0, angSpeed));
            }

            if (!keybControl) 
            {
                if (Globals.controlType == 0) 
                {
                    if (Time.timeScale > 0) 
                    {
						// Tilt steering: with acceleration.x 0.25 and sensivity 0.5 the lerp gives
						// 1.85, so rotationSpeed is -0.25 * 8 * 1.85 = -3.7.
						rotationSpeed = -Input.acceleration.x * 8f * Mathf.Lerp(0.7f,3f,Globals.sensivity);
						// Slowed time damps turning: at timeScale 0.5 the factor is Lerp(0.6, 1,
						// 0.5) = 0.8.
						if (Time.timeScale < 1)
							rotationSpeed *= Mathf.Lerp (0.6f, 1, Time.timeScale);
						// Turning scales with track speed; speed 5 gives factor 1 and speed 10
						// doubles it.
						rotationSpeed *= Globals.track.speed / 5f;
                        // Multiplying by 60 * deltaTime makes rotationSpeed the degrees per frame
                        // at 60 fps, so -3.7 turns about 3.7 degrees clockwise per 60 fps frame at
                        // any frame rate.
                        angSpeed = rotationSpeed * 60 * Time.deltaTime;

                        transform.Rotate (new Vector3 (0, 0, angSpeed));

						// Swipe left turns time dilation on and swipe right turns it off; swipe up
						// turns obstacle push on and swipe down turns it off, each only if the
						// effect is not already in that state.
						swap = SwapVector ();
						if (swap == -Vector2.right) 
						{
							if (!Globals.isTimeDilation) TimeDilationActive ();
						} 
						else
						if (swap == Vector2.right) 
						{
							if (Globals.isTimeDilation)	TimeDilationActive ();
						}

						if (swap == Vector2.up) 
						{
							if (!ObstaclePlacer.isPushOut) BlocksPushActive ();
						}
						else
						if (swap == -Vector2.up) 
						{
							if (ObstaclePlacer.isPushOut) BlocksPushActive ();
						}
                    }
                }

                if (Globals.controlType == 1) 
                {
                    if (Time.timeScale > 0) 
                    {
                        rotationSpeed = 0;
                        rotationSpeed = 6f * Mathf.Lerp (0.6f, 1.6f, Globals.sensivity) * speedFactor;
                        if (Time.timeScale < 1f) rotationSpeed *= Mathf.Lerp (0.6f, 1f, Time.timeScale);

                        rotationSpeed *= Globals.track.speed / 5f;

                        // The lerp weight 20 * deltaTime is about 0.33 at 60 fps; Mathf.Lerp
                        // clamps it, so at 20 fps or slower lerpSpeed jumps straight to the
                        // target.
                        lerpSpeed = Mathf.Lerp (lerpSpeed, rotationSpeed, 20 * Time.deltaTime);
                        angSpeed = lerpSpeed * 60 * Time.deltaTime;

                        transform.Rotate (new Vector3 (0, 0, angSpeed));
                    } 
                    else 
                    {
                        // While time is stopped the smoothing is cleared, so turning ramps up from
                        // rest after resuming.
                        lerpSpeed = 0;
                        angSpeed = 0;
                    }
                }

                if (Globals.controlType == 2) 
                {
                    // A new press on the upper half triggers an ability: left quarter for time
                    // dilation, right quarter for obstacle push.
                    if (Input.GetMouseButtonDown (0) && Time.timeScale > 0) 
                    {
                        if (Input.mousePosition.y > Screen.height / 2f) 
                        {
                            if (Input.mousePosition.x < Screen.width / 2f) TimeDilationActive ();
                            else BlocksPushActive ();
                        }
                    }

                    if (Input.GetMouseButton (0) && Time.timeScale > 0) 
                    {
                        rotationSpeed = 0;

                        // Only presses on the lower half steer, left turning positive and right
                        // negative; held on the upper half the target stays 0 and lerpSpeed eases
                        // back toward zero.
                        if (Input.mousePosition.y < Screen.height / 2f) 
                        {
                            if (Input.mousePosition.x < Screen.width / 2f) rotationSpeed = 6f * Mathf.Lerp (0.6f, 1.6f, Globals.sensivity);
                            else rotationSpeed = -6f * Mathf.Lerp (0.6f, 1.6f, Globals.sensivity);
                        }

                        if (Time.timeScale < 1f) rotationSpeed *= Mathf.Lerp (0.6f, 1f, Time.timeScale);

                        rotationSpeed *= Globals.track.speed / 5f;

                        lerpSpeed = Mathf.Lerp (lerpSpeed, rotationSpeed, Time.deltaTime * 20f);
                        angSpeed = lerpSpeed * 60 * Time.deltaTime;

                        transform.Rotate (new Vector3 (0, 0, angSpeed));
                    } 
                    else 
                    {
                        // On release the smoothing is cleared at once, so the turn stops without
                        // easing out.
                        lerpSpeed = 0;
                        angSpeed = 0;
                    }
                }
            }
        }

        if (Globals.gameState != oldGameState) 
        {
            if (Globals.gameState == State.menu) 
            {
                // The coroutine that returns the angle to zero starts once, on the frame the state
                // becomes menu.
                StartCoroutine (AutoPilot ());
                angSpeed = 0;
            }
            oldGameState = Globals.gameState;
        }

    }

    /// <summary>
    /// Sets the steering factor for control type 1 and clears the smoothed rate, so a change of
    /// direction ramps from zero instead of easing through the old speed.
    /// </summary>
    public virtual void TurnPlayer(int factor)
    {
        speedFactor = factor;
        lerpSpeed = 0;
        angSpeed = 0;
    }

    public Coroutine timeDilCoroutine;
    public Coroutine blockPushCoroutine;

    public bool switcher;

    /// <summary>
    /// Toggles time dilation. A slot 0 marked available plus a bonus or the unlimited purchase
    /// turns it on; while it runs, Cooldown.Start has marked slot 0 unavailable, so the next call
    /// takes the off branch.
    /// </summary>
    public virtual void TimeDilationActive() 
    {
        if (Cooldown.isAvailable [0] && (Globals.timeBonus > 0 || PurchasedItems.timeInfinity)) 
        {
            // Stopping the previous coroutine first keeps a single TimeDilation coroutine running
            // on the track.
            if (timeDilCoroutine != null) Globals.track.StopCoroutine (timeDilCoroutine);

            Globals.cooldown.Start (0);
            timeDilCoroutine = Globals.track.StartCoroutine (Globals.track.TimeDilation (true, 1.5f));
        } 
        else 
        {
            // Turning off only happens while timeScale is not 1, that is, while dilation still has
            // an effect.
            if (Time.timeScale != 1) 
            {
                if (timeDilCoroutine != null) Globals.track.StopCoroutine (timeDilCoroutine);
                Globals.cooldown.Stop (0);
                timeDilCoroutine = Globals.track.StartCoroutine (Globals.track.TimeDilation (false, 1.5f));
                print ("disable");
            }
        }
    }

    /// <summary>
    /// Toggles obstacle push in the same way through cooldown slot 1, turning it off only while
    /// ObstaclePlacer.isPushOut is set.
    /// </summary>
    public virtual void BlocksPushActive() 
    {
        if (Cooldown.isAvailable [1] && (Globals.pushBonus > 0 || PurchasedItems.warpInfinity)) 
        {
            if (blockPushCoroutine != null) Globals.track.StopCoroutine (blockPushCoroutine);

            Globals.cooldown.Start (1);
            blockPushCoroutine = Globals.track.StartCoroutine (Globals.track.ObstaclesPush (true, 1.5f));
        } 
        else 
        {
            if (ObstaclePlacer.isPushOut) 
            {
                if (blockPushCoroutine != null) Globals.track.StopCoroutine (blockPushCoroutine);
                blockPushCoroutine = Globals.track.StartCoroutine (Globals.track.ObstaclesPush (false, 1.5f));
                Globals.cooldown.Stop (1);
            }
        }
    }

    /// <summary>
    /// Rotates 30 degrees per second toward zero angle: at z 90 the sign is +1 so it turns
    /// negative, at z 270 it turns positive. It stops within 0.5 degrees of zero or when the state
    /// leaves the menu.
    /// </summary>
    public virtual IEnumerator AutoPilot () 
    {
        while (Mathf.Abs (180f - transform.localEulerAngles.z) < 179.5f && Globals.gameState == State.menu) 
        {
            transform.Rotate (new Vector3 (0, 0, -Mathf.Sign (180f - transform.localEulerAngles.z) * 30 * Time.deltaTime));
            yield return null;
        }
    }

    /// <summary>
    /// Returns a unit vector for a swipe this frame, or zero if none is detected.
    /// </summary>
    public virtual Vector2 SwapVector() 
    {
        Vector2 swapVector = Vector2.zero;

        if (Input.GetMouseButtonDown (0)) 
        {
            oldMousePosition = Input.mousePosition;
            swapTimer = Time.realtimeSinceStartup;
        }

        Vector2 positionDelta = Input.mousePosition - (Vector3)oldMousePosition;
        oldMousePosition = Input.mousePosition;

        if (Input.GetMouseButton (0) && swapTimer < Time.realtimeSinceStartup) 
        {
            // The threshold is 30 pixels per frame at 720 pixels of screen height and scales with
            // height, e.g. 45 at 1080. Vertical motion is checked first and wins when both axes
            // exceed it.
            if (Mathf.Abs (positionDelta.y) > 30 * (Screen.height / 720f)) swapVector = Vector2.up * Mathf.Sign (positionDelta.y);
            else
            if (Mathf.Abs (positionDelta.x) > 30 * (Screen.height / 720f)) swapVector = Vector2.right * Mathf.Sign (positionDelta.x);

            if (swapVector != Vector2.zero) swapTimer = Time.realtimeSinceStartup + 0.5f;
        }

        return swapVector;
    }

	public virtual void Main() {}
    #endregion
}
