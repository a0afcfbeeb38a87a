/*
 * Serializable pair of a material and its textures.
 */
using System;
using UnityEngine;

[Serializable]
public class MaterialChangeNode
{
    public Material changeMat;
    public Texture2D[] textureArray;
}
