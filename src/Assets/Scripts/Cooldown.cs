using System;
using UnityEngine;
using System.Collections;
using Random = UnityEngine.Random;

[Serializable]
public class Cooldown : MonoBehaviour 
{
	public GameObject[] lines;

	[NonSerialized]
	public static bool[] isAvailable;

	private float[] startTime;
	private float cooldown;
	private float duration;

	private Coroutine[] fadeCoroutine;
	private bool[] increaseFlag;
	/// <summary>
	/// Slider value the drain starts from, which also shortens the drain in proportion.
	/// </summary>
	private float[] lastSliderValue;

	private Color[] srcColors;

	private Color[] pauseColors;
	private float pauseTimeOffset;
	#region Functions

	public Cooldown () {}

	public virtual void Start()
	{
		Init ();
	} 

	public virtual void Init()
	{
		isAvailable = new bool[lines.Length / 2];
		startTime 	= new float[lines.Length / 2];
		fadeCoroutine = new Coroutine[lines.Length / 2];
		increaseFlag  = new bool[lines.Length / 2];
		lastSliderValue = new float[lines.Length / 2];
		// Sized by child count, which ShowYield indexes as four children per slot.
		srcColors = new Color[transform.childCount];
		pauseColors = new Color[transform.childCount];

		cooldown	= 20f;
		duration	= 10f;

		for (var i = 0; i < srcColors.Length; i++)
		{
			srcColors [i] = transform.GetChild (i).GetComponent<Renderer> ().material.color;

			var color = transform.GetChild(i).GetComponent<Renderer>().material.color;
			color.a = 0;
			transform.GetChild(i).GetComponent<Renderer>().material.color = color;
		}

		for (var i = 0; i < lines.Length / 2; i++) isAvailable [i] = true;
	}

	public virtual void Update() 
	{
		for (var k = 0; k < lines.Length / 2; k++) 
		{
			// Slots other than 0 run on scaled game time.
			float timer = Time.time;

            if (k == 0) 
            {
                timer = Time.realtimeSinceStartup;

                // Outside pause the elapsed time is recorded; during pause startTime is shifted so
                // elapsed time stays frozen.
                if (Globals.gameState != State.pause) pauseTimeOffset = timer - startTime[k];
                else startTime[k] = timer - pauseTimeOffset;
            }

            if (!isAvailable [k]) 
            {
                if (increaseFlag [k]) 
                {
                    // Active phase: the slider fills linearly, reaching 1 after 10 seconds.
                    var p = (timer - startTime [k]) / duration;

                    for (var i = 0; i < 2; i++)
                        lines [k * 2 + i].GetComponent<Renderer> ().material.SetFloat ("_Slider", Mathf.Lerp (0, 1, p)); 

                    if (p >= 1) 
                    {
                        increaseFlag [k] = false;
                        startTime [k] = timer;
                        lastSliderValue[k] = 1;

                        // Ending the ability goes through the same toggle used for input; since
                        // the slot is unavailable the toggle takes its off branch.
                        if (k == 0) Globals.cameraControl.TimeDilationActive();
                        if (k == 1) Globals.cameraControl.BlocksPushActive ();
                    }
                } 
                else 
                {
                    // Drain phase lasts cooldown times the starting value: from a full slider p
                    // reaches 1 after 20 s, from 0.5 after 10 s.
                    var p = (timer - startTime [k]) / cooldown / lastSliderValue[k];

                    for (var i = 0; i < 2; i++)
                        lines [k * 2 + i].GetComponent<Renderer> ().material.SetFloat ("_Slider", Mathf.Lerp (lastSliderValue[k], 0, p)); 

                    if (p >= 1) 
                    {
                        increaseFlag [k] = false;
                        isAvailable [k] = true;

                        Show (k, false);
                    }
                }
            }
        }
	}

	/// <summary>
	/// Marks a slot busy and begins its active phase; must follow Init, which allocates the arrays.
	/// </summary>
	public virtual void Start(int id)
	{
		Show (id, true);
		increaseFlag [id] = true;
		startTime [id] = Time.time;

        if (id == 0) startTime [id] = Time.realtimeSinceStartup;

		isAvailable [id] = false;
	}

