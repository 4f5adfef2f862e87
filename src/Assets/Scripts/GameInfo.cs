using UnityEngine;

/// <summary>
/// These values are set in the inspector, and nothing shown writes them at runtime.
/// </summary>
[System.Serializable]
public class GameInfo : MonoBehaviour
{
	public string techName;		//the game's name on the scores server
	public string title;
	public string fbID;
}
