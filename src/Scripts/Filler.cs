/*
 * On start, gives every grandchild named "Text" the chosen font and a mid-grey colour of 128, 128,
 * 128; deeper descendants are not touched.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Filler : MonoBehaviour {
	public Font font;

	public virtual void Start () {
		foreach (Transform i in transform) {
			if (i.childCount > 0)
			foreach (Transform j in i)
			if (j.name.Equals("Text")) {
				((Text)j.GetComponent(typeof(Text))).font = font;
				((Text)j.GetComponent(typeof(Text))).color = new Color32(128, 128, 128, 255);
			}
		}
	}
	
	public virtual void Update () {

	}
}
