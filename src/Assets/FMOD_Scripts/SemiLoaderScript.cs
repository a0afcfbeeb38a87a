/*
 * Loads scene index 1 asynchronously as soon as it starts, and draws a progress bar on every GUI
 * pass. Start derives a 16:9 height from the screen width and launches GameLoader. GameLoader
 * copies the load progress into levelLoadedRatio each frame, and LoaderBar stretches the full
 * texture over the empty one by that ratio.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SemiLoaderScript : MonoBehaviour {

	private AsyncOperation loading;
	private float levelLoadedRatio;

	private float scrWidth;
	private float scrHeight;
	private float valKay;

	public Texture2D emptyProgressBar;
	public Texture2D fullProgressBar;
	public GUISkin guiSkin;

	// Use this for initialization
	void Start () {
		scrWidth = Screen.width;
		// A 16:9 height taken from the width, so a 1920-wide screen gives 1080.
		scrHeight = scrWidth / 16 * 9;
		valKay = (Screen.height - scrHeight) / 2;
		StartCoroutine (GameLoader ());
	}

	void OnGUI()
	{
		GUI.skin = guiSkin;
		LoaderBar ();
	}

	void LoaderBar()
	{
		GUI.DrawTexture (new Rect (Screen.width / 2 - Screen.width / 4, scrHeight / 2 - scrHeight / 6, Screen.width / 2, scrHeight / 12), emptyProgressBar);
		GUI.DrawTexture (new Rect (Screen.width / 2 - Screen.width / 4, scrHeight / 2 - scrHeight / 6, Screen.width / 2 * levelLoadedRatio, scrHeight / 12), fullProgressBar);
		GUI.Label (new Rect (Screen.width / 2 - Screen.width / 4, scrHeight / 2 - scrHeight / 6, Screen.width / 2, scrHeight / 12), "LOADING", guiSkin.customStyles[7]);
	}

	IEnumerator GameLoader()
	{
		loading = Application.LoadLevelAsync(1);
		
		while(!loading.isDone)
		{
			levelLoadedRatio = loading.progress;
			yield return 0;
		}
	}
}
