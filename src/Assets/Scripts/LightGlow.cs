/*
 * Caches the main camera's transform and this object's starting X scale when the component starts.
 */
using UnityEngine;

[System.Serializable]
public class LightGlow : MonoBehaviour {
	public Transform ob;
	public Transform pivot;
	public bool scale = true;
	Transform cam;
	float startScale;

	public virtual void Start () {
		cam = Camera.main.transform;
		startScale = transform.localScale.x;
	}
	
	public virtual void Update (){}

	public virtual void Main (){}
}
