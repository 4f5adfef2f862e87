/*
 * Once at Start, sets this RectTransform's bottom offset to -4204 scaled by screen height over
 * 720; at 1440 pixels tall that gives -8408.
 */
using UnityEngine;

[System.Serializable]
public class ScoresContentScaler : MonoBehaviour
{
	private RectTransform rectT;

	public void Start()
	{
		rectT = (RectTransform) (GetComponent (typeof(RectTransform)));

		float scrRatio = (float)Screen.height/720;
		float topOfftsetY = -4204*scrRatio;

		Vector2 rectOffsetMin = rectT.offsetMin;
		rectOffsetMin.y = topOfftsetY;
		rectT.offsetMin = rectOffsetMin;
	}


	public void Update()
	{
	}
}
