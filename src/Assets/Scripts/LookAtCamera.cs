/*
 * Each frame turns the object so its forward axis points from the main camera through it. With
 * oneAxis it instead rolls only about local Z, by the camera-space angle between the view's up
 * direction and the object.
 */
using UnityEngine;

[System.Serializable]
public class LookAtCamera : MonoBehaviour {
	public bool oneAxis;
	public virtual void Start () {
		
	}
	
	// Update is called once per frame
	public virtual void Update () {
		if(!oneAxis){
			transform.rotation = Quaternion.LookRotation(transform.position- Camera.main.transform.position);
		}else{
			
	        Transform cam = Camera.main.transform;
	
	        Vector3 localTarget  = -cam.InverseTransformPoint(transform.position);
	
	        Vector3 localDir     = cam.InverseTransformPoint(new Vector3(localTarget.x, localTarget.y, 0));
	        float sign = (-Mathf.Sign(localTarget.x));
	        // E.g. an object right of the view center gives localTarget (-1, 0), an angle of 90
	        // and sign +1, so the roll is 90.
	        float localAngleVer  = Vector2.Angle(new Vector2(0, 1), new Vector2(localTarget.x, localTarget.y)) * sign;
	        
	        transform.localEulerAngles = transform.localEulerAngles.SetZ(localAngleVer);
		}	
	}

	public virtual void Main (){}
}
