/*
 * On start, in the editor too, turns off best fit on every grandchild Text, fixes its font size at
 * 32 and sets its top offset to 5.5.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
[ExecuteInEditMode]
public class TextRestorer : MonoBehaviour{
	
	public virtual void Start () {
		foreach (Transform i in transform)
			if (i.childCount > 0)
			foreach (Transform j in i)
			if ((bool)((Text)j.GetComponent(typeof(Text)))) {
				((Text)j.GetComponent(typeof(Text))).resizeTextForBestFit = false;
				((Text)j.GetComponent(typeof(Text))).fontSize = 32;
				float curOffset = 5.5f;
				// offsetMax.y is the distance of the top edge from its anchor.
				Vector2 offset = ((RectTransform)j.GetComponent(typeof(RectTransform))).offsetMax;
				offset.y = curOffset;
				((RectTransform)j.GetComponent(typeof(RectTransform))).offsetMax = offset;
			}
	}
	
	public virtual void Update () {
		
	}
}
