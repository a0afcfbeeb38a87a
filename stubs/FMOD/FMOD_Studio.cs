// Stand-in for the FMOD Studio plug-in (a sound device, not the real FMOD): each event keeps its state
// (playing, paused, volume, pitch, parameter values, position) and one-shots are printed.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace FMOD
{
	public enum RESULT { OK }
}

namespace FMOD.Studio
{
	public enum STOP_MODE { ALLOWFADEOUT, IMMEDIATE }

	public struct _3D_ATTRIBUTES
	{
		public Vector3 position;
	}

	public static class UnityUtil
	{
		public static _3D_ATTRIBUTES to3DAttributes(Vector3 pos) { return new _3D_ATTRIBUTES { position = pos }; }
	}

	public class ParameterInstance
	{
		public string name;
		public float value;
		public void setValue(float value) { this.value = value; }
		public override string ToString() { return string.Format("{0}={1:0.00}", name, value); }
	}

	public class EventInstance
	{
		public readonly string path;
		public bool playing, paused, released;
		public float volume = 1, pitch = 1;
		public Vector3 position;
		readonly Dictionary<string, ParameterInstance> parameters = new Dictionary<string, ParameterInstance>();

		public EventInstance(string path) { this.path = path; }
		public void start() { playing = true; }
		/// <summary>
		/// The stop mode is ignored here and both modes stop at once. In FMOD, ALLOWFADEOUT lets
		/// the event's fade-out play.
		/// </summary>
		public void stop(STOP_MODE mode) { playing = false; }
		public void release() { released = true; }
		public void setPaused(bool paused) { this.paused = paused; }
		public void setVolume(float volume) { this.volume = volume; }
		public void setPitch(float pitch) { this.pitch = pitch; }
		public void set3DAttributes(_3D_ATTRIBUTES attributes) { position = attributes.position; }

		public void getParameter(string name, out ParameterInstance instance)
		{
			if (!parameters.TryGetValue(name, out instance)) parameters[name] = instance = new ParameterInstance { name = name };
		}

		public override string ToString()
		{
			return path + (playing ? paused ? " paused" : " playing" : " stopped") + (released ? " released" : "")
				+ string.Format(" volume {0:0.00} pitch {1:0.00}", volume, pitch)
				+ string.Concat(parameters.Values.Select(p => string.Format(" {0}={1:0.00}", p.name, p.value)));
		}
	}
}

public class FMOD_StudioSystem
{
	public static readonly FMOD_StudioSystem instance = new FMOD_StudioSystem();

	public FMOD.Studio.EventInstance GetEvent(string path) { return new FMOD.Studio.EventInstance(path); }

	/// <summary>
	/// This stub only logs the path and ignores the position. FMOD plays the event at that
	/// position.
	/// </summary>
	public void PlayOneShot(string path, Vector3 position) { Debug.Log("sound: " + path); }
}

public class FMOD_StudioEventEmitter : MonoBehaviour
{
	public string path;
	public bool startEventOnAwake = true;
	public FMOD.Studio.EventInstance evt;

	void Start()
	{
		if (startEventOnAwake) Play();
	}

	public void Play()
	{
		if (evt == null) evt = FMOD_StudioSystem.instance.GetEvent(path);
		evt.start();
	}

	public void Stop()
	{
		if (evt != null) evt.stop(FMOD.Studio.STOP_MODE.ALLOWFADEOUT);
	}
}
