/*
 * Draws a full-screen texture tinted by currentColor and fades that color over time. A finished
 * fade sets GameManager.isFadeComplete, and each new fade starts from the color the last one
 * reached.
 */
using UnityEngine;
using System.Collections;

public class FadeInOutScript : MonoBehaviour {

	public Texture2D fadeTexture;
	public Color currentColor = new Color(0, 0, 0, 0);

	public void StartFade (Color targetColor, float time)
	{
		// Stops any running fade first, so two fades never fight over currentColor.
		StopAllCoroutines();
		StartCoroutine(Fade(currentColor, targetColor, time));
	}

	IEnumerator Fade (Color from, Color to, float time)
	{
		for (float i = 0; i < 1; )
		{
			i += Time.deltaTime / time;
			currentColor = Color.Lerp(from, to, i);
			yield return null;
		}
		GameManager.isFadeComplete = true;
	}

	void OnGUI ()
	{
		if (currentColor.a <= 0)
			return;

		GUI.color = currentColor;
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fadeTexture);
		GUI.color = Color.white;
	}
}
