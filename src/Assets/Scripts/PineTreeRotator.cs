/*
 * Gives the object a random yaw from 0 to 359 degrees at start and, when ball is set, also a
 * random z tilt from -30 to 29.
 */
using UnityEngine;
using System;

[Serializable]
public class PineTreeRotator : MonoBehaviour
{
	public bool ball;

	public void Start ()
	{
		int angle = UnityEngine . Random . Range (0, 360);
		Vector3 euler = transform . localEulerAngles;
		euler . y = angle;
		transform . localEulerAngles = euler;
		if (ball) {
			angle = UnityEngine . Random . Range (-30, 30);
			euler = transform . localEulerAngles;
			euler . z = angle;
			transform . localEulerAngles = euler;
		}
	}

	public void Update ()
	{
	
	}
}
