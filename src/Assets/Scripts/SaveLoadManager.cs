/*
 * Persists player progress in PlayerPrefs for the level manager on the same GameObject. Awake
 * restores the last mode and effects quality, then picks the starting car and mod. Start unlocks
 * levels up to the saved counts and loads the current mode's cup record. Each record is a
 * '/'-separated string with one entry per level, parsed into cupDataArrayInt. The Save overloads
 * raise the unlocked count, update the cup and write the string back.
 */
using UnityEngine;

public class SaveLoadManager : MonoBehaviour {
	public LevelManager lMan;

	public int quickRaceLevel, timeAttackLevel;
	int survivalLevel;

	public string[] cupDataArray, tempcupDataArray;
	public int[] cupDataArrayInt;

	public string cupData = string.Empty;

	
	void Awake () {
		lMan = gameObject.GetComponent<LevelManager>();
		
		// GetInt returns 0 for a missing key, so on first launch both casts give the first enum
		// members: tutorial mode and full quality.
		SelectionDataHolder.mode = (SelectionDataHolder.SelectedMode)PlayerPrefs.GetInt("lastSMod");
		SelectionDataHolder.qualityControl = (SelectionDataHolder.FXQuality)PlayerPrefs.GetInt("fx");
		
		// Must run after the mode is restored, because it branches on the mode.
		CreateTempLevelData();
	}

	void Start() {
		LoadRaceLevel();
		LoadTimeAttackLevel();
		
		GetSavedData();
    }
	
	public void SaveLastPlayedMode() {
		PlayerPrefs.SetInt("lastSMod", (int)SelectionDataHolder.mode);
	}
	
	public void SaveFXQuality() {
		PlayerPrefs.SetInt("fx", (int)SelectionDataHolder.qualityControl);
	}

	/// <summary>
	/// In tutorial or survival mode neither key is read, so cupData keeps whatever it already held.
	/// </summary>
	void GetSavedData() {
		if(SelectionDataHolder.mode == SelectionDataHolder.SelectedMode.vs_AI) {
			cupData = PlayerPrefs.GetString("CupDataRace");
		}else if(SelectionDataHolder.mode == SelectionDataHolder.SelectedMode.time_trial) {
			cupData = PlayerPrefs.GetString("CupDataTT");
		}
		
		
		// For example, "3/1/0" splits into the entries "3", "1" and "0", one per level.
		if(cupData.Length != 0 && SelectionDataHolder.mode != SelectionDataHolder.SelectedMode.tutorial) {
			
			//These are for populate the array if there is any data that is saved for the other modes
			cupDataArray = cupData.Split('/');
		}else {
			
			//need to create default data to populate the cup array for each mode
			if(SelectionDataHolder.mode == SelectionDataHolder.SelectedMode.vs_AI) {
				// Defaults hold one " " per level. " " fails to parse below, so every level starts
				// at 0, meaning no cup yet.
				cupDataArray = new string[lMan.LevelDataQuickRace.Count];
				tempcupDataArray = new string[lMan.LevelDataQuickRace.Count];
				
				for(int i = 0; i < lMan.LevelDataQuickRace.Count; i++) {
					cupDataArray[i] = " ";
					tempcupDataArray[i] = " ";
				}
			}else if(SelectionDataHolder.mode == SelectionDataHolder.SelectedMode.time_trial) {
				cupDataArray = new string[lMan.LevelDataTimeTrial.Count];
				tempcupDataArray = new string[lMan.LevelDataTimeTrial.Count];
				
				for(int i = 0; i < lMan.LevelDataTimeTrial.Count; i++) {
					cupDataArray[i] = " ";
					tempcupDataArray[i] = " ";
				}	
			}
		}
		
		// Kept the same length as cupDataArray, because Save copies the two arrays index by index.
		cupDataArrayInt = new int[cupDataArray.Length];
		
		if(cupDataArray.Length != 0) {
			for(int i = 0; i < cupDataArray.Length; i++) {
				int j = 0;
				// Any entry that is not a whole number becomes 0.
				if (int.TryParse(cupDataArray[i], out j)) {
					cupDataArrayInt[i] = j;
				}else {
					cupDataArrayInt[i] = 0;
				}
			}
		}
	}

	public void ChangeContentForSaveLoad() {
		GetSavedData();
	}

	public void SavePopUpCar(int level) {
		// The key is the level number followed by the mode's enum name. For example, level 2 in
		// vs_AI gives "2vs_AI".
		PlayerPrefs.SetInt(level.ToString() + SelectionDataHolder.mode, 1);
	}

	public bool LoadCheckPopUpCar(int level) {
		// A key that was never saved reads as 0, so this returns false.
		if(PlayerPrefs.GetInt(level.ToString()+ SelectionDataHolder.mode ) == 1) {
			return true;
		}
		return false;
	}

