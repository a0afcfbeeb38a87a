/*
 * Places and scales this object once at start, from the screen aspect ratio screenX / screenY
 * reported by the camera's AutoCameraPerspective. The five chained bands start at 1.23, and below
 * that the object keeps its scene placement. Two later checks override the band result for narrow
 * ranges inside the 1.58–1.75 band.
 */
using UnityEngine;

public class RacerPos : MonoBehaviour {
	AutoCameraPerspective _autoCam;
	Vector3 racerPos = new Vector3(0.04f, 3.5f, -12.18f);
	Vector3 racerPos1 = new Vector3(-0.33f, 3.4f, -12.18f);
	Vector3 racerPos5x4 = new Vector3(-1.08f, 4.36f, -12.18f);
	Vector3 racerPos4x3 = new Vector3(-1.07f, 4.05f, -12.18f);
	Vector3 racerPos3x2 = new Vector3(-1.13f, 3.5f, -12.18f);
	Vector3 racerPos16x10 = new Vector3(-1f, 3.3f, -12.18f);
	Vector3 racerPos16x9 = new Vector3(-1.14f, 2.8f, -12.18f);
	
	// Use this for initialization
	void Start () {
		_autoCam = GameObject.Find("Main Camera").GetComponent<AutoCameraPerspective>();
		// Both the 5:4 band and the 3:2 band change only the position and keep the current scale.
		if(_autoCam.screenX / _autoCam.screenY >= 1.23f && _autoCam.screenX / _autoCam.screenY < 1.3f){
			this.transform.position = racerPos5x4;
		}
		else if(_autoCam.screenX / _autoCam.screenY >= 1.3f && _autoCam.screenX / _autoCam.screenY < 1.49f){
			this.transform.position = racerPos4x3;
			this.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
		}
		else if(_autoCam.screenX / _autoCam.screenY >= 1.49f && _autoCam.screenX / _autoCam.screenY < 1.58f){
			this.transform.position = racerPos3x2;
		}
		else if(_autoCam.screenX / _autoCam.screenY >= 1.58f && _autoCam.screenX / _autoCam.screenY < 1.75f){
			this.transform.position = racerPos16x10;
			this.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
		}
		else if(_autoCam.screenX / _autoCam.screenY >= 1.75f)
		{
			this.transform.position = racerPos16x9;
			this.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
		}

		// For example, 1024×600 gives about 1.707; it first takes racerPos16x10 at scale 0.5, and
		// this check then replaces it with racerPos at scale 0.6.
		if(_autoCam.screenX / _autoCam.screenY >= 1.7f && _autoCam.screenX / _autoCam.screenY < 1.71f){
			this.transform.position = racerPos;
			this.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
		}
		// 800×480 gives about 1.667 and ends up at racerPos1 with scale 0.6.
		if(_autoCam.screenX / _autoCam.screenY >= 1.65f && _autoCam.screenX / _autoCam.screenY < 1.68f){
			this.transform.position = racerPos1;
			this.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
		}
	}
}
