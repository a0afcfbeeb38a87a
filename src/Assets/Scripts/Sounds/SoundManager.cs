/*
 * Each frame, collects every CarSoundScript in the scene until all of them have fetched their skid
 * parameter. It then sets isSoundsReady and keeps that list. Pause, resume and release act only on
 * the cars in the last list found.
 */
using UnityEngine;
using FMOD.Studio;

public class SoundManager : MonoBehaviour {

	public static bool isSoundsReady;
	private CarSoundScript[] carSounds = new CarSoundScript[0];

	void Awake ()
	{
		isSoundsReady = false;
	}

	void Update ()
	{
		if (isSoundsReady)
			return;

		carSounds = FindObjectsOfType<CarSoundScript>();
		// Finding no cars counts as not ready, so the search continues.
		isSoundsReady = carSounds.Length > 0;
		foreach (CarSoundScript car in carSounds)
		{
			// The skid parameter is the last one that a car's sound set-up fetches once its events have started.
			isSoundsReady &= car.carSkidVAL != null;
		}
	}

	public void StopAllSounds ()
	{
		PauseAll(true);
	}

	public void StartAllSoundAgain ()
	{
		PauseAll(false);
	}

	void PauseAll (bool paused)
	{
		foreach (CarSoundScript car in carSounds)
		{
			car.carEngine1.setPaused(paused);
			car.carSkid.setPaused(paused);
			car.carCollision.setPaused(paused);
		}
	}

	public void ReleaseAllSoundData ()
	{
		isSoundsReady = false;
		foreach (CarSoundScript car in carSounds)
		{
			foreach (EventInstance e in new EventInstance[] { car.carEngine1, car.carSkid, car.carCollision })
			{
				e.stop(STOP_MODE.IMMEDIATE);
				e.release();
			}
		}
		// Clears the list and disables Update, so no new search starts.
		carSounds = new CarSoundScript[0];
		enabled = false;
	}
}
