/*
 * Animates one dim grey menu background quad. On Start it adds itself to Globals.menuBG's visible
 * count. While the game is in the menu state it pulses its alpha around a base value set by its
 * height. Its fade and slide coroutines are staggered by height. Each finished fade-out lowers the
 * shared count, which MenuBG watches to set faded. Both fade coroutines first snap the quad back
 * to the position it had on Start.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MenuBgQuad : MonoBehaviour{

    private float alpha;
    private float alphaPos;
    private float offset;

    private int oldGameState;
    private Vector2 startPos;

    public void Start(){
        Globals.menuBG.visibleQuads++;

        float relHeight=transform.localPosition.y/12;

        // The base alpha is 0.9 at the vertical centre and falls to 0 at |y| = 12, and Lerp clamps
        // beyond that. For example, y = 6 gives relHeight 0.5 and alphaPos 0.45.
        alphaPos=Mathf.Lerp(0.9f,0,Mathf.Abs(relHeight));
        // A random phase for each quad keeps the quads from pulsing in step.
        offset=Random.Range(-10f,10f);
        GetComponent<Renderer>().material.SetColor("_Color", new Color(0.067f,0.067f,0.067f,alphaPos+Random.Range(-0.1f,0.1f)));

        oldGameState=Globals.gameState;
        startPos=new Vector2(transform.position.x,transform.position.y);
    }
    public void Update () {
        if (Globals.gameState==State.menu){
            if (Mathf.Abs(transform.localPosition.y)>=9.9f){
                // The sine term keeps alpha between alphaPos - 0.2 and alphaPos.
                alpha=alphaPos+Mathf.Sin((Time.time+offset)*1)*0.1f-0.1f;
            }
            else{
                alpha=alphaPos+Mathf.Sin((Time.time+offset)*1)*0.1f-0.1f;
            }
            GetComponent<Renderer>().material.SetColor("_Color", new Color(0.067f,0.067f,0.067f,alpha));
        }
    }
    public IEnumerator MoveOut2(){
        Vector2 endPos=new Vector2(Mathf.Sign(startPos.x)*30,startPos.y);
        Vector2 curPos=default(Vector2);

        // The move starts once elapsed time passes 0.4375 - |y|/24 and then lasts 0.2 s (the
        // factor 5). For example, y = 6 starts at 0.1875 s. Lerp clamps, so curPos reaches endPos
        // exactly and the loop ends.
        float delay=Mathf.Abs(transform.localPosition.y)/24;
        float startTime=Time.time;
        while (curPos!=endPos){
            curPos=Vector2.Lerp(startPos,endPos,( (Time.time-startTime)-0.4375f+delay)*5 );
            Vector3 tmpPos=transform.position;
            tmpPos.x=curPos.x;
            tmpPos.y=curPos.y;
            transform.position=tmpPos;

            yield return null;
        }
    }

    public IEnumerator FadeOut () {
        Vector3 tmpPos=transform.position;
        tmpPos.x=startPos.x;
        tmpPos.y=startPos.y;
        transform.position=tmpPos;

        float oldAlpha=GetComponent<Renderer>().material.color.a;
        float lAlpha=1;

        // For example, y = 0 gives delay 0.5, so the fade starts almost at once (t = (elapsed +
        // 0.0625) * 5). y = 12 gives delay 0, so it starts at 0.4375 s. The ±0.1 jitter breaks up
        // rows.
        float delay=Mathf.Abs(0.5f-(Mathf.Abs(transform.localPosition.y)/24))+Random.Range(-0.1f,0.1f);
        float startTime=Time.time;
        while (lAlpha>0){
            // The target is -0.1 rather than 0 because the clamped Lerp ends at -0.1, which lets
            // lAlpha drop below zero and end the loop.
            lAlpha=Mathf.Lerp(oldAlpha,-0.1f,( (Time.time-startTime)-0.4375f+delay)*5 );
            Color tmpColor=GetComponent<Renderer>().material.color;
            tmpColor.a=lAlpha;
            GetComponent<Renderer>().material.color=tmpColor;

            yield return null;
        }
        Globals.menuBG.visibleQuads--;
    }
    public IEnumerator FadeIn () {
        Vector3 tmpPos=transform.position;
        tmpPos.x=startPos.x;
        tmpPos.y=startPos.y;
        transform.position=tmpPos;

        Color startColor=GetComponent<Renderer>().material.color;
        startColor.a=0;
        GetComponent<Renderer>().material.color=startColor;

        float oldAlpha=GetComponent<Renderer>().material.color.a;
        float lAlpha=0;

        float delay=Mathf.Abs(0.5f-(Mathf.Abs(transform.localPosition.y)/24))+Random.Range(-0.1f,0.1f);
        float startTime=Time.time;
        // The target is the last alpha that Update pulsed. If that value is zero or negative, for
        // example before any menu-state frame, the loop never runs.
        while (lAlpha<alpha){
            lAlpha=Mathf.Lerp(0,alpha,( (Time.time-startTime)-0.4375f+delay)*5 );
            Color tmpColor=GetComponent<Renderer>().material.color;
            tmpColor.a=lAlpha;
            GetComponent<Renderer>().material.color=tmpColor;

            yield return null;
        }
    }
}
