/*
 * Builds the request addresses for the game's web service. Each endpoint property's getter appends
 * that method's query string to the current RootDirectory when it is read, so assigning
 * RootDirectory redirects every endpoint at once.
 */
using UnityEngine;


public class Paths : ScriptableObject {
	static string _rootDirectory = "https://game-service.example/WebServices/DriftForFunGameService/JSON/Interface.aspx";
	static string _login = "?Method=Login";
	static string _getBestScore = "?Method=GetBestScore";
	static string _postScore = "?Method=SetBestScore";
	static string _getTracks = "?Method=GetTracks";
	static string _getRaceTrackStats = "?Method=GetRaceTrackStats";
	static string _addRaceTrackStat = "?Method=AddRaceTrackStat";

	#region Properties

	public static string RootDirectory {
		get { return _rootDirectory; }
		set { _rootDirectory = value; }
	}

	/// <summary>
	/// The endpoint setters store only the query suffix, and the getter still prefixes
	/// RootDirectory, so assigning a full address here would repeat the root.
	/// </summary>
	public static string Login {
		get { return RootDirectory + _login; }
		set { _login = value; }
	}

	public static string GetBestScore {
		get { return RootDirectory + _getBestScore; }
		set { _getBestScore = value; }
	}

	public static string PostScore {
		get { return RootDirectory + _postScore; }
		set { _postScore = value; }
	}

	public static string GetTracks {
		get { return RootDirectory + _getTracks; }
		set { _getTracks = value; }
	}

	public static string GetRaceTrackStats {
		get { return RootDirectory + _getRaceTrackStats; }
		set { _getRaceTrackStats = value; }
	}

	public static string AddRaceTrackStat {
		get { return RootDirectory + _addRaceTrackStat; }
		set { _addRaceTrackStat = value; }
	}

	#endregion
}
