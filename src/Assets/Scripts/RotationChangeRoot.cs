/*
 * Serializable wrapper around one GameObject. The track scenes put a way point root here.
 */
using System;
using UnityEngine;

[Serializable]
public class RotationChangeRoot
{
	public GameObject RotatableObjects;
}
