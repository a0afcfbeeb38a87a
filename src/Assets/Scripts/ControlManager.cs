/*
 * Turns player input into steering for the active car. Awake reads the chosen controller and
 * throttle mode, and Start fetches the player's ThrottleAndSteerControl, which Update drives
 * directly from wheelRotValue when the steering-wheel controller is selected. While the game is
 * on, Update shows or hides the arrow buttons. It also maps mouse presses (non-mobile platforms)
 * or touches (iOS and Android) on those arrows to the static GameManager.turnLeft and turnRight
 * flags, which GameManager's FixedUpdate turns into a steer value. ActivateControls, called once
 * the intro flag finishes, rescales, places and shows the arrows.
 */
using UnityEngine;

public class ControlManager : MonoBehaviour 
{
	/// <summary>
	/// Target width-to-height ratio the arrow sizes are authored for; Scaler stretches their height
	/// by actualRatio divided by this value.
	/// </summary>
	public float desiredRatio = 1f;
	
	private float minVal = -1f;
	private float maxVal = 1f;
	
	/// <summary>
	/// Static so other scripts can read the selection without a reference; Awake sets it from
	/// SelectionDataHolder.
	/// </summary>
	static public int ControlType;
	static public bool isAutoThrottle;
	
	public GUITexture lArrow, rArrow;
	public GUITexture steeringWheelBase, steeringWheelTop;
	
	private GameObject _player;
	private ThrottleAndSteerControl TnSControl;
	private BoostControl bControl;
	
	public GameManager gMan;
	
	private float actualRatio;
	
	private float screenHeight;
	private float screenWidth;
	
	private float scaledY;
	/// <summary>
	/// Steering input passed to SteerControl in Update for the wheel controller; it eases back
	/// toward zero whenever CanSteer is false.
	/// </summary>
	public float wheelRotValue;
	
	//STEERING WHEEL THINGS
	private bool _canSteer; // if true it can Steer(TOUCH) otherwise you can't
	
	public bool CanSteer
	{
		get { return _canSteer;}
		set { _canSteer = value;}
	}
	
	private float originalX; // the steering wheel's first position
	private float originalMouseX; // first mouse pos
	/// <summary>
	/// Half the pixel width of the wheel's inset, so adding it to xMin puts originalX on the
	/// wheel's horizontal centre.
	/// </summary>
	private float halfBarWidth;
	
	//END 
	
	private Vector2 startPos = Vector2.zero;
	/// <summary>
	/// Id of the touch that grabbed the wheel, or -1 when no touch holds it.
	/// </summary>
	private int fingerId = -1;
	private Touch tempTouch;
	
	void Awake()
	{
		screenHeight = Screen.height;
		screenWidth = Screen.width;
		// Float division, so a 1920x1080 screen gives about 1.778.
		actualRatio = screenWidth/screenHeight;
		
		ControlType = (int)SelectionDataHolder.controller;
		isAutoThrottle = Extentions.IntToBool((int)SelectionDataHolder.throttle);
		
		// Removed again in LapReset and OnDestroy so the static event stops invoking this
		// component once it is gone.
		EventManager.LapReset += LapReset;
		
	}
	
	void Start()
	{
		// Requires GeneralInitializer.activePlayer to be assigned before this Start runs.
		TnSControl = GeneralInitializer.activePlayer.GetComponent<ThrottleAndSteerControl>();
		bControl = GeneralInitializer.activePlayer.GetComponent<BoostControl>();
		
		halfBarWidth = (steeringWheelTop.pixelInset.xMax - steeringWheelTop.pixelInset.xMin)/2;
	}
	
	/// <summary>
	/// Divides y by desiredRatio/actualRatio and also stores the result in scaledY. With
	/// desiredRatio 1 on a 16:9 screen, a y of 0.1 becomes about 0.178; on a screen that matches
	/// desiredRatio it is unchanged.
	/// </summary>
	private Vector3 Scaler (Vector3 scaleCandidate)
	{
		Vector3 temp = scaleCandidate;
		temp.y = temp.y / (desiredRatio / actualRatio);
		scaledY = temp.y;
		
		return temp;
	}
	
	private int TestPixelRead (Vector3 temp)
	{
		return (int)(temp.y * screenHeight / 2 + scaledY * screenHeight);
	}
	
	/// <summary>
	/// Converts a scaled height to a pixel offset and truncates: y 0.178 on a 1080-pixel screen
	/// gives 0.178*1080/1.75 ≈ 109.8, so 109.
	/// </summary>
	private int ScaleToPixel (Vector3 scale2)
	{
		return (int)(scale2.y * screenHeight / 1.75f);
	}
	
	private void LapReset()
	{
		// Removing a handler that is not subscribed does nothing, so OnDestroy can safely repeat
		// this.
		EventManager.LapReset -= LapReset;
	}
	
	void OnDestroy()
	{
		EventManager.LapReset -= LapReset;
	}
	
	/// <summary>
	/// Each call applies Scaler to the arrows' current scale, so a second call stretches them
	/// further.
	/// </summary>
	public void ActivateControls ()
	{
		lArrow.transform.localScale = Scaler (lArrow.transform.localScale);
		rArrow.transform.localScale = Scaler (rArrow.transform.localScale);
		
		// Zero width and height in the inset leave the arrow's size to its transform scale; only
		// the vertical offset is added.
		lArrow.pixelInset = new Rect (0, ScaleToPixel (lArrow.transform.localScale), 0, 0);
		rArrow.pixelInset = new Rect (0, ScaleToPixel (rArrow.transform.localScale), 0, 0);
		
		// Moves the right arrow near the right edge in viewport units, keeping its y and z.
		rArrow.transform.position = new Vector3 (0.92f, rArrow.transform.position.y, rArrow.transform.position.z);
		
		lArrow.guiTexture.enabled = true;
		rArrow.guiTexture.enabled = true;
		
	}

