/*
 * Flies a launched rocket along the track's chain of points. A pivot is interpolated between
 * consecutive points and advances one point every 1/speed seconds. The rocket is a child of that
 * pivot and faces a blend of the current and next segment directions. Each frame a short forward
 * raycast explodes any obstacle hit and destroys the pivot. The trail and sound fade from one
 * second after launch, and the pivot is destroyed after two. Update does nothing until Launch has
 * set the speed and pivot.
 */
using UnityEngine;

[System.Serializable]
public class Rocket : MonoBehaviour
{
	public float speed;
	public TrailRenderer trail;

	private Transform pivot;
	private int nearestPointNum;
	private float moveTimer;
	private float launchTime;
	public LayerMask hitLayer;
	public GameObject explosion;


	public void Start()
	{

	}
	
	
	public void Update()
	{
		if (speed > 0 && pivot)
		{
			// With speed 15, elapsed time times 15 reaches 1 after about 0.067 s and the rocket
			// steps to the next point. Repeat wraps the index past the last point back to 0.
			if (((Time.time - moveTimer) * speed) >= 1)
			{			
				moveTimer = Time.time;
				nearestPointNum = (int)Mathf.Repeat(nearestPointNum + 1, Globals.track.points.Length);
			}
			
			int pointA = (int)Mathf.Repeat(nearestPointNum, Globals.track.points.Length);
			int pointB = (int)Mathf.Repeat(nearestPointNum + 1, Globals.track.points.Length);
			int pointC = (int)Mathf.Repeat(nearestPointNum + 2, Globals.track.points.Length);
			int pointD = (int)Mathf.Repeat(nearestPointNum + 3, Globals.track.points.Length);
			
			Vector3 vecLastAB = (Globals.track.points[pointB].position - Globals.track.points[pointA].position).normalized;
			Vector3 vecNextBC = (Globals.track.points[pointC].position - Globals.track.points[pointB].position).normalized;
			
			float dAB = Vector3.Distance (Globals.track.points[pointA].position, Globals.track.points[pointB].position) ;
			float dLB = Vector3.Distance (pivot.position, Globals.track.points[pointB].position);
			
			// dLB/dAB is near 1 at point A and near 0 at point B, so the heading blends from the
			// A-to-B direction into B-to-C. The two negations cancel in LookRotation.
			Vector3 rocketFwd = -Vector3.Lerp (vecNextBC, vecLastAB, dLB/dAB);
			
			Vector3 pointA_Pos = Globals.track.points[pointA].position;
			Vector3 pointB_Pos = Globals.track.points[pointB].position;
			Vector3 pointC_Pos = Globals.track.points[pointC].position;


			transform.rotation = Quaternion.LookRotation(-rocketFwd);
			// Uses the same factor as the step test above, so it runs from 0 to 1 across one
			// segment.
			pivot.position = Vector3.Lerp(pointA_Pos, pointB_Pos, (Time.time - moveTimer) * speed);
			pivot.rotation = Quaternion.Lerp(Globals.track.points[pointA].rotation, Globals.track.points[pointB].rotation, (Time.time - moveTimer) * speed);


			Ray ray;
			RaycastHit hit = new RaycastHit();
			
			ray = new Ray(transform.position, transform.forward.normalized);
			Obstacle destroyObstacle;
			CrackedFragment crackedFragment;
			
			if (Physics.Raycast(ray, out hit, 1.8f, hitLayer)) 
			{
				// The Obstacle is two levels above the struck collider. The collider is disabled
				// so it is not hit twice.
				destroyObstacle = (Obstacle) (hit.transform.parent.parent.GetComponent (typeof(Obstacle)));
				crackedFragment = (CrackedFragment) (hit.transform.GetComponent (typeof(CrackedFragment)));
				hit.collider.enabled = false;
				
				if (destroyObstacle)
				{
					destroyObstacle.RocketExplode (hit.point);
					// Destroying the pivot also removes the rocket, which is its child.
					Destroy(pivot.gameObject);
				}
			}
			
			if ((Time.time - launchTime) > 1)
			{
				if ((Time.time - launchTime) > 2) 
					Destroy(pivot.gameObject);
				// Between 1 and 2 s after launch, the trail time falls from 1.7 to 0.1 and the
				// volume from 1 to 0.
				trail.time = Mathf.Lerp(1.7f, 0.1f, (Time.time - launchTime) - 1);
				GetComponent<AudioSource>().volume = Mathf.Lerp(1, 0, (Time.time - launchTime) - 1);
			}
		}
	}
	
	
	public void Launch()
	{
		gameObject.layer = 0;
		trail.gameObject.layer = 0;

		transform.parent = null;

		pivot = new GameObject().transform;
		pivot.gameObject.name = "Missile Pivot";
		// The pivot starts on the nearest track point with the local position of the player's
		// parent, so the rocket departs from where the player is.
		pivot.parent = Globals.track.points[Globals.track.nearestPointNumber];
		pivot.localPosition = Globals.player.transform.parent.localPosition;
		pivot.localEulerAngles = Vector3.zero;	
		
		transform.parent = pivot;
		transform.localEulerAngles = Vector3.zero;
		
		nearestPointNum = Globals.track.nearestPointNumber;
		moveTimer = Time.time;
		launchTime = Time.time;
		
		trail.gameObject.SetActive(true);
		// A speed above 0 is what enables Update's flight.
		speed = 15;
			
		GetComponent<AudioSource>().pitch = Random.Range(0.9f, 1);
		GetComponent<AudioSource>().Play();
	}
	
}
