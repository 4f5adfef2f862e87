/*
 * Describes a game scene's look, sound and obstacle patterns, and places obstacles on track points
 * with a roll angle chosen by each sequence's pattern type.
 */
using UnityEngine;
using System;

[System.Serializable]
public class GfxMaterials {
	public string name;
	public Material main;
	public Material high;
	public Material low;

}

[System.Serializable]
public class GameScene {
	public string name = "Scene";
	public int id;
	public ObstacleSequence[] obstacleSequences;
	public Material[] lightMaterials;
	public Material skybox;
	public Material tube;
	public GameObject envObjects;
	public AudioClip soundtrack;
	public bool fogEnabled;
	public Color fogColor;
	public float fogDensity;
	public bool unlocked;
	public string sku;

}

[Serializable]
public class ObstacleSequence {
	public string name = "Sequence";
	public string type = "type";
	public GameObject[] availableObstacles;
	private GameObject lastObstacle;
	private float force;

	public virtual Obstacle CreateObstacle (GameObject obstaclePrefab, int point, float forceAngle) {
		Transform trackPoint = Globals.track.points[point];
		// Must be stored before GetNextAngle runs, because each named pattern reads it.
		force = forceAngle;
		GameObject obstacle = GameObject.Instantiate(obstaclePrefab, Vector3.zero, Quaternion.identity);
		obstacle.transform.parent = trackPoint;
		obstacle.transform.localPosition = Vector3.zero;
		obstacle.name = "Obstacle" + point.ToString();
		// Only the local Z roll is set, so otherwise the obstacle keeps the track point's
		// orientation.
		obstacle.transform.localEulerAngles = new Vector3(0, 0, GetNextAngle());
		Obstacle obstacleScript = (Obstacle)obstacle.GetComponent(typeof(Obstacle));
		obstacleScript.num = point;
		return (Obstacle)obstacle.GetComponent(typeof(Obstacle));
	}
	public virtual float GetNextAngle () {
		float angle = 0;
		float sinAngle;
		// Unknown type strings leave the angle at 0. Example: spiral with force 1 at Time.time 2
		// passes 130 degrees to Sys.StepAngle.
		if (type == "spiral")
			angle = Sys.StepAngle(Time.time * (65 * force), 5);
		else if (type == "sin360")
		{
			// Swings between -360 and 360 degrees; force 1 gives one cycle every 8π seconds, about
			// 25 seconds.
			sinAngle = Mathf.Sin(Time.time / 4 * force) * 360;
			angle = Sys.StepAngle(sinAngle, 5);
		}
		else if (type == "sin720")
		{
			sinAngle = Mathf.Sin(Time.time / 8 * force) * 720;
			angle = Sys.StepAngle(sinAngle, 5);
		}
		else if (type == "perlin")
			angle = Sys.StepAngle(Mathf.PerlinNoise(Time.time / 4 * force, 0) * 1440, 5);
		else if (type == "rnd")
			angle = Sys.StepAngle(UnityEngine.Random.Range(0f, 360f), 25 * force);
		return angle;
		
	}
}
