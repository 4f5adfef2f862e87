/*
 * Plays a push-out or push-in sound. SetStateOut picks the clip and volume: 1 for out and 0.2 for
 * in. The next Update then plays it once. Reset arms it to play again, and Disable stops the sound
 * and deactivates the object.
 */
using UnityEngine;

[System.Serializable]
public class ObstaclePushOutEffect : MonoBehaviour{

    private bool isPlayed;
    private float alpha;
    private float srcAlpha;
    private float timer;

    private bool isStateOut;

    public AudioClip clipOut;
    public AudioClip clipIn;

    public void Start(){
        isPlayed=false;
    }
    public void Update () {
        // isPlayed allows one Play per arming. Start and Reset clear it, and Disable sets it to
        // keep the object silent.
        if (!isPlayed){
            isPlayed=true;
            timer=Time.time;
            GetComponent<AudioSource>().Play();
        }
    }
    public void Reset(){
        isPlayed=false;
        srcAlpha=alpha;
        GetComponent<AudioSource>().Stop();
    }
    public void SetStateOut(bool state){
        if (state){
            GetComponent<AudioSource>().clip=clipOut;
            GetComponent<AudioSource>().volume=1;
        }else{
            GetComponent<AudioSource>().clip=clipIn;
            GetComponent<AudioSource>().volume=0.2f;
        }
        isStateOut=state;
    }
    public void Disable(){
        isPlayed=true;
        GetComponent<AudioSource>().Stop();

        alpha = 0;
        srcAlpha=0;
        gameObject.SetActive(false);
    }
    public void Flash(){

    }
}
