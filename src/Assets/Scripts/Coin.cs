/*
 * Spins a coin model and, on first pickup, counts it as a coin or a token. It then flashes the
 * model larger and half-transparent, fades it out and destroys the object. GetCoin starts the
 * effect, and Update runs the fade and the removal.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

[Serializable]
public class Coin : MonoBehaviour 
{
	public bool getFlag;
	public float timer;
	public GameObject coinModel;
	public Vector3 startScale;
	public float rotSpeed;

	public bool isCoin;

	#region Functions

	public Coin () {}

	public virtual void Start()
	{
		getFlag = false;
		startScale = coinModel.transform.localScale;
		rotSpeed = 20;
	}

	public virtual void Update ()
	{
		// The angle comes from absolute time, one full turn per second, so every coin shows the
		// same angle.
		float a = Mathf.Repeat (Time.time * 360, 360);
        Vector3 gr = coinModel.transform.localEulerAngles;
        gr.z = a;
        coinModel.transform.localEulerAngles = gr;

		if (getFlag)
		{
			// Alpha falls from 0.5 to 0 over the first second after pickup; the object is removed
			// at 1.5 seconds.
			a = Mathf.Lerp (0.5f, 0, Time.time - timer);

			var color = coinModel.GetComponent<Renderer>().material.color;
			color.a = a;
			coinModel.GetComponent<Renderer>().material.color = color;

			if (Time.time > timer + 1.5f) Destroy(gameObject);
		}
	}

	public virtual void GetCoin ()
	{	
		// The flag makes repeated calls count a pickup once.
		if (!getFlag) {

			if (isCoin)	Globals.coins++;
			else Globals.tokens++;
		
			var color = coinModel.GetComponent<Renderer>().material.color;
			color.a = 0.5f;
			coinModel.GetComponent<Renderer>().material.color = color;
			coinModel.transform.localScale = startScale * 1.6f;

			if (Globals.sound != 0) GetComponent<AudioSource>().Play();

			getFlag = true;
			timer = Time.time;
		}
	}

	public virtual void Main() {}
	#endregion
}
