/*
 * Turns each cloud to face along the line from the player through it and fades it in with
 * horizontal distance from the player. Visibility is one static flag shared by all clouds, and
 * each cloud copies it to its renderer when it changes.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

[Serializable]
public class Cloud : MonoBehaviour 
{
	private Transform player;
	[NonSerialized]
	public static bool visibleState;

	private bool oldVisibleState;
	#region Functions

	public Cloud() {}

	public virtual void Start()
	{
		player = Globals.player.transform;
		visibleState = Sys.IntToBool(Globals.graphics);
		// Starting from the opposite value forces the first Update to apply the current visibility
		// to the renderer.
		oldVisibleState = !visibleState;
	}

	public virtual void Update ()
	{
		Vector3 relativePos = player.position - transform.position;

		Quaternion rot = Quaternion.LookRotation(-relativePos);
		transform.rotation = rot;

		float dist	= Vector2.Distance(new Vector2(player.position.x,player.position.z),
			                           new Vector2(transform.position.x,	transform.position.z));

		// Alpha grows with distance in the XZ plane: 25 units gives 0.35, and 50 or more gives the
		// cap of 0.7.
		float a = Mathf.Lerp (0, 0.7f, dist / 50f);

		var color = GetComponent<Renderer>().material.color;
		color.a = a;
		GetComponent<Renderer>().material.color = color;

		if (oldVisibleState != visibleState) 
		{
			GetComponent<Renderer> ().enabled = visibleState;
			oldVisibleState = visibleState;
		}
	}

	public static void TurnOff() 
	{
		visibleState =  false;
	}

	public static void TurnOn() 
	{
		visibleState = true;
	}

	public virtual void Main() {}
	#endregion
}
