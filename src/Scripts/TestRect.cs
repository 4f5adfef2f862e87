/*
 * Logs the local scale of the object's RectTransform once when it starts.
 */
using UnityEngine;

[System.Serializable]
public class TestRect : MonoBehaviour {

	public virtual void Start () {
		print("RectTransform : " +((RectTransform)GetComponent(typeof(RectTransform))).localScale);
	}
	
	public virtual void Update () {

	}
}
