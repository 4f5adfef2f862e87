using UnityEngine;

[System.Serializable]
public class ShadowPlane : MonoBehaviour{

    [System.NonSerialized]
    public static bool visibleState=true;

    private bool oldVisibleState;

    public void Start(){
        oldVisibleState=!visibleState;
    }
    public void Update () {
        if (oldVisibleState!=visibleState){
            GetComponent<Renderer>().enabled=visibleState;
            oldVisibleState=visibleState;
        }
    }
    public static void TurnOff(){
        visibleState=false;
    }
    public static void TurnOn(){
        visibleState=true;
    }
}
