/*
 * Every frame, in the editor too, draws a 4-unit orange line from each obstacle under
 * Track/TrackPoints toward each of its coin angles.
 */
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class DrawCoinPos : MonoBehaviour {
	private Obstacle ob;
	
	public virtual void Start () {

	}
	
	public virtual void Update () {
		DrawFreeWay();
	}
	
	public virtual void DrawFreeWay () {
		foreach (Transform i in GameObject.Find("Track/TrackPoints").transform)
			foreach (Transform j in i)
			if (j.GetComponent(typeof(Obstacle)))
				for (int v = 0; v < ((Obstacle)j.GetComponent(typeof(Obstacle))).coinAngles.Length; v++) {
					float[] angles = ((Obstacle)j.GetComponent(typeof(Obstacle))).coinAngles;
					angles[v] = Mathf.Repeat(angles[v], 360);
					Vector3 start = j.position;
					// An angle of 0 points along the obstacle's local up axis and 90 along its
					// local right axis.
					Vector3 end = j.position + j.TransformDirection(new Vector3(Mathf.Sin(angles[v] * Mathf.Deg2Rad), Mathf.Cos(angles[v] * Mathf.Deg2Rad), 0)).normalized * 4;
					Debug.DrawLine(start, end, new Color(1, 0.4f, 0));
				}
		
	}
}
