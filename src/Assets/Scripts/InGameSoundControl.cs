/*
 * Deactivates the assigned sound object when the sound setting is off.
 */
using UnityEngine;

public class InGameSoundControl : MonoBehaviour 
{
	public GameObject sGmo;
	
	void Awake()
	{
		if (!SelectionDataHolder.IsSoundOn)
		{
			sGmo.SetActive (false);
		}
		
	}
}
