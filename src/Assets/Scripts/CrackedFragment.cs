/*
 * Breaks a fragment away when Detach is called, then, only while the game state is State.game,
 * moves it outward, makes it fall faster each frame, spins it, and destroys it below y = -100.
 */
using UnityEngine;

[System.Serializable]
public class CrackedFragment : MonoBehaviour {
	public Vector3 moveVector;
	public Vector3 rotateVector;
	public float factor;
	public float rotFactor;
	private float gravity;
	private float startTime;
	public bool isDetached;
	public virtual void Start () {

	}
	
	public virtual void Update () {
		if (Globals.gameState == State.game && isDetached) {
			// Fall speed grows by 60 units per second every second, so after 1 s the fragment
			// drops at 60 units/s on top of its outward motion.
			gravity -= Time.deltaTime * 60;
			Vector3 translation = moveVector * factor * Time.deltaTime + new Vector3(0, gravity, 0) * Time.deltaTime;
			transform.Translate(translation, Space.World);
			transform.Rotate(rotateVector * rotFactor * Time.deltaTime);
			if (transform.position.y < -100)
				Destroy(gameObject);
		}
	}

	public virtual void Detach (Vector3 dir, float force) {
		if (!isDetached) {
			// A zero direction falls back to pushing the fragment outward from its parent's
			// origin.
			if (dir.Equals(Vector3.zero))
				moveVector = transform.localPosition.normalized;
			else
				moveVector = dir.normalized;
			
			rotateVector = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f)).normalized;
			factor = Random.Range(4f, 22f) * force;
			rotFactor = Random.Range(60f, 240f) * force;
			startTime = Time.time;
			gravity = 0;
			GetComponent<Collider>().enabled = false;

			// Requires a parent; the fragment moves up to its grandparent, or to the scene root if
			// there is none, so it stops following its old parent.
			transform.parent = transform.parent.parent;
			isDetached = true;
		}
	}

	public virtual void Delete () {
		isDetached = true;
		Destroy(gameObject);
	}
}
