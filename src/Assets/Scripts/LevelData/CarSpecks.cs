/*
 * A car's speed and handling figures, serializable for the inspector.
 */
using System;
using UnityEngine;

[Serializable]
public class CarSpecks
{
	public float speed;
	public float handling;
}
