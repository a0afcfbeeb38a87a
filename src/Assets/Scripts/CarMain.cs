/*
 * Drives one car, player or AI, through its Rigidbody. FixedUpdate measures the signed slip angle
 * between the velocity and the car's facing, adds spin torque and drag through Positive or
 * Negative, and moves the steering helper transforms. While the game is on, it also applies
 * throttle force and steering torque. Update turns the same state into effects: smoke, a gear
 * number, an rpm value, backfire, and values sent to the attached CarSoundScript. Awake must run
 * before Start, because Start's spec lookup reads lManager.
 */
using UnityEngine;
using System.Xml.Serialization;

public class CarMain : MonoBehaviour
{
	//CAR VARIABLES IN INSPECTOR
	private Rigidbody rBody;
	public float finalWheelPosition = -90;
	private GameObject _car;
	public int CollisionStatus = 4;
	private Vector3 wheelPivotTurner;
	private float rotationTimerValue;
	public Vector3 targetDummy3Lerp, dummy3PosA;
	private float tD2SlaveDivider;
	public float camLockValue;
	//CARDEPLOYED
	public float CardeploymentHeight = 1.5f;
	private bool CarDeployed = true;
	public GameObject SlipPrefab;
	public bool AICar;
	public Transform tireFR, tireFL, tireRR, tireRL;
	public Transform tireFRS, tireFLS, tireRRS, tireRLS;
	public Transform tireFLDummy, tireFRDummy;
	public float tireOrientation;
	public float wheelPositionTest;
	public float finalWheelPositionValue;
	// Input storage variables.
	public float throttle, rotation;
	private float acceleration, wheelRotation;
	public float steeringWheelRotation;
	// AI variables.
	public float aiSteer, aiThrottle;
	// Misc variables.
	public float speed;
	//Routes
	public Vector3 headingVector;
	public Vector3 targetVector;
	public Transform targetDummy, targetDummy2, targetDummy2Slave, targetDummy3;
	public float CarSpinAngle;
	public float CarSpinAnglePositive;
	public Vector3 testCross;
	//RPM SYSTEM
	public bool rpmReset;
	public float rpm;
	public float rpmDamping;
	public int gearBox;
	public float rpmGearRatio;
	//GEARS
	private int gear1SpeedLimitMin, gear1SpeedLimitMax, gear2SpeedLimitMin, gear2SpeedLimitMax;
	//EFFECT     
	public GameObject[] exhaust;
	public ParticleSystem smokey;
	private float nosValue = 135f;
	//GameApi
	private LevelManager lManager;
	//CAROBJ
	public int carType;
	//MISC
	private CarSoundScript sSrp;
	private bool isRotating;
	private int skid;
	public bool changeSlide;
	private float velocity, rpmCurrent, rpmMax;
	private float skidSWITCH;
	//Mobile
	private float particleDevideRatio = 1;
	
	
	
	
	
	
	
	void Awake()
	{
		_car = gameObject;
		rBody = _car.rigidbody;
		lManager = GameObject.Find ("LevelManager").GetComponent<LevelManager>();
		// Divider for the slave dummy's forward offset set in FixedUpdate: 1.475 with the front
		// camera, else 1.85. At 10 m/s the offset is about 6.78 or 5.41.
		tD2SlaveDivider = ((int)SelectionDataHolder.cameraC == (int)SelectionDataHolder.camSettings.frontCam ? 1.475f : 1.85f);
	}
	
	
	void Start () {
		wheelPivotTurner = new Vector3(40,0,0);
		sSrp = gameObject.GetComponent<CarSoundScript>();
		//Mobile 
		ParticleRateControl();

		// carType must be set before CarSpecAssignFunction, which uses it to index CarSpecksList.
		carType = (int) (gameObject.GetComponent<CarDataCard>().racerType);
		sSrp.intCar = carType;
		CarSpecAssignFunction ();
		if(!AICar){
			// Only player cars fetch the spawned target, and only they call
			// targetDummy3PositionLerp, which moves it.
			targetDummy3 = GameObject.Find("TargetDummy(Clone)").transform;
		}
		camLockValue=EaseCamFunc(camLockValue);
		for(float i = 0; i > CollisionStatus; i++)
		{
			camLockValue++;
		}
	}
	
	/// <summary>
	/// Scales the smoke rates set in CreateSmoke: none gives 0, half 0.5, full 1. Any other value
	/// leaves the default of 1.
	/// </summary>
	void ParticleRateControl()
	{
		Debug.Log (SelectionDataHolder.qualityControl);
		switch(SelectionDataHolder.qualityControl)
		{
		case SelectionDataHolder.FXQuality.none:
			particleDevideRatio = 0;
			break;
		case SelectionDataHolder.FXQuality.half:
			particleDevideRatio = 0.5f;
			break;
		case SelectionDataHolder.FXQuality.full:
			particleDevideRatio = 1.0f;
			break;
		}
	}
	
