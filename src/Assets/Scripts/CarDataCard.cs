/*
 * Marks a car object with the car type it represents.
 */
using UnityEngine;

public class CarDataCard : MonoBehaviour {

	public SelectionDataHolder.Car racerType;
}
