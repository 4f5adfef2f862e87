/*
 * Opens the device keyboard prefilled with the player name. While isVisible is set, Update copies
 * the typed text into the static keyboardString each frame; once the keyboard reports done, it
 * hides this object and calls Globals.menu.KeyboardEnter. Show must run before Update or Hide,
 * because only Show creates the keyboard they use.
 */
using UnityEngine;

//the name keyboard
[System.Serializable]
public class Keyboard : MonoBehaviour
{
	[System.NonSerialized]
	public static string keyboardString = string.Empty;

	public bool isVisible;

	private TouchScreenKeyboard tsKeyboard;

	public void Update ()
	{
		if (isVisible) {
			keyboardString = tsKeyboard.text;
			if (tsKeyboard.done) {
				Hide ();
				Globals.menu.KeyboardEnter ();
			}
		}
	}

	public void Show ()
	{
		keyboardString = Globals.playerName;
		tsKeyboard = TouchScreenKeyboard.Open (keyboardString);
		isVisible = true;
	}

	public void Hide ()
	{
		tsKeyboard.active = false;
		isVisible = false;
		gameObject.SetActive (false);
	}
}
