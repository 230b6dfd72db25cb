// Stand-in for the Unity engine: scene components that only keep their state (Renderer, LineRenderer,
// ParticleSystem, Camera, Light, AudioSource) and RenderSettings.
// Nothing is drawn or played.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Components keep settable state only. A Renderer holds its materials in an array and makes a
	/// material on the first read of material. ParticleSystem play, stop and clear calls recurse
	/// through child transforms. Camera maps world points through its transform, field of view and
	/// viewport rect. AudioSource counts playing time in real seconds.
	/// </summary>
	public enum FogMode
	{
		Linear = 1,
		Exponential = 2,
		ExponentialSquared = 3
	}

	public class Renderer : Component
	{
		Material[] m_Materials = new Material[0];

		public bool enabled = true;
		public bool castShadows = true;
		public bool receiveShadows = true;
		public bool useLightProbes;

		public Material sharedMaterial
		{
			get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
			set
			{
				if (m_Materials.Length == 0) m_Materials = new Material[1];
				m_Materials[0] = value;
			}
		}

		// The material of this renderer (made on first use when it has none).
		public Material material
		{
			get
			{
				if (m_Materials.Length == 0 || m_Materials[0] == null)
				{
					Material m = new Material();
					m.name = name;
					sharedMaterial = m;
				}
				return m_Materials[0];
			}
			set { sharedMaterial = value; }
		}

		public Material[] sharedMaterials
		{
			get { return (Material[])m_Materials.Clone(); }
			set { m_Materials = value != null ? (Material[])value.Clone() : new Material[0]; }
		}

		public Material[] materials
		{
			get
			{
				if (m_Materials.Length == 0) sharedMaterial = material;
				return (Material[])m_Materials.Clone();
			}
			set { sharedMaterials = value; }
		}
	}

	public class LineRenderer : Renderer
	{
		Vector3[] m_Positions = new Vector3[0];

		public bool useWorldSpace = true;

		public void SetVertexCount(int count)
		{
			Array.Resize(ref m_Positions, Math.Max(0, count));
		}

		public void SetPosition(int index, Vector3 position)
		{
			m_Positions[index] = position;
		}

		/// <summary>
		/// Widths are ignored here; Unity draws the line with them.
		/// </summary>
		public void SetWidth(float start, float end)
		{
		}
	}

	public class ParticleSystem : Component
	{
		bool m_Playing;
		bool m_Paused;
		int m_Count;

		public float emissionRate = 10f;
		public Color startColor = Color.white;
		public float startSize = 1f;
		public float startSpeed = 5f;
		public int maxParticles = 1000;

		public bool isPlaying { get { return m_Playing && !m_Paused; } }
		public int particleCount { get { return m_Count; } }

		public void Play() { Play(true); }
		public void Play(bool withChildren)
		{
			m_Playing = true;
			m_Paused = false;
			if (withChildren) ForChildren(p => p.Play(false));
		}

		public void Stop() { Stop(true); }
		public void Stop(bool withChildren)
		{
			m_Playing = false;
			m_Paused = false;
			if (withChildren) ForChildren(p => p.Stop(false));
		}

		public void Clear() { Clear(true); }
		public void Clear(bool withChildren)
		{
			m_Count = 0;
			if (withChildren) ForChildren(p => p.Clear(false));
		}

		/// <summary>
		/// Only adds to a count, capped at maxParticles. Particles never expire here, so
		/// particleCount drops only on Clear, unlike Unity, whose particles die after their
		/// lifetime.
		/// </summary>
		public void Emit(int count)
		{
			m_Count = Math.Min(maxParticles, m_Count + Math.Max(0, count));
		}

		// Unity's withChildren calls reach the particle systems of the child objects.
		void ForChildren(Action<ParticleSystem> action)
		{
			ForChildren(transform, action);
		}

		static void ForChildren(Transform t, Action<ParticleSystem> action)
		{
			for (int i = 0; i < t.childCount; i++)
			{
				Transform c = t.GetChild(i);
				ParticleSystem p = c.gameObject.GetComponent<ParticleSystem>();
				if (p != null) action(p);
				ForChildren(c, action);
			}
		}
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public bool orthographic;
		public float orthographicSize = 5f;
		public bool useOcclusionCulling = true;
		public RenderTexture targetTexture;
		Rect m_Rect = new Rect(0f, 0f, 1f, 1f);
		float m_Aspect = -1f;

		public static void SetupCurrent(Camera cur) { }

		// Viewport rect, normalized.
		public Rect rect
		{
			get { return m_Rect; }
			set { m_Rect = value; }
		}

		float TargetWidth { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
		float TargetHeight { get { return targetTexture != null ? targetTexture.height : Screen.height; } }

		public Rect pixelRect
		{
			get { return new Rect(m_Rect.x * TargetWidth, m_Rect.y * TargetHeight, m_Rect.width * TargetWidth, m_Rect.height * TargetHeight); }
			set { m_Rect = new Rect(value.x / TargetWidth, value.y / TargetHeight, value.width / TargetWidth, value.height / TargetHeight); }
		}

		public float aspect
		{
			get
			{
				if (m_Aspect > 0f) return m_Aspect;
				Rect p = pixelRect;
				return p.height > 0f ? p.width / p.height : 1f;
			}
			set { m_Aspect = value; }
		}

		// Half extents of the view at distance 1 (perspective) or absolute (orthographic).
		float HalfHeight(float z)
		{
			if (orthographic) return orthographicSize;
			return z * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f);
		}

		// Point in camera space: x right, y up, z forward.
		Vector3 ToCameraSpace(Vector3 world)
		{
			Transform t = transform;
			return Quaternion.Inverse(t.rotation) * (world - t.position);
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 c = ToCameraSpace(position);
			float hh = HalfHeight(Math.Abs(c.z) > 1E-06f ? c.z : 1E-06f);
			float hw = hh * aspect;
			return new Vector3(0.5f + c.x / (2f * hw), 0.5f + c.y / (2f * hh), c.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			return ViewportToScreenPoint(v);
		}

		public Vector3 ViewportToScreenPoint(Vector3 position)
		{
			Rect p = pixelRect;
			return new Vector3(p.x + position.x * p.width, p.y + position.y * p.height, position.z);
		}
	}

	public class Light : Behaviour
	{
		public Color color = Color.white;
	}

	public class AudioSource : Behaviour
	{
		bool m_Playing;
		bool m_Paused;
		float m_StartTime;

		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		public float pitch = 1f;

		// A clip that does not loop stops by itself after its length (real time).
		public bool isPlaying
		{
			get
			{
				if (!m_Playing || m_Paused || clip == null) return false;
				if (loop) return true;
				return Time.realtimeSinceStartup - m_StartTime < clip.length / Math.Max(0.01f, Math.Abs(pitch));
			}
		}

		public void Play()
		{
			m_Playing = true;
			m_Paused = false;
			m_StartTime = Time.realtimeSinceStartup;
		}

		public void Stop()
		{
			m_Playing = false;
			m_Paused = false;
		}
	}

	public class RenderSettings
	{
		public static bool fog;
		public static FogMode fogMode = FogMode.ExponentialSquared;
		public static Color fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
		public static float fogDensity = 0.01f;
		public static float fogStartDistance;
		public static float fogEndDistance = 300f;
		public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
	}
}
