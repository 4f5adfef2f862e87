/*
 * Draws a green debug line from this object to its parent every frame, in edit mode too.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
[Serializable]
public class Button2DVector : MonoBehaviour 
{
	#region Functions

	public Button2DVector() {}

	public virtual void Start() 
	{
	}

	public virtual void Update()
	{
		Debug.DrawLine(transform.position, transform.parent.position, Color.green);
	}

	public virtual void Main() {}
	#endregion
}
