/*
 * Holds rockets in slots at points. Load fills every slot. LaunchRocket fires slot 0, moves the
 * others forward and refills slot 2 from a shared stock. The Reload coroutine slides the moved
 * rockets into their new slots over one second, keeping loaded false until it finishes.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class RocketLauncher : MonoBehaviour
{
	public int direction = 1; 
	public Transform[] points;
	public Rocket[] rockets;
	public GameObject rocketModel;
	public int rocketNum;
	private float nextAngle;
	[System.NonSerialized]
	public static int rocketAmount;
	[System.NonSerialized]
	public static float shootDelay;
	public bool loaded;

	public void Start()
	{
		rocketNum = 0;
		rocketAmount = 10;
		loaded = true;
	}

	
	public void Update()
	{

	}

	/// <summary>
	/// Changing the parent keeps a rocket's world position, so lerping localPosition to zero at a
	/// rate of 1 per second closes the gap into its new slot. The null checks cover empty slots.
	/// </summary>
	public IEnumerator Reload()
	{
		Vector3 startPos0 = Vector3.zero;
		Vector3 startPos1 = Vector3.zero;

		loaded = false;

		bool goalIsReached = false;
		float timer = Time.time;

		if (rockets[0]) startPos0 = rockets[0].transform.localPosition;
		if (rockets[1]) startPos1 = rockets[1].transform.localPosition;


		while (!goalIsReached)
		{		
			float progress = (Time.time - timer)*1f;

			if (rockets[0]) rockets[0].transform.localPosition = Vector3.Lerp (startPos0, Vector3.zero, progress);
			if (rockets[1]) rockets[1].transform.localPosition = Vector3.Lerp (startPos1, Vector3.zero, progress);
			
			if (progress >= 1)
				goalIsReached = true;
			
			yield return null;
		}
		loaded = true;
	}

	/// <summary>
	/// Indexes slots 0 to 2 directly. Example: slots A, B, C with a stock of 10 become B, C and a
	/// new rocket, leaving 9. With a stock of 0 they become B, C and an empty slot. A later call
	/// with slot 0 empty only logs.
	/// </summary>
	public void LaunchRocket()
	{
		if (rockets[0])
		{
			rockets[0].Launch();
			rockets[0] = null;

			if (rockets[1])
			{
				rockets[1].transform.parent = points[0];
				rockets[0] = rockets[1];
				rockets[1] = null;
			}

			if (rockets[2])
			{
				rockets[2].transform.parent = points[1];
				rockets[1] = rockets[2];
				rockets[2] = null;

				if (rocketAmount > 0)
				{
					rockets[2] = (Rocket) Instantiate(rocketModel, Vector3.zero, Quaternion.identity).GetComponent(typeof(Rocket));
					rockets[2].transform.parent = points[2];
					rockets[2].transform.localPosition = Vector3.zero;
					rockets[2].transform.localEulerAngles = Vector3.zero;
					rocketAmount--;
					print ("Rockets Left: " + rocketAmount);
				}
			}
		}	
		else
		{
			print ("Rocket Holder Is Empty!");
		}
	}

	public void Load()
	{
		rockets = new Rocket[points.Length];
		for (int i = 0; i < points.Length; i++)
		{
			Rocket rocketScript = (Rocket) Instantiate(rocketModel, Vector3.zero, Quaternion.identity).GetComponent(typeof(Rocket));
			
			rockets[i] = rocketScript;
			rocketScript.transform.parent = points[i];
			rocketScript.transform.localPosition = Vector3.zero;
			rocketScript.transform.localEulerAngles = Vector3.zero;
		}
	}
}
