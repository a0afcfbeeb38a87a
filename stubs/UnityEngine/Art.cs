// Stand-in for the Unity engine (not the real UnityEngine): art is a blank placeholder that keeps only
// its name and the values that scripts set on it.
using System;

namespace UnityEngine
{
	public class Texture : Object { }

	public class Texture2D : Texture
	{
		public Texture2D(string name) { this.name = name; }
	}

	public class Material : Object
	{
		public Texture mainTexture;
		public Vector2 textureOffset;
		public void SetTextureOffset(string propertyName, Vector2 offset) { textureOffset = offset; }
		public override string ToString() { return "material " + GUI.Name(mainTexture) + " offset " + textureOffset; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] materials = { new Material() };
		public Material material { get { return materials[0]; } set { materials[0] = value; } }
	}

	public class ParticleSystem : Component
	{
		public float emissionRate;
		public int maxParticles;
	}

	public class Light : Behaviour
	{
		public float intensity = 1;
	}

	public class LightProbes : Object { }

	public class LightmapData
	{
		public Texture2D lightmapFar;
	}

	public static class LightmapSettings
	{
		public static LightmapData[] lightmaps = new LightmapData[0];
		public static LightProbes lightProbes;
	}

	public static class Resources
	{
		/// <summary>There are no baked assets in this stand-in.</summary>
		public static Object Load(string path, Type systemTypeInstance) { return null; }
	}
}
