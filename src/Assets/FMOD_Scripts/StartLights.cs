/*
 * Runs a start-light countdown from the shared Timer.myTimer, swapping light textures every frame
 * and playing a sound through FMOD once per second. Both stop when the GameStart event turns the
 * lights off and removes its own handler.
 */
using UnityEngine;
using FMOD.Studio;

public class StartLights : MonoBehaviour {
	public Texture2D[] startLightTextures;
	public Texture2D activeLight;
	public Timer timer;

	private FMOD.Studio.EventInstance startLightA;
	private FMOD.Studio.EventInstance startLightB;

	private bool isLightsOn = true;

	void Awake()
	{
		EventManager.GameStart += GameStart;
	}

	// Use this for initialization
	void Start () {

		activeLight = startLightTextures[4];
		InvokeRepeating ("LightSoundOff", 0.1f, 1f);
	}
	
	// Update is called once per frame
	void Update () {

		if (isLightsOn ) {
			// The whole seconds pick the texture, capped at 4: myTimer 2.7 shows texture 2 and 6.0
			// shows texture 4, so the array needs at least five entries.
			activeLight = startLightTextures[(int)Timer.myTimer < 4 ? (int)Timer.myTimer : 4];
		}
	}

	void LightSoundOff()
	{
		if (isLightsOn && SelectionDataHolder.IsSoundOn) {
			if ((int)Timer.myTimer < 4 && (int)Timer.myTimer != 0) {
				FMOD_StudioSystem.instance.PlayOneShot ("event:/DFF/StartLightA", transform.position);

			}
			if((int)Timer.myTimer == 0)
			{
				FMOD_StudioSystem.instance.PlayOneShot ("event:/DFF/StartLightB", transform.position);
			}
		}
	}

	void GameStart()
	{
		isLightsOn = false;
		EventManager.GameStart -= GameStart;
	}

}
