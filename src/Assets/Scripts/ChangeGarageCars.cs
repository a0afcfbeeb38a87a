using UnityEngine;
using System.Collections;

public class ChangeGarageCars : MonoBehaviour {

	public GameObject[] garageCars;

	IEnumerator Start ()
	{
		// MenuScreen.Start sets the car and mod of the mode shown first.
		yield return null;
		StartCoroutine(ActivateGarageCars());
	}

	public IEnumerator ActivateGarageCars ()
	{
		for (int i = 0; i < garageCars.Length; i++)
		{
			garageCars[i].SetActive(i == (int)LevelData.LDCar);
		}
		yield return null;
		garageCars[(int)LevelData.LDCar].GetComponent<CarModeScript>().ChangeAgain();
	}
}
