/*
 * Sets up a car's visible parts from level settings on any scene except build index 1. The
 * carModObjects entry for the car mode is shown, a wheel set is chosen, and stops turn on for
 * night races. ChangeAgain reapplies mode and wheels from LevelData.TempMod without touching
 * stops.
 */
using UnityEngine;

public class CarModeScript : MonoBehaviour {

    public GameObject[] carModObjects;
    public GameObject[] Wheels;
    public GameObject stops;
    private int mod;

    void Start()
    {
        if (Application.loadedLevel != 1)
        {
            mod = LevelData.CarMode;
            ActivateCurrentMode();
            ActivateWheels();
            ActivateStops();
        }
    }

    void ActivateCurrentMode()
    {
        foreach (var item in carModObjects)
        {
            item.SetActive(false);
        }

        carModObjects[mod].SetActive(true);
    }

    void ActivateStops()
    {
        if (LevelData.RaceTime == TimeOfDay.night)
        {
            stops.SetActive(true);
        }
    }

    void ActivateWheels()
    {
        foreach (var item in Wheels)
        {
            item.SetActive(false);
        }

        // Modes 0–1 use wheels 0–3 and modes 2 and up use the rest; with eight wheels, mode 2
        // shows wheels 4–7.
        for (int i = 0; i < Wheels.Length; i++)
        {
            if (mod < 2 && i < 4)
            {
                Wheels[i].SetActive(true);
            }
            else if (mod >= 2 && i >= 4)
            {
                Wheels[i].SetActive(true);
            }
        }
    }

    public void ChangeAgain()
    {
        mod = LevelData.TempMod;
        ActivateCurrentMode();
        ActivateWheels();
    }
}
