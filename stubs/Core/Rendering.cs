// Stand-in for the Unity engine's camera, renderers, assets, animator, particles and audio
// (UnityEngine.Camera, Renderer, SpriteRenderer, MeshRenderer, Sprite, Texture2D, Material,
// Animator, ParticleSystem, AudioSource, AudioClip). Nothing is drawn or heard: they keep the
// state the scripts set and read (bounds, parameters, play state).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>A perspective camera looking down its forward axis (+z unrotated).</summary>
	public partial class Camera : Behaviour
	{
		static readonly List<Camera> cameras = new List<Camera>();
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public Camera() { cameras.Add(this); }

		public static Camera main
		{
			get
			{
				cameras.RemoveAll(c => c.destroyed);
				foreach (Camera c in cameras)
					if (c.enabledFlag && c.gameObject.tag == "MainCamera" && c.gameObject.activeInHierarchy) return c;
				return null;
			}
		}
		public float aspect => (float)Screen.width / Screen.height;

		float HalfHeight(float distance) => Mathf.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f) * distance;

		/// <summary>x and y in 0..1 across the view, z the distance from the camera.</summary>
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			float h = HalfHeight(v.z), w = h * aspect;
			Vector3 local = new Vector3((v.x - 0.5f) * 2f * w, (v.y - 0.5f) * 2f * h, v.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float h = HalfHeight(Math.Abs(local.z) < 1e-6f ? 1e-6f : local.z), w = h * aspect;
			return new Vector3(local.x / (2f * w) + 0.5f, local.y / (2f * h) + 0.5f, local.z);
		}
	}

	public partial class Material : Object
	{
		public Color color = Color.white;
		public Material(string name) { this.name = name; }
	}

	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public partial class Texture : Object
	{
		public int width, height;
	}

	/// <summary>A blank texture; ReadPixels reads a blank screen.</summary>
	public partial class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }
	}

	/// <summary>A blank placeholder sprite: only its size in world units counts.</summary>
	public partial class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }
		public float pixelsPerUnit { get; private set; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
		{
			return new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, name = texture != null ? texture.name : "" };
		}
		public Vector2 size => new Vector2(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit);
		/// <summary>Its box in its own units, around its pivot.</summary>
		public Bounds bounds => new Bounds(new Vector3((0.5f - pivot.x) * size.x, (0.5f - pivot.y) * size.y, 0), new Vector3(size.x, size.y, 0));
	}

	public abstract partial class Renderer : Component
	{
		public bool enabled = true;
		public Material material;
		public int sortingOrder;
		public string sortingLayerName = "Default";
		public abstract Bounds bounds { get; }
		protected static Vector3 Abs(Vector3 v) => new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));
	}

	public partial class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		/// <summary>The sprite's size scaled by the transform, around its pivot; empty while its object is switched off.</summary>
		public override Bounds bounds
		{
			get
			{
				if (sprite == null || !gameObject.activeSelf) return new Bounds(transform.position, Vector3.zero);
				Bounds local = sprite.bounds;
				return new Bounds(transform.TransformPoint(local.center), Abs(Vector3.Scale(local.size, transform.lossyScale)));
			}
		}
	}

	/// <summary>Its bounds come from localBounds, a box the host sets in the object's own space.</summary>
	public partial class MeshRenderer : Renderer
	{
		public Bounds localBounds = new Bounds(Vector3.zero, Vector3.one);
		public override Bounds bounds => new Bounds(transform.TransformPoint(localBounds.center), Abs(Vector3.Scale(localBounds.size, transform.lossyScale)));
	}

	/// <summary>Keeps its parameters; triggers stay set until reset.</summary>
	public partial class Animator : Behaviour
	{
		[SerializeField] Dictionary<string, bool> bools = new Dictionary<string, bool>();
		[SerializeField] Dictionary<string, float> floats = new Dictionary<string, float>();
		[SerializeField] HashSet<string> triggers = new HashSet<string>();
		public void SetBool(string name, bool value) => bools[name] = value;
		public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
		public void SetFloat(string name, float value) => floats[name] = value;
		public void SetTrigger(string name) => triggers.Add(name);
		/// <summary>Stand-in only: whether a trigger was set and not reset.</summary>
		public bool IsTriggerSet(string name) => triggers.Contains(name);
	}

	public partial class ParticleSystem : Component
	{
		bool playing;
		public int playCount { get; private set; }
		public bool isPlaying => playing;
		public void Play(bool withChildren = true) { if (!playing) playCount++; playing = true; }
		public void Stop(bool withChildren = true) { playing = false; }
	}

	public partial class AudioClip : Object
	{
		public float length { get; private set; }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	/// <summary>Keeps its play state; a clip that does not loop stops after its length.</summary>
	public partial class AudioSource : Behaviour
	{
		static readonly List<AudioSource> playing = new List<AudioSource>();
		public AudioClip clip;
		public bool loop;
		public bool mute;
		bool isOn;
		float playedFor;
		public bool isPlaying => isOn;
		public void Play()
		{
			isOn = true;
			playedFor = 0f;
			if (!playing.Contains(this)) playing.Add(this);
			Host.RaiseSoundPlayed(this);
		}
		public void Stop() { isOn = false; }
		internal static void Tick(float dt)
		{
			foreach (AudioSource s in playing.ToArray())
			{
				s.playedFor += dt;
				if (s.destroyed || !s.isOn || (!s.loop && (s.clip == null || s.playedFor >= s.clip.length)))
				{
					s.isOn = s.isOn && !s.destroyed && s.loop;
					playing.Remove(s);
				}
			}
		}
	}
}
