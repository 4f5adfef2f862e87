/*
 * Hides a set of GameObjects while saving each one's active state, then restores those states when
 * shown again; repeat calls with the same state do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Elements
{
	public GameObject[] element;
	bool[] oldState;
	/// <summary>
	/// Starts true, so a first Show(true) does nothing and oldState is only read after a hide has
	/// filled it.
	/// </summary>
	bool isShowed = true;
	
	public virtual void Show (bool state)
	{
		if (isShowed != state)
		{
			if (!state) oldState = new bool[element.Length];
			for (int i = 0; i < element.Length; i++)
				if (!state)
				{
					oldState[i] = element[i].activeSelf;
					element[i].SetActive(false);
				}
				else element[i].SetActive(oldState[i]);
			isShowed = state;
		}
	}
}
