// Stand-in for the Unity engine's built-in components and art objects (Camera, colliders, renderers, audio, particles, joints, textures ...): state only, no rendering, physics or sound.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
		public float orthographicSize { get; set; } = 1f;
		public static Camera main { get { return allCameras.FirstOrDefault(c => c.CompareTag("MainCamera")); } }
		public static Camera[] allCameras { get { return Engine.LiveObjects(typeof(Camera), false).Cast<Camera>().Where(c => c.enabled).ToArray(); } }
		// Plain identity-like mapping: one world unit per pixel, screen origin at world origin.
		public Vector3 ScreenToWorldPoint(Vector3 p) { return p; }
		public Vector3 WorldToScreenPoint(Vector3 p) { return p; }
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale)); } }
	}

	public class Rigidbody : Component
	{
		public Vector3 angularVelocity { get; set; }
	}

	public struct JointLimits { public float min, max; }
	public struct JointSpring { public float spring, targetPosition; }

	public class Joint : Component { }

	public class HingeJoint : Joint
	{
		public JointLimits limits { get; set; }
		public JointSpring spring { get; set; }
		public bool useLimits { get; set; }
		public bool useSpring { get; set; }
		/// <summary>
		/// Uses only the rigidbody's spin about y, in degrees per second, unlike Unity, which
		/// measures about the hinge's own axis.
		/// </summary>
		public float velocity { get { var rb = GetComponent<Rigidbody>(); return rb == null ? 0f : rb.angularVelocity.y * Mathf.Rad2Deg; } }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Vector2 textureCoord;
		public Collider collider;
	}

	public class Material : Object
	{
		public Material() { }
		public Texture mainTexture { get; set; }
	}

	public class Mesh : Object { }

	public class Renderer : Component
	{
		Material mat;
		public Material material { get { return mat ?? (mat = new Material { name = "Default-Material (Instance)" }); } set { mat = value; } }
	}
	public class MeshRenderer : Renderer { }
	public class TrailRenderer : Renderer { }

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}

	public class Texture2D : Texture
	{
		Color[] pixels;
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			base.width = width; base.height = height; this.format = format;
			pixels = new Color[width * height];
			for (int i = 0; i < pixels.Length; i++) pixels[i] = Color.white;
		}
		internal Texture2D() : this(2, 2) { }
		public TextureFormat format { get; private set; }
		public Color GetPixel(int x, int y) { x = Mathf.Clamp(x, 0, width - 1); y = Mathf.Clamp(y, 0, height - 1); return pixels.Length == 0 ? Color.clear : pixels[y * width + x]; }
		public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = color; }
		public Color32[] GetPixels32() { return pixels.Select(c => (Color32)c).ToArray(); }
		public void SetPixels32(Color32[] colors) { if (colors.Length == pixels.Length) pixels = colors.Select(c => (Color)c).ToArray(); }
		/// <summary>
		/// Does nothing: there is no GPU copy to upload, so SetPixel results show at once through
		/// GetPixel.
		/// </summary>
		public void Apply() { }
		internal override Object CloneAsset() { var t = (Texture2D)base.CloneAsset(); t.pixels = (Color[])pixels.Clone(); return t; }
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		/// <summary>
		/// Plays nothing; no sound is produced.
		/// </summary>
		public void Play() { }
		public void Stop() { }
		public void PlayOneShot(AudioClip clip) { }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}

	public class ParticleSystem : Component
	{
		public struct Particle
		{
			public Vector3 position;
		}

		List<Particle> particles = new List<Particle>();
		public bool isPlaying { get; private set; }
				public bool loop { get; set; } = true;
		public float duration { get; set; } = 5f;
		public float startDelay { get; set; }
		public float startLifetime { get; set; } = 5f;
		public float startSize { get; set; } = 1f;
		public float emissionRate { get; set; } = 10f;
		public Color startColor { get; set; } = Color.white;
		public int maxParticles { get; set; } = 1000;
		public int particleCount { get { return particles.Count; } }

		IEnumerable<ParticleSystem> Systems(bool withChildren) { return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this }; }
		public void Play() { Play(true); }
		/// <summary>
		/// Only flips isPlaying: emissionRate, duration and lifetimes are never used, so particles
		/// appear solely through Emit or SetParticles and never age or die, unlike Unity.
		/// </summary>
		public void Play(bool withChildren) { foreach (var p in Systems(withChildren)) p.isPlaying = true; }
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { foreach (var p in Systems(withChildren)) p.isPlaying = false; }
		public void Clear() { Clear(true); }
		public void Clear(bool withChildren) { foreach (var p in Systems(withChildren)) p.particles.Clear(); }
		public void Emit(int count)
		{
			for (int i = 0; i < count && particles.Count < maxParticles; i++)
				particles.Add(new Particle { position = transform.position });
		}
		public int GetParticles(Particle[] buffer) { int n = Mathf.Min(buffer.Length, particles.Count); particles.CopyTo(0, buffer, 0, n); return n; }
		public void SetParticles(Particle[] buffer, int size) { particles = buffer.Take(Mathf.Min(size, buffer.Length)).ToList(); }
		internal override void AfterClone() { particles = new List<Particle>(particles); }
	}
}
