// Stand-in for the Unity engine's rendering, audio and animation (UnityEngine): nothing is drawn or
// played; the components keep the state the scripts set. Own plain code, not Unity.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture2D : Object
	{
		public Texture2D(int width, int height) { }
	}

	public class Material
	{
		public Texture2D mainTexture;
		public Vector2 mainTextureOffset;
		public Vector2 mainTextureScale = new Vector2(1, 1);
		public Color color = Color.white;

		internal Material Copy() => (Material)MemberwiseClone();
	}

	public class Renderer : Component
	{
		public Material material = new Material();
		/// <summary>
		/// The same material as material, unlike Unity, where reading material makes the renderer
		/// its own copy.
		/// </summary>
		public Material sharedMaterial => material;
	}

	public class TextMesh : Component
	{
		public string text;
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying;
		public void Play(bool withChildren) => isPlaying = true;
		public void Stop(bool withChildren) => isPlaying = false;
	}

	public static class QualitySettings
	{
		public static int vSyncCount, antiAliasing;
	}

	public static class Resources
	{
		public static void UnloadUnusedAssets() { }
	}

	public class AudioClip : Object { }

	public class AudioSource : Component
	{
		public bool isPlaying;
		public AudioClip lastOneShot;
		public void Play() => isPlaying = true;
		public void Pause() => isPlaying = false;
		public void PlayOneShot(AudioClip clip, float volume) => lastOneShot = clip;
	}

	public class AudioListener : Component
	{
		public static bool pause;
	}

	public class Animator : Component
	{
		public bool stabilizeFeet;
		// Set by the host: the methods that entering a state calls on this object, by state name.
		public Dictionary<string, string[]> clipEvents = new Dictionary<string, string[]>();
		Dictionary<string, int> ints = new Dictionary<string, int>();
		Dictionary<int, float> weights = new Dictionary<int, float>();

		public void SetInteger(string name, int value) => ints[name] = value;
		public int GetInteger(string name) => ints.TryGetValue(name, out int v) ? v : 0;
		public void SetLayerWeight(int layer, float weight) => weights[layer] = weight;
		/// <summary>
		/// Switches at once and ignores the fade time, unlike Unity, which blends over it.
		/// </summary>
		public void CrossFade(string stateName, float time, int layer) => Play(stateName, layer);

		public void Play(string stateName, int layer)
		{
			if (clipEvents.TryGetValue(stateName, out string[] names))
				foreach (string method in names)
					foreach (MonoBehaviour m in gameObject.components.FindAll(c => c is MonoBehaviour))
						Engine.Call(m, method);
		}
	}
}
