/*
 * Plays a fire sprite by cycling a 2x2 texture sheet while it grows and fades over lifeTime
 * seconds of real time, and can spawn a smoke particle at start. When the lifetime ends it hides
 * its renderer and waits for any AudioSource to finish before destroying the object. Each frame it
 * also turns to face away from the main camera.
 */
using UnityEngine;

[System.Serializable]
public class Explosion : MonoBehaviour {
	public bool fire = true;
	public bool smoke;
	public float lifeTime;
	private Vector2 offset;
	private float delay;
	private float timer;
	public float fireSize;
	public float smokeSize;
	public Color smokeColor;
	public GameObject particlePfb;
	private float startTime;
	private float frame;
	
	public virtual void Start () {
		delay = 0.03f;
		timer = Time.realtimeSinceStartup;
		startTime = Time.realtimeSinceStartup;
		// The integer overload is used, so the start frame is 0 to 3.
		frame = UnityEngine.Random.Range(0, 4);
		if (smoke) {
			GameObject smokeGO = GameObject.Instantiate(particlePfb, Vector3.zero, Quaternion.identity);
			smokeGO.transform.position = transform.position;
			smokeGO.transform.parent = transform.parent;
			((SmokeParticle)smokeGO.GetComponent(typeof(SmokeParticle))).size = smokeSize;
			((SmokeParticle)smokeGO.GetComponent(typeof(SmokeParticle))).GetComponent<Renderer>().material.color = smokeColor;
		}
		
		if (!fire) {
			Color color = GetComponent<Renderer>().material.color;
			color.a = 0;
			GetComponent<Renderer>().material.color = color;
			// With -1, the fire phase ends once real time passes lifeTime - 1 seconds since
			// startup.
			startTime = -1;
		}
	}
	
	public virtual void Update () {
		if (!(Time.realtimeSinceStartup >= startTime + lifeTime)) {
			if (Time.realtimeSinceStartup > timer + delay) {
				frame += 1;
				if (frame > 3)
					frame = 0;

				if (frame == 0)
					offset = new Vector2(0, 0);
				if (frame == 1)
					offset = new Vector2(0.5f, 0);
				if (frame == 2)
					offset = new Vector2(0, 0.5f);
				if (frame == 3)
					offset = new Vector2(0.5f, 0.5f);
				
				float ang = UnityEngine.Random.Range(0f, 360f);
				Vector3 angles = transform.localEulerAngles;
				angles.z = ang;
				transform.localEulerAngles = angles;
				// Half scale shows one quadrant, and the four offsets pick the quadrants in turn;
				// each frame stays up for about 0.03 s of real time.
				GetComponent<Renderer>().material.mainTextureScale = new Vector2(0.5f, 0.5f);
				GetComponent<Renderer>().material.mainTextureOffset = offset;
				timer = Time.realtimeSinceStartup;
			}
			// Example: with fireSize 1 and lifeTime 2, after 1 s the scale is 1.5 and the alpha is
			// 0.5.
			float scale = fireSize + (Time.realtimeSinceStartup - startTime) / lifeTime;
			transform.localScale = new Vector3(scale, scale, scale);

			float newAlpha = Mathf.Lerp(1, 0.0f, (Time.realtimeSinceStartup - startTime) / lifeTime);
			Color color = GetComponent<Renderer>().material.color;
			color.a = newAlpha;
			GetComponent<Renderer>().material.color = color;
		}
		else{
			if (GetComponent<Renderer>().enabled)
				((Renderer)GetComponent(typeof(Renderer))).enabled = false;

			if ((bool)((AudioSource)GetComponent(typeof(AudioSource)))) {
				if (!((AudioSource)GetComponent(typeof(AudioSource))).isPlaying)
					Destroy(gameObject);
			}
			else{
				Destroy(gameObject);
			}
		}
		
		transform.rotation = Quaternion.LookRotation(transform.position - Camera.main.transform.position, Vector3.up);
	}
}
