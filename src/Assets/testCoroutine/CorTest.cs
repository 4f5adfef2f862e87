/*
 * Moves the object around its start position with Perlin noise for 20 seconds of real time, unless
 * pressing Q stops the coroutine first.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class CorTest : MonoBehaviour {
	
	public virtual void Start () {
		StartCoroutine("PerlinMove");
	}
	
	public virtual void Update () {
		// Stopping by name works here because Start launched the coroutine with the same string
		// name.
		if (Input.GetKeyDown(KeyCode.Q))
			StopCoroutine("PerlinMove");
	}

	public virtual IEnumerator PerlinMove () {
		bool stop = false;
		
		float timer = Time.realtimeSinceStartup + 20;
		Vector3 startPos = transform.position;
		while (!stop) {
			transform.position = startPos + new Vector3(Mathf.PerlinNoise(Time.time, Time.time * 1.1f), Mathf.PerlinNoise(Time.time * 1.2f, Time.time * 1.3f), Mathf.PerlinNoise(Time.time * 1.4f, Time.time * 1.5f)) * 20;
			if (Time.realtimeSinceStartup > timer)
				stop = true;
			
			yield return null;
		}
		
		print("cor ended!");
	}

}
