using UnityEngine;

public class AICarController : MonoBehaviour {

	public float steerAngle = 30f;
	private CarMain carMain;
	private WayPointManager wpMan;

	void Awake ()
	{
		carMain = GetComponent<CarMain>();
	}

	void Start ()
	{
		wpMan = FindObjectOfType<WayPointManager>();
	}

	void FixedUpdate ()
	{
		Vector3 target = transform.InverseTransformDirection(wpMan.NextWayPoint(gameObject).position - transform.position);
		float angle = Mathf.Atan2(target.x, target.z) * Mathf.Rad2Deg;
		carMain.aiSteer = Mathf.Clamp(angle / steerAngle, -1, 1);
		// Full throttle while the way point is within the steering angle, none at twice it, so the car turns in to it rather than circling it.
		carMain.aiThrottle = Mathf.Clamp01(2 - Mathf.Abs(angle) / steerAngle);
	}

	public void GameOverAI ()
	{
		carMain.aiSteer = 0;
		carMain.aiThrottle = 0;
		enabled = false;
	}
}
