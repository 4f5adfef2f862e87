/*
 * Turns HUD groups on and off and animates a bonus label that fades in, holds and fades out on
 * real time.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;

[Serializable]
public class HUD : MonoBehaviour
{
	public GameObject controls;
	public GameObject items;
	public TimeDilationEffect timeDilation;

	public Text timeBonusValue;
	public Text pushBonusValue;

	public void Start ()
	{
	
	}

	public void Update ()
	{
	
	}

	public void ShowControls (bool state)
	{
		controls . SetActive (state);
	}
	
	public void ShowItems (bool state)
	{
		items . SetActive (state);
	}
	
	public void Show (bool state)
	{
		gameObject . SetActive (state);
	}

	/// <summary>
	/// An id of 1 uses the push bonus label and value; any other id uses the time bonus. Timing
	/// reads realtimeSinceStartup, so the animation keeps running when Time.timeScale is 0.
	/// </summary>
	public IEnumerator ShowBonusValue (int id)
	{
		bool done = false;
		float timer = Time . realtimeSinceStartup;

		UnityEngine.UI.Image image = (UnityEngine.UI.Image)timeBonusValue . transform . parent . gameObject . GetComponent (typeof(UnityEngine.UI.Image));
		Text text = timeBonusValue;
		text . text = Globals . timeBonus . ToString ();

		if (id == 1) {
			image = (UnityEngine.UI.Image)pushBonusValue . transform . parent . gameObject . GetComponent (typeof(UnityEngine.UI.Image));
			text = pushBonusValue;
			text . text = Globals . pushBonus . ToString ();
		}

		image . transform . gameObject . SetActive (true);
		image . color = new Color (image . color . r, image . color . g, image . color . b, 0.0f);
		text . color = new Color (text . color . r, text . color . g, text . color . b, 0.0f);

		bool setBonusFlag = false;

		while (!done) {
			float t = Time . realtimeSinceStartup - timer;
			if (t > 3.0f)
				done = true;

			// Fade in over the first 0.25 s: at t = 0.125, t * 4 = 0.5 gives alpha 0.5.
			if (t <= 0.25f) {
				float val = Mathf . Lerp (0.0f, 1.0f, t * 4.0f);
				image . color = new Color (image . color . r, image . color . g, image . color . b, val);
				val = Mathf . Lerp (0.0f, 1.0f, t * 4.0f);
				text . color = new Color (text . color . r, text . color . g, text . color . b, val);
			}

			if (t > 0.25f) {
				// The value is written once more after the fade in, so a bonus that changed during
				// the first 0.25 s is shown.
				if (!setBonusFlag) {
					text . text = Globals . timeBonus . ToString ();
					if (id == 1)
						text . text = Globals . pushBonus . ToString ();
					setBonusFlag = true;
				}
				// Mathf.Lerp clamps its factor, so alpha stays 1 until t = 2 and reaches 0 at t =
				// 2.5 (t = 2.25 gives 0.5); the loop still runs until t passes 3.
				float val = Mathf . Lerp (1.0f, 0.0f, (t - 2.0f) * 2.0f);
				image . color = new Color (image . color . r, image . color . g, image . color . b, val);
				val = Mathf . Lerp (1.0f, 0.0f, (t - 2.0f) * 2.0f);
				text . color = new Color (text . color . r, text . color . g, text . color . b, val);
			}

			yield return null;
		}

		// Hides the label's parent image object again after the loop.
		image . transform . gameObject . SetActive (false);
	}
}