	void Update ()
	{
		CreateSmoke();
		Gears ();
		RpmGenerator ();
		// Hides this mode's backfire object every frame. RPMLimitter may show it again below, so a
		// backfire stays visible until the next Update.
		exhaust [LevelData.CarMode].SetActive (false);
		// RpmGenerator has just clamped rpm to 10..50, so this exact match fires when rpm sits at
		// the top of that range.
		if (rpm == 50)
		{
			RPMLimitter();
		}
		CarRotationTimer ();
		// Steering shifts front-wheel yaw around the -90 base: rotation 1 gives -40 and -1 gives
		// -140.
		finalWheelPositionValue = finalWheelPosition + (rotation * 50);
		// Sound value example: rpm 40 at speed 15 gives 40 + 5 * 0.3 = 41.5, with volume 1.15.
		sSrp.soundVAl = rpm + ((speed / 3) * 0.3f);
		sSrp.volumeSetter = 1 + (speed / 100);
		SkidSounds();
	}
	
	
	
	
	
	/// <summary>
	/// Adds 5 per CarMode step to the spec values. AI cars lose an integer 0..2 of acceleration and
	/// gain 0 or 1 of steering, because integer Random.Range excludes its maximum.
	/// </summary>
	void CarSpecAssignFunction()
	{
		//MaxSpeed
		acceleration = lManager.CarSpecksList[carType].speed + LevelData.CarMode * 5;
		//Steering
		wheelRotation = lManager.CarSpecksList[carType].handling + LevelData.CarMode * 5;
		if(AICar)
		{
			acceleration = acceleration - Random.Range(0,3);
			Debug.Log (acceleration.ToString () + _car.name);
			wheelRotation = wheelRotation + Random.Range (0, 2);
		}
	}
	
	/// <summary>
	/// Ramps steering strength between 0 and 1 at 3 per second, so full throttle reaches 1 in about
	/// a third of a second. A throttle strictly between 0 and 1 passes both tests, so the value
	/// stays where it is.
	/// </summary>
	void CarRotationTimer()
	{
		if(throttle < 1)
		{
			rotationTimerValue = rotationTimerValue - (Time.deltaTime*3);
			if(rotationTimerValue <= 0)
			{
				rotationTimerValue = 0;
			}
		}
		
		if(throttle > 0)
		{
			rotationTimerValue = rotationTimerValue + (Time.deltaTime*3);
			if(rotationTimerValue >= 1)
			{
				rotationTimerValue = 1;
			}
		}
	}
	
	void OnRoadChecker()
	{
		RaycastHit ri;
		Ray ray = new Ray(transform.position, -Vector3.up);
		if (CarDeployed == false)
		{
			if(Physics.Raycast(ray, out ri, CardeploymentHeight)){
				if(ri.collider.tag == "environment"){
				}
			}
		}
		
		if (CarDeployed == true)
		{
			if(Physics.Raycast(ray, out ri, CardeploymentHeight)){
				if(ri.collider.tag == "asphalt"){
				}
			}
		}
	}
	
	/// <summary>
	/// Sets fixed drag, steering and acceleration, replacing the values from CarSpecAssignFunction.
	/// </summary>
	void DeployCar()
	{
		CarDeployed = true;
		rigidbody.drag = 4;
		wheelRotation = 25;
		acceleration = 50;
		
	}
	
	void UnDeployCar()
	{
		CarDeployed = false;
		rigidbody.drag = 1;
		wheelRotation = 70;
		acceleration = 70;
	}
	
	/// <summary>
	/// Example: a 45 degree slip at half quality emits 25 * 0.5 = 12.5 particles per second; 20
	/// degrees or less emits none.
	/// </summary>
	void CreateSmoke()
	{
		if(CarSpinAngle > 40 || CarSpinAngle < -40)
		{
			smokey.emissionRate = 25 * particleDevideRatio;
		}
		else
		{
			if(CarSpinAngle > 20 || CarSpinAngle < -20)
			{
				smokey.emissionRate = 10 * particleDevideRatio;
			}
			else
			{
				smokey.emissionRate = 0 * particleDevideRatio;
			}
		}
	}
	
	/// <summary>
	/// The crash flag is raised only for the player car and only when velocity is above 9, which
	/// means body speed above 18 m/s.
	/// </summary>
	void OnCollisionEnter(Collision col){
		CollisionStatus = 0;
		if(velocity > 9)
		{
			if(!AICar)
			{
				sSrp.carCrashSound = 1;
			}
		}
	}
	
