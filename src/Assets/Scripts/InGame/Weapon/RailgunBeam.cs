/*
 * While the beam has a parent, each frame it spins about its own z axis to face the camera and
 * scrolls its texture vertically with the track's animation speed.
 */
using UnityEngine;

[System.Serializable]
public class RailgunBeam : MonoBehaviour
{
	public Transform beam;

	public void  Start()
	{}
	
	
	public void  Update()
	{
		if (transform.parent)
		{
			Transform cam = Camera.main.transform;
			Vector3 relative = transform.InverseTransformPoint (cam.position);
			// Turns by the angle between local up and the camera's local x-y direction, signed by
			// which side the camera is on, so the beam's face swings toward the camera.
			int relatSign = (int) (-Mathf.Sign(relative.x));		
			float angle = Vector2.Angle(new Vector2(0, 1), new Vector2(relative.x, relative.y));
			float zAngle = transform.eulerAngles.z + angle*relatSign;
			transform.eulerAngles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, zAngle);


			// The offset wraps into [0, 1). An animSpeed of 2 adds 0.01 per frame.
			float beamOffsetY = Mathf.Repeat(beam.GetComponent<Renderer>().material.mainTextureOffset.y + Globals.track.animSpeed/200, 1);
			Vector2 beamOffset = beam.GetComponent<Renderer>().material.mainTextureOffset;
			beamOffset.y = beamOffsetY;
			beam.GetComponent<Renderer>().material.mainTextureOffset = beamOffset;
		}

	}	
}
