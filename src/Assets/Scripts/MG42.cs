/*
 * Drives a machine gun while the left button is held and time runs. It fades in a scrolling smoke
 * plane, jitters the gun on local Z, flickers muzzle sprites and replays the shot sound every 0.05
 * seconds. When weaponID is 0 it also casts a scattered ray at most every 0.02 seconds and splits
 * the obstacle fragment it hits. On release the smoke fades out over half a second.
 */
using UnityEngine;

[System.Serializable]
public class MG42 : MonoBehaviour {
	Quaternion vectorToCamera;

	public CameraControl camControl;
	public GameObject muzzle;
	public AudioClip sndShot;
	public LayerMask hitLayer;

	public Weapon weapon;

	float hitTimer;
	float burstTimer;

	public GameObject smokePlane;
	float sAlpha;
	float saTimer;
	bool saFlag;
	public virtual void Start(){
		vectorToCamera = transform.parent.rotation;
	}
	public virtual void LateUpdate (){
		//visualizations
		if(Input.GetMouseButton(0) && !(Time.timeScale <= 0)){
			if(!smokePlane.activeSelf) smokePlane.SetActive(true);
			
			if(!saFlag){
				saFlag = true;
				// A press more than 0.5 seconds after release restarts the fade-in; otherwise
				// halving the time moves the fade start far back, so alpha goes straight to 1.
				if(Time.time >= saTimer + 0.5f) saTimer = Time.time;
				else saTimer *= 0.5f;
			}
			
			sAlpha = Mathf.Lerp(0, 1, (Time.time - saTimer)*4);
			
			// Perlin noise in 0..1, shifted and divided, gives an offset between -0.125 and 0.125.
			float randomZ = (Mathf.PerlinNoise(Time.time*15, 0) - 0.5f) /4;
			transform.localPosition = transform.localPosition.SetZ(randomZ);
			
			if(!muzzle.activeSelf) muzzle.SetActive(true);
			
			if(Time.time >= burstTimer){
				GetComponent<AudioSource>().pitch = Random.Range(0.97f, 1.03f);
				GetComponent<AudioSource>().Play();
				burstTimer = Time.time + 0.05f;
			}
			
			foreach (Transform i in muzzle.transform){
				//scale
				float r = Random.Range(1.4f, 2.4f);
				i.localScale = new Vector2(r, r);
				
				//rotate
				float rotation = Sys.StepAngle(Random.Range(0, 359), 45);
				i.localEulerAngles = i.localEulerAngles.SetZ(rotation);
			}
		}else{
			transform.localPosition = transform.localPosition.SetZ(0);
			
			if(muzzle.activeSelf) muzzle.SetActive(false);
			
			if(saFlag){
				saFlag = false;
				saTimer = Time.time;
			}
			
			sAlpha = Mathf.Lerp(1, 0, (Time.time - saTimer)*2);
			
			if(smokePlane.activeSelf && !(Time.time <= saTimer + 0.5f)) smokePlane.SetActive(false);
		}
		
		if(smokePlane.activeSelf){
			Color color = smokePlane.GetComponent<Renderer>().material.color;
			color.a = sAlpha;
			smokePlane.GetComponent<Renderer>().material.color = color;
			float offsetY = Mathf.Repeat(-Time.time*3, 1);
			Vector2 offset = smokePlane.GetComponent<Renderer>().material.mainTextureOffset;
			offset.y =  offsetY;
			smokePlane.GetComponent<Renderer>().material.mainTextureOffset = offset;
		}
		
		if(Globals.weaponID == 0){
			if(Input.GetMouseButton(0)){
				RaycastHit hits = new RaycastHit();
				
				Ray ray = Camera.main.ScreenPointToRay(new Vector2(Screen.width/2f, Screen.height/2f));
				
				//addition
				float spread = 0.02f;
				
				// Each axis of the gun's forward vector gets up to ±0.02 before normalizing; only
				// the origin comes from the screen center.
				ray.direction = (transform.forward + new Vector3(Random.Range(-spread, spread), Random.Range(-spread, spread), Random.Range(-spread, spread))).normalized;
				
				
				
				if(!(Time.time <= hitTimer)){
					
					if(Physics.Raycast(ray, out hits, 100, hitLayer)){
						// The Obstacle is looked up two levels above the hit collider, the
						// fragment on the hit object itself.
						Obstacle ob = (Obstacle)hits.transform.parent.parent.GetComponent(typeof(Obstacle));
						CrackedFragment behind = (CrackedFragment)hits.transform.GetComponent(typeof(CrackedFragment));
						
						// Disabling the collider keeps later rays off the same fragment.
						hits.collider.enabled = false;
						
						if(ob){
							
							ob.SplitOff(hits.point, behind);
							
							ob.CreateSmoke(hits.point, 2, 0.5f);	
						}
					}
					hitTimer = Time.time + 0.02f;
				}
			}
		}
		   
	}

	public virtual void Activate (){
		// Rays are cast only while weaponID is 0, so after this the gun hits nothing.
		Globals.weaponID = 1;
	}

	public virtual void Main (){}
}
