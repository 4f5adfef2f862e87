/*
 * At graphics setting 1, checks every 0.3 s of real time and enables the renderer only within 30
 * units of the main camera; any other setting keeps the renderer off.
 */
using UnityEngine;
using System;

[Serializable]
public class GlowPlaneController : MonoBehaviour
{
	/// <summary>
	/// Starts at 0, so the first check runs on the first frame.
	/// </summary>
	private float timer;

	public void Start ()
	{
	
	}

	public void Update ()
	{
		if (Globals . graphics == 1) {
			if (Time . realtimeSinceStartup > timer) {
				if (Vector3 . Distance (Camera . main . transform . position, transform . position) < 30)
					if (!GetComponent<Renderer> () . enabled)
						GetComponent<Renderer> () . enabled = true;
				if (Vector3 . Distance (Camera . main . transform . position, transform . position) >= 30)
					if (GetComponent<Renderer> () . enabled)
						GetComponent<Renderer> () . enabled = false;
			
				timer = Time . realtimeSinceStartup + 0.3f;
			}
		} else {
			if (GetComponent<Renderer> () . enabled)
				GetComponent<Renderer> () . enabled = false;
		}
	}
}