	//Save methods
	///////////// Race mod   
	public void Save() {
		//Checking if the current has an greater value then the saved level
		if(PlayerPrefs.GetInt("RaceLevel") < LevelManager.CurrentLevelofGame + 1) {
			// Stores the count of race levels cleared and only ever raises it. For example,
			// finishing index 2 with 1 saved stores 3, and LoadRaceLevel then unlocks indices 0 to
			// 3.
			PlayerPrefs.SetInt("RaceLevel", LevelManager.CurrentLevelofGame + 1);
			quickRaceLevel = PlayerPrefs.GetInt("RaceLevel");
		}
		
		// A stored 0 (no cup) or a larger number is replaced by the level's cupType. For example,
		// stored 3 and cupType 1 becomes 1, but stored 1 stays.
		if(cupDataArrayInt[LevelManager.CurrentLevelofGame] > lMan.LevelDataQuickRace[LevelManager.CurrentLevelofGame].cupType 
			|| cupDataArrayInt[LevelManager.CurrentLevelofGame] == 0) {
			cupDataArrayInt[LevelManager.CurrentLevelofGame] = lMan.LevelDataQuickRace[LevelManager.CurrentLevelofGame].cupType;
		}
		
		for(int i = 0; i < cupDataArray.Length; i++) {
			cupDataArray[i] = cupDataArrayInt[i].ToString();
		}
		
		// Rebuilds the '/'-separated string in the same order that GetSavedData splits.
		cupData = string.Join("/", cupDataArray);
		
		PlayerPrefs.SetString("CupDataRace", cupData);
	}
	
	///////////// Time Attack Mod   
	public void Save(float finishTime) {
		//Checking if the current has an greater value then the saved level
		if(PlayerPrefs.GetInt("TTLevel") < LevelManager.CurrentLevelofGame + 1) {
			// Same rules as the race overload, but it uses the time-trial keys and level list.
			PlayerPrefs.SetInt("TTLevel", LevelManager.CurrentLevelofGame + 1);
			timeAttackLevel = PlayerPrefs.GetInt("TTLevel");
		}
		
		if(cupDataArrayInt[LevelManager.CurrentLevelofGame] > lMan.LevelDataTimeTrial[LevelManager.CurrentLevelofGame].cupType 
			|| cupDataArrayInt[LevelManager.CurrentLevelofGame] == 0) {
			cupDataArrayInt[LevelManager.CurrentLevelofGame] = lMan.LevelDataTimeTrial[LevelManager.CurrentLevelofGame].cupType;
		}
		
		for(int i = 0; i < cupDataArray.Length; i++) {
			cupDataArray[i] = cupDataArrayInt[i].ToString();
		}
		
		cupData = string.Join("/", cupDataArray);
		
		PlayerPrefs.SetString("CupDataTT", cupData);
	}
	///////////// Survival Mod   
	public void Save(int survived) {
		// Overwrites the value with LevelManager.SurvivalLevelPassed, whether or not it is higher.
		PlayerPrefs.SetInt("SurvivalLap", LevelManager.SurvivalLevelPassed);
	}

	//Load methods
	void LoadRaceLevel() {
		quickRaceLevel = PlayerPrefs.GetInt("RaceLevel");
		
		// The bound is inclusive, so a saved 0 still unlocks the first level, and a saved 2
		// unlocks indices 0, 1 and 2. The list needs at least quickRaceLevel + 1 entries.
		for(int i = 0; i < quickRaceLevel + 1; i++) {
			lMan.LevelDataQuickRace[i].isLevelPlayable = true;
		}
	}
	
	void LoadTimeAttackLevel() {
		timeAttackLevel = PlayerPrefs.GetInt("TTLevel");
		
		for(int i = 0; i < timeAttackLevel + 1; i++) {
			lMan.LevelDataTimeTrial[i].isLevelPlayable = true;
		}	
	}
	
	public void CreateTempLevelData() {
		int TTLev = PlayerPrefs.GetInt("TTLevel");
		int QRLev = PlayerPrefs.GetInt("RaceLevel");

		// The saved count is used as the index, so the car and mod come from the first level not
		// yet cleared. In quick_race or tournament mode, LevelData is left unchanged.
		if(SelectionDataHolder.mode == SelectionDataHolder.SelectedMode.time_trial) {	
			LevelData.LDCar = lMan.LevelDataTimeTrial[TTLev].selectedCar;
			LevelData.TempMod = lMan.LevelDataTimeTrial[TTLev].modNo;
		}else if(SelectionDataHolder.mode == SelectionDataHolder.SelectedMode.vs_AI) {
			LevelData.LDCar = lMan.LevelDataQuickRace[QRLev].selectedCar;
			LevelData.TempMod = lMan.LevelDataQuickRace[QRLev].modNo;
		}else if(SelectionDataHolder.mode == SelectionDataHolder.SelectedMode.tutorial || SelectionDataHolder.mode == SelectionDataHolder.SelectedMode.survival) {
			LevelData.LDCar = SelectionDataHolder.Car.fiesta;
			LevelData.TempMod = 3;
		}
	}
}
