/*
 * Holds the player's menu choices in static fields, where any script can read or change them. Enum
 * fields start at their first member, the colour starts at 0 and sound starts on.
 */
using UnityEngine;

public static class SelectionDataHolder{

	public static Car selectedCar;
	public static SelectedTrack track;
	public static SelectedMode mode;
	public static ControlType controller;
	public static ThrottleType throttle;
	public static SelectedCam cameraC;
	public static FXQuality qualityControl;
	
	static int _selectedColor = 0;
	public static int SelectedColor {
		get{return _selectedColor;}
		set{_selectedColor = value;}
	}
	
	static bool _isSoundsOn = true;
	public static bool IsSoundOn {
		get{return _isSoundsOn;}
		set{_isSoundsOn = value;}
	}

	public enum Car {
		sahin,
		fiesta
	}
	
	public enum SelectedTrack {
		lanromexArena,
		sultanAhmet,
		kadikoy,
		harbor
	}
	
	/// <summary>
	/// The mode is stored in PlayerPrefs as its integer and used by name in save keys, so
	/// reordering or renaming members changes which saved data is restored.
	/// </summary>
	public enum SelectedMode {
		tutorial,
		time_trial,
		vs_AI,
		survival,
		quick_race,
		tournament
	}
	
	public enum ControlType {
		steeringArrow,
		steeringWheel,
		steeringSlider
	}
	
	public enum ThrottleType {
		auto,
		manual
	}
	
	public enum camSettings {
		frontCam
	}
	
	public enum SelectedCam {
		cam1,
		cam2
	}
	
	/// <summary>
	/// Stored as an integer under "fx", so the member order fixes what a saved value restores to.
	/// </summary>
	public enum FXQuality {
		full,
		half,
		none
	}
}
