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
			
	        Transform dir = Camera.main.transform;
	
	        Vector3 localTarget  = -dir.InverseTransformPoint(transform.position);
	
	        Vector3 localDir     = dir.InverseTransformPoint(new Vector3(localTarget.x, localTarget.y, 0));
	        float x = (-Mathf.Sign(localTarget.x));
	        float localAngleVer  = Vector2.Angle(new Vector2(0, 1), new Vector2(localTarget.x, localTarget.y)) * x;
	        
	        transform.localEulerAngles = transform.localEulerAngles.SetZ(localAngleVer);
		}	
	}

	public virtual void Main (){}
}
