/*
 * Turns a pickup to match the camera each frame. When a car's child collider enters it, it gives
 * that car's BoostControl one nitro charge or adds 15 wheel HP to the survival ranking manager. It
 * then hands itself back to BoostManager. Start chooses the ranking component by game mode.
 */
using UnityEngine;


public class PowerUps : MonoBehaviour 
{
	public enum powerUpType
	{
		tireBooster,
		nosBooster
	}
	
	private RankingScript RScript;
	private SE_RankingManager R2Script;
	private BoostControl bControl;
	private BoostManager bManager;
	public GameObject mainCam;
	private Transform boosterTransform;
	public powerUpType boosterType;
	
	
	void Start () 
	{
		if(SelectionDataHolder.mode==SelectionDataHolder.SelectedMode.survival){
			R2Script = GameObject.Find("SE_RankingManager").GetComponent<SE_RankingManager>();
		}
		else{
			RScript = GameObject.Find("RankingManager").GetComponent<RankingScript>();
		}
		mainCam = GameObject.FindGameObjectWithTag("Camera");
		bManager = GameObject.Find("BoostManager").GetComponent<BoostManager>();
		boosterTransform = transform;
	}
	
	void Update()
	{
		boosterTransform.rotation = mainCam.transform.rotation;
	}
	
	void OnTriggerEnter(Collider col)
	{
		// The tag and BoostControl are read from the collider's parent.
		if(col.gameObject.transform.parent.tag == "Enemy" || col.gameObject.transform.parent.tag == "Player")
		{
			if(boosterType == powerUpType.nosBooster)
			{
				bControl = col.gameObject.transform.parent.GetComponent<BoostControl>();
				bControl.nosCount++;
				bManager.UnsummonPowerUp(gameObject);
			}
			else if(boosterType == powerUpType.tireBooster)
			{
				R2Script.wheelHp += 15;
				bManager.UnsummonPowerUp(gameObject);
			}
		}
	}
}
