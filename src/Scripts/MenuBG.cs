/*
 * Keeps a count of visible background quads and sets faded once that count reaches zero. FadeOut
 * and FadeIn start the matching fade coroutine on every child quad.
 */
using UnityEngine;

[System.Serializable]
public class MenuBG : MonoBehaviour{
    public int visibleQuads;
    public bool faded;

    public void Start(){
    }
    public void Update() {
        if (visibleQuads==0)
            faded=true;
    }
    public void FadeOut () {
        foreach(Transform t in transform){
            // The coroutines run on this object, not on the quads, so disabling this object stops
            // them all.
            StartCoroutine(t.GetComponent<MenuBgQuad>().FadeOut());
        }
    }
    public void FadeIn () {
        foreach(Transform t in transform){
            StartCoroutine(t.GetComponent<MenuBgQuad>().FadeIn());
        }
    }
}
