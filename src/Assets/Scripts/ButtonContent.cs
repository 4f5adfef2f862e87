/*
 * Holds per-button data: two textures plus scale, position and alpha adjustments.
 */
using System;
using UnityEngine;

[System.Serializable]
public class ButtonContent
{
    public Texture texNormal;
    public Texture texActive;
    public float scaleOffset = 1f;
    public Vector2 posOffset;
    public float alphaScale = 1f;
}
