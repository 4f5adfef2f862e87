/*
 * Raises and lowers an obstacle's model as PushOut or PushIn change the shared static val. Each
 * obstacle's progress is val minus its own offset, and the offset comes from its position in
 * Obstacle.collection, so the obstacles move in a wave. The colliders and projector are active
 * only while the model sits below height 1.
 */
using UnityEngine;

[System.Serializable]
public class ObstaclePlacer : MonoBehaviour{

    [System.NonSerialized]
    public static float scale=4;

    [System.NonSerialized]
    public static float val = 0;
    [System.NonSerialized]
    public static bool isPushOut;

    private bool isPushOutFlag;

    private float oldVal;
    private float lastHeight;

    public float maxHeight=2.5f;
    public float offset;
    public Transform model;
    public Obstacle obstacle;

    public void Update () {
        // When the direction flips, the current height becomes the new starting point, so the
        // model continues from where it is.
        if (isPushOutFlag!=isPushOut){
            isPushOutFlag=isPushOut;
            lastHeight=model.localPosition.y;
        }

        float tmpVal;
        Vector3 tmpPos;

        if (model.localPosition.y<1){
            if (!obstacle.colliders.gameObject.activeSelf){
                obstacle.colliders.gameObject.SetActive(true);
                if (obstacle.projector)
                    obstacle.projector.SetActive(true);
            }
        }else{
            if (obstacle.colliders.gameObject.activeSelf){
                obstacle.colliders.gameObject.SetActive(false);
                if (obstacle.projector)
                    obstacle.projector.SetActive(false);
            }
        }

        if (oldVal!=val){
            oldVal=val;
            if (isPushOut){
                // The progress is val - offset. For example, with scale 4 and colNum 1 of 4,
                // offset is 1, so val 1.5 gives progress 0.5.
                tmpVal=Sys.SmoothLerp(lastHeight,maxHeight,val-offset);
                tmpPos=model.localPosition;
                tmpPos.y=tmpVal;
                model.localPosition=tmpPos;
            }else{
                tmpVal=Sys.SmoothLerp(lastHeight,0,val-offset);
                tmpPos=model.localPosition;
                tmpPos.y=tmpVal;
                model.localPosition=tmpPos;
            }
        }else{
            // The offset is recomputed only on frames when val is unchanged, so it stays fixed
            // while a push is animating.
            offset=(obstacle.colNum*1f/(Obstacle.collection.Length*1f))*scale;
        }
    }
    public static void PushIn(float v){
        isPushOut=false;
        val=v;
    }
    public static void PushOut(float v){
        isPushOut=true;
        val=v;
    }
    public void Start(){
        // Obstacles spawned while pushed out start at full height instead of animating up.
        if (isPushOut){
            float tmpVal=maxHeight;
            Vector3 tmpVec = model.localPosition;
            tmpVec.y=tmpVal;
            model.localPosition=tmpVec;
        }
        oldVal=val;
        isPushOutFlag=isPushOut;
    }
}
