/*
 * Turns menu audio on or off; the isSoundOn flag makes repeated calls do nothing instead of
 * stopping or restarting the emitter again.
 */
using UnityEngine;

public class MenuSoundScript : MonoBehaviour {


	public GameObject soundObject;
	public FMOD_StudioEventEmitter emitter;

	bool isSoundOn = true;

	public void SoundOff()
	{
		if(isSoundOn == true)
		{
			soundObject.SetActive(false);
			emitter.Stop();
			isSoundOn = false;
		}
	}

	public void SoundOn()
	{
		if(isSoundOn == false)
		{
			soundObject.SetActive(true);
			emitter.Play();
			isSoundOn = true;
		}
	}

}
