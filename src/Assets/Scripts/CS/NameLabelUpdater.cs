/*
 * Each frame shows the typed text while Globals.menu.keyboard is visible, and the saved name
 * otherwise. RestoreName discards unsaved typing.
 */
using UnityEngine;
using UnityEngine.UI;

//shows the name being typed
[System.Serializable]
public class NameLabelUpdater : MonoBehaviour
{
	public void Update ()
	{
		GetComponent<Text> ().text = Globals.menu.keyboard.isVisible ? Keyboard.keyboardString : Globals.playerName;
	}

	public void RestoreName ()
	{
		Keyboard.keyboardString = Globals.playerName;
	}
}
