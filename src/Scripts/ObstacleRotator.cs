/*
 * Spins an object about a random axis at a random rate, starting from a random orientation.
 */
using UnityEngine;

[System.Serializable]
public class ObstacleRotator : MonoBehaviour{
    private Vector3 vec;
    private float factor;

    public void Start () {
        vec=new Vector3(Random.Range(-1f,1f),Random.Range(-1f,1f),Random.Range(-1f,1f));
        factor=Random.Range(1.0f,3.0f);
        transform.localRotation = Random.rotation;
    }

    public void Update () {
        // The rate uses timeScale instead of deltaTime, so the spin is per frame and stops when
        // the game is paused.
        transform.Rotate(vec*factor*Time.timeScale,Space.Self);
    }
}
