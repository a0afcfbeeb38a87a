/*
 * Records the screen's width and height in pixels once, at Awake.
 */
using UnityEngine;

public class AutoCameraPerspective : MonoBehaviour {

	public float screenX;
	public float screenY;

	void Awake ()
	{
		screenX = Screen.width;
		screenY = Screen.height;
	}
}
