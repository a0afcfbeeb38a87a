/*
 * Serializable container holding a list of MaterialChangeNode entries.
 */
using System;
using UnityEngine;
using System.Collections.Generic;


[Serializable]
public class MaterialChangeRoot
{
    public List<MaterialChangeNode> textureList = new List<MaterialChangeNode>();
}
