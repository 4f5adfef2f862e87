using UnityEngine;

//the shadow planes show and hide with the shadow projectors
[System.Serializable]
public class ShadowPlane : ShadowProjector{
}
