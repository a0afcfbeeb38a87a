/*
 * On click, moves the button to pointB and back for a press effect, then picks the next step from
 * the selected mode. Tournament resets the level counter and loads the next level, survival stops
 * without a fade or a load, and every other mode fades out and loads scene index 2.
 */
using UnityEngine;
using System.Collections;

public class MenuStartButton : MonoBehaviour {

	public FadeInOutScript fMan;
	public LevelSelectionMenu lSelect;
	public LevelManager lMan;
	Transform btnTransform;
	public Vector3 pointB;
	Vector3 pointA;

	void Start () 
	{
		 fMan = GameObject.Find("FadeManager").GetComponent<FadeInOutScript>();
		lMan = GameObject.Find("LevelManager").GetComponent<LevelManager>();

		// The starting position is recorded once, so the press animation always returns to where
		// the button started.
		pointA = transform.position;
	}

	IEnumerator OnMouseDown() 
	{
			yield return StartCoroutine(MoveObject(transform, pointA, pointB, 0.1f));
			yield return StartCoroutine(MoveObject(transform, pointB, pointA, 0.1f));

			lMan.ChangeRaceType();
			if(SelectionDataHolder.mode != SelectionDataHolder.SelectedMode.survival)
			fMan.StartFade(new Color(0.431f, 0.431f, 0.431f, 1.0f), 1.5f);
			
			if(SelectionDataHolder.mode == SelectionDataHolder.SelectedMode.tournament)
			{
				LevelManager.CurrentLevelofGame = 0;
				StartCoroutine(lMan.LoadNextLevel());
			}
			else if(SelectionDataHolder.mode == SelectionDataHolder.SelectedMode.survival)
			{
				yield break;
			}
			else
			{
				Application.LoadLevel(2);
			}
	}

	IEnumerator MoveObject(Transform thisTransform, Vector3 startPos, Vector3 endPos, float time) 
	{
		float i = 0.0f;
		// For time 0.1 the rate is 10; at 60 frames per second i grows by about 0.17 per frame, so
		// the move takes about six frames, and Lerp clamps the last overshoot to endPos.
		float rate = 1.0f/time;
		while (i < 1.0f)
		{
			i += Time.deltaTime * rate;
			thisTransform.position = Vector3.Lerp(startPos, endPos, i);
			yield return null;
		}
	}
}