	/// <summary>
	/// Moves wheelRotValue a fixed fraction toward zero per call: with a 0.02 fixed step that is
	/// 16%, so 1 becomes 0.84, then about 0.71. Because it is called from Update, the rate is per
	/// call rather than per second.
	/// </summary>
	private void WheelLerp()
	{
		wheelRotValue = Mathf.Lerp (wheelRotValue, 0, (Time.fixedDeltaTime * 8));
	}

	
	private void MouseControl()
	{
		// MOUSE INPUT
		if (!GameManager.isGamePaused) 
		{
			if(Input.GetMouseButton(0))
			{
				// Flags are only set here while the button is held and stay set until it is
				// released.
				if (SelectionDataHolder.controller == SelectionDataHolder.ControlType.steeringArrow)
				{
					// LEFT
					if (lArrow.HitTest(Input.mousePosition))
					{
						GameManager.turnLeft = true;			
					}//if
					
					// RIGHT
					if (rArrow.HitTest(Input.mousePosition))
					{
						GameManager.turnRight = true;
					}//if
				}//controller - Arrows

			}//if mouse left button is down
			
			else
			{
				// Releasing the button clears every input flag and lets the wheel return to
				// centre.
				GameManager.turnRight = false; 
				GameManager.turnLeft = false;
				GameManager.throttleUp = false;
				
				CanSteer = false;
				WheelLerp ();

			}//else
		}// if game is NOT Paused
	}//MouseControl() - PC Only
	
	/// <summary>
	/// Hides both arrows while paused; when unpaused it shows them only for the arrow controller
	/// and otherwise leaves them as they are.
	/// </summary>
	private void GUIActivationManager()
	{
		if (GameManager.isGamePaused)
		{
			lArrow.guiTexture.enabled = false;
			rArrow.guiTexture.enabled = false;
		} 
		else 
		{			
			if (SelectionDataHolder.controller == SelectionDataHolder.ControlType.steeringArrow)
			{
				lArrow.guiTexture.enabled = true;
				rArrow.guiTexture.enabled = true;
			}
		}
	}//GUIActivationManager()
	

  	void Update() 
	{
		
		// Wheel steering skips GameManager's turn flags and goes straight to the car every frame.
		if (SelectionDataHolder.controller == SelectionDataHolder.ControlType.steeringWheel)
		{
			TnSControl.SteerControl(wheelRotValue);
		}
		
		// Centring runs on every frame in which no touch holds the wheel, on all platforms.
		if (!CanSteer)
		{
			WheelLerp ();
		}
		
		if (GameManager.isGameOn)
		{
			
			GUIActivationManager();
			
			
			// 1 IF PLATFORM IS NOT IOS OR ANDROID
			if (Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.Android)
			{
				// enabled only for PC/WEB
				MouseControl ();
				
			}// OTHER PLATFORMS THAN ANDROID and IOS
			
			// 2 IF PLATFORM IS IOS OR ANDROID
	  		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) 
			{
				
				// While paused, touches are ignored and the turn flags keep their values.
				if (!GameManager.isGamePaused) 
				{
					
					// With no touches, the else branch releases the wheel so it centres.
					if (Input.touchCount > 0) // minimum 1 touch
					{
						
		   					int count = Input.touchCount; //recover count of current active touches
							
							// an arrow turns while any touch holds it
							GameManager.turnRight = false;
							GameManager.turnLeft = false;
		   					for (int i = 0; i < count; i++) 
							{
								
		     					Touch touch = Input.GetTouch (i);	// get data of every touch
								
								//STEERING WHEEL
								if (steeringWheelTop.HitTest (touch.position) && touch.phase == TouchPhase.Began) 
								{
									// A touch that begins on the wheel takes it, recording the
									// wheel centre, the touch start point and the finger id.
									CanSteer = true;
									originalX = steeringWheelTop.pixelInset.xMin + halfBarWidth;
									startPos = touch.position;
									fingerId = touch.fingerId;
									
								}//if
								
								// Any touch ending over the wheel releases it, not only the one
								// whose id was stored.
								if (steeringWheelTop.HitTest (touch.position) && touch.phase == TouchPhase.Ended) 
								{
									CanSteer = false;
									fingerId = -1;
								}//if
								
								//RIGHT ARROW
								if (rArrow.HitTest (touch.position)) 
								{
									GameManager.turnRight = true;
								}
			         			// Checked after the hit test above, so a finger lifting off the
			         			// arrow clears the flag in the same frame it was set.
			         			if (rArrow.HitTest (touch.position) && touch.phase == TouchPhase.Ended) 
								{
									GameManager.turnRight = false;
								}
								
								//LEFT ARROW
								if (lArrow.HitTest (touch.position)) 
								{
									GameManager.turnLeft = true;
								}
			         			if (lArrow.HitTest (touch.position) && touch.phase == TouchPhase.Ended) 
								{
									GameManager.turnLeft = false;
								}
								
		   					}//for
					} 
					
					else 
					{
						//STEERING WHEEL
						CanSteer = false;
					}
					
				}
			
			}//PLATFORM SELECTION

		}//if game is On

	}//void Update

}