	/// <summary>
	/// The crash flag is cleared only if the exit also happens above that same speed.
	/// </summary>
	void OnCollisionExit(Collision col){
		CollisionStatus = 4;
		if(velocity > 9)
		{
			if(!AICar)
			{
				sSrp.carCrashSound = 0;
			}
		}
	}
	
	/// <summary>
	/// Handles negative slip. The thresholds add up: at -120 both torque blocks run, so a player
	/// car gets speed + 2 * speed torque and an AI car 1.5 * speed, with drag 3 and skid 2. A zero
	/// angle reaches here but changes nothing.
	/// </summary>
	void Negative () {
		if (CarSpinAngle <0)
		{
			rBody.drag = 1;
			skid = 0;
			if(CarSpinAngle < -50)
			{
				rBody.AddTorque (-_car.transform.up * speed, ForceMode.Acceleration);
				rBody.drag = 1;
				skid = 1;	
			}
			
			if(CarSpinAngle < -100)
			{
				rBody.drag =3;
				skid = 2;
				if(!AICar)
				{
					rBody.AddTorque (-_car.transform.up * speed * 2, ForceMode.Acceleration);
				}
				else
				{
					rBody.AddTorque (-_car.transform.up * speed / 2, ForceMode.Acceleration);
				}
			}
			
			if(CarSpinAngle < -150)
			{
				rBody.drag =5;
			}
		}
		
	}
	// rotate right
	void Positive () {
		// Mirror of Negative for positive slip, with the torque direction flipped.
		if (CarSpinAngle >0)
		{
			rigidbody.drag = 1;
			skid = 0;
			if(CarSpinAngle > 50)
			{
				rBody.AddTorque (_car.transform.up * speed, ForceMode.Acceleration);
				rBody.drag =1;
				skid = 1;	
			}
			
			if(CarSpinAngle > 100)
			{
				rBody.drag =3;
				skid = 2;
				if(!AICar)
				{
					rBody.AddTorque (_car.transform.up * speed * 2, ForceMode.Acceleration);
				}
				else
				{
					rBody.AddTorque (_car.transform.up * speed / 2, ForceMode.Acceleration);
				}
			}
			
			if(CarSpinAngle > 150)
			{
				rBody.drag =5;
			}
		}
		
	}
	
	/// <summary>
	/// Start applies this once, doubling the inspector value.
	/// </summary>
	float EaseCamFunc(float camLockValue)
	{
		return camLockValue * 2;
	}
	
	/// <summary>
	/// velocity is half the body speed. Skidding widens gear 1 to 9 and moves the start of gear 2
	/// to 15. The bounds are exclusive, so values such as 9 when not skidding, exactly 25, or 50
	/// and above keep the previous gear and ratio. Example: velocity 30 gives gear 3, ratio 39,
	/// pitch 1.2.
	/// </summary>
	void Gears(){
		rpmReset = false;
		if (skid == 0)
		{
			gear1SpeedLimitMin = 1;
			gear1SpeedLimitMax = 7;
			gear2SpeedLimitMin = 11;
			gear2SpeedLimitMax = 25;
		}
		
		if(skid == 1 || skid == 2)
		{
			gear1SpeedLimitMin = 1;
			gear1SpeedLimitMax = 9;
			gear2SpeedLimitMin = 15;
			gear2SpeedLimitMax = 25;
		}
		
		if(velocity > gear1SpeedLimitMin && velocity < gear1SpeedLimitMax)
		{
			gearBox = 1;
			rpmGearRatio = velocity * 2;
			sSrp.soundPitch = 1;
		}
		
		if(velocity > gear2SpeedLimitMin && velocity < gear2SpeedLimitMax)
		{
			gearBox = 2;
			rpmReset = true;
			rpmGearRatio = velocity * 2;
			sSrp.soundPitch = 1.1f;
		}
		if(velocity > 25 && velocity < 36)
		{
			gearBox = 3;
			rpmReset = true;
			rpmGearRatio = velocity * 1.3f;
			sSrp.soundPitch = 1.2f;
		}
		
		if(velocity > 36 && velocity <46)
		{
			gearBox = 4;
			rpmReset = true;
			rpmGearRatio = velocity * 1.15f;
			sSrp.soundPitch = 1.3f;
		}
		
		if(velocity > 46 && velocity < 50)
		{
			gearBox = 5;
			rpmReset = true;
			rpmGearRatio = velocity;
			sSrp.soundPitch = 1.4f;
		}
		
		if(velocity <= 0.5)
		{
			gearBox = 0;
			rpmReset = false;
		}
	}
	
