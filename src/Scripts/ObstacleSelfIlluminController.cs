/*
 * Tints the material grey according to the parent's roll.
 */
using UnityEngine;

[System.Serializable]
public class ObstacleSelfIlluminController : MonoBehaviour{
    [ExecuteInEditMode]
    private Transform pivot;

    public void Start () {
        this.pivot=transform.parent;
    }

    public void Update () {
        // A roll of 180 gives 0.7, and Lerp clamps to 1 at 100 or more degrees away from 180. For
        // example, a roll of 130 gives t = 0.5 and a tint of 0.85.
        float tmpVal=Mathf.Lerp(0.7f,1,Mathf.Abs(pivot.localEulerAngles.z-180)/180*1.8f);
        GetComponent<Renderer>().material.color=new Color(tmpVal,tmpVal,tmpVal,1);
    }
}
