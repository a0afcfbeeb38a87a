using UnityEngine;
using System.Collections.Generic;

// The checkpoints of one driving direction: the children of this object, in order, the first being the finish line.
public class WayPointManager : MonoBehaviour {

	public float reachRadius = 12f;
	private RankingScript rScript;
	private SE_RankingManager seScript;
	private Dictionary<GameObject, int> nextWayPoint = new Dictionary<GameObject, int>();

	void Start ()
	{
		if (SelectionDataHolder.mode == SelectionDataHolder.SelectedMode.survival)
		{
			seScript = GameObject.Find("SE_RankingManager").GetComponent<SE_RankingManager>();
		}
		else
		{
			rScript = GameObject.Find("RankingManager").GetComponent<RankingScript>();
		}
	}

	public Transform NextWayPoint (GameObject car)
	{
		int next;
		nextWayPoint.TryGetValue(car, out next);
		return transform.GetChild(next);
	}

	void Update ()
	{
		if (!GameManager.isGameOn)
			return;

		if (seScript != null)
		{
			CheckRacer(seScript.rData.car);
		}
		else
		{
			foreach (RacerData racer in rScript.carInfo.ToArray())
			{
				CheckRacer(racer.car);
			}
		}
	}

	void CheckRacer (GameObject car)
	{
		Transform wayPoint = NextWayPoint(car);
		if (Vector3.Distance(car.transform.position, wayPoint.position) < reachRadius)
		{
			int reached = wayPoint.GetSiblingIndex();
			nextWayPoint[car] = (reached + 1) % transform.childCount;
			if (seScript != null)
				seScript.UpdateRacer(reached, car, reached == 0);
			else
				rScript.UpdateRacer(reached, car, reached == 0);
		}
		if (rScript != null && GameManager.isGameOn)
		{
			// Ranking sorts ascending, so the value grows as the car nears its next checkpoint.
			rScript.UpdateRacerPos(-Vector3.Distance(car.transform.position, NextWayPoint(car).position), car);
		}
	}
}
