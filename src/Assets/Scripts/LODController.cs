/*
 * Every 0.3 s of game time, swaps this object's mesh to highMesh within 50 units of the main
 * camera and to lowMesh beyond.
 */
using UnityEngine;
using System;

[Serializable]
public class LODController : MonoBehaviour
{
	public Mesh highMesh;		//высокая полигональность
	public Mesh lowMesh;		//низкая полигональность
	
	/// <summary>
	/// Starts false, so an object that begins far away keeps its original mesh until it first comes
	/// within 50 units.
	/// </summary>
	private bool isHighActive;		//флаг активной полигональности
	private MeshFilter mf;		//ссылка на меш
	
	float timer;

	public void Awake ()
	{
		isHighActive = false;
		mf = (MeshFilter)GetComponent (typeof(MeshFilter));
		timer = Time . time + 0.3f;
	}
	
	public void Start ()
	{
	
	}

	public void Update ()
	{
		if (Time . time > timer) {
			if (Vector3 . Distance (transform . position, Camera . main . transform . position) < 50) {
				if (!isHighActive) {
					mf . mesh = highMesh;
					isHighActive = true;
				}
			} else {
				if (isHighActive) {
					mf . mesh = lowMesh;			
					isHighActive = false;
				}
			}
			
			timer = Time . time + 0.3f;
		}
	}
}
