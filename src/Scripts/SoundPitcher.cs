/*
 * Copies pitch onto the AudioSource every frame, overriding any other change to it.
 */
using UnityEngine;

[System.Serializable]
public class SoundPitcher : MonoBehaviour{

    public float pitch=1;

    public void Update () {
        GetComponent<AudioSource>().pitch=pitch;
    }
}
