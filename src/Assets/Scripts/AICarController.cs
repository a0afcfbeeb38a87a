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
		carMain.aiSteer = Mathf.Clamp(Mathf.Atan2(target.x, target.z) * Mathf.Rad2Deg / steerAngle, -1, 1);
		carMain.aiThrottle = 1;
	}

	public void GameOverAI ()
	{
		carMain.aiSteer = 0;
		carMain.aiThrottle = 0;
		enabled = false;
	}
}
