/*
 * Activates one random boost node in each whole second where the timer is past 10 and divisible by
 * BoostSummonRatio. The flag stops repeats within that second and resets outside it, so a ratio of
 * 5 summons once during 15.x.
 */
using UnityEngine;

public class BoostManager : MonoBehaviour {

	public GameObject[] boostNodes;
	public float BoostSummonRatio;
	private bool isNewlyPowerUpSummoned;

	// Update is called once per frame
	void Update () {

		if (Timer.myTimer > 10 && (int)Timer.myTimer % BoostSummonRatio == 0) {

			if(!isNewlyPowerUpSummoned)
			{
				isNewlyPowerUpSummoned = true;
				SummonPowerUp();
			}
		}
		else{
			isNewlyPowerUpSummoned = false;
		}
	}

	void SummonPowerUp()
	{
		boostNodes [RandomInt ()].SetActive (true);
	}

	public void UnsummonPowerUp(GameObject gmo)
	{
		gmo.SetActive (false);
	}

	int RandomInt()
	{
		return Random.Range (0, boostNodes.Length);
	}


}
