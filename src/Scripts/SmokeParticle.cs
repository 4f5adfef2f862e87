/*
 * Drives the scale and the material alpha from the fraction of lifeTime elapsed since Start.
 */
using UnityEngine;

//a smoke puff: it grows to its size, fades and is gone
[System.Serializable]
public class SmokeParticle : MonoBehaviour{

    public float size;
    public float lifeTime=1.5f;

    private float startTime;

    public void Start(){
        startTime=Time.time;
        transform.localScale=Vector3.zero;
    }
    public void Update () {
        float t=(Time.time-startTime)/lifeTime;
        // With a lifeTime of 1.5, scale reaches size at t 0.5 (0.75 s) and then holds, because
        // Lerp clamps. Alpha rises to 1 by t 0.2 (0.3 s) and falls to 0 at t 1, the frame in which
        // the object is destroyed.
        transform.localScale=Vector3.one*Mathf.Lerp(0,size,t*2);

        Color color=GetComponent<Renderer>().material.color;
        color.a=t<0.2f ? Mathf.Lerp(0,1,t*5) : Mathf.Lerp(1,0,(t-0.2f)*1.25f);
        GetComponent<Renderer>().material.color=color;

        if (t>=1) Destroy(gameObject);
    }
}
