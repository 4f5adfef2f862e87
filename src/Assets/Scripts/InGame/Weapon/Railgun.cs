/*
 * Drives a two-barrel railgun. While loaded, each frame it casts a ray from both barrels, places a
 * marker at each hit and flickers the beams. A click fires one or both barrels. Shoot spawns a
 * laser, disables the struck collider and makes the obstacle explode. HideBeam fades that laser
 * and, when it is done, restores the loaded flag. The gun's sound is paused or resumed on game
 * state changes during the reload.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Railgun : MonoBehaviour
{
	/// <summary>
	/// rg, pivot, beam and marker are indexed in parallel by barrel 0 and 1.
	/// </summary>
	public Transform[] rg;
	public Transform[] pivot;
	public Transform[] beam;
	public LayerMask hitLayer;
	public Transform[] marker;
	public GameObject laserPrefab;
	/// <summary>
	/// True while the gun may aim and fire. Shoot clears it and HideBeam sets it again.
	/// </summary>
	private bool reloadFlag;
	private int oldGameState;

	private Quaternion[] rgAngle;
	private int shootSwitcher;
	private RaycastHit[] hit;
	private bool[] isHit;
	private Collider[] hitCol;

	
	public void  Start()
	{
		reloadFlag = true;

		Globals.weaponID = 2;
		Weapon.currentWeapon = 2;

		rgAngle = new Quaternion[2];
		hit = new RaycastHit[2];
		isHit = new bool[2];
		hitCol = new Collider[2];
	}
	
	
	public void  Update()
	{
		if (!Input.GetMouseButton (0))
		{
		}

		
		float reloadTime = 0.02f;
		
		if (reloadFlag)
		{
			pivot[0].gameObject.SetActive(true);
			pivot[1].gameObject.SetActive(true);

			for (int n = 0; n < 2; n++)
			{
				Ray ray = new Ray(rg[n].position, rg[n].forward);
				
				if (Physics.Raycast(ray, out hit[n], 100, hitLayer)) 
				{
					if (!marker[n].gameObject.activeSelf)
						marker[n].gameObject.SetActive(true);
					marker[n].position = hit[n].point;

					hitCol[n] = hit[n].collider;
					isHit[n] = true;
				}
				else
				{
					if (marker[n].gameObject.activeSelf)
						marker[n].gameObject.SetActive(false);
					
					hitCol[n] = null;
					isHit[n] = false;
				}
			}


			// Perlin noise lies around 0 to 1, so adding 0.6 and clamping gives a flicker alpha
			// between about 0.6 and 1.
			float beamAlpha1 = Mathf.Clamp01(0.6f + Mathf.PerlinNoise(Time.realtimeSinceStartup*5, Time.realtimeSinceStartup));
			Color beamAlphaColor1 = beam[0].GetComponent<Renderer>().material.color;
			beamAlphaColor1.a = beamAlpha1;
			beam[0].GetComponent<Renderer>().material.color = beamAlphaColor1;

			float beamAlpha2 = Mathf.Clamp01(0.6f + Mathf.PerlinNoise(Time.realtimeSinceStartup*5, Time.realtimeSinceStartup));
			Color beamAlphaColor2 = beam[1].GetComponent<Renderer>().material.color;
			beamAlphaColor2.a = beamAlpha2;
			beam[1].GetComponent<Renderer>().material.color = beamAlphaColor2;



			if (Input.GetMouseButtonDown (0))
			{				
			    if (isHit[1] && isHit[0])
			    {
					// When both barrels hit the same collider, 1 - shootSwitcher flips 0 to 1 and
					// back, so the barrels take turns with one shot per click. Hits on different
					// colliders get a shot from each barrel.
					if (hitCol[0].Equals (hitCol[1]))
					{
						shootSwitcher = 1 - shootSwitcher;
						Shoot (shootSwitcher, hit);
					}
					else
					{
						Shoot (0, hit);
						Shoot (1, hit);
					}
				}
				else if (isHit[0] && !isHit[1])
				Shoot (0, hit);
				else if (!isHit[0] && isHit[1])
				Shoot (1, hit);
			}
		}
		
		// Applies only during a reload, on a frame where the state has changed: entering pause
		// pauses the audio, and any other state restarts it.
		if (oldGameState != Globals.gameState & !reloadFlag)
		if (Globals.gameState == State.pause)
			GetComponent<AudioSource>().Pause();
		else
			GetComponent<AudioSource>().Play();
		
		oldGameState = Globals.gameState;
	}

	public void Shoot (int id, RaycastHit[] hit)
	{		
		reloadFlag = false;
		Obstacle destroyObstacle;
		CrackedFragment crackedFragment;
		GameObject gunLaser;
		
		gunLaser = Instantiate (laserPrefab, Vector3.zero, Quaternion.identity);
		// The laser spawns 5 units behind the barrel pivot along its forward axis, aligned with
		// the pivot.
		gunLaser.transform.position = pivot[id].position - pivot[id].forward*5;
		gunLaser.transform.eulerAngles = pivot[id].eulerAngles;
		StartCoroutine (HideBeam (gunLaser));
		
		// The Obstacle sits two levels above the struck collider.
		destroyObstacle = (Obstacle) (hit[id].transform.parent.parent.GetComponent (typeof(Obstacle)));
		crackedFragment = (CrackedFragment) (hit[id].transform.GetComponent (typeof(CrackedFragment)));
		// Disabling the collider keeps later raycasts from hitting the same piece again.
		hit[id].collider.enabled = false;

		if (destroyObstacle)
		{
			Vector3 hitDirection = (hit[id].point - pivot[id].position).normalized;
			destroyObstacle.LaserExplode (hit[id].point, hitDirection);
		}
  	}


	public IEnumerator HideBeam (GameObject go)
	{
		bool goalIsReached = false;
		float timer = Time.time;
		GameObject beam = go.transform.GetChild(0).gameObject; 
		
		while (!goalIsReached)
		{
			// progress grows by 0.5 per second. The alpha, Lerp(1, 0, progress*4), reaches 0 after
			// 0.5 s, but the loop ends only when progress passes 1, after 2 s; only then is firing
			// re-enabled and the laser destroyed.
			float progress = (Time.time - timer) * 0.5f;
			if (progress > 1) goalIsReached = true;

			float nextAlpha = Mathf.Lerp(1, 0, progress*4);
			Color nextColor = beam.GetComponent<Renderer>().material.color;
			nextColor.a = nextAlpha;
			beam.GetComponent<Renderer>().material.color = nextColor;
			
			yield return null;
		}
		reloadFlag = true;
		Destroy (go);
	}
}
