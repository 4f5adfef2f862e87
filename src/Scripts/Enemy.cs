/*
 * Each frame eases the object's local rotation toward the rotation of the player's parent and
 * turns the drone to face away from the main camera.
 */
using UnityEngine;

[System.Serializable]
public class Enemy : MonoBehaviour {
	public GameObject drone;
	
	public virtual void Start () {
	}
	
	public virtual void Update () {
		transform.localRotation = Quaternion.Lerp(transform.localRotation, Globals.player.transform.parent.localRotation, Time.deltaTime * 5);
		
		drone.transform.rotation = Quaternion.LookRotation(drone.transform.position - Camera.main.transform.position, transform.up);
	}
}