	/// <summary>
	/// Rolls 2 out of 0..3, a one-in-four chance of backfire. Lowering rpmMax makes the next
	/// FixedUpdate clamp pull rpm from 50 down to 45.
	/// </summary>
	void RPMLimitter(){
		int backfireRoll = Random.Range(0,4);
		if(backfireRoll == 2)
		{
			exhaust [LevelData.CarMode].SetActive (true);
			if(SelectionDataHolder.IsSoundOn){
				FMOD_StudioSystem.instance.PlayOneShot ("event:/DFF/Exhaust", transform.position);
			}
		}
		rpmMax =45;
	}
	
	
	/// <summary>
	/// rpm rises by 6 * speed per second. In gears 2 to 5, rpmReset replaces rpm with last frame's
	/// rpmDamping, which is 20% of the way toward rpmGearRatio. Example: rpm 30 and ratio 39 give
	/// 31.8.
	/// </summary>
	void RpmGenerator(){
		rpmMax = 50;
		rpm = rpm + (Time.smoothDeltaTime * speed * 6);
		if(rpmReset == true)
		{
			rpm = rpmDamping;
		}
		rpm = Mathf.Clamp(rpm, 10, 50);
		if(gearBox == 1)
		{
			rpmCurrent = 20;
		}
		rpmDamping = Mathf.Lerp (rpm, rpmGearRatio, 0.2f);
	}
	
	void Speedometer () {
		// Example: 30 m/s gives 900 / 150 = 6.
		sSrp.speedSignVal = rBody.velocity.sqrMagnitude / 150;
	}
	
	/// <summary>
	/// With arrow steering, right wins when both flags are set, and torque scales with
	/// rotationTimerValue. AI steering torque applies only while isRotating is false.
	/// </summary>
	void CarMovement(){
		if (AICar == false)
		{
			rBody.AddForce(transform.forward * acceleration * throttle, ForceMode.Acceleration);
			if(SelectionDataHolder.controller == SelectionDataHolder.ControlType.steeringArrow)
			{
				if(GameManager.turnRight == true)
				{
					rBody.AddTorque(transform.up * wheelRotation * rotationTimerValue, ForceMode.Acceleration);
				}
				else if(GameManager.turnLeft == true)
				{
					rBody.AddTorque(-transform.up * wheelRotation * rotationTimerValue, ForceMode.Acceleration);
				}
			}
			else if(SelectionDataHolder.controller == SelectionDataHolder.ControlType.steeringWheel)
			{
				rBody.AddTorque(transform.up * rotationTimerValue * rotation * wheelRotation, ForceMode.Acceleration);
			} 
		}
		else if (AICar == true)
		{
			rBody.AddForce(transform.forward * acceleration * aiThrottle, ForceMode.Acceleration);
			if (isRotating == false)
			{
				rBody.AddTorque(transform.up * wheelRotation * aiSteer, ForceMode.Acceleration);
			}
		}
	}
	
	
	
	
	
	
	void FixedUpdate()
	{
		// Applies the limit left by the last Update: 50 normally, or 45 after RPMLimitter.
		rpmCurrent = Mathf.Clamp (rpm, 0, rpmMax);
		rpm = rpmCurrent;
		
		// Uses the previous step's speed, since speed is refreshed near the end of this method.
		velocity = speed * 2;
		wheelRotations();
		if (AICar == false)
		{
			targetDummy3PositionLerp();
		}
		
		//CarSpinAngle
		CarSpinAngle = Vector3.Angle(rBody.velocity, rBody.transform.forward * rBody.velocity.magnitude);
		testCross = Vector3.Cross(rBody.velocity, rBody.transform.forward * rBody.velocity.magnitude );
		
		if (testCross.y < 0)
		{
			CarSpinAngle = -CarSpinAngle;
		}
		
		if(CarSpinAngle > 0){
			Positive();
		}
		else{
			Negative();
		}
		
		// Places the helpers ahead by a third of the body speed and turns targetDummy2 against the
		// slip angle.
		targetDummy.transform.localPosition = new Vector3(0, 0, (rigidbody.velocity.magnitude/3));
		targetDummy2.transform.localEulerAngles = new Vector3(0, -CarSpinAngle, 0);
		targetDummy2Slave.transform.localPosition = new Vector3(0, 0, (rigidbody.velocity.magnitude / tD2SlaveDivider));
		// Sideways grip factor: 6.35 at 0 degrees, 1.35 at 90. A lateral speed of 2 at 0 degrees
		// gives a force of -12.7 along right.
		if (AICar && changeSlide)
		{
			//inertiaFactor
			float inertiaFactor = 1.35f + 5 * (Mathf.Pow(Mathf.Cos(CarSpinAngle * Mathf.Deg2Rad), 2.0f));
			//-sidewayVelo* inertiaFactor
			float sidewayVelo = transform.InverseTransformDirection(rBody.velocity).x;
			rBody.AddRelativeForce(Vector3.right * -sidewayVelo * inertiaFactor);
			
		}
		CarSpinAnglePositive = Mathf.Abs(CarSpinAngle);
		// Example: 40 m/s gives speed 10.
		speed = rBody.velocity.magnitude /4; 
		
		if(GameManager.isGameOn == true)
		{
			CarMovement();
			if(AICar==false){
				Speedometer();
			}
		}
	}
	
