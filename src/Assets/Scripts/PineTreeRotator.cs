using UnityEngine;
using System;

[Serializable]
public class PineTreeRotator : MonoBehaviour
{
	public bool ball;

	public void Start ()
	{
		int val = UnityEngine . Random . Range (0, 360);
		Vector3 euler = transform . localEulerAngles;
		euler . y = val;
		transform . localEulerAngles = euler;
		if (ball) {
			val = UnityEngine . Random . Range (-30, 30);
			euler = transform . localEulerAngles;
			euler . z = val;
			transform . localEulerAngles = euler;
		}
	}

	public void Update ()
	{
	
	}
}
