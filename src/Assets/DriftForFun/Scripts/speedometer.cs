using UnityEngine;

// A dial needle: turns to angle.
public class speedometer : MonoBehaviour {

	public float angle;

	void Update ()
	{
		transform.localEulerAngles = new Vector3(0, 0, angle);
	}
}