	/// <summary>
	/// An impulse of 135 forward, plus 400 of downward acceleration for this step.
	/// </summary>
	public void UseNos()
	{
		rBody.AddForce (transform.forward * nosValue, ForceMode.Impulse);
		rBody.AddForce (-transform.up * 400, ForceMode.Acceleration);
	}
	
	//Rotate wheels, carribated
	void wheelRotations(){
		// Each physics step turns the front wheels by speed² / 3 degrees. Rear wheels turn by
		// speed² / 1.5 above speed 3, else a fixed 80 degrees while the game is on. Example: speed
		// 6 gives 12 and 24.
		tireFLDummy.transform.localEulerAngles = new Vector3(40, finalWheelPositionValue, 0);
		tireFRDummy.transform.localEulerAngles = new Vector3(40, finalWheelPositionValue, 0);
		
		Vector3 temp = new Vector3(Mathf.Pow(speed,2.0f), 0, 0);
		
		//Rotate the Wheels
		tireFL.transform.Rotate(temp/3);
		tireFR.transform.Rotate(temp/3);
		tireFLS.transform.Rotate(temp/3);
		tireFRS.transform.Rotate(temp/3);
		
		//do same for rear

		if (speed > 3){
			tireRL.transform.Rotate(temp/1.5f);
			tireRR.transform.Rotate(temp/1.5f);
			tireRLS.transform.Rotate(temp/1.5f);
			tireRRS.transform.Rotate(temp/1.5f);
		}
		
		else if(GameManager.isGameOn)
		{
			tireRL.transform.Rotate(wheelPivotTurner * 2);
			tireRR.transform.Rotate(wheelPivotTurner * 2);
			tireRLS.transform.Rotate(wheelPivotTurner * 2);
			tireRRS.transform.Rotate(wheelPivotTurner * 2);
		}
	}
	
	/// <summary>
	/// skidPitch reads last frame's skidSWITCH. Example: slip 10 at velocity 22 sets 0.69, so the
	/// next pitch is 0.91. Slip within ±1 degree, or velocity of 12 or less, keeps the old value.
	/// </summary>
	void SkidSounds()
	{
		sSrp.skidValue = CarSpinAnglePositive;
		sSrp.skidVelocity = velocity / 10;
		sSrp.skidPitch = skidSWITCH + (velocity / 100);
		if (CarSpinAngle > 1)
		{ 
			if(velocity > 20)
			{
				skidSWITCH = 0.8f - (speed / 100);
			}
			else if(velocity > 15)
			{
				skidSWITCH = 0.75f - (speed / 100);
			}
			else if(velocity > 12)
			{
				skidSWITCH = 0.7f - (speed / 100);
			}
		}
		else if (CarSpinAngle < -1)
		{
			if(velocity > 20)
			{
				skidSWITCH = 0.75f - (speed / 100);
			}
			else if(velocity > 15)
			{
				skidSWITCH = 0.7f - (speed / 100);
			}
			else if(velocity > 12)
			{
				skidSWITCH = 0.65f - (speed / 100);
			}
		}
	}
	
	/// <summary>
	/// Called from FixedUpdate, where Time.deltaTime is the fixed step. At speed 10 with a 0.02
	/// step, each call moves a tenth of the way toward the slave's position and targetDummy2's
	/// rotation.
	/// </summary>
	void targetDummy3PositionLerp(){
		
		
		dummy3PosA = targetDummy2Slave.transform.position;
		targetDummy3Lerp = dummy3PosA;
		targetDummy3.transform.localPosition = Vector3.Lerp(targetDummy3.transform.localPosition, targetDummy3Lerp, Time.deltaTime *speed / 2);
		targetDummy3.transform.localRotation = Quaternion.Lerp(targetDummy3.transform.localRotation, targetDummy2.transform.rotation, Time.deltaTime *speed / 2);
	}
	
	
}
