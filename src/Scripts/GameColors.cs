/*
 * While playing, changes the track colour to a random fully saturated hue whenever the score
 * passes the next threshold.
 */
using UnityEngine;

[System.Serializable]
public class GameColors : MonoBehaviour {
	public float nextChangeDistance;
	public float nextColorPoint;
	public Color[] colorList;
	private int debugColorNum;
	private float hsvPos;

	public virtual void Start () {
		// The first change happens past 10000, and the track starts from its default colours.
		nextChangeDistance = 10000;
		nextColorPoint = 0;
		Globals.track.SetDefaultColors();
	}
	
	public virtual void Update () {
		if (Globals.gameState == State.game)
		if (Globals.score > nextChangeDistance) {
			nextColorPoint += 1;
			// Counts colour changes, wrapping back to 0 after 199.
			nextColorPoint = Mathf.Repeat(nextColorPoint, 200);

			// Thresholds run 10000, 25000, 50000 and 100000, then every further 100000, such as
			// 200000 and 300000.
			if (nextChangeDistance < 25000)
				nextChangeDistance = 25000;
			else if (nextChangeDistance < 50000)
				nextChangeDistance = 50000;
			else if (nextChangeDistance < 100000)
				nextChangeDistance = 100000;
			else
				nextChangeDistance += 100000;
				
			hsvPos += 0.25f + UnityEngine.Random.Range(0f, 0.25f);
			hsvPos = UnityEngine.Random.Range(0f, 1f);
			Color newColor = Sys.HSV(hsvPos, 1, 1);
			Globals.track.StartCoroutine(Globals.track.SetColor(newColor, 0.9f));
		}
	}
}
