/*
 * Plays the intro by sliding a flag texture in from the right edge and across the screen until it
 * is off the left side. It then sets GameManager.isIntroDone and calls
 * ControlManager.ActivateControls once, and OnGUI stops drawing the flag.
 */
using UnityEngine;

public class FlagManager : MonoBehaviour 
{
	
	public Texture2D flag;
	
	private Rect racingFlagRect;
	private float flagAnimation;
	
	private int sWidth;
	private bool isMovingFlag;
	
	private float flagSpeedRatio;
	
	
	private ControlManager cMan;
	
	void Awake()
	{
		sWidth = Screen.width;
		
		// Speed scales with width, so the flag moves 1.2 screen widths per second and passes three
		// widths after about 2.5 seconds on any screen.
		flagSpeedRatio = sWidth/1000f;
		
		isMovingFlag = true;
		
	}
	
	void Start() 
	{

		
		Debug.Log (flagSpeedRatio);
		// Needs a scene object named "ControlManager" carrying that component.
		cMan = GameObject.Find ("ControlManager").GetComponent<ControlManager>();

		racingFlagRect = new Rect(sWidth + flagAnimation, 0, sWidth * 2, Screen.height);
		
	}

	void Update () 
	{
		
		if (isMovingFlag)
		{
			// Keeps the rect two screens wide, its left edge starting at the right screen border.
			racingFlagRect.xMin = flagAnimation + sWidth;		
			racingFlagRect.xMax = flagAnimation + sWidth*3;
			
			flagAnimation -= Time.deltaTime * 1200 * flagSpeedRatio;
			
			if (flagAnimation < -sWidth*3) 
			{
				// Clearing isMovingFlag makes this block, and the ActivateControls call, run only
				// once.
				isMovingFlag = false;
				GameManager.isIntroDone = true;
				cMan.ActivateControls();
			}	
		}
	}
	

	void OnGUI () 
	{
		// When intro is done we don't need flag texture so dont draw
		if (!GameManager.isIntroDone) 
		{
			GUI.DrawTexture (racingFlagRect, flag);
		}
	}
}
