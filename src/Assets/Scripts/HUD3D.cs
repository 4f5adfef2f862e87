/*
 * Shows, hides or recolors every object in hudBackground as one group; SetGameScene calls
 * SetBGState to pick a state for each scene.
 */
using UnityEngine;
using System;

[Serializable]
public class HUD3D : MonoBehaviour
{
	public GameObject[] hudBackground;

	public void Start ()
	{
	
	}

	public void Update ()
	{
	
	}

	public void SetBGState (bool state)
	{
		foreach (GameObject bg in hudBackground) {
			bg . SetActive (state);
		}
	}

	public void SetBGColor (Color c)
	{
		foreach (GameObject bg in hudBackground) {
			bg . GetComponent<Renderer> () . material . color = c;
		}
	}
}
