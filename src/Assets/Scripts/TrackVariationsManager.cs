/*
 * Sets up one track variant from LevelData when a level loads. Awake shows the object set for the
 * driving direction, and Start swaps in day or night lightmaps and light probes from Resources. It
 * then sets the real-time light strength and the night objects, picks a weather particle system
 * and swaps material textures for snow.
 */
using UnityEngine;
using System.Collections.Generic;


public class TrackVariationsManager : MonoBehaviour {

	public WayPointManager wpMan;
	/// <summary>
	/// Every node needs at least two textures: index 1 is used for snow and index 0 for any other
	/// weather.
	/// </summary>
	public List<MaterialChangeNode> rootList = new List<MaterialChangeNode>();
	/// <summary>
	/// Needs at least two entries: index 0 is shown for clockwise races and index 1 for any other
	/// rotation.
	/// </summary>
	public List<RotationChangeRoot> wpRootList = new List<RotationChangeRoot>();
	/// <summary>
	/// Index 0 is the snow system and index 1 the rain system.
	/// </summary>
	public ParticleSystem[] pSystem;
	GameObject nObjects;
	ParticleSystem activePSystem;
	Light rtLight;

	void Awake()
	{
		CheckForRotation();
	}
	
	void Start () 
	{
		rtLight = GameObject.Find("LightRealTime").GetComponent<Light>();
		nObjects = GameObject.Find("NightObjects");
		SetLightMaps(Application.loadedLevelName);
		ChangeDynamicLightLuminosity();
		CheckForWeatherType();
	}
	
	void CheckForRotation()
	{
		if(LevelData.Rotation == Rotation.cw)
		{
			wpRootList[0].RotatableObjects.SetActive(true);
			wpRootList[1].RotatableObjects.SetActive(false);
		}
		else
		{
			wpRootList[0].RotatableObjects.SetActive(false);
			wpRootList[1].RotatableObjects.SetActive(true);
		}
	}

	void SetLightMaps(string pathString)
	{
		// Working on the current array keeps the same number of lightmap slots; the changes take
		// effect only when the array is assigned back at the end.
		LightmapData[] tmpLightmapArray = LightmapSettings.lightmaps;
		for (int index = 0; index < tmpLightmapArray.Length; index++) 
		{
			LightmapData newLightmapdata = new LightmapData();
			// Each new slot holds only a far lightmap, loaded from a path such as
			// "Track_night/LightmapFar-0" for a scene named Track; a missing resource leaves the
			// slot's texture null.
			newLightmapdata.lightmapFar = Resources.Load(pathString
			                                             + (LevelData.RaceTime == TimeOfDay.night ? "_night" : "_day") 
			                                             + "/LightmapFar-" 
			                                             + index, typeof(Texture2D)) as Texture2D;
			tmpLightmapArray[index] = newLightmapdata;
		}
		
		LightmapSettings.lightProbes = Resources.Load(pathString 
		                                              + (LevelData.RaceTime == TimeOfDay.night ? "_night" : "_day")
		                                              + "/LightProbes", typeof(LightProbes)) as LightProbes;

		LightmapSettings.lightmaps = tmpLightmapArray;
	}

	void ChangeDynamicLightLuminosity()
	{
		// Night uses intensity 0.1 and every other time of day uses 0.4.
		rtLight.intensity = LevelData.RaceTime == TimeOfDay.night ? 0.1f : 0.4f;
		SetNightObjects();
	}
	
	void SetNightObjects()
	{
		nObjects.SetActive(LevelData.RaceTime == TimeOfDay.night);
	}
	
	/// <summary>
	/// activePSystem must be chosen before this runs. Full quality emits 2500 per second with a cap
	/// of 5000, and half quality uses exactly half of both. None sets both to zero, while any other
	/// quality value keeps the system's own settings.
	/// </summary>
	void ChangeWeatherDropRate()
	{
		activePSystem.gameObject.SetActive(true);
		if (SelectionDataHolder.qualityControl == SelectionDataHolder.FXQuality.full)
		{
			activePSystem.emissionRate = 2500;
			activePSystem.maxParticles = 5000;
		}
		else if(SelectionDataHolder.qualityControl == SelectionDataHolder.FXQuality.half)
		{
			activePSystem.emissionRate = 1250;
			activePSystem.maxParticles = 2500;
		}
		else if(SelectionDataHolder.qualityControl == SelectionDataHolder.FXQuality.none)
		{
			activePSystem.emissionRate = 0;
			activePSystem.maxParticles = 0;
		}
	}

	void CheckForWeatherType()
	{
		// Textures are swapped for every weather type, not only for snow.
		MaterialChanger();
		
		if(LevelData.Weather == WeatherType.snow)
		{
			activePSystem = pSystem[0];
			ChangeWeatherDropRate();
		}
		else if(LevelData.Weather == WeatherType.rain)
		{
			activePSystem = pSystem[1];
			ChangeWeatherDropRate();
			// Rain and clear weather call SetWinterObjects, but snow does not.
			SetWinterObjects();
		}
		else
		{
			SetWinterObjects();
		}
	}
	
	void MaterialChanger()
	{
		foreach (MaterialChangeNode node in rootList) 
		{
			node.changeMat.mainTexture = LevelData.Weather == WeatherType.snow ? node.textureArray[1] : node.textureArray[0];
		}
	}
	
	void SetWinterObjects()
	{
	}
}
