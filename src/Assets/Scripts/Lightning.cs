/*
 * Plays a short flash. Every 0.03 seconds it steps through the four quarters of a 2x2 texture
 * sheet and gives a random Z roll. Over lifeTime the scale grows from size+1 to size+2 and alpha
 * fades from 1 to 0. Afterwards it hides the renderer and destroys the object once any AudioSource
 * has stopped.
 */
using UnityEngine;

[System.Serializable]
public class Lightning : MonoBehaviour {
	Vector2 offset;
	float delay;
	float timer;
	float startTime;

	public float lifeTime;
	public float size;
	float frame;
	public virtual void Start(){
		delay = 0.03f;
		timer = Time.time;
		startTime = Time.time;
		// The integer overload gives a starting quarter of 0 to 3, never 4.
		frame = Random.Range(0, 4);
	}
	public virtual void Update (){
		if(!(Time.time >= startTime + lifeTime)){
			
			if(Time.time > timer + delay){
				//set offset
				frame += 1;
				if(frame > 3) frame = 0;
				if(frame == 0) offset = new Vector2(0, 0);
				if(frame == 1) offset = new Vector2(0.5f, 0);
				if(frame == 2) offset = new Vector2(0, 0.5f);
				if(frame == 3) offset = new Vector2(0.5f, 0.5f);
				
				float rotation = Random.Range(0, 360f);
				transform.localEulerAngles = transform.localEulerAngles.SetZ(rotation);
				
				GetComponent<Renderer>().material.mainTextureScale = new Vector2(0.5f, 0.5f);
				GetComponent<Renderer>().material.mainTextureOffset = offset;
				
				timer = Time.time;
			}
			
			float scale = size + (Time.time - startTime)/lifeTime + 1;
			
			transform.localScale = new Vector3(scale, scale, scale);
			float alpha = Mathf.Lerp(1, 0, (Time.time - startTime)/lifeTime);
			
			Color color = GetComponent<Renderer>().material.color;
			color.a = alpha;
			GetComponent<Renderer>().material.color = color;
		}else{
			//delete here
			if (GetComponent<Renderer>().enabled) GetComponent<Renderer>().enabled = false;
			if (GetComponent<AudioSource>()){
				if(!GetComponent<AudioSource>().isPlaying)
					Destroy(gameObject);
			}else Destroy(gameObject);
		}
		
	}

	public virtual void Main (){}
}
