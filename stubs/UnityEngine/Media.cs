// Stand-in for the game engine's rendering, effects and audio (Unity 4.x API), not a renderer or a
// sound device: each type only records what the scripts set and play.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		/// <summary>The active camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				GameObject go = GameObject.FindWithTag("MainCamera");
				return go ? go.GetComponent<Camera>() : null;
			}
		}

		/// <summary>An orthographic view: one screen pixel is one unit across the camera's plane.</summary>
		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(transform.position + transform.rotation * new Vector3(position.x, position.y, 0), transform.forward);
		}
	}

	public class Light : Behaviour
	{
	}

	public class LineRenderer : Renderer
	{
		public readonly Vector3[] positions = new Vector3[2];

		public void SetPosition(int index, Vector3 position)
		{
			positions[index] = position;
		}
	}

	public class ParticleSystem : Component
	{
		public float startLifetime = 1;
		public float duration = 1;
		public bool loop;
		public bool isPlaying = true;
		float playedAt = Time.time;

		internal override void OnCloned()
		{
			playedAt = Time.time;
		}

		public void Play()
		{
			isPlaying = true;
			playedAt = Time.time;
		}

		public void Stop()
		{
			isPlaying = false;
		}

		/// <summary>Alive while playing and until its last particle, started at the end of the duration, dies.</summary>
		public bool IsAlive(bool withChildren)
		{
			foreach (ParticleSystem ps in withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this })
			{
				if (ps.isPlaying && (ps.loop || Time.time - ps.playedAt < ps.duration + ps.startLifetime))
				{
					return true;
				}
			}
			return false;
		}
	}

	public class Renderer : Component
	{
		public Material sharedMaterial;
		Material instance;

		internal override void OnCloned()
		{
			instance = null;
		}

		/// <summary>The renderer's own copy of its material, made on first use.</summary>
		public Material material
		{
			get
			{
				if (instance == null)
				{
					instance = new Material(sharedMaterial);
					sharedMaterial = instance;
				}
				return instance;
			}
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		public Texture mainTexture;

		public Material()
		{
		}

		public Material(Material source)
		{
			if (source != null)
			{
				name = source.name;
				mainTexture = source.mainTexture;
				floats = new Dictionary<string, float>(source.floats);
			}
		}

		public float GetFloat(string propertyName)
		{
			float value;
			return floats.TryGetValue(propertyName, out value) ? value : 0;
		}

		public void SetFloat(string propertyName, float value)
		{
			floats[propertyName] = value;
		}
	}

	public class Texture : Object
	{
		public int width;
		public int height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	/// <summary>A font whose texture grows to hold the characters asked for.</summary>
	public class Font : Object
	{
		public Material material = new Material();
		public string requestedCharacters = "";

		public Font()
		{
			material.mainTexture = new Texture2D(256, 256);
		}

		public void RequestCharactersInTexture(string characters)
		{
			requestedCharacters = characters;
			int side = 256;
			while (side * side < new HashSet<char>(characters).Count * 32 * 32)
			{
				side *= 2;
			}
			material.mainTexture.width = side;
			material.mainTexture.height = side;
		}
	}

	public static class Gizmos
	{
		public static Color color;

		public static void DrawWireSphere(Vector3 center, float radius)
		{
		}
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		public bool isPlaying;
		/// <summary>How many times Play was called.</summary>
		public int playCount;

		public void Play()
		{
			isPlaying = true;
			playCount++;
		}

		public void Stop()
		{
			isPlaying = false;
		}
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}
}
