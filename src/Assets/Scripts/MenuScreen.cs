/*
 * Cycles through menu images whose index is also the selected game mode, so the image array must
 * follow the order of SelectionDataHolder.SelectedMode. Each change writes the mode, then
 * refreshes level data, the garage cars and the saved last-played mode.
 */
using UnityEngine;

public class MenuScreen : MonoBehaviour {

	public SaveLoadManager slMan;
	public ChangeGarageCars cGCars;
	public Texture2D[] menuScreenImages;
	public int activeMenuNo;
	
	void Start () 
	{
		slMan = GameObject.Find("LevelManager").GetComponent<SaveLoadManager>();

		// The stored mode must be a valid index into menuScreenImages.
		activeMenuNo = (int)SelectionDataHolder.mode;
		slMan.CreateTempLevelData();
		renderer.material.mainTexture = menuScreenImages[activeMenuNo];
	}


	/// <summary>
	/// Only the sign matters: any negative value steps back, while zero or any positive value steps
	/// forward.
	/// </summary>
	public void ChangeActiveMenuItem(int change)
	{
		if(change < 0)
		{
			MenuPrevious();
		}
		else
		{
			MenuNext();
		}
	}
	
	void MenuNext()
	{
		// Wraps around, so with three images, index 2 moves to 0 and index 0 moves back to 2.
		if(activeMenuNo + 1 < menuScreenImages.Length)
			activeMenuNo++;
		else
			activeMenuNo = 0;

		SetGameType();
		renderer.material.mainTexture = menuScreenImages[activeMenuNo];
	}
	
	void MenuPrevious()
	{
		if(activeMenuNo > 0)
			activeMenuNo--;
		else
			activeMenuNo = menuScreenImages.Length - 1;
		
		SetGameType();
		renderer.material.mainTexture = menuScreenImages[activeMenuNo];
	}

	void SetGameType()
	{
		SelectionDataHolder.mode = (SelectionDataHolder.SelectedMode)activeMenuNo;
		slMan.CreateTempLevelData();
		StartCoroutine(cGCars.ActivateGarageCars());
		slMan.ChangeContentForSaveLoad();
		slMan.SaveLastPlayedMode();
	}
}
