/*
 * Drives one car's engine, skid and collision sound events from public fields that other code
 * fills in, and for the player's car also turns the speed and rev needles. Start picks the events,
 * the InitSounds coroutine starts them a second later and fetches their parameter handles, and
 * Update then pushes the field values and the car's position into them every frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using FMOD;
using FMOD.Studio;

public class CarSoundScript : MonoBehaviour {

    public bool isAiCar;
    public int intCar;
	public FMOD.Studio.EventInstance carEngine1;
	public FMOD.Studio.ParameterInstance carEngine1RPM;
	public FMOD.Studio.EventInstance carSkid;
	public FMOD.Studio.ParameterInstance carSkidVAL;
	public FMOD.Studio.EventInstance carCollision;
	public FMOD.Studio.ParameterInstance carCollisionVAL;
    public float soundVAl, speedSignVal;
    public float soundPitch = 1, volumeSetter = 1, skidValue, skidVelocity, skidPitch, carCrashSound;
    public speedometer sMeter;
    public tachometer tMeter;

    void Start()
    {
        // Only the player's car looks up the needles by object name; an AI car leaves them unset,
        // which Update's matching isAiCar check relies on.
        if (!isAiCar)
        {
            sMeter = GameObject.Find("mph needle").GetComponent<speedometer>();
            tMeter = GameObject.Find("rpm needle").GetComponent<tachometer>();
        }
		carCollision = FMOD_StudioSystem.instance.GetEvent("event:/DFF/Collision");
		carSkid = FMOD_StudioSystem.instance.GetEvent("event:/DFF/Skid");
        // Only 0 and 1 pick an engine event; any other value leaves carEngine1 unassigned.
        if (intCar == 0)
			carEngine1 = FMOD_StudioSystem.instance.GetEvent("event:/DFF/Sahin Engine");
        else if (intCar == 1)
			carEngine1 = FMOD_StudioSystem.instance.GetEvent("event:/DFF/Fiesta Engine");
        StartCoroutine(InitSounds());
    }

    IEnumerator InitSounds()
    {
		yield return new WaitForSeconds(1f);
		carEngine1.start();
		carSkid.start();
		carCollision.start();
		carCollision.getParameter("COLLISION",out carCollisionVAL);	
		carCollision.setVolume(0.5f);

		carEngine1.getParameter("RPM",out carEngine1RPM);	
		carEngine1.setVolume(0.5f);
		
		carSkid.getParameter("SKID",out carSkidVAL);	
		carSkid.setVolume(0.5f);
	}
 
     void Update()
     {
		if(SoundManager.isSoundsReady && SelectionDataHolder.IsSoundOn)
		{
			// While this gate holds, the engine plays at volumeSetter (default 1) instead of the
			// 0.5 set in InitSounds.
			carEngine1RPM.setValue(soundVAl);
			carEngine1.setPitch(soundPitch);
			carEngine1.setVolume(volumeSetter);
			
			carSkidVAL.setValue(skidValue);
			carSkid.setVolume(skidVelocity);
			carSkid.setPitch(skidPitch);

			carCollisionVAL.setValue(carCrashSound);
		}
		if(!isAiCar)
		{
			// soundVAl 24 gives 24*5-120 = 0 and 0 gives -120; speedSignVal 12 likewise gives 0.
			tMeter.angle = soundVAl * 5-120;
            sMeter.angle = speedSignVal * 10-120;
		}
		FMOD.Studio._3D_ATTRIBUTES carPistonattributes = FMOD.Studio.UnityUtil.to3DAttributes(this.transform.position);
		carEngine1.set3DAttributes(carPistonattributes);

		FMOD.Studio._3D_ATTRIBUTES skidAttributes = FMOD.Studio.UnityUtil.to3DAttributes(this.transform.position);
		carSkid.set3DAttributes(skidAttributes);
		
		FMOD.Studio._3D_ATTRIBUTES collisionAttributes = FMOD.Studio.UnityUtil.to3DAttributes(this.transform.position);
		carCollision.set3DAttributes(collisionAttributes);
     }

}
