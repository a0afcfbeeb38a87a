using UnityEngine;
using System.Collections;

public class ChangeGarageCars : MonoBehaviour {

	public GameObject[] garageCars;

	void Start ()
	{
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