	public virtual void Stop(int id)
	{
		increaseFlag [id] = false;
		startTime [id] = Time.time;

        if (id == 0) startTime [id] = Time.realtimeSinceStartup;
        // Reads the slider of the slot's first line so the drain starts where the fill stopped.
        lastSliderValue [id] = lines [id * 2].GetComponent<Renderer> ().material.GetFloat ("_Slider");
	}

	public virtual void SetSliderValue(int id, float val)
	{
		// Here id indexes lines directly, not a slot.
		lines [id].GetComponent<Renderer> ().material.SetFloat ("_Slider", Mathf.Clamp01(val));
	}

	public virtual void Show(int id, bool state)
	{
		// Cancelling the running fade first keeps two fades from writing the same colors.
		if (fadeCoroutine [id] != null) StopCoroutine (fadeCoroutine [id]);
		fadeCoroutine [id] = StartCoroutine (ShowYield (id, state));
	}

	public virtual IEnumerator ShowYield(int id, bool state)
	{
		float val = 0;
		var timer = Time.realtimeSinceStartup;
        // The fade starts from the current alpha of the slot's first line and scales its time by
        // the distance left. Showing from alpha 0.25 gives speedCorrection 0.75, so the fade takes
        // 0.2 * 0.75 = 0.15 s.
        float coof = lines[id * 2].GetComponent<Renderer>().material.color.a;
		float speedCorrection = coof;

		var done = false;

		float fadeTime = 0.2f;
        float srcAlpha = coof, destAlpha = 0;

		if (state) 
		{
			srcAlpha = coof;
			destAlpha = 1;

			speedCorrection = 1 - coof;
		}

		for (var i = 0; i < 2; i++) lines [id * 2 + i].GetComponent<Renderer> ().enabled = true;

		print ("cooldown start " + state);

        float timeOffset = 0;

		while (!done) 
		{
            if (Globals.gameState != State.pause) 
            {
                timeOffset = Time.realtimeSinceStartup - timer;
				val = (Time.realtimeSinceStartup - timer) / fadeTime / speedCorrection;
				if (Mathf.Lerp (0, 1f, val) == 1f) done = true;

				for (var i = 0; i < 4; i++) 
				{		
					// Each child keeps its own alpha from Init, scaled by the fade level.
					var a = srcColors [id * 4 + i].a * Mathf.Lerp (srcAlpha, destAlpha, val);

					var color = transform.GetChild (id * 4 + i).GetComponent<Renderer> ().material.color;
					color.a = a;
					transform.GetChild (id * 4 + i).GetComponent<Renderer> ().material.color = color;
				}
            } 
            else timer = Time.realtimeSinceStartup - timeOffset;

			print ("cooldown process " + val);

			yield return null;
		}

		if (!state)
		{
			// Line renderers are disabled only after a fade out finishes.
			for (var i = 0; i < 2; i++) lines [id * 2 + i].GetComponent<Renderer> ().enabled = false;
		}

		print ("cooldown stop " + state);
	}

	/// <summary>
	/// Calls must pair: true saves each child color and hides it, and false restores the saved
	/// alpha.
	/// </summary>
	public virtual void Pause(bool state)
	{
		for (var i = 0; i < pauseColors.Length; i++) 
		{
			if (state) 
			{
				pauseColors [i] = transform.GetChild (i).GetComponent<Renderer> ().material.color;

				var color = transform.GetChild(i).GetComponent<Renderer>().material.color;
				color.a = 0;
				transform.GetChild(i).GetComponent<Renderer>().material.color = color;
			} 
			else 
			{
				var color = transform.GetChild(i).GetComponent<Renderer>().material.color;
				color.a = pauseColors [i].a;
				transform.GetChild(i).GetComponent<Renderer>().material.color = color;
			}
		}
	}

	/// <summary>
	/// Marks every slot available and hides all child graphics.
	/// </summary>
	public virtual void Reset()
	{
		for (int i = 0; i < lines.Length / 2; i++) isAvailable [i] = true;

		for (var i = 0; i < srcColors.Length; i++)
		{
			var color = transform.GetChild(i).GetComponent<Renderer>().material.color;
			color.a = 0;
			transform.GetChild(i).GetComponent<Renderer>().material.color = color;
		}
	}

	public virtual void Main() {}
	#endregion
}
